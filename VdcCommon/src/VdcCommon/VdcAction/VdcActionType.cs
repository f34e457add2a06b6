/*
 * Actions users and internal flows run. They reach the service through IUserBackend and come back
 * in IBackendCallBack.BackendException. Groups start at explicit values such as 1, 101, 201 and
 * 301. Each implicit member is one more than the member declared before it, whatever its group
 * comment says. Inserting a member mid-run renumbers everything up to the next explicit value. C#
 * accepts duplicate values without error, so a collision only shows up at run time.
 */
using System;

namespace VdcCommon.VdcAction
{
    /// <summary>
    /// Enum defining actions to be performed by the users in the system
    /// </summary>
    [Serializable]
    public enum VdcActionType
    {
        /// <summary>
        /// Unknown is 0, so default(VdcActionType) is Unknown rather than a real action.
        /// </summary>
        Unknown = 0,
        //VM types
        AddVm = 1,
        AddVmFromTemplate,
        AddVmFromScratch,
        RemoveVm,
        UpdateVm,
        AddVmAndAttachToUser,
        StopVm,
        ShutdownVm,
        ChangeDisk,
        PauseVm,
        HibernateVm,
		RunVm,
		RunVmOnce,
        MigrateVm,
        InternalMigrateVm,
        MigrateVmToServer,
        AddVMFromImportCandidate,
        VmLogon,
        VmLogoff,
        VmLock,
        ImportCandidate,
        SetVmTicket,
        ExportVm,
        ExportVmTemplate,
        RestoreStatelessVm,
        RunVmOnPowerClient,
        RunVmOnDedicatedVds,
        AddVmInterface,
        RemoveVmInterface,
        UpdateVmInterface,
        AddDiskToVm,
        RemoveDisksFromVm,
        MoveVm,
        UpdateVmDisk,
        ChangeFloppy,
        ImportVm,
        RemoveVmFromImportExport,
        RemoveVmTemplateFromImportExport,
        ImportVmTemplate,

        /// <summary>
        /// Values 40 to 49 are unused, and SetDedicatedVm follows as 51.
        /// </summary>
        PowerClientMigrateOnConnectCheck = 50,
        SetDedicatedVm,

        //VDS Types
        AddVds = 101,
        /// <summary>
        /// Updates a /host for example ip, nic
        /// </summary>
        UpdateVds,
        RemoveVds,
        RestartVds,
        VdsNotRespondingTreatment,
        MaintananceVds,
        MaintananceNumberOfVdss,
        ActivateVds,
        InstallVds,
        ClearNonResponsiveVdsVms,
        ShutdownVds,
        ApproveVds,
        /// <summary>
        /// 113 is skipped; InitVdsOnUp continues as 115 and SetNonOperationalVds as 117.
        /// </summary>
        HandleVdsCpuFlagsOrClusterChanged = 114,
        InitVdsOnUp,
        HandleVdsNetworkChanged,
        SetNonOperationalVds,
        /// <summary>
        /// 118 is skipped; this run reaches FencingResultTreatment at 123.
        /// </summary>
        AddVdsSpmId = 119,
        RemoveVdsSpmId,
        StartVds,
        StopVds,
        FencingResultTreatment,

        /// <summary>
        /// HandleVdsVersion is 124 implicitly. The network members then jump to explicit values 149
        /// to 157.
        /// </summary>
        HandleVdsVersion,
        UpdateNetworkToVdsInterface = 149,
        AttachNetworkToVdsInterface = 150,
        DetachNetworkFromVdsInterface = 151,
        AddBond = 152,
        RemoveBond = 153,
        AddNetwork = 154,
        RemoveNetwork = 155,
        UpdateNetwork = 156,
        CommitNetworkChanges = 157,

        //VM Template types
        AddVmTemplate = 201,
        UpdateVmTemplate,
        RemoveVmTemplate,
		/// <summary>
		/// Declared here but numbered 226, which falls between MoveOrCopyImageGroup (225) and
		/// MergeSnapshotSingleDisk (227). A member's value, not its position, decides where it
		/// sorts.
		/// </summary>
		MoveOrCopyTemplate = 226,
        /// <summary>
        /// 220 starts a second run: RemoveVmTemplateInterface is 221 and UpdateVmTemplateInterface
        /// is 222.
        /// </summary>
        AddVmTemplateInterface = 220,
        RemoveVmTemplateInterface,
        UpdateVmTemplateInterface,

        /// <summary>
        /// Back to 204. This run climbs to AddVmTemplateFromImport at 219, filling the gap below
        /// 220 exactly. One more member here would silently duplicate AddVmTemplateInterface.
        /// </summary>
        TryBackToSnapshot = 204,
        RestoreFromSnapshot,
        CreateAllSnapshotsFromVm,
        CreateSnapshot,
        CreateSnapshotFromTemplate,
        CreateImageTemplate,
        MergeSnapshot,
        RemoveImage,
        RemoveAllVmImages,
        AddImageFromScratch,
        AddImageFromImport,
        RemoveTemplateSnapshot,
        RemoveAllVmTemplateImageTemplates,
        AddImagesFromImport,
        AddTemplateImagesFromImport,
        AddVmTemplateFromImport,
        /// <summary>
        /// TryBackToAllSnapshotsOfVm and RestoreAllSnapshots are 223 and 224. The members after
        /// them are set explicitly around MoveOrCopyTemplate's 226.
        /// </summary>
        TryBackToAllSnapshotsOfVm = 223,
        RestoreAllSnapshots,
        MoveOrCopyImageGroup = 225,
        MergeSnapshotSingleDisk = 227,
        MoveMultipleImageGroups = 228,
        CreateCloneOfTemplate = 229,

