using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.XPath;
using System.IO;
using log4net;

namespace VdcUtils
{
    /// <summary>
    /// Members take implicit int values in declaration order. Inserting or removing a member shifts
    /// the number of every member after it, so new settings are safest added at the end. Each
    /// member carries its default value and a TypeConverter naming the type the value is read as.
    /// The OptionBehaviour attribute marks paths, passwords, comma-separated lists and values
    /// resolved through another setting.
    /// </summary>
    public enum ConfigValues : int
    {

        /// <summary>
        /// User ID of 'administrator' in AD
        /// </summary>
        [DefaultValue("9b9002d1-ec33-4083-8a7b-31f6b8931648"), TypeConverter(typeof(string))]
        AdUserId,
        /// <summary>
        /// DataBase engine type the system uses. 
        /// </summary>
        [DefaultValue("SQLServer"), TypeConverter(typeof(string))]
        DBEngine,
        /// <summary>
        /// The value is in minutes, and the default is 5.
        /// </summary>
        [DefaultValue(5), TypeConverter(typeof(int))]
        PSAsyncActionTimeOutInMinutes,
        /// <summary>
        /// DataBase Serch Query run command time out.
        /// </summary>
        [DefaultValue(120), TypeConverter(typeof(int))]
        SelectCommandTimeout,

        /// <summary>
        /// The default is a name string, not a path.
        /// </summary>
        [DefaultValue("VdcDbConnection"), TypeConverter(typeof(string))]
        DefaultDataBaseName,

        /// <summary>
        /// AD user name for adding hosts to domain
        /// </summary>
        [DefaultValue("administrator"), TypeConverter(typeof(string))]
        AdUserName,

        /// <summary>
        /// This is flagged as a Path, the same as VdsErrorsFileName.
        /// </summary>
        [DefaultValue("AppErrors.resx"), TypeConverter(typeof(string))]
        [OptionBehaviour(OptionBehaviour.Path)]
        AppErrorsFileName,

        /// <summary>
        /// Path for vds errors resource file
        /// </summary>
        [OptionBehaviour(OptionBehaviour.Path), TypeConverter(typeof(string))]
        [DefaultValue("VdsmErrors.resx")]
        VdsErrorsFileName,


        /// <summary>
        /// This carries the Password behaviour, the same as LocalAdminPassword below.
        /// </summary>
        [OptionBehaviour(OptionBehaviour.Password), TypeConverter(typeof(string))]
        [DefaultValue("")]
        AdUserPassword,
        /// <summary>
        /// Local admin password on vdsm for new installed server (in case)
        /// </summary>
        [TypeConverter(typeof(string))]
        [OptionBehaviour(OptionBehaviour.Password)]
        [DefaultValue("")]
        LocalAdminPassword,

        /// <summary>
        /// AD Domain name to add to the hosts
        /// </summary>
        [DefaultValue("PRIRIVIA.EXAMPLE"), TypeConverter(typeof(string))]
        DomainName,

        /// <summary>        /// Timeout of vds in sec   
        /// </summary>
        [DefaultValue(180), TypeConverter(typeof(int))]
        vdsTimeout,

        /// <summary>
        /// Refresh rate of vds in sec
        /// </summary>
        [DefaultValue(2), TypeConverter(typeof(int))]
        VdsRefreshRate,

        /// <summary>
        /// How often is the resource polled for status updates, in seconds
        /// </summary>
        [DefaultValue(10), TypeConverter(typeof(int))]
        AsyncTaskPollingRate,

        /// <summary>
        /// Whether we should issue a revert command on the hosts, when we need to roll back a task
        /// </summary>
        [DefaultValue(false), TypeConverter(typeof(bool))]
        UseRevertTask,

        /// <summary>
        /// How often is the tasks state cache refreshed, in seconds
        /// </summary>
        [DefaultValue(60), TypeConverter(typeof(int))]
        AsyncTaskStatusCacheRefreshRateInSeconds,

        /// <summary>
        /// How often is the tasks state cached, in minutes
        /// </summary>
        [DefaultValue(5), TypeConverter(typeof(int))]
        AsyncTaskStatusCachingTimeInMinutes,

        /// <summary>
        /// How long will a zombie task be kept, in minutes
        /// </summary>
        [DefaultValue(300), TypeConverter(typeof(int))]
        AsyncTaskZombieTaskLifeInMinutes,

        /// <summary>
        /// How often is the user info cached, in seconds
        /// </summary>
        [DefaultValue(3600), TypeConverter(typeof(int))]
        UserRefreshRate,

        /// <summary>
        /// In what hour (Server time) of day will do the audit log data cleaning
        /// </summary>
        [DefaultValue("03:35:35"), TypeConverter(typeof(DateTime))]
        AuditLogCleanupTime,

