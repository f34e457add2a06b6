/// <summary>
/// abstract all backend errors
/// </summary>
using System;
using System.Runtime.Serialization;

namespace VdcCommon.Errors
{
    /// <summary>
    /// Error codes exchanged between services. [Serializable] lets binary formatters store a
    /// member's underlying int. [DataContract] with a bare [EnumMember()] sends each member's name
    /// as its wire text. So both a member's name and its number form part of the contract: renaming
    /// noVM changes the text peers must match, and renumbering it changes what the integer 1 maps
    /// to.
    /// </summary>
    [Serializable]
    [DataContract]
    public enum VdcBllErrors
    {
        /// <summary>
        /// Done is 0, so default(VdcBllErrors), an unassigned field of this type and a cast from
        /// the integer 0 all read as Done. Any check that treats Done as success will therefore
        /// also accept a value that was never set.
        /// </summary>
        [EnumMember()]
        Done = 0,

        /// <summary>
        /// DataContract deserialization matches the incoming text against the names declared here.
        /// A name that is not declared, for example a code added only on the sending side, makes
        /// the deserializer throw instead of producing a number.
        /// </summary>
        [EnumMember()]
        noVM = 1,

        /// <summary>
        /// The value 2 is skipped. Casting the integer 2 to this type still compiles and runs, but
        /// Enum.IsDefined returns false and ToString yields "2". DataContractSerializer also
        /// refuses to serialize it, because no [EnumMember] name matches that value.
        /// </summary>
        [EnumMember()]
        nfsErr = 3,

        [EnumMember()]
        exist = 4,

        [EnumMember()]
        noVmType = 5,

        [EnumMember()]
        down = 6,

        [EnumMember()]
        copyerr = 7,

        [EnumMember()]
        sparse = 8,

        [EnumMember()]
        createErr = 9,

        [EnumMember()]
        noConPeer = 10,
        /// ERR_MISS_PARAM
        /// 
        [EnumMember()]
        MissParam = 11,

        [EnumMember()]
        migrateErr = 12,

        [EnumMember()]
        imageErr = 13,
        /// ERR_OUT_OF_MEM
        /// 
        [EnumMember()]
        outOfMem = 14,

        /// 
        /// ERR_INTERNAL
        /// 
        [EnumMember()]
        unexpected = 16,
        /// 
        /// ERR_VOLUME_FORMAT
        /// 
        [EnumMember()]
        unsupFormat = 17,
        /// 
        /// ERR_VDS_TICKET_FAILED
        /// 
        [EnumMember()]
        ticketErr = 18,

        /// <summary>
        /// The numbers 15 and 20 are unassigned on either side of this member. Like 2, they give
        /// undefined values when an integer is cast to this type, and they fail DataContract
        /// serialization.
        /// </summary>
        [EnumMember()]
        nonresp = 19,

        /// <summary>
        /// Members 21 to 28 use upper-case names with an ERR_ prefix. The name is the serialized
        /// form, so this casing is what peers send and receive. Normalising it to match the members
        /// above would change the wire text.
        /// </summary>
        [EnumMember()]
        ERR_BAD_PARAMS = 21,
        [EnumMember()]
        ERR_BAD_ADDR = 22,
        [EnumMember()]
        ERR_BAD_NIC = 23,
        [EnumMember()]
        ERR_USED_NIC = 24,
        [EnumMember()]
        ERR_BAD_BONDING = 25,
        [EnumMember()]
        ERR_BAD_VLAN = 26,
        [EnumMember()]
        ERR_BAD_BRIDGE = 27,
        [EnumMember()]
        ERR_USED_BRIDGE = 28,

        /// <summary>
        /// recovery stands alone at 99. Nothing is defined from 29 to 98, so integers in that span
        /// have no name here.
        /// </summary>
        [EnumMember()]
        recovery = 99,
        /// 
        /// VDC General Exception
        /// 
        [EnumMember()]
        GeneralException = 100,

