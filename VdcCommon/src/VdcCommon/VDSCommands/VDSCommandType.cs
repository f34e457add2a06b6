/*
 * Commands a caller passes to IResourceManager.RunVdsCommand together with a parameter object.
 * Only AddVds has an explicit value (0), so every member's value is its position in the list. For
 * example, CreateVm is 4 and DestroyVm is 5. Inserting, removing or reordering a member shifts the
 * value of everything after it.
 */
using System;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Enum defining commands to be executed on the Vds
    /// </summary>
    public enum VDSCommandType
    {
        AddVds = 0,
        RemoveVds,
        ActivateVds,
        FenceVds,

        CreateVm,
        DestroyVm,
        Pause,
        Hibernate,
        Resume,
        Migrate,
        ChangeDisk,
        ChangeFloppy,
        VmLogon,
        VmLogoff,
        VmLock,
        VmMonitorCommand,
        SetVmTicket,
        SetVdsStatus,
        FailedToRunVm,
        SetVmStatus,
        IsVmDuringInitiating,
        StartSpice,
        RunVmHyperChannelCommand,
        ShutdownVds,
        UpdateVdsVMsCleared,

        //networks
        AddNetwork,
        /// <summary>
        /// Group comments and blank lines don't restart numbering. AddNetwork follows
        /// UpdateVdsVMsCleared (24) as 25, and RemoveNetwork is 26.
        /// </summary>
        RemoveNetwork,
        EditNetwork,
        SetSafeNetworkConfig,

        //storage server issues
        ConnectStorageServer,
        DisconnectStorageServer,
        ValidateStorageServerConnection,
        GetStorageConnectionsList,

        //storage pool issues
        ConnectStoragePool,
        DisconnectStoragePool,
        DiscoverSendTargets,
        RefreshStoragePool,
        CreateStoragePool,
        ReconstructMaster,
        SpmStart,
        SpmStop,
        SpmStatus,
        FenceSpmStorage,

        //async task issues
        HSMGetAllTasksStatuses,
        HSMGetTaskStatus,
        HSMGetAllTasksInfo,
        HSMGetTaskInfo,
        HSMStopTask,
        HSMClearTask,
        HSMRevertTask,
        GetStorageSessionsList,

        //monitoring & resource management RPC
        UpdateVmDynamicData,
        UpdateVdsDynamicData,
        CollectVdsNetworkData,
        GetVmsInfo,
        GetVmsList,
        HSMGetStorageDomainInfo,
        HSMGetStorageDomainsList,

        //image operations
        CreateImage,
        ListImageIds,
        DestroyImage,
        GetImageInfo,
        DoesImageExist,
        CopyImage,
        CreateSnapshot,
        MergeSnapshots,
        SetImageDescription,
        IsMonitorValid,
        IsValid,
        IsoPrefix,
        IsoDirectory,
        SetImageLegality,
        ResetIrs,
        //export import
        GetImportCandidates,
        GetImportCandidatesInfo,
        GetCandidateInfo,
        ImportCandidate,
        GetIsoList,
        HsmGetIsoList,
        GetFloppyList,
        CurrentVdsId,
        ExportCandidate,

        //storage domain commands
        CreateStorageDomain,
        ValidateStorageDomain,
        ActivateStorageDomain,
        DeactivateStorageDomain,
        DetachStorageDomain,
        AttachStorageDomain,
        FormatStorageDomain,
        SetStorageDomainDescription,
        GetStorageDomainInfo,
        GetStorageDomainStats,

        //storage pool commands
        SetStoragePoolDescription,
        GetStoragePoolInfo,
        DestroyStoragePool,
        DeleteImageGroup,
        MoveImageGroup,
        MoveMultipleImageGroups,
        GetImageDomainsList,

        //LVM operations
        CreateVG,
        RemoveVG,
        GetVGList,
        GetVGInfo,
        GetDeviceList,
        GetDeviceInfo,
        SetMaxHosts,

        //async task issues
        SPMGetAllTasksStatuses,
        SPMGetTaskStatus,
        SPMGetAllTasksInfo,
        SPMGetTaskInfo,
        SPMStopTask,
        SPMClearTask,
        SPMRevertTask,

        UpdateVM,
        RemoveVM,

        SpmStopOnIrs,

        /// <summary>
        /// ResetISOPath, ExtendStorageDomain and GetVdsBondingOptions come last. Adding any new
        /// member after them is the only way to keep every existing value unchanged.
        /// </summary>
        ResetISOPath,


        //Storage Domains Commands: Add/Extend.
        ExtendStorageDomain,
        // members VdcBLL uses, appended
        GetVdsBondingOptions,
    }
}
