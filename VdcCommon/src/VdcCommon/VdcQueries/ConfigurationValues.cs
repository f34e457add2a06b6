/*
 * Names of configuration settings a query can ask for. No member sets a value, so each value is
 * the member's position. The enum carries no data-contract attributes. Inserting or reordering a
 * member shifts every value after it.
 */
namespace VdcCommon.VdcQueries
{
    public enum ConfigurationValues
    {
        /// <summary>
        /// First member, so it is 0 and is also default(ConfigurationValues).
        /// </summary>
        MaxNumOfVmCpus,
        MaxNumOfVmSockets,
        MaxNumOfCpuPerSocket,
        VirtualMachineDomainName,
        VdcVersion,
        SSLEnabled,
        CipherSuite,
        VmPoolLeaseDays,
        VmPoolLeaseStartTime,
        VmPoolLeaseEndTime,
        MaxVmsInPool,
        MaxVdsMemOverCommit,
        MaxVdsMemOverCommitForServers,
        AdUserName,
        AdUserPassword,
        LocalAdminPassword,
        ValidNumOfMonitors,
        EnableUSBAsDefault,
        SpiceSecureChannels,
        SpiceReleaseCursorKeys,
        SpiceToggleFullScreenKeys,
        HighUtilizationForEvenlyDistribute,
        RDPLoginWithFQN,
        SpiceUsbAutoShare,
        ExportVmDefaultPath,
        ImportDefaultPath,
        ComputerADPaths,
        PowerClientGUI,
        VdsSelectionAlgorithm,
        LowUtilizationForEvenlyDistribute,
        LowUtilizationForPowerSave,
        HighUtilizationForPowerSave,
        CpuOverCommitDurationMinutes,
        InstallVds,
        IrsClusterStatusRefreshRate,
        AsyncTaskPollingRate,
        VdsFenceType,
        VdsFenceOptions,
        VcpuConsumptionPercentage,
        CertificateFingerPrint,
        SearchResultsLimit,
        MaxDiskSize,
        EnableSpiceRootCertificateValidation,
        VMMinMemorySizeInMB,
        VM32BitMaxMemorySizeInMB,
        VM64BitMaxMemorySizeInMB,
        VmPriorityMaxValue,
        StorageDomainNameSizeLimit,
        StoragePoolNameSizeLimit,
        /// <summary>
        /// ProductRPMVersion is 49, counting from MaxNumOfVmCpus at 0.
        /// </summary>
        ProductRPMVersion,
        ADAttributeString,
        DefaultMaxVCpuPerCore,
        VmPoolDefaultMaximumLeasePeriod,
        // members VdcBLL uses, appended
        ApplicationUserVersion,
        SpiceUsesSsl,
        UseSecureConnectionWithServers,
        SysPrepWindowsXpDefaultMem,
    }
}