        /// 
        /// General Volume Exception
        /// 
        [EnumMember()]
        StorageException = 200,
        /// 
        /// Volume Doesn't Exists
        /// 
        [EnumMember()]
        VolumeDoesNotExist = 201,
        /// 
        /// Incorrect Format
        /// 
        [EnumMember()]
        IncorrectFormat = 202,
        /// 
        /// Volume it is busy
        /// 
        [EnumMember()]
        VolumeIsBusy = 203,

        /// <summary>
        /// The volume block runs without gaps from StorageException at 200 to createVolumeSizeError
        /// at 229. The numbers 230 to 249 are unused before the image block.
        /// </summary>
        [EnumMember()]
        VolumeImageHasChildren = 204,

        [EnumMember()]
        VolumeCreationError = 205,
        [EnumMember()]
        VolumeExtendingError = 206,
        [EnumMember()]
        VolumeMetadataReadError = 207,
        [EnumMember()]
        VolumeMetadataWriteError = 208,
        /// 
        /// can't find the volmue directory
        /// 
        [EnumMember()]
        VolumeAccessError = 209,

        [EnumMember()]
        VolumeUnlinkError = 210,

        [EnumMember()]
        VolumeImageDoesNotExist = 211,

        [EnumMember()]
        VolumeAlreadyExists = 212,

        [EnumMember()]
        VolumeNonWritable = 213,

        [EnumMember()]
        VolumeNonShareable = 214,

        [EnumMember()]
        VolumeOwnershipError = 215,

        [EnumMember()]
        VolumeCannotGetParent = 216,

        [EnumMember()]
        CannotCloneVolume = 217,

        [EnumMember()]
        CannotShareVolume = 218,

        [EnumMember()]
        SharedVolumeNonWritable = 219,

        [EnumMember()]
        InternalVolumeNonWritable = 220,

        [EnumMember()]
        CannotModifyVolumeTime = 221,

        [EnumMember()]
        CannotDeleteVolume = 222,

        [EnumMember()]
        CannotDeleteSharedVolume = 223,

        [EnumMember()]
        NonLeafVolumeNotWritable = 224,

        [EnumMember()]
        VolumeCopyError = 225,

        /// <summary>
        /// Members 226 to 229 begin with a lower-case letter. Their text, casing included, is what
        /// DataContract writes and expects, so they must be referenced exactly as written.
        /// </summary>
        [EnumMember()]
        createIllegalVolumeSnapshotError = 226,

        [EnumMember()]
        prepareIllegalVolumeError = 227,

        [EnumMember()]
        createVolumeRollbackError = 228,

        [EnumMember()]
        createVolumeSizeError = 229,
        /// <summary>
        /// Image codes fill 250 to 266 without gaps. The next defined value is 300, so 267 to 299
        /// are free.
        /// </summary>
        [EnumMember()]
        ImagesActionError = 250,
        [EnumMember()]
        TemplateCreationError = 251,
        [EnumMember()]
        MergeSnapshotsError = 252,
        [EnumMember()]
        MoveImageError = 253,
        [EnumMember()]
        ImagePathError = 254,
        [EnumMember()]
        ImageValidationError = 255,
        [EnumMember()]
        ImageDeleteError = 256,
        [EnumMember()]
        ImageIsNotEmpty = 257,
        [EnumMember()]
        ImageIsEmpty = 258,
        [EnumMember()]
        SourceImageActionError = 259,
        [EnumMember()]
        DestImageActionError = 260,
        [EnumMember()]
        CopyImageError = 261,
        [EnumMember()]
        ImageIsNotLegalChain = 262,
        [EnumMember()]
        CouldNotValideTemplateOnTargetDomain = 263,
        [EnumMember()]
        MultipleMoveImageError = 264,
        [EnumMember()]
        OverwriteImageError = 265,
        [EnumMember()]
        MoveTemplateImageError = 266,
        /// <summary>
        /// Storage-pool codes fill 300 to 328. The block ends well short of the domain block at
        /// 350, which leaves room for pool codes between them.
        /// </summary>
        [EnumMember()]
        StoragePoolActionError = 300,
        [EnumMember()]
        StoragePoolCreationError = 301,
        [EnumMember()]
        StoragePoolConnectionError = 302,
        [EnumMember()]
        StoragePoolDisconnectionError = 303,
        [EnumMember()]
        StoragePoolMasterNotFound = 304,
        [EnumMember()]
        StorageUpdateVmError = 305,
        [EnumMember()]
        ReconstructMasterError = 306,
        [EnumMember()]
        StoragePoolTooManyMasters = 307,
        [EnumMember()]
        StoragePoolDestroyingError = 308,
        [EnumMember()]
        StoragePoolUnknown = 309,