        //VM Pool Types
        AddVmPool = 301,
        /// <summary>
        /// 302 is unused. The run from 303 reaches AttachUserToVmFromPoolAndRun at 318.
        /// </summary>
        UpdateUserVm = 303,
        AddVmPoolWithVms,
        UpdateVmPoolWithVms,
        AddVmAndAttachToPool,
        RemoveVmPool,
        AttachVmPoolToUser,
        AttachVmPoolToAdGroup,
        AttachUserToVmFromPool,
        DetachVmPoolFromUser,
        DetachUserFromVmFromPool,
        AddVmToPool,
        RemoveVmFromPool,
        AttachUserToTimeLeasedPool,
        DetachUserFromTimeLeasedPool,
        UpdateUserToTimeLeasedPool,
        AttachUserToVmFromPoolAndRun,

        //Roles/Profiles Types
        DetachVmFromAdGroup = 401,
        DetachVmFromUser,
        AttachVmToAdGroup,
        AttachVmToUser,
        SetUserRole,
        LoginUser,
        AutoLogin,
        LogoutUser,
        RemoveUser,
        SetAdGroupRole,
        DetachVmPoolFromAdGroup,
        AttachAdGroupTimeLeasedPool,
        UpdateAdGroupTimeLeasedPool,
        DetachAdGroupFromTimeLeasedPool,
        RemoveAdGroup,

        ChangeUserPassword,
        CreateComputerAccount,
        LoginAdminUser,
        //Tags
        AddTag = 501,
        RemoveTag,
        UpdateTag,
        MoveTag,
        AttachUserToTag,
        DetachUserFromTag,
        AttachUserGroupToTag,
        DetachUserGroupFromTag,
        AttachVmsToTag,
        DetachVmFromTag,
        AttachVdsToTag,
        DetachVdsFromTag,
        AttachTagToPermissions,
        DetachTagFromPermissions,
        UpdateTagsVmMapDefaultDisplayType,
        AddCustomAction = 601,
        RemoveCustomAction,
        UpdateCustomAction,
        RunCustomAction,

        /// <summary>
        /// 701 to 707 are implicit. The explicit 708 to 710 after them match what the run would
        /// have given anyway.
        /// </summary>
        AddBookmark = 701,
        RemoveBookmark,
        UpdateBookmark,
        AddVdsGroup,
        UpdateVdsGroup,
        RemoveVdsGroup,
        MigrateIrsSnapshotsToVdc,
        AttachNetworkToVdsGroup = 708,
        DetachNetworkToVdsGroup = 709,
        UpdateDisplayToVdsGroup = 710,

        /// <summary>
        /// 800 to 809. AddSelfPermission is set to 810, again the value the run would reach.
        /// </summary>
        AddPermission = 800,
        RemovePermission,
        AddRole,
        UpdateRole,
        RemoveRole,
        AttachActionToRole,
        DetachActionFromRole,
        AttachMultipleActionsToRole,
        DetachMultipleActionsFromRole,
        AddRoleWithActions,

        AddSelfPermission = 810,

        /// <summary>
        /// The run covers 902 to 915, ending with RecoveryStoragePool.
        /// </summary>
        AddNFSStorageDomain = 902,
        UpdateStorageDomain,
        RemoveStorageDomain,
        ForceRemoveStorageDomain,
        AttachStorageDomainToPool,
        DetachStorageDomainFromPool,
        ActivateStorageDomain,
        DeactivateStorageDomain,
        AddSANStorageDomain,
        ExtendSANStorageDomain,
        RemoveVg,
        ReconstructMasterDomain,
        HandleFailedStorageDomain,
        RecoveryStoragePool,

        /// <summary>
        /// AddStoragePoolWithStorages is 951; 952 to 956 are unused.
        /// </summary>
        AddEmptyStoragePool = 950,
        AddStoragePoolWithStorages,
        RemoveStoragePool = 957,
        UpdateStoragePool = 958,

        FenceVdsManualy = 959,

        AddExistingNFSStorageDomain = 960,
        AddExistingSANStorageDomain = 961,

        //Storage Server Connection
        AddStorageServerConnection = 1000,
        RemoveStorageServerConnection = 1002,
        ConnectHostToStoragePoolServers = 1004,
        DisconnectHostFromStoragePoolServers = 1005,
        ConnectStorageToVds = 1006,

        //set a pool to a status
        SetStoragePoolStatus = 1007,

        ConnectAllHostsToLun = 1008,

        AddEventSubscription = 1100,
        RemoveEventSubscription = 1101,
        /// <summary>
        /// 1200 to 1209, ending with Monitor.
        /// </summary>
        DataCenters = 1200,
        Clusters,
        Hosts,
        Storage,
        VirtualMachines,
        Pools,
        Templates,
        Users,
        Events,
        Monitor,
        SetConfigurationValue = 1300,
        // members VdcBLL uses, appended
        ActivateStorageDomainConnection = 1400,
        AddVdsToKnownDisconnectedHosts = 1401,
        AttachAdGroupToVmFromPoolAndRunSysPrep = 1402,
        ClearVdsMigrationDestinationCache = 1403,
        CloneAndRemoveImage = 1404,
        DailyBackup = 1405,
        DisconnectVmDevice = 1406,
        GetEntityFromExternalDatabase = 1407,
        InitializeStorage = 1408,
        MergeVmDiskSnapshots = 1409,
        ProcessDownStorage = 1410,
        ProcessIfPoolNotOperational = 1411,
        RemoteviewerInfoBind = 1412,
        RemoteviewerInfoUnBind = 1413,
        SPMStart = 1414,
        SPMStop = 1415,
        SetVdsStatus = 1416,
        VdsHibernation = 1417,
        VdsRefreshHostDevices = 1418,
    }
}
