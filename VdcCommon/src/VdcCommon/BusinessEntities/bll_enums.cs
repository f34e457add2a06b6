namespace VdcCommon.BusinessEntities
{
    using System.ServiceModel;
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    public enum BootSequence : int {
        
        C = 0,
        
        DC = 1,
        
        N = 2,
        
        CDN = 3,
        
        CND = 4,
        
        DCN = 5,
        
        DNC = 6,
        
        NCD = 7,
        
        NDC = 8,
        
        CD = 9,
        
        D = 10,
        
        CN = 11,
        
        DN = 12,
        
        NC = 13,
        
        ND = 14,
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    public enum ConfigurationValues : int {
        
        MaxNumOfVmCpus = 0,
        
        MaxNumOfVmSockets = 1,
        
        MaxNumOfCpuPerSocket = 2,
        
        VirtualMachineDomainName = 3,
        
        VdcVersion = 4,
        
        SSLEnabled = 5,
        
        CipherSuite = 6,
        
        VmPoolLeaseDays = 7,
        
        VmPoolLeaseStartTime = 8,
        
        VmPoolLeaseEndTime = 9,
        
        MaxVmsInPool = 10,
        
        MaxVdsMemOverCommit = 11,
        
        MaxVdsMemOverCommitForServers = 12,
        
        AdUserName = 13,
        
        LocalAdminPassword = 14,
        
        ValidNumOfMonitors = 15,
        
        EnableUSBAsDefault = 16,
        
        SpiceSecureChannels = 17,
        
        SpiceReleaseCursorKeys = 18,
        
        SpiceToggleFullScreenKeys = 19,
        
        HighUtilizationForEvenlyDistribute = 20,
        
        RDPLoginWithFQN = 21,
        
        SpiceUsbAutoShare = 22,
        
        ExportDefaultPath = 23,
        
        ImportDefaultPath = 24,
        
        ComputerADPaths = 25,
        
        PowerClientGUI = 26,
        
        VdsSelectionAlgorithm = 27,
        
        LowUtilizationForEvenlyDistribute = 28,
        
        LowUtilizationForPowerSave = 29,
        
        HighUtilizationForPowerSave = 30,
        
        CpuOverCommitDurationMinutes = 31,
        
        InstallVds = 32,
        
        IrsClusterStatusRefreshRate = 33,
        
        AsyncTaskPollingRate = 34,
        
        VdsFenceType = 35,
        
        VdsFenceOptions = 36,
        
        VdsFenceOptionMapping = 37,
        
        VcpuConsumptionPercentage = 38,
        
        CertificateFingerPrint = 39,
        
        SearchResultsLimit = 40,
        
        MaxDiskSize = 41,
        
        RedirectServletReportsPage = 42,
        
        RedirectServletReportsPageError = 43,
        
        EnableSpiceRootCertificateValidation = 44,
        
        VMMinMemorySizeInMB = 45,
        
        VM32BitMaxMemorySizeInMB = 46,
        
        VM64BitMaxMemorySizeInMB = 47,
        
        VmPriorityMaxValue = 48,
        
        StorageDomainNameSizeLimit = 49,
        
        StoragePoolNameSizeLimit = 50,
        
        SANWipeAfterDelete = 51,
        
        AuthenticationMethod = 52,
        
        LocalStorageEnabled = 53,
        
        UserDefinedVMProperties = 54,
        
        PredefinedVMProperties = 55,
        
        SupportCustomProperties = 56,

        VdsFenceOptionTypes = 57,

        ServerCPUList = 58,

        SupportedClusterLevels = 59,

        ProductRPMVersion = 60,

        RhevhLocalFSPath = 61,

        CustomPublicConfig_AppsWebSite = 62,

    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    public enum CopyVolumeType : int {
        
        SharedVol = 0,
        
        InternalVol = 1,
        
        LeafVol = 2,
    }
    
    public enum DateEnumForSearch : int {
        
        Today = 1,
        
        Yesterday = 2,
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    public enum DiskInterface : int {
        
        IDE = 0,
        
        SCSI = 1,
        
        VirtIO = 2,
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    public enum DiskType : int {
        
        Unassigned = 0,
        
        System = 1,
        
        Data = 2,
        
        Shared = 3,
        
        Swap = 4,
        
        Temp = 5,
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    public enum DisplayType : int {
        
        vnc = 0,
        
        qxl = 1,
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    public enum EventNotificationMethods : int {

        EMAIL = 0,
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    public enum FenceActionType : int {
        
        Restart = 0,
        
        Start = 1,
        
        Stop = 2,
        
        Status = 3,
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    public enum FileTypeExtension : int {
        
        Unknown = 0,
        
        ISO = 1,
        
        Floppy = 2,
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    public enum HypervisorType : int {
        
        KVM = 0,
        
        Xen = 1,
    }
}