        [EnumMember()]
        StoragePoolHasPotentialMaster = 310,
        [EnumMember()]
        StoragePoolInternalError = 311,
        [EnumMember()]
        ImageMissingFromVm = 312,
        [EnumMember()]
        StoragePoolNotConnected = 313,
        [EnumMember()]
        GetIsoListError = 314,


        [EnumMember()]
        GetFloppyListError = 315,
        [EnumMember()]
        StoragePoolAlreadyExists = 316,
        [EnumMember()]
        IsoCannotBeMasterDomain = 317,
        [EnumMember()]
        StoragePoolCheckError = 318,
        [EnumMember()]
        BackupCannotBeMasterDomain = 319,
        [EnumMember()]
        MissingOvfFileFromVM = 320,
        [EnumMember()]
        ImageNotOnTargetDomain = 321,
        [EnumMember()]
        VMPathNotExists = 322,
        [EnumMember()]
        CannotConnectMultiplePools = 323,
        [EnumMember()]
        StoragePoolWrongMaster = 324,
        [EnumMember()]
        StoragePoolConnected = 325,
        [EnumMember()]
        StoragePoolHigherVersionMasterFound = 326,
        [EnumMember()]
        StoragePoolDescriptionTooLongError = 327,
        [EnumMember()]
        TooManyDomainsInStoragePoolError = 328,
        /// <summary>
        /// Storage-domain codes fill 350 to 389, the largest unbroken block in the enum. Codes of
        /// the 390s are unused before the task block.
        /// </summary>
        [EnumMember()]
        StorageDomainActionError = 350,
        [EnumMember()]
        StorageDomainCreationError = 351,
        [EnumMember()]
        StorageDomainFormatError = 352,
        [EnumMember()]
        StorageDomainOwnershipError = 353,
        [EnumMember()]
        StorageDomainAttachError = 354,
        [EnumMember()]
        StorageDomainMasterError = 355,
        [EnumMember()]
        StorageDomainDetachError = 356,
        [EnumMember()]
        StorageDomainDeactivateError = 357,
        [EnumMember()]
        StorageDomainDoesNotExist = 358,
        [EnumMember()]
        StorageDomainActivateError = 359,
        [EnumMember()]
        StorageDomainFSNotMounted = 360,
        [EnumMember()]
        StorageDomainFSNotEmpty = 361,

        [EnumMember()]
        StorageDomainMetadataCreationError = 362,
        [EnumMember()]
        StorageDomainMetadataFileMissing = 363,

        [EnumMember()]
        StorageDomainMetadataFileNotFound = 364,
        [EnumMember()]
        StorageDomainAlreadyExists = 365,
        [EnumMember()]
        StorageDomainMasterUnmountError = 366,
        [EnumMember()]
        BlockStorageDomainMasterFSCKError = 367,
        [EnumMember()]
        BlockStorageDomainMasterMountError = 368,