        /// <summary>
        /// Age threashold of messages which are included in the aging log  
        /// </summary>
        [DefaultValue(30), TypeConverter(typeof(int))]
        AuditLogAgingThreashold,
        /// <summary>
        /// Minimum MAC port address for Guests on VDC
        /// </summary>
        [DefaultValue("00:1A:4A:16:72:XX"), TypeConverter(typeof(string))]
        MigrationMinPort,
        /// <summary>
        /// MAC port for Guests on VDC
        /// </summary>
        [DefaultValue(100), TypeConverter(typeof(int))]
        MigrationPortRange,
        /// <summary>
        /// Should we log xmlrpc traffic (primarily for debugging purposes)
        /// </summary>
        [DefaultValue(false), TypeConverter(typeof(bool))]
        LogXmlRpcData,
        /// <summary>
        /// List of fence types; a comma separated list
        /// </summary>
        [DefaultValue("drac5,ilo,ipmilan,rsa,bladecenter,alom,apc,eps,wti,rsb"), TypeConverter(typeof(string))]
        VdsFenceType,
        /// <summary>
        /// List of fence types options; a semi-colon separated list; types are to be separated
        /// by a comma
        /// </summary>
        [DefaultValue("drac5:secure=yes,ilo:ssl=yes,ipmilan:,rsa:secure=yes,bladecenter:secure=yes,alom:secure=yes,apc:secure=yes,eps:,wti:secure=yes,rsb:"), TypeConverter(typeof(string))]
        VdsFenceOptions,
        /// <summary>
        /// Options mapping between the VDC configuration and VDS fence options,
        /// the value placed in the VDS options is taken from the DB, from the VDS table rows:
        /// ipport, port, slot, secure.
        /// ';' separated
        /// </summary>
        [DefaultValue("alom:secure=secure,port=ipport;apc:secure=secure,port=ipport,slot=port;bladecenter:secure=secure,port=ipport,slot=port;drac5:secure=secure,port=ipport;eps:slot=port;ilo:secure=ssl,port=ipport;ipmilan:;rsa:secure=secure,port=ipport;rsb:;wti:secure=secure,port=ipport,slot=port"), TypeConverter(typeof(string))]
        VdsFenceOptionMapping,
        /// <summary>
        /// List of options and their type to be validated, in order to knoe if
        /// we use quotes when asembling the command-line for the options
        /// </summary>
        [DefaultValue("secure=bool,port=int,slot=int"), TypeConverter(typeof(string))]
        VdsFenceOptionTypes,
        /// <summary>
        /// Number of times we retry a fence status command, if the result was unknown (returned no results)
        /// </summary>
        [DefaultValue(3), TypeConverter(typeof(int))]
        FenceStopStatusRetries,
        /// <summary>
        /// Delay to wait before retrying a failed fence status command, after previous fence command,
        /// also used between stop action to on action,in sec
        /// </summary>
        [DefaultValue(60), TypeConverter(typeof(int))]
        FenceStopStatusDelayBetweenRetriesInSec,
        /// <summary>
        /// True to get the most updated rpms (use repository directory in the isos)
        /// </summary>
        [DefaultValue(true), TypeConverter(typeof(bool))]
        UseTELVATIXRepositoryRPMs,
        /// <summary>
        /// scripts folder path
        /// </summary>
        [DefaultValue(@"scripts\"), TypeConverter(typeof(string))]
        [OptionBehaviour(OptionBehaviour.Path)]
        ScriptsPath,
        /// <summary>
        /// OVirt upload path on the server
        /// </summary>
        [DefaultValue("/data/updates/ovirt-node-image.iso"), TypeConverter(typeof(string))]
        [OptionBehaviour(OptionBehaviour.Path)]
        oVirtUploadPath,
        /// <summary>
        /// Path of repository that can store OVirt ISOs
        /// </summary>
        [DefaultValue("RHEV-H Installer"), TypeConverter(typeof(string))]
        [OptionBehaviour(OptionBehaviour.Path)]
        oVirtISOsRepositoryPath,
        /// <summary>
        /// OVirt upgrade script name file on server
        /// </summary>
        [DefaultValue("/usr/share/vdsm-reg/vdsm-upgrade"), TypeConverter(typeof(string))]
        oVirtUpgradeScriptName,
        /// <summary>
        /// Name of vdc Bootstrap installer file name in product ISO
        /// </summary>
        [DefaultValue("vds_installer.py"), TypeConverter(typeof(string))]
        BootstrapInstallerFileName,
        /// <summary>
        /// script that creates certificate for vdc and complete the installation of the host
        /// </summary>
        [DefaultValue("/usr/share/vdsm-reg/ovirt-vdsm-gen-cert.py"), TypeConverter(typeof(string))]
        CBCCertificateScriptName,
        /// <summary>
        /// script that complete the installation of the host
        /// </summary>
        [DefaultValue("/usr/share/vdsm-reg/ovirt-vdsm-complete.py"), TypeConverter(typeof(string))]
        CBCCloseCertificateScriptName,
        /// <summary>
        /// Amount of years vds certificate is valid
        /// </summary>
        [DefaultValue(5), TypeConverter(typeof(int))]
        VdsCertificateValidityInYears,
        /// <summary>
        /// Flag that tell if the VdcBLL Will be run in Different worker process than the UI
        /// </summary>
        [DefaultValue(false), TypeConverter(typeof(bool))]
        RemoteBackend,
        /// <summary>
        /// Flag that tell if the worker process needs the user authentication
        /// </summary>
        [DefaultValue(true), TypeConverter(typeof(bool))]
        RemoteUserBackend,
        /// <summary>
        ///  Remote Interface name
        /// </summary>
        [DefaultValue("Remoting"), TypeConverter(typeof(string))]
        RemoteInterface,
        /// <summary>
        ///  Remote default Interface name
        /// </summary>
        /// 
        [DefaultValue("AutoBackend_tcp"), TypeConverter(typeof(string))]
        AutoRemoteInterface,
        /// <summary>
        /// Address of vdc to connect to the vdc remoting server in multi processs mode
        /// </summary>
        [DefaultValue(""), TypeConverter(typeof(string))]
        RemoteUri,
        /// <summary>
        /// parameters/os/users/users/@userID		where value = 'USERID'
        ///</summary>
        [DefaultValue("USERID"), TypeConverter(typeof(string))]
        UserId,
        /// <summary>
        /// parameters/os/users/users/@password 	where value = 'PASSW0RD':
        ///</summary>
        [DefaultValue("PASSW0RD"), TypeConverter(typeof(string))]
        [OptionBehaviour(OptionBehaviour.Password)]
        Password,

        /// <summary>
        /// Maximum time a host can be in a (VDSStatus.status = 5) (VDSStatus.status = 10)
        /// </summary>
        [DefaultValue(900), TypeConverter(typeof(int))]
        VdsFailTimeout,

        /// <summary>
        /// If requests should include VmType.Desktop in search results by default for normal users
        /// </summary>
        [DefaultValue(true), TypeConverter(typeof(bool))]
        IncludeDesktop,

        /// <summary>
        /// Limitation of number of search results
        /// </summary>
        [DefaultValue(100), TypeConverter(typeof(int))]
        SearchResultsLimit,

        /// <summary>
        /// Number of failed migration attempts in order to force a reset an owning VDS that was successfully
        /// fenced in the failed attempts
        /// </summary>
        [DefaultValue(2), TypeConverter(typeof(int))]
        VDSAttemptsToResetCount,
        /// <summary>
        /// Minumum time in seconds to pass before allowing a reset of a VDS that was fenced, per 
        /// failed attempt. 
        /// </summary>
        [DefaultValue(30), TypeConverter(typeof(int))]
        TimeoutToResetVdsInSeconds,

        /// <summary>
        /// Domain name to set in new VM
        /// </summary>
        [DefaultValue("VirtualMachineDomainName"), TypeConverter(typeof(string))]
        VirtualMachineDomainName,

        /// <summary>
        /// Windows 2003 os product key (License UI only)
        /// </summary>
        [DefaultValue(""), TypeConverter(typeof(string))]
        ProductKey2003,

        /// <summary>
        /// Windows 2003 x64 os product key (License UI only)
        /// </summary>
        [DefaultValue(""), TypeConverter(typeof(string))]
        ProductKey2003x64,

        /// <summary>
        /// Windows 2008 os product key (License UI only)
        /// </summary>
        [DefaultValue(""), TypeConverter(typeof(string))]
        ProductKey2008,

        /// <summary>
        /// Windows 2008x64 os product key (License UI only)
        /// </summary>
        [DefaultValue(""), TypeConverter(typeof(string))]
        ProductKey2008x64,

        /// <summary>
        /// Windows 2008 R2 product key (License UI only)
        /// </summary>
        [DefaultValue(""), TypeConverter(typeof(string))]
        ProductKey2008R2,

        /// <summary>
        /// Windows 7 os product key (License UI only)
        /// </summary>
        [DefaultValue(""), TypeConverter(typeof(string))]
        ProductKeyWindow7,

        /// <summary>
        /// Windows 7 x64 os product key (License UI only)
        /// </summary>
        [DefaultValue(""), TypeConverter(typeof(string))]
        ProductKeyWindow7x64,

        /// <summary>
        /// Product key (License UI only)
        /// </summary>
        [DefaultValue(""), TypeConverter(typeof(string))]
        ProductKey,

        /// <summary>
        /// With the default of 10, this is above FreeSpaceCriticalLow, which is 5. Keeping Low
        /// above CriticalLow keeps the two levels in order.
        /// </summary>
        [DefaultValue(10), TypeConverter(typeof(int))]
        FreeSpaceLow,

        /// <summary>
        /// With the default of 5, this stays below FreeSpaceLow.
        /// </summary>
        [DefaultValue(5), TypeConverter(typeof(int))]
        FreeSpaceCriticalLow,

        /// <summary>
        /// MAC Pool address ranges separated by comma  (License UI only)
        /// </summary>
        [DefaultValue(""), TypeConverter(typeof(string))]
        MacPoolRanges,

        /// <summary>
        /// Is cluster service enabled
        /// </summary>
        [DefaultValue(false), TypeConverter(typeof(bool))]
        HasCluster,

        /// <summary>
        /// Virtual data center version.
        /// </summary>
        [DefaultValue("1.0.0.0"), TypeConverter(typeof(string))]
        VdcVersion,

        /// <summary>
        /// SSL Enabled (for XMLRPC requests)
        /// </summary>
        [DefaultValue(true), TypeConverter(typeof(bool))]
        SSLEnabled,

        /// <summary>
        /// Configuration specifying which cipher suite the vds and vdc should use
        /// </summary>
        [DefaultValue("DEFAULT"), TypeConverter(typeof(string))]
        CipherSuite,

        /// <summary>
        /// The lower bound of 10 stays below the MaxVmDiskSize default of 250.
        /// </summary>
        [DefaultValue(10), TypeConverter(typeof(int))]
        MinVmDiskSize,

        /// <summary>
        /// The upper bound of 250 stays above MinVmDiskSize.
        /// </summary>
        [DefaultValue(250), TypeConverter(typeof(int))]
        MaxVmDiskSize,

        [DefaultValue(40), TypeConverter(typeof(int))]
        StoragePoolNameSizeLimit,

        [DefaultValue(50), TypeConverter(typeof(int))]
        StorageDomainNameSizeLimit,

        /// <summary>
        /// The value is an int, with a default of 30.
        /// </summary>
        [DefaultValue(30), TypeConverter(typeof(int))]
        ImageCheckFailureMessageTimout,

        /// <summary>
        /// The value is an int, with a default of 30, the same as ImageCheckFailureMessageTimout.
        /// </summary>
        [DefaultValue(30), TypeConverter(typeof(int))]
        SlowStorageResponseMessageTimout,

        /// <summary>
        /// The number of VDS Runvm fatal returns attempts 
        /// </summary>
        [DefaultValue(3), TypeConverter(typeof(int))]
        NumberOfFailedRunsOnVds,

        /// <summary>
        /// The number of VDS Runvm fatal returns attempts 
        /// </summary>
        [DefaultValue(30), TypeConverter(typeof(int))]
        TimeToReduceFailedRunOnVdsInMinutes,

        /// <summary>
        /// The value is an int, with a default of 1000.
        /// </summary>
        [DefaultValue(1000), TypeConverter(typeof(int))]
        MaxRerunVmOnVdsCount,

        /// <summary>
        /// Directory containing configured cusotm actions on the vdc server
        /// </summary>
        [DefaultValue(@"CustomActions\"), TypeConverter(typeof(string))]
        [OptionBehaviour(OptionBehaviour.Path)]
        CustomActionsDirectoryPath,

        /// <summary>
        /// The time in seconds a custom action is given to complete before it timesout
        /// </summary>
        [DefaultValue(30), TypeConverter(typeof(int))]
        CustomActionsTimeout,

        /// <summary>
        /// Specifies if automode should logoff users or just send a message
        /// </summary>
        [DefaultValue("PerServer"), TypeConverter(typeof(string))]
        AutoMode,

        /// <summary>
        /// XP sysprep files location
        /// </summary>
        [DefaultValue(""), TypeConverter(typeof(string))]
        [OptionBehaviour(OptionBehaviour.Path)]
        SysPrepXPPath,
        /// <summary>
        /// 2K3 sysprep files location
        /// </summary>

        [DefaultValue(""), TypeConverter(typeof(string))]
        [OptionBehaviour(OptionBehaviour.Path)]
        SysPrep2K3Path,

        /// <summary>
        /// 2K8 sysprep files location
        /// </summary>
        [DefaultValue(""), TypeConverter(typeof(string))]
        [OptionBehaviour(OptionBehaviour.Path)]
        SysPrep2K8Path,

        /// <summary>
        /// 2K8 x64 sysprep files location
        /// </summary>
        [DefaultValue(""), TypeConverter(typeof(string))]
        [OptionBehaviour(OptionBehaviour.Path)]
        SysPrep2K8x64Path,

        /// <summary>
        /// 2K8R2 sysprep files location
        /// </summary>
        [DefaultValue(""), TypeConverter(typeof(string))]
        [OptionBehaviour(OptionBehaviour.Path)]
        SysPrep2K8R2Path,

        /// <summary>
        /// Windows 7 sysprep files location
        /// </summary>
        [DefaultValue(""), TypeConverter(typeof(string))]
        [OptionBehaviour(OptionBehaviour.Path)]
        SysPrepWindows7Path,

        /// <summary>
        /// Windows 7 x64 sysprep files location
        /// </summary>
        [DefaultValue(""), TypeConverter(typeof(string))]
        [OptionBehaviour(OptionBehaviour.Path)]
        SysPrepWindows7x64Path,


        /// <summary>
        /// Timeout in seconds before the client wants to perform an autopostback 
        /// </summary>
        [DefaultValue(7200), TypeConverter(typeof(int))]
        AutoPostbackDelay,

        /// <summary>
        /// The pool VM limit is 1000, the same as MaxRerunVmOnVdsCount.
        /// </summary>
        [DefaultValue(1000), TypeConverter(typeof(int))]
        MaxVmsInPool,

        /// <summary>
        /// This is a whole number of days.
        /// </summary>
        [DefaultValue(5), TypeConverter(typeof(int))]
        VmPoolLeaseDays,

        /// <summary>
        /// This is kept as a plain string, unlike AuditLogCleanupTime, which is read as a DateTime.
        /// Any parsing of the time happens where the value is used. The default start equals the
        /// default end.
        /// </summary>
        [DefaultValue("12:00"), TypeConverter(typeof(string))]
        VmPoolLeaseStartTime,

        /// <summary>
        /// This string has the same "12:00" form as the start time.
        /// </summary>
        [DefaultValue("12:00"), TypeConverter(typeof(string))]
        VmPoolLeaseEndTime,

        /// <summary>
        /// The default is "WORKGROUP".
        /// </summary>
        [DefaultValue("WORKGROUP"), TypeConverter(typeof(string))]
        DefaultWorkgroup,

        /// <summary>
        /// The default is "LDAP".
        /// </summary>
        [DefaultValue("LDAP"), TypeConverter(typeof(string))]
        AuthenticationMethod,

        /// <summary>
        /// Comma separated string array of valid numbers of monitors for VM
        /// </summary>
        [DefaultValue("1,2,4"), TypeConverter(typeof(List<string>))]
        [OptionBehaviour(OptionBehaviour.CommaSeparatedStringArray)]
        ValidNumOfMonitors,

        /// <summary>
        /// The per-VM CPU count, the socket count and the CPUs per socket each have their own
        /// limit. 16 sockets * 16 per socket = 256, which is more than this 16, so the total is
        /// bounded separately from the product.
        /// </summary>
        [DefaultValue(16), TypeConverter(typeof(int))]
        MaxNumOfVmCpus,

        /// <summary>
        /// Together with MaxNumOfCpuPerSocket, this can describe more CPUs than MaxNumOfVmCpus
        /// allows.
        /// </summary>
        [DefaultValue(16), TypeConverter(typeof(int))]
        MaxNumOfVmSockets,

        /// <summary>
        /// The default is 16, the same as the socket and total limits.
        /// </summary>
        [DefaultValue(16), TypeConverter(typeof(int))]
        MaxNumOfCpuPerSocket,

        /// <summary>
        /// The default is 1.
        /// </summary>
        [DefaultValue(1), TypeConverter(typeof(int))]
        NumberVmRefreshesBeforeSave,

        /// <summary>
        /// The default is zero.
        /// </summary>
        [DefaultValue(0), TypeConverter(typeof(int))]
        ImagesSyncronizationTimeout,

        /// <summary>
        /// The relative path to the key of telvatix in the CA folder.
        /// </summary>
        [DefaultValue(@"CA\keys\telvatix.pem"), TypeConverter(typeof(string))]
        [OptionBehaviour(OptionBehaviour.Path)]
        CATelvatixKey,

        /// <summary>
        /// relative path to the certificate file that is the CA certificate of this managmenet server 
        ///<para />(from the installation perspective - this is the second certificate in the chain)
        /// </summary>
        [DefaultValue(@"CA\ca.pem"), TypeConverter(typeof(string))]
        [OptionBehaviour(OptionBehaviour.Path)]
        CACertificatePath,

        ///<summary>
        // relative path to the CA base directory. All of CA related files are in this directory
        ///</summary>
        [DefaultValue(@"CA"), TypeConverter(typeof(string))]
        [OptionBehaviour(OptionBehaviour.Path)]
        CABaseDirectory,

        ///<summary>
        /// The certificate for telvatix web server
        ///</summary>
        [DefaultValue(""), TypeConverter(typeof(string))]
        [OptionBehaviour(OptionBehaviour.Path)]
        CertificateFileName,

        /// <summary>
        /// This carries the Password behaviour like the other password entries, and it defaults to
        /// an empty string.
        /// </summary>
        [DefaultValue(""), TypeConverter(typeof(string))]
        [OptionBehaviour(OptionBehaviour.Password)]
        CertificatePassword,

        /// <summary>
        /// the website certificate fingerprint, used by the installation 
        /// process to locate the certificate inside the certificate store
        /// </summary>
        [DefaultValue(""), TypeConverter(typeof(string))]
        CertificateFingerPrint,

        /// <summary>
        /// The CA certificate Fingerprint, used by the _setup to locate and validate 
        /// </summary>
        [DefaultValue(""), TypeConverter(typeof(string))]
        LicenseCertificateFingerPrint,

        /// <summary>
        /// Path to the RHEV-M webserver, to download files from: RemovalUtils.exe. Should be something like:
        /// http://hostname/Resources/
        /// </summary>
        [DefaultValue(""), TypeConverter(typeof(string))]
        VdcBootStrapUrl,


        /// <summary>
        /// URL for repository of RPMS (must allow to open directory with Internet Explorer as an *authenticated* user) 
        /// </summary>
        [DefaultValue(""), TypeConverter(typeof(string))]
        RpmsRepositoryUrl,

        /// <summary>
        /// Specifies whether hosts should be installed when added to the system or just added via the bootstrap utility
        /// </summary>
        [DefaultValue(true), TypeConverter(typeof(bool))]
        InstallVds,

        /// <summary>
        /// Specifies where the license is located
        /// </summary>
        [DefaultValue("License"), TypeConverter(typeof(string))]
        [OptionBehaviour(OptionBehaviour.Path)]
        LicenseDirectoryPath,

        /// <summary>
        /// Specifies if USB should be enabled by default for new VMs
        /// </summary>
        [DefaultValue(true), TypeConverter(typeof(bool))]
        EnableUSBAsDefault,

        /// <summary>
        /// timeout in seconds for SSH connection
        /// </summary>        
        [DefaultValue(600), TypeConverter(typeof(int))]
        SSHInactivityTimoutSeconds,

        /// <summary>
        /// Timeout in seconds for waiting for VDS to reboot
        /// </summary>
        [DefaultValue(120), TypeConverter(typeof(int))]
        ServerRebootTimeout,

        /// <summary>
        /// Timeout in seconds for waiting for VM to graceful shutdown
        /// </summary>
        [DefaultValue(40), TypeConverter(typeof(int))]
        VmGracefulShutdownTimeout,
        

        /// <summary>
        /// Max value priority of VM
        /// </summary>
        [DefaultValue(100), TypeConverter(typeof(int))]
        VmPriorityMaxValue,

        /// <summary>
        /// Custom message displayed before VMs shutdown when user click shutdown
        /// </summary>
        [DefaultValue("Shutting Down"), TypeConverter(typeof(string))]
        VmGracefulShutdownMessage,

        /// <summary>
        /// refresh rate of history searches check for deletion
        /// </summary>
        [DefaultValue(3), TypeConverter(typeof(int))]
        SearchesRefreshRateInSeconds,

        /// <summary>
        /// This is a comma-separated list but is typed as a plain string, so it is not split the
        /// way the CommaSeparatedStringArray entries are.
        /// </summary>
        [DefaultValue("smain,sinputs"), TypeConverter(typeof(string))]
        SpiceSecureChannels,

        /// <summary>
        /// The value is in minutes, as the name says.
        /// </summary>
        [DefaultValue(30), TypeConverter(typeof(int))]
        AutoSuspendTimeInMinutes,

        /// <summary>
        /// The key combination is held as text.
        /// </summary>
        [DefaultValue("shift+f12"), TypeConverter(typeof(string))]
        SpiceReleaseCursorKeys,

        /// <summary>
        /// This uses the same text form as SpiceReleaseCursorKeys.
        /// </summary>
        [DefaultValue("shift+f11"), TypeConverter(typeof(string))]
        SpiceToggleFullScreenKeys,

        [DefaultValue(true), TypeConverter(typeof(bool))]
        SpiceUsbAutoShare,

        [DefaultValue(true), TypeConverter(typeof(bool))]
        RDPLoginWithFQN,

        [DefaultValue(true), TypeConverter(typeof(bool))]
        UseSecureConnectionWithServers,

        /// <summary>
        /// The page size is an int, with a default of 500.
        /// </summary>
        [DefaultValue(500), TypeConverter(typeof(int))]
        MaxResultsPageSize,

        [DefaultValue("PririVia"), TypeConverter(typeof(string))]
        OrganizationName,

        /// <summary>
        /// This is typed as a string and empty by default, so it is not read as an int.
        /// </summary>
        [DefaultValue(""), TypeConverter(typeof(string))]
        NetConsolePort,

        [DefaultValue(true), TypeConverter(typeof(bool))]
        IsMultilevelAdministrationOn,

        /// <summary>
        /// The value is in minutes, as the name says.
        /// </summary>
        [DefaultValue(3), TypeConverter(typeof(int))]
        VdsRecoveryTimeoutInMintues,

        /// <summary>
        /// This is a separate, larger limit of 2047, apart from MaxVmDiskSize.
        /// </summary>
        [DefaultValue(2047), TypeConverter(typeof(int))]
        MaxDiskSize,

        /// <summary>
        /// Entries are separated by semicolons, and each entry has four colon-separated fields. The
        /// first field repeats across entries (2 and 3 each appear twice), so it cannot serve as a
        /// unique key. The third and fourth fields are themselves comma-separated lists.
        /// </summary>
        [DefaultValue("1:pentium3:vmx:pentium3;2:intel-qemu64-nx:vmx,sse2:qemu64,-nx,+sse2;3:intel-qemu64:vmx,sse2,nx:qemu64,+sse2;2:amd-qemu64-nx:svm,sse2:qemu64,-nx,+sse2;3:amd-qemu64:svm,sse2,nx:qemu64,+sse2"), TypeConverter(typeof(string))]
        ServerCPUList,

        [DefaultValue(true), TypeConverter(typeof(bool))]
        UseVdsBrokerInProc,

        [DefaultValue("RHEV-Agent"), TypeConverter(typeof(string))]
        AgentAppName,

        [DefaultValue("RHEV-Spice"), TypeConverter(typeof(string))]
        SpiceDriverNameInGuest,

        [DefaultValue("RHEV-toolsSetup_"), TypeConverter(typeof(string))]
        GuestToolsSetupIsoPrefix,

        /// <summary>
        /// The value is an int, with a default of 10.
        /// </summary>
        [DefaultValue(10), TypeConverter(typeof(int))]
        VcpuConsumptionPercentage,

        /// <summary>
        /// Specifies the directory where OVF files are stored under
        /// </summary>
        [DefaultValue(@"OvfMetaFiles\"), TypeConverter(typeof(string))]
        OvfDirectoryPath,

        /// <summary>
        /// Specifies the Export Vm Default Path
        /// </summary>
        [DefaultValue("/images/export/"), TypeConverter(typeof(string))]
        ExportVmDefaultPath,

        /// <summary>
        /// Specifies the Import Default Path
        /// </summary>
        [DefaultValue("/images/import/"), TypeConverter(typeof(string))]
        ImportDefaultPath,

        /// <summary>
        /// Specifies the algorithm to use to choose a suitable VDS
        /// </summary>
        [DefaultValue("None"), TypeConverter(typeof(string))]
        VdsSelectionAlgorithm,

        /// <summary>
        /// Indicates if load balancing should be enabled within the system
        /// </summary>
        [DefaultValue(true), TypeConverter(typeof(bool))]
        EnableVdsLoadBalancing,

        /// <summary>
        /// The interval in minutes in which load balancing is triggered
        /// </summary>
        [DefaultValue(1), TypeConverter(typeof(int))]
        VdsLoadBalancingeIntervalInMinutes,
        
        /// <summary>
        /// Low resource utilization threshold of vds for evenly distribute method
        /// host with less mem than this threshold will get vm migrate from it
        /// </summary>
        [DefaultValue(0), TypeConverter(typeof(int))]
        LowUtilizationForEvenlyDistribute,

        /// <summary>
        /// Low resource utilization threshold of vds for power save method
        /// host with less mem than this threshold will get vm migrate from it
        /// </summary>
        [DefaultValue(6), TypeConverter(typeof(int))]
        LowUtilizationForPowerSave,
        
        /// <summary>
        /// High resource utilization threshold of vds for evenly distribute method
        /// host with mare mem than this threshold will get vm migrate from it
        /// </summary>
        [DefaultValue(10), TypeConverter(typeof(int))]
        HighUtilizationForEvenlyDistribute,
        
        /// <summary>
        /// High resource utilization threshold of vds for pover save method
        /// host with mare mem than this threshold will get vm migrate from it
        /// </summary>
        [DefaultValue(10), TypeConverter(typeof(int))]
        HighUtilizationForPowerSave,

        /// <summary>
        /// Default resource utilization threshold of vds
        /// </summary>
        [DefaultValue(80), TypeConverter(typeof(int))]
        UtilizationThresholdInPercent,

        /// <summary>
        /// The value is in minutes, as the name says.
        /// </summary>
        [DefaultValue(2), TypeConverter(typeof(int))]
        CpuOverCommitDurationMinutes,

        /// <summary>
        /// The default is 120, the same as MaxVdsMemOverCommitForServers.
        /// </summary>
        [DefaultValue(120), TypeConverter(typeof(int))]
        MaxVdsMemOverCommit,

        [DefaultValue(120), TypeConverter(typeof(int))]
        MaxVdsMemOverCommitForServers,

        [DefaultValue(false), TypeConverter(typeof(bool))]
        PowerClientGUI,

        [DefaultValue(1), TypeConverter(typeof(int))]
        PowerClientMaxNumberOfConcurrentVMs,

        [DefaultValue(false), TypeConverter(typeof(bool))]
        PowerClientAllowUsingAsIRS,

        [DefaultValue(false), TypeConverter(typeof(bool))]
        PowerClientAutoMigrateToPowerClientOnConnect,

        [DefaultValue(false), TypeConverter(typeof(bool))]
        PowerClientAutoMigrateFromPowerClientToVdsWhenConnectingFromRegularClient,

        [DefaultValue(false), TypeConverter(typeof(bool))]
        PowerClientAutoMigrateCheckOnRDP,

        [DefaultValue(true), TypeConverter(typeof(bool))]
        PowerClientSpiceDynamicCompressionManagement,

        [DefaultValue(true), TypeConverter(typeof(bool))]
        PowerClientAutoAdjustMemory,

        [DefaultValue(true), TypeConverter(typeof(bool))]
        PowerClientAutoAdjustMemoryBaseOnAvailableMemory,

        [DefaultValue(true), TypeConverter(typeof(bool))]
        PowerClientAutoAdjustMemoryLog,

        [DefaultValue(256), TypeConverter(typeof(int))]
        PowerClientAutoAdjustMemoryGeneralReserve,

        [DefaultValue(100), TypeConverter(typeof(int))]
        PowerClientAutoAdjustMemorySpicePerSessionReserve,

        [DefaultValue(50), TypeConverter(typeof(int))]
        PowerClientAutoAdjustMemorySpicePerMonitorReserve,

        /// <summary>
        /// 3712 is 58 * 64, so it is a whole multiple of PowerClientAutoAdjustMemoryModulus.
        /// </summary>
        [DefaultValue(3712), TypeConverter(typeof(int))]
        PowerClientAutoAdjustMemoryMaxMemory,

        /// <summary>
        /// The maximum memory above divides evenly by this value, 3712 / 64 = 58. Changing one may
        /// leave the other off the multiple.
        /// </summary>
        [DefaultValue(64), TypeConverter(typeof(int))]
        PowerClientAutoAdjustMemoryModulus,

        [DefaultValue(true), TypeConverter(typeof(bool))]
        PowerClientAutoInstallCertificateOnApprove,

        [DefaultValue(false), TypeConverter(typeof(bool))]
        PowerClientAllowRunningGuestsWithoutTools,

        [DefaultValue(false), TypeConverter(typeof(bool))]
        PowerClientLogDetection,

        [DefaultValue(false), TypeConverter(typeof(bool))]
        LogVdsRegistration,

        [DefaultValue(true), TypeConverter(typeof(bool))]
        DebugTimerLogging,

        [DefaultValue(true), TypeConverter(typeof(bool))]
        DebugSearchLogging,

        [DefaultValue(""), TypeConverter(typeof(string))]
        PowerClientAutoApprovePatterns,

        /// <summary>
        /// The default is zero and is typed as an int.
        /// </summary>
        [DefaultValue(0), TypeConverter(typeof(int))]
        PowerClientAutoRegistrationDefaultVdsGroupID,

        [DefaultValue(false), TypeConverter(typeof(bool))]
        PowerClientRunVmShouldVerifyPendingVMsAsWell,

        [DefaultValue(false), TypeConverter(typeof(bool))]
        PowerClientDedicatedVmLaunchOnVdsWhilePowerClientStarts,

        [DefaultValue(false), TypeConverter(typeof(bool))]
        CbcCheckOnVdsChange,

        [DefaultValue(false), TypeConverter(typeof(bool))]
        RenewGuestIpOnVdsSubnetChange,

        [DefaultValue(false), TypeConverter(typeof(bool))]
        RenewGuestIpOnVdsSubnetChangeOnParseError,

        [DefaultValue(true), TypeConverter(typeof(bool))]
        PowerClientUserPortalVdcManagedSpiceState,

        /// <summary>
        /// The refresh rate for the storage-pool refresh
        /// </summary>
        [DefaultValue(3), TypeConverter(typeof(int))]
        StoragePoolRefreshTimeInSeconds,

        /// <summary>
        /// Specifies the timeout to reset a storage pool
        /// </summary>
        [DefaultValue(3), TypeConverter(typeof(int))] 
        StoragePoolNonOperationalResetTimeoutInMin,

        /// <summary>
        /// Time out in minutes , until we react to object failure
        /// </summary>
        [DefaultValue(1), TypeConverter(typeof(int))]
        StorageDomainFalureTimeoutInMinutes,

        /// <summary>
        /// Specifies the paths sperated by a comma (,). The paths looks likes:
        /// OU=EngOu,OU=RndOu,OU=TelvatixOu
        /// </summary>
        [DefaultValue(""), TypeConverter(typeof(string))]
        ComputerADPaths,

        /* Email notification parameters */

        /// <summary>
        /// Specifiy the SMTP server to connect to
        /// </summary>
        [DefaultValue(""), TypeConverter(typeof(string))]
        ENMailHost,

        /// <summary>
        /// Specify the SMTP server port
        /// </summary>
        [DefaultValue(-1), TypeConverter(typeof(int))]
        ENMailPort,

        /// <summary>
        /// The user to authenticate with the SMTP server
        /// </summary>
        [DefaultValue(""), TypeConverter(typeof(string))]
        ENMailUser,

        /// <summary>
        /// The user password to authenticate with the SMTP server
        /// </summary>
        [DefaultValue(""), TypeConverter(typeof(string)), OptionBehaviour(OptionBehaviour.Password)]
        ENMailPassword,

        /// <summary>
        /// The domain from which the email is sent from
        /// </summary>
        [DefaultValue(""), TypeConverter(typeof(string))]
        ENMailDomain,

        /// <summary>
        /// This is a bool that defaults to true.
        /// </summary>
        [DefaultValue(true), TypeConverter(typeof(bool))]
        ENMailIsBodyHtml,

        [DefaultValue(true), TypeConverter(typeof(bool))]
        ENMailEnableSsl,

        /// <summary>
        /// This is a bool that defaults to false.
        /// </summary>
        [DefaultValue(false), TypeConverter(typeof(bool))]
        ENMailUseDefaultCredentials,
        /// <summary>
        /// Entries are separated by semicolons, and each entry has four comma-separated fields. For
        /// example, "System,Sparse,COW,true" is one entry. There are five entries by default, and
        /// only the first has true in its last field.
        /// </summary>
        [DefaultValue("System,Sparse,COW,true;Data,Preallocated,RAW,false;Shared,Preallocated,RAW,false;Swap,Preallocated,RAW,false;Temp,Sparse,COW,false"), TypeConverter(typeof(string))]
        DiskConfigurationList,

        /// <summary>
        /// The default is 3, the same as SpmCommandFailOverRetries.
        /// </summary>
        [DefaultValue(3), TypeConverter(typeof(int))]
        SPMFailOverAttempts,

        [DefaultValue("ON"), TypeConverter(typeof(string))]
        LockPolicy,

        /// <summary>
        /// This interval must stay shorter than LeaseTimeSec, or the lease would lapse between
        /// renewals.
        /// </summary>
        [DefaultValue(5), TypeConverter(typeof(int))]
        LockRenewalIntervalSec,

        /// <summary>
        /// The 30-second lease is renewed every LockRenewalIntervalSec of 5 seconds, which gives 6
        /// renewal chances per lease.
        /// </summary>
        [DefaultValue(30), TypeConverter(typeof(int))]
        LeaseTimeSec,

        /// <summary>
        /// At 10 seconds, this is one third of the 30-second LeaseTimeSec.
        /// </summary>
        [DefaultValue(10), TypeConverter(typeof(int))]
        IoOpTimeoutSec,

        /// <summary>
        /// The default is 3 retries, the same as SPMFailOverAttempts.
        /// </summary>
        [DefaultValue(3), TypeConverter(typeof(int))]
        LeaseRetries,

        [DefaultValue(true), TypeConverter(typeof(bool))]
        AllowSharedStorageDomains,

        [DefaultValue(true), TypeConverter(typeof(bool))]
        AllowAttachImportStorageDomains,

        [DefaultValue(true), TypeConverter(typeof(bool))]
        UseFullMoveCopyImage,

        [DefaultValue(true), TypeConverter(typeof(bool))]
        SendPostZeroOnMergeSnapshots,

        [DefaultValue(true), TypeConverter(typeof(bool))]
        SendForceDeleteOnDeleteImage,
        
        [DefaultValue("en-us"), TypeConverter(typeof(string))]
        VncKeyboardLayout,
        
        /// <summary>
        /// The default is 3, the same as SPMFailOverAttempts.
        /// </summary>
        [DefaultValue(3), TypeConverter(typeof(int))]
        SpmCommandFailOverRetries,

        [DefaultValue(1), TypeConverter(typeof(int))]
        SpmVCpuConsumption,

        [DefaultValue(true), TypeConverter(typeof(bool))]
        EnableSpiceRootCertificateValidation,

        /// <summary>
        /// The limit is 100000 entries.
        /// </summary>
        [DefaultValue(100000), TypeConverter(typeof(int))]
        MaxMacsCountInPool,

        [DefaultValue(10), TypeConverter(typeof(int))]
        NumberOfVmsForTopSizeVms,

        [DefaultValue(true), TypeConverter(typeof(bool))]
        UseBytesInDiskSize,

        /// <summary>
        /// This is the lower memory bound, and it sits below both the 32-bit and 64-bit maximums
        /// that follow.
        /// </summary>
        [DefaultValue(256), TypeConverter(typeof(int))]
        VMMinMemorySizeInMB,

        /// <summary>
        /// 20 * 1024 = 20480 MB, which is 20 GB. The expression is evaluated at compile time,
        /// because attribute arguments must be constants.
        /// </summary>
        [DefaultValue(20 * 1024), TypeConverter(typeof(int))]
        VM32BitMaxMemorySizeInMB,

        /// <summary>
        /// 256 * 1024 = 262144 MB, which is 256 GB. It fits easily in the int that the
        /// TypeConverter names.
        /// </summary>
        [DefaultValue(256 * 1024), TypeConverter(typeof(int))]
        VM64BitMaxMemorySizeInMB,

        /// <summary>
        /// The default is zero.
        /// </summary>
        [DefaultValue(0), TypeConverter(typeof(int))] 
        BlockMigrationOnSwapUsagePercentage,

        [DefaultValue(true), TypeConverter(typeof(bool))]
        EnableSwapCheck,

        [DefaultValue(true), TypeConverter(typeof(bool))]
        SendSMPOnRunVm,
       
        /// <summary>
        /// The default is "pc".
        /// </summary>
        [DefaultValue("pc"), TypeConverter(typeof(string))]
        EmulatedMachine,

        //DB Values & Querries
        //General

        [DefaultValue(" WHERE RowNum BETWEEN {0} AND {1}"), TypeConverter(typeof(string))]
        [OptionBehaviour(OptionBehaviour.ValueDependent, DependentOn = (ConfigValues.DBEngine), RealValue="PagingSyntax")]
        DBPagingSyntax,

        /// <summary>
        /// This entry is resolved through DBEngine, giving SQLServerPagingType or
        /// PostgresPagingType. The type tells how the two paging arguments are to be read, so it
        /// must stay in step with the paging syntax of the same engine.
        /// </summary>
        [DefaultValue("Range"), TypeConverter(typeof(string))]
        [OptionBehaviour(OptionBehaviour.ValueDependent, DependentOn = (ConfigValues.DBEngine), RealValue = "PagingType")]
        DBPagingType,

        /// <summary>
        /// This entry is resolved through DBEngine. The per-engine entries below are named as the
        /// DBEngine value plus RealValue, so "SQLServer" + "SearchTemplate" gives
        /// SQLServerSearchTemplate and "Postgres" + "SearchTemplate" gives PostgresSearchTemplate.
        /// Renaming either part breaks that pairing. The default here is the same text as the
        /// SQLServer entry, so it matches the default DBEngine.
        /// </summary>
        [DefaultValue("SELECT * FROM (SELECT *, ROW_NUMBER() OVER({0}) as RowNum FROM ( {1})) as T1 ) as T2 {2}"), TypeConverter(typeof(string))]
        [OptionBehaviour(OptionBehaviour.ValueDependent, DependentOn = (ConfigValues.DBEngine), RealValue = "SearchTemplate")]
        DBSearchTemplate,

        //SQLServer            
        [DefaultValue(" WHERE RowNum BETWEEN {0} AND {1}"), TypeConverter(typeof(string))]
        SQLServerPagingSyntax,

        /// <summary>
        /// "Range" goes with the BETWEEN syntax above, where both arguments are row numbers.
        /// </summary>
        [DefaultValue("Range"), TypeConverter(typeof(string))]
        SQLServerPagingType,

        /// <summary>
        /// The placeholders are {0} for the ordering clause inside OVER(), {1} for the inner query
        /// and {2} for the paging clause from SQLServerPagingSyntax. ROW_NUMBER() adds the RowNum
        /// column that the paging clause filters on.
        /// </summary>
        [DefaultValue("SELECT * FROM (SELECT *, ROW_NUMBER() OVER({0}) as RowNum FROM ( {1})) as T1 ) as T2 {2}"), TypeConverter(typeof(string))]
        SQLServerSearchTemplate,

        //Postgres            
        [DefaultValue(" OFFSET {0} LIMIT {1}"), TypeConverter(typeof(string))]
        PostgresPagingSyntax,

        /// <summary>
        /// "Offset" goes with the OFFSET/LIMIT syntax above, where the second argument is a count
        /// and not an end row.
        /// </summary>
        [DefaultValue("Offset"), TypeConverter(typeof(string))]
        PostgresPagingType,

        /// <summary>
        /// This template has no {0}, so the ordering argument is simply ignored. Callers can still
        /// pass the same three arguments as for the SQLServer template, and {2} receives
        /// PostgresPagingSyntax.
        /// </summary>
        [DefaultValue("SELECT * FROM ( {1})) as T1 {2}"), TypeConverter(typeof(string))]
        PostgresSearchTemplate,

        //---------------------------------------------------------------------
        [DefaultValue(false), TypeConverter(typeof(bool))]
        LogDBCommands,

        /// <summary>
        /// The text is split on commas into a HashSet&lt;Version&gt;, so repeated entries collapse
        /// into one. Each item must parse as a Version; "4.4" gives Major 4 and Minor 4.
        /// </summary>
        [DefaultValue("4.4,4.5"), OptionBehaviour(OptionBehaviour.CommaSeparatedVersionArray), TypeConverter(typeof(HashSet<Version>))]
        SupportedVDSMVersions,
        
        /// <summary>
        /// This is parsed the same way as SupportedVDSMVersions, into a set of Version values from
        /// the comma-separated text.
        /// </summary>
        [DefaultValue("2.1,2.2"), OptionBehaviour(OptionBehaviour.CommaSeparatedVersionArray), TypeConverter(typeof(HashSet<Version>))]
        SupportedClusterLevels,

        /// <summary>
        /// The default is "TELVATIX".
        /// </summary>
        [DefaultValue("TELVATIX"), TypeConverter(typeof(string))]
        OvfVirtualSystemType,

        /// <summary>
        /// When true, each host command logs its name on entry.
        /// </summary>
        [DefaultValue(false), TypeConverter(typeof(bool))]
        FullStackTraceInConsole,

        /// <summary>
        /// Whether the SPICE channels are sent to the host as secure when a VM is created.
        /// </summary>
        [DefaultValue(false), TypeConverter(typeof(bool))]
        SpiceUsesSsl,

        /// <summary>
        /// Polls of the hosts over which the monitoring of all hosts starts, spread evenly.
        /// </summary>
        [DefaultValue(3), TypeConverter(typeof(int))]
        MaxRetriesPollingVm,

        /// <summary>
        /// The product's version as the About dialog shows it.
        /// </summary>
        [DefaultValue(""), TypeConverter(typeof(string))]
        ProductRPMVersion,

        /// <summary>
        /// The directory attributes the admin GUI asks for.
        /// </summary>
        [DefaultValue(""), TypeConverter(typeof(string))]
        ADAttributeString,

        /// <summary>
        /// Virtual CPUs a new VM may have per physical core of its cluster's hosts.
        /// </summary>
        [DefaultValue(1), TypeConverter(typeof(int))]
        DefaultMaxVCpuPerCore,

        /// <summary>
        /// Days of a time-leased pool's default maximum lease.
        /// </summary>
        [DefaultValue(5), TypeConverter(typeof(int))]
        VmPoolDefaultMaximumLeasePeriod,

        /// <summary>
        /// When true the command line does not ask the service control manager whether the
        /// backend service runs (a host without one).
        /// </summary>
        [DefaultValue(false), TypeConverter(typeof(bool))]
        IsInCLITest,

        /// <summary>
        /// Seconds the management system may be unreachable before the statistics call it down.
        /// </summary>
        [DefaultValue(120), TypeConverter(typeof(int))]
        MaxTimeForManagementSystemDownInSeconds,

        /// <summary>
        /// Memory in MB of a pool VM made with no template.
        /// </summary>
        [DefaultValue(256), TypeConverter(typeof(int))]
        SysPrepWindowsXpDefaultMem,

        /// <summary>
        /// The version the public services give to clients that are not signed in.
        /// </summary>
        [DefaultValue("1.0.0.0"), TypeConverter(typeof(string))]
        ApplicationUserVersion,

        /// <summary>
        /// Read by RunVmCommandBase.cs.
        /// </summary>
        [DefaultValue(false), TypeConverter(typeof(bool))]
        AllowMultipleVmRunsOnPowerClient,

        /// <summary>
        /// Read by VdsInstaller.cs.
        /// </summary>
        [DefaultValue(""), TypeConverter(typeof(string))]
        BLLEntryPoint,

        /// <summary>
        /// Read by BackendCallBacksDirector.cs.
        /// </summary>
        [DefaultValue(1), TypeConverter(typeof(int))]
        BackendQueriesRefreshRate,

        /// <summary>
        /// Read by GetVdsCertificateSubjectByVdsIdQuery.cs.
        /// </summary>
        [DefaultValue(""), TypeConverter(typeof(string))]
        CertificateOU,

        /// <summary>
        /// Read by CBCInstaller.cs.
        /// </summary>
        [DefaultValue(""), TypeConverter(typeof(string))]
        CreateCertReqCommand,

        /// <summary>
        /// Read by RegisterVdsQuery.cs.
        /// </summary>
        [DefaultValue(false), TypeConverter(typeof(bool))]
        Debug,

        /// <summary>
        /// Read by BackendCallBacksDirector.cs.
        /// </summary>
        [DefaultValue(false), TypeConverter(typeof(bool))]
        DebugLogEnabled,

        /// <summary>
        /// Read by CallbackData.cs.
        /// </summary>
        [DefaultValue(false), TypeConverter(typeof(bool))]
        DebugVdcQueriesEnabled,

        /// <summary>
        /// Read by HandleVdsVersionCommand.cs.
        /// </summary>
        [DefaultValue(""), TypeConverter(typeof(string))]
        DefaultConfigurationVersion,

        /// <summary>
        /// Read by GetCACertificateQuery.cs.
        /// </summary>
        [DefaultValue(""), TypeConverter(typeof(string))]
        ENGINECertificatePath,

        /// <summary>
        /// Read by RunVmCommandBase.cs.
        /// </summary>
        [DefaultValue(false), TypeConverter(typeof(bool))]
        EnablePririviaCompression,

        /// <summary>
        /// Read by FencingHandler.cs.
        /// </summary>
        [DefaultValue(5), TypeConverter(typeof(int))]
        FenceQuietTimeBetweenRetriesInMinutes,

        /// <summary>
        /// Read by FencingHandler.cs.
        /// </summary>
        [DefaultValue(3), TypeConverter(typeof(int))]
        FenceStatusMaxRetries,

        /// <summary>
        /// Read by FencingHandler.cs.
        /// </summary>
        [DefaultValue(60), TypeConverter(typeof(int))]
        FenceStatusRetryIntervalInSec,

        /// <summary>
        /// Read by CBCInstaller.cs.
        /// </summary>
        [DefaultValue(""), TypeConverter(typeof(string))]
        FinishCommandInitial,

        /// <summary>
        /// Read by ImagesSyncronizer.cs.
        /// </summary>
        [DefaultValue(60000), TypeConverter(typeof(int))]
        ImagesRefreshRateInMilliseconds,

        /// <summary>
        /// Read by AddDiskToVmCommand.cs.
        /// </summary>
        [DefaultValue(500), TypeConverter(typeof(int))]
        LargestPossibleDisk,

        /// <summary>
        /// Read by VdsCpuVdsLoadBalancingAlgorithm.cs VmCountVdsLoadBalancingAlgorithm.cs.
        /// </summary>
        [DefaultValue(80), TypeConverter(typeof(int))]
        LoadBalancerThresholdLimitPercentage,

        /// <summary>
        /// Read by VmCountVdsLoadBalancingAlgorithm.cs.
        /// </summary>
        [DefaultValue(2), TypeConverter(typeof(int))]
        LoadBalancerVMCountEvenDistribution_LowHosts,

        /// <summary>
        /// Read by VmCountVdsLoadBalancingAlgorithm.cs.
        /// </summary>
        [DefaultValue(2), TypeConverter(typeof(int))]
        LoadBalancerVMCount_LowHosts,

        /// <summary>
        /// Read by GetVmQueries.cs.
        /// </summary>
        [DefaultValue(false), TypeConverter(typeof(bool))]
        LogClientIp,

        /// <summary>
        /// Read by StoragePoolStatusHandler.cs.
        /// </summary>
        [DefaultValue(5), TypeConverter(typeof(int))]
        MaintenanceTimeoutInMinutesForTakingSpmDown,

        /// <summary>
        /// Read by ApproveVdsCommand.cs.
        /// </summary>
        [DefaultValue(false), TypeConverter(typeof(bool))]
        ManualHostApproveTriggerInstall,

        /// <summary>
        /// Read by RunVmCommandBase.cs.
        /// </summary>
        [DefaultValue(false), TypeConverter(typeof(bool))]
        NotifyOnVdsChange,

        /// <summary>
        /// Read by ConfigCommands.cs.
        /// </summary>
        [DefaultValue(""), TypeConverter(typeof(string))]
        PasswordSalt,

        /// <summary>
        /// Read by VdsSelector.cs.
        /// </summary>
        [DefaultValue(false), TypeConverter(typeof(bool))]
        PowerClientEnableSwapStatsCollection,

        /// <summary>
        /// Read by VdsSelector.cs.
        /// </summary>
        [DefaultValue(0), TypeConverter(typeof(int))]
        PowerClientGeneralSwapValueMinimalMB,

        /// <summary>
        /// Read by VdsEventListener.cs.
        /// </summary>
        [DefaultValue(false), TypeConverter(typeof(bool))]
        RebootVMInsteadOfResumeWhenVdsUp,

        /// <summary>
        /// Read by RunVmCommandBase.cs.
        /// </summary>
        [DefaultValue(false), TypeConverter(typeof(bool))]
        RunVmHyperChannelCommand,

        /// <summary>
        /// Read by RunVmCommandBase.cs.
        /// </summary>
        [DefaultValue(false), TypeConverter(typeof(bool))]
        RunVmHyperChannelCommandWhenMovingBetweenSegment,

        /// <summary>
        /// Read by AttachStorageDomainToPoolCommand.cs.
        /// </summary>
        [DefaultValue(false), TypeConverter(typeof(bool))]
        SANWipeAfterDelete,

        /// <summary>
        /// Read by AttachStorageDomainToPoolCommand.cs.
        /// </summary>
        [DefaultValue(false), TypeConverter(typeof(bool))]
        ShowEmailOption,

        /// <summary>
        /// Read by VdsCpuVdsLoadBalancingAlgorithm.cs.
        /// </summary>
        [DefaultValue(5), TypeConverter(typeof(int))]
        SpmCpuConsumptionEvenDistribution,

        /// <summary>
        /// Read by VdsCpuVdsLoadBalancingAlgorithm.cs.
        /// </summary>
        [DefaultValue(5), TypeConverter(typeof(int))]
        SpmCpuPercentage,

        /// <summary>
        /// Read by VmCountVdsLoadBalancingAlgorithm.cs.
        /// </summary>
        [DefaultValue(10), TypeConverter(typeof(int))]
        TotalVMsAllowedOnHost,

        /// <summary>
        /// Read by VmCountVdsLoadBalancingAlgorithm.cs.
        /// </summary>
        [DefaultValue(10), TypeConverter(typeof(int))]
        TotalVMsAllowedOnHostDistribute,

        /// <summary>
        /// Read by VdsInstaller.cs.
        /// </summary>
        [DefaultValue(""), TypeConverter(typeof(string))]
        UseNetworkControllerPort,

        /// <summary>
        /// Read by VdsInstaller.cs.
        /// </summary>
        [DefaultValue(""), TypeConverter(typeof(string))]
        VDSProxyEntrypoint,

        /// <summary>
        /// Read by VmTemplateCommand.cs.
        /// </summary>
        [DefaultValue(256), TypeConverter(typeof(int))]
        VM64BitMinMemorySizeInMB,

        /// <summary>
        /// Read by VdsBrokerFrontend.cs.
        /// </summary>
        [DefaultValue(false), TypeConverter(typeof(bool))]
        VdsBrokerAcquireFromPool,

        /// <summary>
        /// Read by VdsInstaller.cs.
        /// </summary>
        [DefaultValue(""), TypeConverter(typeof(string))]
        VdsInstalationFilesLocation,

        /// <summary>
        /// Read by VdsLoadBalancer.cs.
        /// </summary>
        [DefaultValue(10), TypeConverter(typeof(int))]
        VdsLoadBalencingApplyThresholdInMinutes,

        /// <summary>
        /// Read by RegisterVdsQuery.cs.
        /// </summary>
        [DefaultValue(false), TypeConverter(typeof(bool))]
        VirtualizationEnabled,

        /// <summary>
        /// Read by VdsCommand.cs.
        /// </summary>
        [DefaultValue(60), TypeConverter(typeof(int))]
        WaitForVdsInitInSec,
    }
}
