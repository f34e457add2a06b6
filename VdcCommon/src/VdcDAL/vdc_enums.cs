/*
 * Declares the shared enumerations and a few small interfaces that describe states and settings of
 * virtual machines, hosts, storage pools and domains, disks, images and user sessions. Most enums
 * carry [Serializable] or DataContract, and most of the DataContract ones mark each member with
 * EnumMember, so their values can cross serialization boundaries such as the event listener
 * contract, whose methods take VdsMovedToNonOperationalType, StoragePoolStatus and SessionState.
 * Several enums end with members added after a marker comment; these take implicit values one past
 * the member before them, so their position fixes their numbers. The interfaces IVdcUser, IImage
 * and IVdcQueryable only declare properties for implementing classes to supply.
 */
using System;
using System.Collections.Generic;

namespace VdcDAL
{
    /// <summary>
    /// Unassigned is pinned to -1, so default(VMStatus), and any field never set, reads as Down (0)
    /// rather than Unassigned; the other values run 0 through 18 with no gaps, each fixed
    /// explicitly.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContractAttribute]
    public enum VMStatus
    {
        [System.Runtime.Serialization.EnumMember]
        Unassigned = -1,
        [System.Runtime.Serialization.EnumMember]
        Down = 0,
        [System.Runtime.Serialization.EnumMember]
        Up = 1,
        [System.Runtime.Serialization.EnumMember]
        PoweringUp = 2,
        [System.Runtime.Serialization.EnumMember]
        PoweredDown = 3,
        [System.Runtime.Serialization.EnumMember]
        Paused = 4,
        [System.Runtime.Serialization.EnumMember]
        MigratingFrom = 5,
        [System.Runtime.Serialization.EnumMember]
        MigratingTo = 6,
        [System.Runtime.Serialization.EnumMember]
        Unknown = 7,
        [System.Runtime.Serialization.EnumMember]
        NotResponding = 8,
        [System.Runtime.Serialization.EnumMember]
        WaitForLaunch = 9,
        [System.Runtime.Serialization.EnumMember]
        RebootInProgress = 10,
        [System.Runtime.Serialization.EnumMember]
        SavingState = 11,
        [System.Runtime.Serialization.EnumMember]
        RestoringState = 12,
        [System.Runtime.Serialization.EnumMember]
        Suspended = 13,
        [System.Runtime.Serialization.EnumMember]
        ImageIllegal = 14,
        [System.Runtime.Serialization.EnumMember]
        ImageLocked = 15,
        [System.Runtime.Serialization.EnumMember]
        PoweringDown = 16,
        [System.Runtime.Serialization.EnumMember]
        Error = 17,
        [System.Runtime.Serialization.EnumMember]
        PreparingForHibernate = 18,
    }

    /// <summary>
    /// The two values are 0 and 2, with no member at 1, so casting 1 to this type gives an unnamed
    /// value for which Enum.IsDefined returns false.
    /// </summary>
    [Serializable]
    public enum VDSNiceType
    {
        RHEL = 0,
        RHEVH = 2
    }

    /// <summary>
    /// VdsCBC has no explicit value and follows the member fixed at 2, so it equals 3; inserting a
    /// member ahead of it would change that number.
    /// </summary>
    [Serializable]
    public enum VDSType
    {
        VDS = 0,
        PowerClient = 1,
        oVirtNode = 2,
        // members VdcBLL uses, appended
        VdsCBC,
    }
    
    /// <summary>
    /// Values are implicit, so the first member is 0 and therefore the default, and the second is
    /// 1.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContractAttribute]
    public enum HypervisorType
    {
        [System.Runtime.Serialization.EnumMember]
        KVM,
        [System.Runtime.Serialization.EnumMember]
        Xen
    }

    /// <summary>
    /// Values follow declaration order: Restart 0, Start 1, Stop 2, Status 3, so a field never
    /// assigned holds Restart.
    /// </summary>
    [Serializable]
    public enum FenceActionType
    {
        Restart, 
        Start, 
        Stop, 
        Status}