        [EnumMember()]
        StorageDomainNotActive = 369,
        [EnumMember()]
        StorageDomainMasterCopyError = 370,
        [EnumMember()]
        StorageDomainLayoutError = 371,
        [EnumMember()]
        StorageDomainTypeError = 372,
        [EnumMember()]
        GetStorageDomainListError = 373,
        [EnumMember()]
        VolumesZeroingError = 374,
        [EnumMember()]
        StorageDomainNotMemberOfPool = 375,
        [EnumMember()]
        StorageDomainStatusError = 376,
        [EnumMember()]
        StorageDomainCheckError = 377,
        [EnumMember()]
        StorageDomainTypeNotBackup = 378,
        [EnumMember()]
        StorageDomainAccessError = 379,
        [EnumMember()]
        StorageDomainAlreadyAttached = 380,
        [EnumMember()]
        StorageDomainStateTransitionIllegal = 381,
        [EnumMember()]
        StorageDomainActive = 382,
        [EnumMember()]
        CannotDetachMasterStorageDomain = 383,
        [EnumMember()]
        FileStorageDomainStaleNFSHandle = 384,
        [EnumMember()]
        StorageDomainInsufficientPermissions = 385,
        [EnumMember()]
        StorageDomainClassError = 386,
        [EnumMember()]
        StorageDomainDescriptionTooLongError = 387,
        [EnumMember()]
        StorageDomainIsMadeFromTooManyPVs = 388,
        [EnumMember()]
        TooManyPVsInVG = 389,
        /// <summary>
        /// Task codes run from 400 to 413, then jump to 420, 430 and 440 to 442. Integers in the
        /// gaps, for example 415 or 425, are undefined for this type.
        /// </summary>
        [EnumMember()]
        InvalidTask = 400,
        [EnumMember()]
        UnknownTask = 401,
        [EnumMember()]
        TaskClearError = 402,
        [EnumMember()]
        TaskNotFinished = 403,
        [EnumMember()]
        InvalidTaskType = 404,
        [EnumMember()]
        AddTaskError = 405,
        [EnumMember()]
        TaskInProgress = 406,
        [EnumMember()]
        TaskMetaDataSaveError = 407,
        [EnumMember()]
        TaskMetaDataLoadError = 408,
        [EnumMember()]
        TaskDirError = 409,
        [EnumMember()]
        TaskStateError = 410,
        [EnumMember()]
        TaskAborted = 411,
        [EnumMember()]
        UnmanagedTask = 412,
        [EnumMember()]
        TaskPersistError = 413,
        [EnumMember()]
        InvalidJob = 420,
        [EnumMember()]
        InvalidRecovery = 430,
        [EnumMember()]
        InvalidTaskMng = 440,
        [EnumMember()]
        TaskStateTransitionError = 441,
        [EnumMember()]
        TaskHasRefs = 442,
        /// <summary>
        /// Storage-server, iSCSI and multipath codes fill 450 to 468. Their names mix prefixes such
        /// as Storage, Get, Add, Remove, Set, iSCSI and Multipath, so a search by prefix alone
        /// misses some of them.
        /// </summary>
        [EnumMember()]
        StorageServerActionError = 450,
        [EnumMember()]
        StorageServerConnectionError = 451,
        [EnumMember()]
        StorageServerDisconnectionError = 452,
        [EnumMember()]
        StorageServerValidationError = 453,
        [EnumMember()]
        StorageServeriSCSIError = 454,
        [EnumMember()]
        MultipathRestartError = 455,
        [EnumMember()]
        GetiSCSISessionListError = 456,
        [EnumMember()]
        AddiSCSIPortalError = 457,
        [EnumMember()]
        RemoveiSCSIPortalError = 458,
        [EnumMember()]
        RemoveiSCSINodeError = 459,
        [EnumMember()]
        AddiSCSINodeError = 460,
        [EnumMember()]
        SetiSCSIAuthError = 461,
        [EnumMember()]
        SetiSCSIUsernameError = 462,
        [EnumMember()]
        SetiSCSIPasswdError = 463,
        [EnumMember()]
        iSCSILoginError = 464,
        [EnumMember()]
        iSCSISetupError = 465,
        [EnumMember()]
        DeviceNotFound = 466,
        [EnumMember()]
        MultipathSetupError = 467,
        [EnumMember()]
        StorageTypeError = 468,

        /// VOLUME_GROUP_ERROR
        /// 
        [EnumMember()]
        VolumeGroupActionError = 500,
        /// <summary>
        /// Volume-group codes fill 500 to 515, directly after the VolumeGroupActionError member at
        /// 500.
        /// </summary>
        [EnumMember()]
        VolumeGroupPermissionsError = 501,
        [EnumMember()]
        VolumeGroupCreateError = 502,
        [EnumMember()]
        VolumeGroupExtendError = 503,
        [EnumMember()]
        VolumeGroupSizeError = 504,
        [EnumMember()]
        VolumeGroupAlreadyExistsError = 505,
        [EnumMember()]
        VolumeGroupDoesNotExist = 506,
        [EnumMember()]
        VolumeGroupRenameError = 507,
        [EnumMember()]
        VolumeGroupRemoveError = 508,
        [EnumMember()]
        VolumeGroupUninitialized = 509,
        [EnumMember()]
        VolumeGroupReadTagError = 510,
        [EnumMember()]
        VolumeGroupAddTagError = 511,
        [EnumMember()]
        VolumeGroupRemoveTagError = 512,
        [EnumMember()]
        VolumeGroupScanError = 513,
        [EnumMember()]
        GetVolumeGroupListError = 514,
        [EnumMember()]
        VolumeGroupHasDomainTag = 515,

        /// <summary>
        /// Logical-volume codes fill 550 to 571. Similar names sit close together, such as
        /// LogicalVolumeScanError at 557 and LogicalVolumesScanError at 569, so choose members by
        /// exact name.
        /// </summary>
        [EnumMember()]
        CannotCreateLogicalVolume = 550,
        [EnumMember()]
        CannotRemoveLogicalVolume = 551,
        [EnumMember()]
        CannotDeactivateLogicalVolume = 552,
        [EnumMember()]
        CannotAccessLogicalVolume = 553,
        [EnumMember()]
        LogicalVolumeExtendError = 554,
        [EnumMember()]
        LogicalVolumesListError = 555,
        [EnumMember()]
        LogicalVolumeRefreshError = 556,
        [EnumMember()]
        LogicalVolumeScanError = 557,
        [EnumMember()]
        CannotActivateLogicalVolume = 558,
        [EnumMember()]
        LogicalVolumePermissionsError = 559,
        [EnumMember()]
        LogicalVolumeAddTagError = 560,
        [EnumMember()]
        LogicalVolumeRemoveTagError = 561,
        [EnumMember()]
        GetLogicalVolumeTagError = 562,
        [EnumMember()]
        GetLogicalVolumesByTagError = 563,
        [EnumMember()]
        GetAllLogicalVolumeTagsError = 564,
        [EnumMember()]
        GetLogicalVolumeDevError = 565,
        [EnumMember()]
        LogicalVolumeRenameError = 566,
        [EnumMember()]
        CannotWriteAccessLogialVolume = 567,
        [EnumMember()]
        CannotSetRWLogicalVolume = 568,
        [EnumMember()]
        LogicalVolumesScanError = 569,
        [EnumMember()]
        CannotActivateLogicalVolumes = 570,
        [EnumMember()]
        GetLogicalVolumeDataError = 571,
        /// 
        /// BLOCK_DEVICE_ERROR
        /// 
        [EnumMember()]
        BlockDeviceActionError = 600,
        /// <summary>
        /// Block-device codes fill 600 to 607 and stop there. The next group starts at 650.
        /// </summary>
        [EnumMember()]
        PhysDevInitializationError = 601,
        [EnumMember()]
        LVMSetupError = 602,
        [EnumMember()]
        CouldNotRetrievePhysicalVolumeList = 603,
        [EnumMember()]
        LogicalVolumeAlreadyExists = 604,
        [EnumMember()]
        CouldNotRetrieveLogicalVolumesList = 605,
        [EnumMember()]
        InvalidPhysDev = 606,
        [EnumMember()]
        PartitionedPhysDev = 607,

        /// 
        /// General SPM Exceptions
        /// 
        [EnumMember()]
        SpmStartError = 650,
        /// <summary>
        /// Lock and start/stop codes continue from 650 to 658. Nothing is defined between 659 and
        /// 699.
        /// </summary>
        [EnumMember()]
        AcquireLockFailure = 651,
        [EnumMember()]
        SpmParamsMismatch = 652,
        [EnumMember()]
        SpmStopError = 653,
        [EnumMember()]
        SpmStatusError = 654,
        [EnumMember()]
        SpmFenceError = 655,
        [EnumMember()]
        IsSpm = 656,

        [EnumMember()]
        DomainAlreadyLocked = 657,