    /// <summary>
    /// The appended members continue after PowerSave = 2, giving VmCount 3 and VmCountDistributeVm
    /// 4. This enum carries the data contract but no [Serializable].
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute]
    public enum VdsSelectionAlgorithm
    {
        [System.Runtime.Serialization.EnumMember]
        None=0,
        [System.Runtime.Serialization.EnumMember]
        EvenlyDistribute=1,
        [System.Runtime.Serialization.EnumMember]
        PowerSave=2,
        // members VdcBLL uses, appended
        [System.Runtime.Serialization.EnumMember]
        VmCount,
        [System.Runtime.Serialization.EnumMember]
        VmCountDistributeVm,
    }

    /// <summary>
    /// Numbering differs from SpmStatus below, where SPM is 0, Contend 1 and Free 2; here SPM is 2,
    /// so casting a VdsSpmStatus.SPM integer to SpmStatus yields Free. Convert between the two by
    /// member, not by number.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContractAttribute]
    public enum VdsSpmStatus
    {
        [System.Runtime.Serialization.EnumMember]
        None = 0,
        [System.Runtime.Serialization.EnumMember]
        Contending = 1,
        [System.Runtime.Serialization.EnumMember]
        SPM = 2
    }

    /// <summary>
    /// No member holds 2, because the member at 1 is followed by one fixed at 3. The member after
    /// the marker comment takes 28, one past the explicit 27.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContractAttribute]
    public enum VmOsType
    {
        [System.Runtime.Serialization.EnumMember]
        Unassigned = 0,
        [System.Runtime.Serialization.EnumMember]
        WindowsXP = 1,
        [System.Runtime.Serialization.EnumMember]
        Windows2003 = 3,
        [System.Runtime.Serialization.EnumMember]
        Windows2008 = 4,
        [System.Runtime.Serialization.EnumMember]
        OtherLinux = 5,
        [System.Runtime.Serialization.EnumMember]
        Other = 6,
        [System.Runtime.Serialization.EnumMember]
        RHEL5 = 7,
        [System.Runtime.Serialization.EnumMember]
        RHEL4 = 8,
        [System.Runtime.Serialization.EnumMember]
        RHEL3 = 9,
        [System.Runtime.Serialization.EnumMember]
        Windows2003x64 = 10,
        [System.Runtime.Serialization.EnumMember]
        Windows7 = 11,
        [System.Runtime.Serialization.EnumMember]
        Windows7x64 = 12,
        [System.Runtime.Serialization.EnumMember]
        RHEL5x64 = 13,
        [System.Runtime.Serialization.EnumMember]
        RHEL4x64 = 14,
        [System.Runtime.Serialization.EnumMember]
        RHEL3x64 = 15,
        [System.Runtime.Serialization.EnumMember]
        Windows2008x64 = 16,
        [System.Runtime.Serialization.EnumMember]
        Windows2008R2x64 = 17,
        [System.Runtime.Serialization.EnumMember]
        WindowsOther = 18,
        [System.Runtime.Serialization.EnumMember]
        Windows = 19,
        [System.Runtime.Serialization.EnumMember]
        WindowsVista = 20,
        [System.Runtime.Serialization.EnumMember]
        Windows8 = 21,
        [System.Runtime.Serialization.EnumMember]
        Windows8X64 = 22,
        [System.Runtime.Serialization.EnumMember]
        Windows2012x64 = 23,
        [System.Runtime.Serialization.EnumMember]
        Windows2012X64_plus = 24,
        [System.Runtime.Serialization.EnumMember]
        Windows2008R2x64_plus = 25,
        [System.Runtime.Serialization.EnumMember]
        Windows10 = 26,
        [System.Runtime.Serialization.EnumMember]
        Windows10x64 = 27,
        // members VdcBLL uses, appended
        [System.Runtime.Serialization.EnumMember]
        RHEL6x64,
    }

    [Serializable]
    public enum VmPoolType
    {
        Automatic = 0,
        Manual = 1,
        TimeLease = 2
    }

    /// <summary>
    /// None is -1, so default(VdcRole) is User (0) rather than None; code that needs an unset role
    /// has to assign None explicitly.
    /// </summary>
    [Serializable]
    public enum VdcRole
    {
        None = -1,
        User = 0,
        Admin = 1,
        PowerUser = 2
    }

    [Serializable]
    [System.Runtime.Serialization.DataContractAttribute]
    public enum OperationMode
    {
        [System.Runtime.Serialization.EnumMember]
        FullVirtualized=0 ,
        [System.Runtime.Serialization.EnumMember]
        ParaVirtualized=1
    }

    [Serializable]
    [System.Runtime.Serialization.DataContractAttribute]
    public enum VmInterfaceType
    {
        rtl8139_pv = 0,
        rtl8139 = 1,
        e1000 = 2,
        pv = 3,
    }

    /// <summary>
    /// Normal is 0, so an exit status that was never set reads as Normal.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute]
    public enum VmExitStatus
    {
        [System.Runtime.Serialization.EnumMember]
        Normal = 0,
        [System.Runtime.Serialization.EnumMember]
        Error = 1
    }

    [System.Runtime.Serialization.DataContractAttribute]
    public enum VmTemplateStatus
    {
        [System.Runtime.Serialization.EnumMember]
        OK = 0,
        [System.Runtime.Serialization.EnumMember]
        Locked = 1,
        [System.Runtime.Serialization.EnumMember]
        Illegal = 2,
    }

    [Serializable]
    public enum MigrationMethod
    {
        /// <summary>
        /// VM is suspended and migrated to the dst, then un-suspended
        /// </summary>
        OFFLINE = 0,
        /// <summary>
        /// VM is live migrated to dst
        /// </summary>
        ONLINE = 1
    }

    /// <summary>
    /// NonOperational is declared first and so is 0: a NetworkStatus left at its default is
    /// NonOperational, not Operational.
    /// </summary>
    public enum NetworkStatus
    {
        NonOperational,
        Operational
    }

    [Serializable]
    [System.Runtime.Serialization.DataContractAttribute]
    public enum DiskInterface
    {
        [System.Runtime.Serialization.EnumMember]
        IDE,
        [System.Runtime.Serialization.EnumMember]
        SCSI,
        [System.Runtime.Serialization.EnumMember]
        VirtIO,
    }

    /// <summary>
    /// Memory, after the marker comment, follows Temp = 5 and so is 6.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContractAttribute]
    public enum DiskType
    {
        [System.Runtime.Serialization.EnumMember]
        Unassigned,
        [System.Runtime.Serialization.EnumMember]
        System,
        [System.Runtime.Serialization.EnumMember]
        Data,
        [System.Runtime.Serialization.EnumMember]
        Shared,
        [System.Runtime.Serialization.EnumMember]
        Swap,
        [System.Runtime.Serialization.EnumMember]
        Temp,
        // members VdcBLL uses, appended
        [System.Runtime.Serialization.EnumMember]
        Memory,
    }

    [Serializable]
    [System.Runtime.Serialization.DataContractAttribute]
    public enum ImageOperation
    {
        [System.Runtime.Serialization.EnumMember]
        Unassigned,
        [System.Runtime.Serialization.EnumMember]
        Copy,
        [System.Runtime.Serialization.EnumMember]
        Move,
    }    

    /// <summary>
    /// Implicit values run UNKNOWN 0 through ALL 4; LOCALFS = 5 restates the next value in
    /// sequence, pinning it, and POSIXFS then takes 6.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContractAttribute]
    public enum StorageType
    {
        [System.Runtime.Serialization.EnumMember]
        UNKNOWN,
        [System.Runtime.Serialization.EnumMember]
        NFS,
        [System.Runtime.Serialization.EnumMember]
        FCP,
        [System.Runtime.Serialization.EnumMember]
        ISCSI,
        [System.Runtime.Serialization.EnumMember]
        ALL,
        [System.Runtime.Serialization.EnumMember]
        LOCALFS = 5,
        // members VdcBLL uses, appended
        [System.Runtime.Serialization.EnumMember]
        POSIXFS,
    }

    /// <summary>
    /// [Flags] with power-of-two values lets roles combine: Management | Storage is 6, and its
    /// ToString gives "Management, Storage". None is implicitly 0, so test one role with (value
    /// &amp; Storage) != 0 or HasFlag rather than with equality.
    /// </summary>
    [Serializable]
    [Flags]
    [System.Runtime.Serialization.DataContractAttribute]
    public enum VdsInterfaceType
    {
        None,
        /// <summary>
        /// Not used!
        /// </summary>
        General = 1,
        Management = 2,
        Storage = 4,
        Guests = 8
    }

    /// <summary>
    /// Values follow declaration order, Uninitialized 0 through Contend 5, so a pool status never
    /// set reads as Uninitialized. StoragePoolStatusChange and StoragePoolStatusChanged in the
    /// event listener contract take this type.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContractAttribute]
    public enum StoragePoolStatus
    {
        /// <summary>
        /// Storage Pool object was created but not initialized yet.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Uninitialized,
        /// <summary>
        /// Storage Pool is connected to one host and can be operational.
        /// May also mean that we are trying to connect to more hosts in the
        /// storage pool so we can achieve full connectivity.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Up,
        /// <summary>
        /// Maintainance mode.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Maintanance,
        /// <summary>
        /// We were unable to connect to enough hosts - not operational.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        NotOperational,
        /// <summary>
        /// This storage pool is managed by a different host that is potentially
        /// in higher version.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Problematic,
        /// <summary>
        /// We requested pool to be created on this host.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Contend
    }

    [Serializable]
    [System.Runtime.Serialization.DataContractAttribute]
    public enum VmType
    {
        [System.Runtime.Serialization.EnumMember]
        Desktop,
        [System.Runtime.Serialization.EnumMember]
        Server,        
    };

    /// <summary>
    /// Values start at 3 (Unassigned) and end at 5 (RAW). default(VolumeFormat) is 0, which no
    /// member names, so a field never set is not Unassigned and fails Enum.IsDefined.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContractAttribute]
    public enum VolumeFormat
    {
        [System.Runtime.Serialization.EnumMember]
        Unassigned = 3,
        [System.Runtime.Serialization.EnumMember]
        COW = 4,
        [System.Runtime.Serialization.EnumMember]
        RAW = 5
    }

    [Serializable]
    [System.Runtime.Serialization.DataContractAttribute]
    public enum VolumeType
    {
        [System.Runtime.Serialization.EnumMember]
        Unassigned,
        [System.Runtime.Serialization.EnumMember]
        Preallocated,
        [System.Runtime.Serialization.EnumMember]
        Sparse
    }
    

    [System.Runtime.Serialization.DataContractAttribute]
    public enum StorageDomainSharedStatus
    {
        [System.Runtime.Serialization.EnumMember]
        Unattached,
        [System.Runtime.Serialization.EnumMember]
        Active,
        [System.Runtime.Serialization.EnumMember]
        InActive,
        [System.Runtime.Serialization.EnumMember]
        Mixed,
        [System.Runtime.Serialization.EnumMember]
        Locked,
    }

    /// <summary>
    /// Unknown comes first and is 0, so a domain status never set reads as Unknown; the last
    /// member, PreparingForMaintenance, is 6.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute]
    public enum StorageDomainStatus
    {
        [System.Runtime.Serialization.EnumMember]
        Unknown,
        [System.Runtime.Serialization.EnumMember]
        Uninitialized,
        [System.Runtime.Serialization.EnumMember]
        Unattached,
        [System.Runtime.Serialization.EnumMember]
        Active,
        [System.Runtime.Serialization.EnumMember]
        InActive,
        [System.Runtime.Serialization.EnumMember]
        Locked,
        [System.Runtime.Serialization.EnumMember]
        PreparingForMaintenance
    }

    /// <summary>
    /// Master is 0 and therefore the default value; the appended ExportDummyDomain follows Unknown
    /// = 4 and is 5.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute]
    public enum StorageDomainType
    {
        [System.Runtime.Serialization.EnumMember]
        Master,
        [System.Runtime.Serialization.EnumMember]
        Data,
        [System.Runtime.Serialization.EnumMember]
        ISO,
        [System.Runtime.Serialization.EnumMember]
        ImportExport,
        [System.Runtime.Serialization.EnumMember]
        Unknown,
        // members VdcBLL uses, appended
        [System.Runtime.Serialization.EnumMember]
        ExportDummyDomain,
    }

    /// <summary>
    /// The single member Unknown is 0, so every default value is named, while any other integer
    /// cast to this type is not.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute]
    public enum StorageDomainOwnerType
    {
        [System.Runtime.Serialization.EnumMember]
        Unknown,
    }

    [Serializable]
    [System.Runtime.Serialization.DataContractAttribute]
    public enum ImageStatus
    {
        [System.Runtime.Serialization.EnumMember]
        Unassigned,
        [System.Runtime.Serialization.EnumMember]
        OK,
        [System.Runtime.Serialization.EnumMember]
        LOCKED,
        [System.Runtime.Serialization.EnumMember]
        INVALID,
        [System.Runtime.Serialization.EnumMember]
        ILLEGAL
    };

    /// <summary>
    /// Implicit values run SPM 0 through NOT_STICKY_MEMBER 6; with SPM at 0, a field never set
    /// reads as SPM.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContractAttribute]
    public enum SpmStatus
    {
        [System.Runtime.Serialization.EnumMember]
        SPM,
        [System.Runtime.Serialization.EnumMember]
        Contend,
        [System.Runtime.Serialization.EnumMember]
        Free,
        [System.Runtime.Serialization.EnumMember]
        Unknown_Pool,
        [System.Runtime.Serialization.EnumMember]
        SPM_ERROR,
        [System.Runtime.Serialization.EnumMember]
        UNINITIALIZED,
        [System.Runtime.Serialization.EnumMember]
        NOT_STICKY_MEMBER,
    }

    [Serializable]
    [System.Runtime.Serialization.DataContractAttribute]
    public enum InterfaceStatus
    {
        [System.Runtime.Serialization.EnumMember]
        None,
        [System.Runtime.Serialization.EnumMember]
        Up,
        [System.Runtime.Serialization.EnumMember]
        Down,
    }

    [System.Runtime.Serialization.DataContractAttribute]
    public enum NetworkBootProtocol
    {
        [System.Runtime.Serialization.EnumMember]
        None,
        [System.Runtime.Serialization.EnumMember]
        Dhcp,
        [System.Runtime.Serialization.EnumMember]
        StaticIp,
    }

    /// <summary>
    /// The first member is 0 and so the default origin; the other two are 1 and 2.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContractAttribute]
    public enum OriginType
    {
        [System.Runtime.Serialization.EnumMember]
        TELVATIX,
        [System.Runtime.Serialization.EnumMember]
        VMWARE,
        [System.Runtime.Serialization.EnumMember]
        XEN,
    }

    /// <summary>
    /// Manual is 0, so a recovery mode never set reads as Manual.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContractAttribute]
    public enum RecoveryMode
    {
        [System.Runtime.Serialization.EnumMember]
        Manual,
        [System.Runtime.Serialization.EnumMember]
        Safe,
        [System.Runtime.Serialization.EnumMember]
        Fast,
    }
    
    /// <summary>
    /// Off is 0 and the default; On is 1.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContractAttribute]
    public enum PropagateErrors
    {
        [System.Runtime.Serialization.EnumMember]
        Off,
        [System.Runtime.Serialization.EnumMember]
        On
    }

    /// <summary>
    /// vnc is 0 and so the display type of a field never set.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContractAttribute]
    public enum DisplayType
    {
        [System.Runtime.Serialization.EnumMember]
        vnc,
        [System.Runtime.Serialization.EnumMember]
        qxl,
        [System.Runtime.Serialization.EnumMember]
        none,
    }

    /// <summary>
    /// Enabled is 0, so a UsbPolicy never set reads as Enabled.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute]
    public enum UsbPolicy
    {
        [System.Runtime.Serialization.EnumMember]
        Enabled,
        [System.Runtime.Serialization.EnumMember]
        Disabled
    };

    [Serializable]
    public enum DefaultDisplayTypeEnum
    {
        RdpNoUseLocal,
        RdpUseLocal,
        Spice
    }

    /// <summary>
    /// Declaration order fixes the values: Unknown 0, UserLoggedOn 1, Locked 2, Active 3, LoggedOff
    /// 4, UserSwitching 5, then the appended RebootInProgress 6 and Unregistering 7. The event
    /// listener contract lists this type as a known type, and HandleVmSessionStateChanged takes it.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute]
    public enum SessionState
    {
        [System.Runtime.Serialization.EnumMember]
        Unknown,
        [System.Runtime.Serialization.EnumMember]
        UserLoggedOn,
        [System.Runtime.Serialization.EnumMember]
        Locked,
        [System.Runtime.Serialization.EnumMember]
        Active
        ,
        [System.Runtime.Serialization.EnumMember]
        LoggedOff,
        [System.Runtime.Serialization.EnumMember]
        UserSwitching,
        // members VdcBLL uses, appended
        [System.Runtime.Serialization.EnumMember]
        RebootInProgress,
        [System.Runtime.Serialization.EnumMember]
        Unregistering,
    }


    /// <summary>
    /// Unassigned is 0 and so the default; explicit values reach Kdumping = 17, and the three
    /// appended members take 18, 19 and 20 in order. Shared names carry different numbers than in
    /// VMStatus, for example Up is 3 here and 1 there, so a cast between the two by number does not
    /// keep the name.
    /// </summary>
    [Serializable]
    public enum VDSStatus
    {
        Unassigned = 0,
        Down = 1,
        Maintenance = 2,
        Up = 3,
        NonResponsive = 4,
        Error = 5,
        Installing = 6,
        InstallFailed = 7,
        Reboot = 8,
        PreparingForMaintenance = 9,
        NonOperational = 10,
        PendingApproval = 11,
        Initializing = 12,
        Problematic=13,
        RecoveryFailed = 14,
        ShuttingDown = 15,
        ActionTimeout = 16,
        Kdumping = 17,
        // members VdcBLL uses, appended
        MaintenanceEnclosure,
        MaintenanceFailed,
        NotInstalled,
    }

    public enum IrsCluStstus
    {
        Inactive=0,
        Active=1
    }
    public enum IrsNodeStatus
    {
        Offline=0,
        Online=1,
        Active=2,
        Standby=3
    }
    /// <summary>
    /// VdsNonOperational in the event listener contract receives this value. General is 0 and
    /// SetStoppedByUser is 7 by order, and the appended members take 8 (ERRNET_DEGRADED) through 12
    /// (UNREACHABLE).
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContractAttribute]
    public enum VdsMovedToNonOperationalType
    {
        General,
        Network,
        Domain,
        Initializing,
        NoKVM,
        Version,
        TIMEOUT,
        SetStoppedByUser,
        // members VdcBLL uses, appended
        ERRNET_DEGRADED,
        FAILED_RUN_ON_VDS,
        NotSupportedCpuFlags,
        UNEXPECTED_DOWN,
        UNREACHABLE,
    }
    /// <summary>
    /// Every member is a read-write string except UserId, a Guid; the interface holds no behaviour,
    /// so implementers decide how the values are filled.
    /// </summary>
    public interface IVdcUser
    {
        string Password { get; set; }
        Guid UserId { get; set; }
        string UserName { get; set; }
        string DomainControler { get; set; }
        string Browser { get; set; }
        string GroupNames { get; set; }
        string FirstName { get; set; }
        string SurName { get; set; }
        
        
    }

    /// <summary>
    /// image_guid is get-only here, so callers through this interface can read it but not assign
    /// it; every other property has a setter.
    /// </summary>
    public interface IImage
    {
        System.Guid image_guid { get;  }
        DateTime creation_date { get; set; }
        long size { get; set; }
        string internal_drive_mapping { get; set; }
        Guid container_guid { get; set; }
        string description { get; set; }
        Guid it_guid { get; set; }
        int read_rate_kb_per_sec { get; set; }
        int write_rate_kb_per_sec { get; set; }
        
    }

    /// <summary>
    /// Values follow declaration order, Hosts 0 through Desktops_Tab 9.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContractAttribute]
    public enum TabType
    {
        [System.Runtime.Serialization.EnumMember]
        Hosts,
        [System.Runtime.Serialization.EnumMember]
        Vms,
        [System.Runtime.Serialization.EnumMember]
        Users,
        [System.Runtime.Serialization.EnumMember]
        Templates,
        [System.Runtime.Serialization.EnumMember]
        Events,
        [System.Runtime.Serialization.EnumMember]
        DataCenters,
        [System.Runtime.Serialization.EnumMember]
        Clusters,
        [System.Runtime.Serialization.EnumMember]
        Storage,
        [System.Runtime.Serialization.EnumMember]
        Pools,
        [System.Runtime.Serialization.EnumMember]
        Desktops_Tab,
    }

    /// <summary>
    /// TagDC follows AdElementTag = 1 and so is 2.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContractAttribute]
    public enum TagsType
    {
        [System.Runtime.Serialization.EnumMember]
        GeneralTag,
        [System.Runtime.Serialization.EnumMember]
        AdElementTag,
        // members VdcBLL uses, appended
        [System.Runtime.Serialization.EnumMember]
        TagDC,
    }

    /// <summary>
    /// QueryableId is typed object, so a value-type key such as a Guid arrives boxed; compare ids
    /// with Equals, because == on two object references tests identity and is false for two
    /// separately boxed equal Guids. Implementers must also supply the members of
    /// IRegisterQueryUpdatedData.
    /// </summary>
    public interface IVdcQueryable : VdcCommon.VdcQueries.IRegisterQueryUpdatedData
    {
        System.Object QueryableId { get;}
        /// <summary>
        /// Only a getter is declared, so the list cannot be reassigned through this interface.
        /// </summary>
        List<string> ChangeablePropertiesList { get; } 
    }
}