        [EnumMember()]
        DomainLockDoesNotExist = 658,

        /// <summary>
        /// HostIdMismatch stands alone at 700, between the block ending at 658 and the metadata
        /// block starting at 750.
        /// </summary>
        [EnumMember()]
        HostIdMismatch = 700,

        /// 
        /// META DATA EXCEPTIONS
        /// 

        [EnumMember()]
        MetaDataKeyError = 750,
        /// <summary>
        /// Metadata codes fill 750 to 756. Import and export codes follow at 800 to 803.
        /// </summary>
        [EnumMember()]
        MetaDataKeyNotFoundError = 751,
        [EnumMember()]
        MetaDataSealIsBroken = 752,
        [EnumMember()]
        MetaDataValidationError = 753,
        [EnumMember()]
        MetaDataMappingError = 754,
        [EnumMember()]
        MetaDataParamError = 755,
        [EnumMember()]
        MetadataOverflowError = 756,
        [EnumMember()]
        ImportError = 800,
        [EnumMember()]
        ImportInfoError = 801,
        [EnumMember()]
        ImportUnknownType = 802,
        [EnumMember()]
        ExportError = 803,

        /// <summary>
        /// Only 850 and 851 are defined in this block. ResourceException itself sits far away at
        /// 3000, so the two are not numerically adjacent.
        /// </summary>
        [EnumMember()]
        ResourceNamespaceNotEmpty = 850,
        [EnumMember()]
        ResourceTimeout = 851,

        /// <summary>
        /// Members whose names end in Exception are enum values, not exception types. Code refers
        /// to them as VdcBllErrors.NotImplementedException and so on, so they do not clash with
        /// System exception types of the same name.
        /// </summary>
        [EnumMember()]
        InvalidParameterException = 1000,
        [EnumMember()]
        InvalidDefaultExceptionException = 1001,

        [EnumMember()]
        NotImplementedException = 2000,

        /// <summary>
        /// Codes 2001 to 2008 form one block after NotImplementedException at 2000. Nothing is
        /// defined between 1002 and 1999 or between 2009 and 2999.
        /// </summary>
        [EnumMember()]
        MiscFileReadException = 2001,
        [EnumMember()]
        MiscFileWriteException = 2002,
        [EnumMember()]
        MiscBlockReadException = 2003,
        [EnumMember()]
        MiscBlockWriteException = 2004,
        [EnumMember()]
        OperationInProgress = 2005,
        [EnumMember()]
        MiscBlockWriteIncomplete = 2006,
        [EnumMember()]
        MiscBlockReadIncomplete = 2007,
        [EnumMember()]
        MiscDirCleanupFailure = 2008,

        /// 
        /// Resource Exceptions
        /// 
        [EnumMember()]
        ResourceException = 3000,

        /// 
        /// Volume General Exceptions
        /// 
        [EnumMember()]
        VolumeGeneralException = 4000,

        /// 
        /// Invalid Unicode argument
        /// 
        [EnumMember()]
        UnicodeArgumentException = 4900,

        /// <summary>
        /// The value 5000 is unused. From 5001 upward the names are mostly upper case with
        /// underscores, and a few simple names such as VDC, DB and LICENSE sit at the start of the
        /// block.
        /// </summary>
        [EnumMember()]
        VDC = 5001,
        [EnumMember()]
        DB = 5002,
        [EnumMember()]
        LICENSE = 5003,
        [EnumMember()]
        RESOURCE_MANAGER_VDS_NOT_FOUND = 5004,
        [EnumMember()]
        RESOURCE_MANAGER_CANT_ALLOC_VDS_RUN = 5005,
        [EnumMember()]
        IRS_IMAGE_STATUS_ILLEGAL = 5006,
        [EnumMember()]
        RESOURCE_MANAGER_VM_SNAPSHOT_MISSMATCH = 5007,
        [EnumMember()]
        VDS_SHUTDOWN_ERROR = 5008,
        [EnumMember()]
        IRS_REPOSITORY_NOT_FOUND = 5009,
        [EnumMember()]
        MAC_POOL_INITIALIZATION_FAILED = 5010,
        [EnumMember()]
        MAC_POOL_NOT_INITIALIZED = 5011,
        [EnumMember()]
        MAC_POOL_NO_MACS_LEFT = 5012,
        [EnumMember()]
        DB_INIT = 5013,
        [EnumMember()]
        VM_POOL_CANNOT_ALLOCATE_VM = 5014,
        [EnumMember()]
        RESOURCE_MANAGER_CANT_ALLOC_VDS_MIGRATION = 5015,
        [EnumMember()]
        RESOURCE_MANAGER_MIGRATION_FAILED_AT_DST = 5016,
        [EnumMember()]
        VM_INVALID_SERVER_CLUSTER_ID = 5017,
        [EnumMember()]
        VM_TEMPLATE_CANT_LOCATE_DISKS_IN_DB = 5018,
        [EnumMember()]
        USER_FAILED_POPULATE_DATA = 5019,
        [EnumMember()]
        DB_NO_SUCH_VM = 5020,
        [EnumMember()]
        VDS_FENCING_OPERATION_FAILED = 5021,
        [EnumMember()]
        VDS_NETWORK_ERROR = 5022,
        [EnumMember()]
        NO_FREE_VM_IN_POOL = 5023,
        /// <summary>
        /// From 5024 the names switch back to mixed case within the same block. The block ends at
        /// 5031, and 5032 to 5999 are unused.
        /// </summary>
        [EnumMember()]
        StorageUnavailableError = 5024,
        [EnumMember()]
        DomainNotExistError = 5025,
        [EnumMember()]
        MissingMasterDomainIdError = 5026,
        [EnumMember()]
        CannotRetrieveDataStructureError = 5027,
        [EnumMember()]
        StorageDomainAPLConflict = 5028,
        [EnumMember()]
        StoragePoolProblematic = 5029,
        [EnumMember()]
        STORAGE_POOL_STATUS_HANDLE_SPM_CONTENDING_CHANGE_TO_PREOPERATIONAL = 5030,
        [EnumMember()]
        PrepareImageErr = 5031,
        // members VdcBLL uses, appended
        [EnumMember()]
        CopyTemplateFailed = 6000,
        /// <summary>
        /// The members from 6000 to 6018 are numbered in ordinal order of their names, upper-case
        /// letters sorting before lower-case. A member added after them would take 6019 so that no
        /// value repeats.
        /// </summary>
        [EnumMember()]
        CreateSnapshotFailed = 6001,
        [EnumMember()]
        DefaultVdcBLLException = 6002,
        [EnumMember()]
        EMPTY_POOL = 6003,
        [EnumMember()]
        ENTITY_NOT_FOUND = 6004,
        [EnumMember()]
        ErrorCantFindCluster = 6005,
        [EnumMember()]
        IRSErrorException = 6006,
        [EnumMember()]
        MISSING_OS_TEMPLATE_IMAGE_INFO = 6007,
        [EnumMember()]
        ManagementNetworkOperationFailedException = 6008,
        [EnumMember()]
        NOT_RESPONDING_VDS = 6009,
        [EnumMember()]
        NoImagesFound = 6010,
        [EnumMember()]
        RUNVM_FAILED = 6011,
        [EnumMember()]
        RUNVM_NO_VDS_IN_GROUP = 6012,
        [EnumMember()]
        VDS_AGENT_CANNOT_BE_REACHED = 6013,
        [EnumMember()]
        VDS_BROKER_COMMAND_FAILURE = 6014,
        [EnumMember()]
        VDS_FENCING_NOT_SUPPORTED = 6015,
        [EnumMember()]
        VDS_NO_READY = 6016,
        [EnumMember()]
        VM_CANNOT_PERFORM_TEMPLATE_FROM_SNAPSHOT_BAD_VM_STATUS = 6017,
        /// <summary>
        /// C# accepts two members with the same value. ToString of that number then returns only
        /// one of the names, and DataContract serialization writes that name. A new member
        /// therefore needs a number that no other member here uses.
        /// </summary>
        [EnumMember()]
        VdcBLLException = 6018,
    }

}
