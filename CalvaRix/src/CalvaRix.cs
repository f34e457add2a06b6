/*
 * Wraps backend records (network, VDSGroup, AuditLog, vm_pools, VM and templates) in CLIObject
 * subclasses whose properties read and write the wrapped record's fields directly. Helper methods
 * run backend queries through Frontend.RunQuery or PSCmdlet.RunSearch to fetch related items: a
 * cluster's networks, a pool's VMs and users, a VM's interfaces and disks, and templates by id or
 * storage domain. Each wrapper keeps its backend record as its only state, and the
 * ToVdcDAL...Object methods hand that same record back, so setter changes show up in what is
 * returned. Failed queries give empty lists or null, except the template lookups, which can throw
 * when asked to.
 */
using System;
using System.Net.Security;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Management.Automation;
using System.ServiceModel;
using System.ServiceModel.Channels;
using VdcDAL;
using VdcFrontend;
using VdcCommon;
using VdcCommon.VdcQueries;
using System.Runtime.Serialization.Json;
using System.Security.Cryptography;
using System.ServiceProcess;
using VdcCommon.Interfaces;



namespace CalvaRix
{
    public class CLINetwork : CLIObject
    {
        /// <summary>
        /// Backing record for every property below; ToVdcDALNetworkObject returns this same
        /// instance, so setter changes made after construction are visible in it.
        /// </summary>
        private network mNetwork;

        /// <summary>
        /// Stores the object returned by network.Clone() rather than the argument itself, so
        /// setters on this wrapper act on that returned object; a null argument is rejected up
        /// front.
        /// </summary>
        internal CLINetwork(network network)
        {
            if (network == null)
            {
                throw new System.ArgumentNullException("network");
            }

            this.mNetwork = (network)network.Clone();
        }

        /// <summary>
        /// Starts from a new network and fills it through the property setters; NetworkId and Type
        /// are not assigned here and stay as new network() leaves them.
        /// </summary>
        internal CLINetwork(
            Nullable<Guid> storage_pool_id,
            string name,
            string addr,
            string subnet,
            Nullable<int> vlan_id,
            bool stp,
            string description,
            string gateway,
            Nullable<bool> is_display
            )
        {
            this.mNetwork = new network();
            this.DataCenterId = storage_pool_id;
            this.Name = name;
            this.Address = addr;
            this.Subnet = subnet;
            this.VlanId = vlan_id;
            this.Stp = stp;
            this.Description = description;
            this.Gateway = gateway;
            this.IsDisplay = is_display;
        }

        public Guid NetworkId
        {
            get { return mNetwork.id; }
            set { mNetwork.id = value; }
        }

        public string Address
        {
            get { return mNetwork.addr; }
            set { mNetwork.addr = value; }
        }

        public string Description
        {
            get { return mNetwork.description; }
            set { mNetwork.description = value; }
        }

        public string Name
        {
            get { return mNetwork.name; }
            set { mNetwork.name = value; }
        }

        public string Gateway
        {
            get { return mNetwork.gateway; }
            set { mNetwork.gateway = value; }
        }

        public Nullable<int> Type
        {
            get { return mNetwork.type; }
            set { mNetwork.type = value; }
        }

        public Nullable<int> VlanId
        {
            get { return mNetwork.vlan_id; }
            set { mNetwork.vlan_id = value; }
        }

        /// <summary>
        /// Read-only: status comes from the backend record and cannot be set through this wrapper.
        /// </summary>
        public NetworkStatus Status
        {
            get { return mNetwork.Status; }
        }

        public bool Stp
        {
            get { return mNetwork.stp; }
            set { mNetwork.stp = value; }
        }

        public Nullable<Guid> DataCenterId
        {
            get { return mNetwork.storage_pool_id; }
            set { mNetwork.storage_pool_id = value; }
        }

        public string Subnet
        {
            get { return mNetwork.subnet; }
            set { mNetwork.subnet = value; }
        }

        public Nullable<bool> IsDisplay
        {
            get { return mNetwork.is_display; }
            set { mNetwork.is_display = value; }
        }

        /// <summary>
        /// Hands out the internal instance, not a copy, so changes the caller makes to it also
        /// change what this wrapper's properties return.
        /// </summary>
        internal network ToVdcDALNetworkObject()
        {
            return mNetwork;
        }
    }

    [System.Serializable]
    public class CLICluster : CLIObject
    {
        /// <summary>
        /// The initializer runs before either constructor body; the VDSGroup constructor then
        /// replaces it with the argument, while the private constructor fills this fresh instance.
        /// </summary>
        internal VDSGroup _vdsGroup = new VDSGroup();

        /// <summary>
        /// Keeps a reference to the caller's group without copying or null-checking it, unlike
        /// CLINetwork; a null group only fails later, when a property is read.
        /// </summary>
        internal CLICluster(VDSGroup group)
        {
            _vdsGroup = group;
        }

        internal VDSGroup ToVdcDALVdsGroupObject()
        {
            return _vdsGroup;
        }

        private CLICluster(string name, string description, string cpuName)
        {
            _vdsGroup.name = name;
            _vdsGroup.description = description;
            _vdsGroup.cpu_name = cpuName;
        }

        /// <summary>
        /// Public factory for new clusters; ClusterID keeps whatever value a new VDSGroup starts
        /// with until the backend assigns one.
        /// </summary>
        public static CLICluster create(string name, string description, string cpuName) { return new CLICluster(name, description, cpuName); }        

        public int ClusterID
        {
            get { return _vdsGroup.ID; }
        }

        public string Name
        {
            get { return _vdsGroup.name; }
            set { _vdsGroup.name = value; }
        }

        public string Description
        {
            get { return _vdsGroup.description; }
            set { _vdsGroup.description = value; }
        }

        public string CpuName
        {
            get { return _vdsGroup.cpu_name; }
            set { _vdsGroup.cpu_name = value; }
        }

        public HostSelectionAlgorithm SelectionAlgorithm
        {
            // Converts between HostSelectionAlgorithm and VdsSelectionAlgorithm by underlying
            // number, so the two enums must share numeric values; a number with no match in the
            // target enum is kept as a raw value.
            get { return (HostSelectionAlgorithm)_vdsGroup.selection_algorithm; }
            set { _vdsGroup.selection_algorithm = (VdsSelectionAlgorithm)value; }
        }

        public int HighUtilization
        {
            get { return _vdsGroup.high_utilization; }
            set { _vdsGroup.high_utilization = value; }
        }

        public int LowUtilization
        {
            get { return _vdsGroup.low_utilization; }
            set { _vdsGroup.low_utilization = value; }
        }

        public int CpuOverCommitDurationMinutes
        {
            get { return _vdsGroup.cpu_over_commit_duration_minutes; }
            set { _vdsGroup.cpu_over_commit_duration_minutes = value; }
        }

        public HypervisorType HypervisorType
        {
            get { return _vdsGroup.hypervisor_type; }
            internal set { _vdsGroup.hypervisor_type = value; }
        }

        public string DataCenterId
        {
            get { return _vdsGroup.storage_pool_id.ToString(); }
            // A null or empty string stores Guid.Empty; any other text must parse as a Guid, or
            // new Guid throws FormatException and the field is left unchanged.
            set { _vdsGroup.storage_pool_id = (string.IsNullOrEmpty(value)) ? Guid.Empty : new Guid(value); }
        }

        public bool IsInitialized
        {
            get { return _vdsGroup.is_initialized; }
            private set { _vdsGroup.is_initialized = value; }
        }

        public int MaxHostMemoryOverCommit
        {
            get { return _vdsGroup.max_vds_memory_over_commit; }
            set { _vdsGroup.max_vds_memory_over_commit = value; }
        }

        public CLICompatibilityVersion CompatibilityVersion
        {
            // Each read builds a new CLICompatibilityVersion, so editing the returned object does
            // not change the group; assign it back through the setter. The setter calls ToVersion
            // on the value, so assigning null throws.
            get { return new CLICompatibilityVersion(_vdsGroup.compatibility_version); }
            set { _vdsGroup.compatibility_version = value.ToVersion(); }
        }

        /// <summary>
        /// Queries the networks of the cluster identified by ClusterID. A failed query, a failed
        /// cast or a null result all give an empty list, and a cast failure is only written to the
        /// console in red, not rethrown.
        /// </summary>
        public List<CLINetwork> GetNetworks()
        {
            List<CLINetwork> networks = new List<CLINetwork>();

            VdcQueryReturnValue vdcQueryReturnValue = Frontend.RunQuery(VdcQueryType.GetAllNetworksByClusterId,
                                                                        new VdsGroupQueryParamenters(this.ClusterID));

            if (vdcQueryReturnValue.Succeeded)
            {
                System.Collections.Generic.List<network> networkDALList = null;
                try
                {
                    // If ReturnValue is null the cast yields null without an exception, and the
                    // loop below is skipped.
                    networkDALList = (System.Collections.Generic.List<VdcDAL.network>)vdcQueryReturnValue.ReturnValue;
                }
                catch (Exception ex)
                {
                    PSCmdlet.WriteToConsole(ex.Message, ConsoleColor.Red);
                }

                if (networkDALList != null)
                {
                    foreach (network n in networkDALList)
                    {
                        // Each network goes through the cloning constructor, so edits to the
                        // returned wrappers do not touch the query's own objects.
                        networks.Add(new CLINetwork(n));
                    }
                }
            }

            return networks;
        }
    }

    /// <summary>
    /// Read-only view over one audit log entry; every property reads the wrapped AuditLog, which
    /// the constructor stores without a null check.
    /// </summary>
    internal class CLIEvent : CLIObject
    {
        internal AuditLog _auditLog;

        internal CLIEvent(AuditLog auditLog)
        {
            _auditLog = auditLog;
        }

        public long Id
        {
            get { return _auditLog.audit_log_id; }
        }


        public DateTime LogTime
        {
            get { return _auditLog.log_time; }
        }

        public int LogType
        {
            // Exposes the log type as its underlying integer rather than as the enum.
            get { return (int)(_auditLog.log_type); }
        }

        public string Message
        {
            get { return _auditLog.message; }
        }

        public AuditLogSeverity Severity
        {
            get { return _auditLog.severity; }
        }

        public string UserId
        {
            // Converted with ToString, so the id is always returned as text; the VM and template
            // ids below are handled the same way.
            get { return _auditLog.user_id.ToString(); }
        }

        public string UserName
        {
            get{ return _auditLog.user_name; }
        }

        public int? HostId
        {
            get { return _auditLog.vds_id; }
        }

        public string HostName
        {
            get { return _auditLog.vds_name; }
        }

        public string VmId
        {
            get { return _auditLog.vm_id.ToString(); }
        }

        public string VmName
        {
            get { return _auditLog.vm_name; }
        }

        public string VmTemplateId
        {
            get { return _auditLog.vm_template_id.ToString(); }
        }

        public string VmTemplateName
        {
            get { return _auditLog.vm_template_name; }
        }

        public Guid? StorageDomainId
        {
            get { return _auditLog.storage_domain_id; }
        }

        public string StorageDomainName
        {
            get { return _auditLog.storage_domain_name; }
        }
    }

    public class CLIVmPool : CLIObject
    {
        /// <summary>
        /// Replaced by the argument in the internal constructor; the private constructor fills this
        /// fresh instance instead.
        /// </summary>
        internal vm_pools _pool = new vm_pools();
        /// <summary>
        /// Stays true for pools made through create; only the internal constructor sets it from the
        /// caller's flag, and nothing changes it afterwards.
        /// </summary>
        private readonly bool _freeVMs = true;

        internal CLIVmPool(vm_pools vmPool,bool hasFreeVms)
        {
            _pool = vmPool;
            _freeVMs = hasFreeVms;
        }

        private CLIVmPool(string name, string description)
        {
            _pool.vm_pool_description = description;
            _pool.vm_pool_name = name;
        }

        public static CLIVmPool create(string name, string description)
        {
            return new CLIVmPool(name, description);
        }

        public int VmPoolId
        {
            get {   return _pool.vm_pool_id; }
        }

        public string Description
        {
            get { return _pool.vm_pool_description; }
            set { _pool.vm_pool_description = value; }
        }

        public string Name
        {
            get { return _pool.vm_pool_name; }
            set { _pool.vm_pool_name = value; }
        }

        public string Cluster
        {
            get { return _pool.vds_group_name; }
        }

        public List<CLIVm> Vms
        {
            // Runs a fresh VM search by pool name on each read. Template, NumberOfMonitors,
            // UsbPolicy, OperatingSystem and MemorySize read Vms up to three times in one
            // expression, and each read is a separate search.
            get { return GetVmsInPool(Name); }
        }

        public int VmCount
        {
            get { return _pool.vm_assigned_count; }
            // Writes only the local count; assigning it does not add VMs to or remove them from
            // the pool.
            set { _pool.vm_assigned_count = value; }
        }

        public List<CLIUser> Users
        {
            get { return GetUsersInPool(); }
        }

        /// <summary>
        /// Runs a user search by pool name each time Users is read; a null, failed or empty-valued
        /// result gives an empty list.
        /// </summary>
        private List<CLIUser> GetUsersInPool()
        {
            List<CLIUser> Users = new List<CLIUser>();
            // The query text wraps Name in double quotes, e.g. a pool named Dev Pool yields users:
            // pool="Dev Pool".
            VdcQueryReturnValue qretval = PSCmdlet.RunSearch(SearchType.DBUser, "users: pool=\"" + Name + "\"");
            if (qretval != null && qretval.Succeeded && qretval.ReturnValue != null)
                ((List<IVdcQueryable>)qretval.ReturnValue).ForEach(delegate(IVdcQueryable a) { Users.Add(new CLIUser((DbUser)a)); });

            return Users;
        }

        public int RunningVms
        {
            get { return _pool.vm_running_count; }
        }

        public string PoolType
        {
            get { return _pool.vm_pool_type.ToString(); }
            // Enum.Parse is case-sensitive: an unknown name throws ArgumentException and null
            // throws ArgumentNullException, while a numeric string such as "1" is accepted as that
            // enum value.
            set { _pool.vm_pool_type = (VmPoolType)Enum.Parse(typeof(VmPoolType), value); }
        }

        public int LeaseDays
        {
            get { return _pool.DefaultTimeInDays; }
            set { _pool.DefaultTimeInDays = value; }
        }

        public TimeSpan LeaseStartTime
        {
            get { return _pool.DefaultStartTime; }
            set { _pool.DefaultStartTime = value; }
        }

        public TimeSpan LeaseEndTime
        {
            get { return _pool.DefaultEndTime; }
            set { _pool.DefaultEndTime = value; }
        }

        public bool HasFreeVms
        {
            get { return _freeVMs; }
        }

        public string Template
        {
            // Takes the template from the first VM in the pool; the TemplateId text must parse as
            // a Guid or new Guid throws.
            get { return (Vms != null && Vms.Count > 0) ? CLIVmCmdlet.GetTemplateByVmtGuid(new Guid(Vms[0].TemplateId)).name : null; }
        }

        public int? NumberOfMonitors
        {
            get { return (Vms != null && Vms.Count > 0) ? Vms[0].NumOfMonitors : (int?)null; }
        }

        public UsbPolicy? UsbPolicy
        {
            // Reads the first VM's static data directly, since CLIVm exposes no UsbPolicy
            // property.
            get { return (Vms != null && Vms.Count > 0) ?  Vms[0].mVmStatic.usb_policy : (UsbPolicy?)null; }
        }

        public string OperatingSystem
        {
            get { return (Vms != null && Vms.Count > 0) ? Vms[0].OperatingSystem : null; }
        }

        public int? MemorySize
        {
            get { return (Vms != null && Vms.Count > 0) ? Vms[0].MemorySize : (int?)null; }
        }

        private List<CLIVm> GetVmsInPool(string poolName)
        {
            List<CLIVm> vms = new List<CLIVm>();
            VdcQueryReturnValue qretval = PSCmdlet.RunSearch(SearchType.VM, "Vms: pool=\"" + poolName + "\"");
            if (qretval != null && qretval.Succeeded && qretval.ReturnValue != null)
                ((List<IVdcQueryable>)qretval.ReturnValue).ForEach(delegate(IVdcQueryable a) { vms.Add(new CLIVm((VM)a)); });

            return vms;
        }
    }


    /// <summary>
    /// Immutable memory snapshot: both values are fixed by the constructor and exposed read-only.
    /// </summary>
    [System.Serializable]
    public class MemoryStatistics : CLIObject {
        private readonly int _memSizeMb;
        private readonly int _usageMemPercent;

        public int memSizeMb {
            get {
                return _memSizeMb;
            }
        }

        public int usageMemPercent {
            get {
                return _usageMemPercent;
            }
        }

        /// <summary>
        /// A null usage percent is stored as 0, e.g. (2048, null) gives memSizeMb 2048 and
        /// usageMemPercent 0, so "unknown" and "0%" cannot be told apart.
        /// </summary>
        internal MemoryStatistics(int memSizeMb, int? usageMemPercent) {
            _memSizeMb = memSizeMb;
            _usageMemPercent = (usageMemPercent != null) ? usageMemPercent.Value : 0;
        }
    }

    
    [System.Serializable]
    public class CLIVm : CLIObject
    {
        internal VmDynamic mVmDynamic = new VmDynamic();
        internal VmStatic mVmStatic = new VmStatic();
        internal VmStatistics mVmStatistics = new VmStatistics();
        /// <summary>
        /// -1 marks a VM that belongs to no pool; both VM-based constructors set it from VmPoolId.
        /// </summary>
        internal int mPoolId = -1;
        private VM _vm;

        /// <summary>
        /// Shares the VM's data objects rather than cloning them, so setters on this wrapper change
        /// the VM passed in. DiskMap stays null, so GetDiskImages falls back to a query.
        /// </summary>
        internal CLIVm(VM vm)
        {
            mVmStatistics = vm.StatisticsData;
            mVmDynamic = vm.DynamicData;
            mVmStatic = vm.StaticData;
            mPoolId = (vm.VmPoolId != null) ? vm.VmPoolId.Value : -1;
            _vm = vm;
        }

        /// <summary>
        /// Clones the three data objects, but _vm still refers to the original VM, so FloppyPath,
        /// KvmEnabled, RunAndPause, AcpiEnabled and IsWindows read and write the original while
        /// other properties use the clones.
        /// </summary>
        internal CLIVm(VM vm, System.Collections.Generic.Dictionary<string, DiskImage> DiskMap)
        {
            mVmStatistics = (VmStatistics)vm.StatisticsData.Clone();
            mVmDynamic = (VmDynamic)vm.DynamicData.Clone();
            mVmStatic = (VmStatic)vm.StaticData.Clone();
            mPoolId = (vm.VmPoolId != null) ? vm.VmPoolId.Value : -1;
            this.DiskMap = DiskMap;
            _vm = vm;
        }


        private CLIVm(CalvaRix.CLITemplate template)
        {
            // Spaces are removed from the template name, e.g. "Win Desk 1" becomes "WinDesk1".
            mVmStatic.vm_name = template.Name.Replace(" ", "");
            mVmStatic.description = template.Description;
            mVmStatic.domain = template.Domain;
            mVmStatic.vds_group_id = template.HostClusterId;
            mVmStatic.mem_size_mb = template.MemSizeMb;
            // Goes through the OperatingSystem setter, so an unparseable OS name falls back to
            // default(VmOsType) instead of throwing.
            this.OperatingSystem = template.OperatingSystem;
            // TemplateId must be valid Guid text, or new Guid throws and construction fails.
            mVmStatic.vmt_guid = new Guid(template.TemplateId);
            mVmStatic.num_of_monitors = template.NumOfMonitors;
            mVmStatic.num_of_sockets = template.NumOfSockets;
            mVmStatic.cpu_per_socket = template.NumOfCpusPerSocket;
            mVmStatic.nice_level = template.NiceLevel;
            mVmStatic.fail_back = template.FailBack;
            mVmStatic.default_boot_sequence = template.DefaultBootSequence;
            mVmStatic.hypervisor_type = template.HypervisorType;
            mVmStatic.operation_mode = template.OperationMode;
            mVmStatic.vm_type = template.VmType;
            mVmStatic.vm_guid = Guid.Empty;
            mVmStatic.is_initialized = false;
            mVmStatic.creation_date = System.DateTime.Now;
            mVmStatic.auto_startup = template.AutoStartup;
            mVmStatic.is_stateless = template.IsStateless;

            // Built after the static fields are filled; the dynamic and statistics parts are the
            // empty instances from the field initializers.
            _vm = new VM(mVmStatic, mVmDynamic, mVmStatistics);
        }

        /// <summary>
        /// Set only by the constructor that takes a disk map; when it is non-null, GetDiskImages
        /// uses it instead of querying.
        /// </summary>
        internal System.Collections.Generic.Dictionary<string, DiskImage> DiskMap { get; set; }

        public static CLIVm create(CalvaRix.CLITemplate template) { return new CLIVm(template); }

        public string VmId
        {
            get { return mVmStatic.vm_guid.ToString(); }
            // Value must be valid Guid text; otherwise new Guid throws FormatException and the id
            // stays unchanged.
            set { mVmStatic.vm_guid = new Guid(value); }
        }

        public string Name
        {
            get { return mVmStatic.vm_name; }
            set { mVmStatic.vm_name = value; }
        }

        public string Description
        {
            get { return mVmStatic.description; }
            set { mVmStatic.description = value; }
        }

        public int HostClusterId
        {
            get { return mVmStatic.vds_group_id; }
            set { mVmStatic.vds_group_id = value; }
        }

        public string TemplateId
        {
            get { return mVmStatic.vmt_guid.ToString(); }
        }

        public string Session
        {
            get { return mVmDynamic.session.ToString(); }
        }

        public int MemorySize
        {
            get { return mVmStatic.mem_size_mb; }
            set { mVmStatic.mem_size_mb = value; }
        }

        public int Priority
        {
            get { return mVmStatic.priority; }
            set { mVmStatic.priority = value; }
        }

        public string Domain
        {
            get { return mVmStatic.domain; }
            set { mVmStatic.domain = value; }
        }

        public string OperatingSystem
        {
            get { return mVmStatic.os.ToString(); }
            // Any parse failure, including null, an unknown name or a different case, is swallowed
            // and stores default(VmOsType), e.g. "NoSuchOs" reads back as that default's name.
            set { try { mVmStatic.os = (VmOsType)Enum.Parse(typeof(VmOsType), value); } catch { mVmStatic.os = default(VmOsType); } }
        }

        public DateTime CreationDate
        {
            get { return mVmStatic.creation_date; }
        }

        public int NumOfMonitors
        {
            get { return mVmStatic.num_of_monitors; }
            set { mVmStatic.num_of_monitors = value; }
        }

        public int NumOfSockets
        {
            get { return mVmStatic.num_of_sockets; }
            set { mVmStatic.num_of_sockets = value; }
        }

        public int NumOfCpusPerSocket
        {
            get { return mVmStatic.cpu_per_socket; }
            set { mVmStatic.cpu_per_socket = value; }
        }

        public int? DefaultHostId
        {
            get { return mVmStatic.dedicated_vm_for_vds; }
            set { mVmStatic.dedicated_vm_for_vds = value; }
        }

        public int NiceLevel
        {
            get { return mVmStatic.nice_level; }
            set { mVmStatic.nice_level = value; }
        }

        public bool FailBack
        {
            get { return mVmStatic.fail_back; }
            set { mVmStatic.fail_back = value; }
        }

        public BootSequence DefaultBootSequence
        {
            get { return mVmStatic.default_boot_sequence; }
            set { mVmStatic.default_boot_sequence = value; }
        }

        public VmType VmType
        {
            get { return mVmStatic.vm_type; }
            set { mVmStatic.vm_type = value; }
        }

        public HypervisorType HypervisorType
        {
            get { return mVmStatic.hypervisor_type; }
            internal set { mVmStatic.hypervisor_type = value; }
        }

        public OperationMode OperationMode
        {
            get { return mVmStatic.operation_mode; }
            set { mVmStatic.operation_mode = value; }
        }

        public bool AutoStartup
        {
            get { return mVmStatic.auto_startup; }
            set { mVmStatic.auto_startup = value; }
        }

        public bool Stateless
        {
            get { return mVmStatic.is_stateless; }
            set { mVmStatic.is_stateless = value; }
        }

        public string DisplayType
        {
            get { return CalvaRix.Infrastructure.Providers.EnumTranslatoinProvider.Translate(mVmStatic.default_display_type); }
            set { mVmStatic.default_display_type = CalvaRix.Infrastructure.Providers.EnumManipulationProvider.ValidateAndRevertTranslation<DisplayType>(value, "DisplayType", ""); }
        }

        public string CdIsoPath
        {
            get { return mVmStatic.iso_path; }
            set { mVmStatic.iso_path = value; }
        }

        public string FloppyPath
        {
            // Goes through _vm instead of the static record, unlike most properties here.
            get { return _vm.FloppyPath; }
            set { _vm.FloppyPath = value; }
        }

        public string Origin
        {
            get { return CalvaRix.Infrastructure.Providers.EnumTranslatoinProvider.Translate(mVmStatic.origin); }
        }

        public bool KvmEnabled
        {
            // A missing value reads as false; the setter always stores a non-null value.
            // AcpiEnabled below works the same way.
            get { return (_vm.kvm_enable.HasValue) ? _vm.kvm_enable.Value : false; }
            set { _vm.kvm_enable = value; }
        }

        public bool RunAndPause
        {
            get { return _vm.RunAndPause; }
            set { _vm.RunAndPause = value; }
        }

        public bool AcpiEnabled
        {
            get { return (_vm.acpi_enable.HasValue) ? _vm.acpi_enable.Value : false; }
            set { _vm.acpi_enable = value; }
        }

        public string Status
        {
            get { return CalvaRix.Infrastructure.Providers.EnumTranslatoinProvider.Translate(mVmDynamic.status); }
        }

        public string Ip
        {
            get { return mVmDynamic.vm_ip; }
        }

        public string HostName
        {
            get { return mVmDynamic.vm_host; }
        }

        public TimeSpan? UpTime
        {
            get {
                // elapsed_time holds seconds, e.g. 90.5 gives a TimeSpan of 1 minute 30.5 seconds;
                // null stays null.
                return (mVmStatistics.elapsed_time != null) ? TimeSpan.FromSeconds(Convert.ToDouble(mVmStatistics.elapsed_time.Value)) : (TimeSpan?)null;
            }
        }

        public DateTime? LoginTime
        {
            get { return mVmDynamic.guest_last_login_time; }
        }

        public string CurrentUserName
        {
            get { return mVmDynamic.guest_cur_user_name; }
        }

        public DateTime? LastLogoutTime
        {
            get { return mVmDynamic.guest_last_logout_time; }
        }

        public decimal ElapsedTime
        {
            // Unlike UpTime, a missing value reads as 0, so "no data" and "zero seconds" cannot be
            // told apart.
            get { return mVmStatistics.elapsed_time == null ? 0 : mVmStatistics.elapsed_time.Value; }
        }

        public int RunningOnHost
        {
            // -1 means the VM is not on any host; MigratingToHost and DisplayPort use the same
            // convention.
            get { return mVmDynamic.run_on_vds == null ? -1 : mVmDynamic.run_on_vds.Value; }
        }

        public int MigratingToHost
        {
            get { return mVmDynamic.migrating_to_vds == null ? -1 : mVmDynamic.migrating_to_vds.Value; }
        }

        public string[] ApplicationList
        {
            // Splits on commas without trimming, e.g. "a, b" gives "a" and " b"; null stays null
            // rather than an empty array.
            get { return (mVmDynamic.app_list != null ? mVmDynamic.app_list.Split(',') : null); }
        }

        public int DisplayPort
        {
            get { return mVmDynamic.display == null ? -1 : mVmDynamic.display.Value; }
        }

        public bool HighlyAvailable
        {
            // Reads and writes the same auto_startup field as AutoStartup, so setting either one
            // changes both.
            get { return mVmStatic.auto_startup; }
            set { mVmStatic.auto_startup = value; }
        }

        public string TimeZone
        {
            get { return mVmStatic.time_zone; }
            set { mVmStatic.time_zone = value; }
        }

        internal bool IsWindows
        {
            get
            {
                // A VM built with no backing VM reports false instead of throwing.
                return (_vm == null) ? false : _vm.isWindows();
            }
        }

        public CLICpu GetCpuStatistics()
        {
            // Only cpu_user and cpu_sys come from the statistics; the label text and the count 1
            // are fixed.
            return new CLICpu("Virtual CPU", 1, "Virtual CPU", null, mVmStatistics.cpu_user, mVmStatistics.cpu_sys, null, null);
        }

        /// <summary>
        /// Returns null when the query fails, and the cast passes a null result through as null, so
        /// callers must check for null.
        /// </summary>
        public static List<Interface> GetVmNetworkAdaptersByVmId(Guid vmId)
        {
            VdcQueryReturnValue returnValue = Frontend.RunQuery(VdcQueryType.GetVmInterfacesByVmId,
                                                                new GetVmByVmIdParameters(vmId));
            if (returnValue != null && returnValue.Succeeded)
            {
                return (System.Collections.Generic.List<VdcDAL.Interface>)returnValue.ReturnValue;
            }
            return null;
        }

        /// <summary>
        /// Turns a null adapter list into an empty list, so callers always get a list.
        /// </summary>
        public List<CLIVmNetworkAdapter> GetNetworkAdapters()
        {
            List<CLIVmNetworkAdapter> networkAdapters = new List<CLIVmNetworkAdapter>();
            
            System.Collections.Generic.List<Interface> iphyList =
                GetVmNetworkAdaptersByVmId(mVmStatic.vm_guid);

            if (iphyList != null)
            {
                foreach (Interface iphy in iphyList)
                {
                    networkAdapters.Add(new CLIVmNetworkAdapter(iphy));
                }
            }
            return networkAdapters;
        }

        /// <summary>
        /// A non-null DiskMap wins even when it is empty, and only its values are used; otherwise
        /// the disks are queried, and a failed query gives an empty list.
        /// </summary>
        public List<CLIImage> GetDiskImages()
        {
            List<CLIImage> storageDomainList = new List<CLIImage>();
            
            if (this.DiskMap != null)
            {
                foreach (var kvp in this.DiskMap)
                {
                    storageDomainList.Add(new CLIImage(kvp.Value));
                }
            }
            else
            {
                List<DiskImage> diskImages = GetVmDiskImages();
                if (diskImages != null)
                {
                    foreach (DiskImage di in diskImages)
                    {
                        storageDomainList.Add(new CLIImage(di));
                    }
                }
            }
            return storageDomainList;
        }

        /// <summary>
        /// Queries disks by the VM's id and returns null on failure or a null result; GetDiskImages
        /// treats both as no disks.
        /// </summary>
        private List<DiskImage> GetVmDiskImages()
        {
            VdcQueryReturnValue returnValue = Frontend.RunQuery(VdcQueryType.GetAllDisksByVmId,
                                                                new GetAllDisksByVmIdParameters(mVmStatic.vm_guid));
            if (returnValue != null && returnValue.Succeeded && returnValue.ReturnValue != null)
            {
                return (System.Collections.Generic.List<VdcDAL.DiskImage>)returnValue.ReturnValue;
            }
            return null;
        }

        public MemoryStatistics GetMemoryStatistics() {
            // Combines the configured memory size with the latest usage percent; a null percent
            // becomes 0 in MemoryStatistics.
            return new MemoryStatistics(mVmStatic.mem_size_mb, mVmStatistics.usage_mem_percent);
        }

        public int PoolId
        {
            get { return mPoolId; }
        }


        /// <summary>
        /// Wraps a new VM built from clones of the three parts, using the sharing constructor.
        /// DiskMap is not carried over, and PoolId comes from the new VM's VmPoolId rather than
        /// from this wrapper's mPoolId.
        /// </summary>
        internal CLIVm Clone()
        {
            return new CLIVm(new VM((VmStatic)this.mVmStatic.Clone(),
                                    (VmDynamic)this.mVmDynamic.Clone(),
                                    (VmStatistics)this.mVmStatistics.Clone()));
        }
    }

    public abstract class PSTemplateCmdlet : PSCmdlet
    {
        internal void WriteTemplateById(Guid TemplateId)
        {
            // Looks up with throwing enabled, so a missing template raises an exception instead of
            // silently writing nothing.
            VmTemplate vmTemplate = GetTemplateById(TemplateId, true);
            if (vmTemplate != null)
            {
                // Fills in a domain only when the template has none, before the template is
                // wrapped and written.
                if (string.IsNullOrEmpty(vmTemplate.domain))
                    SetDomain(vmTemplate);
                WriteObject(new CLITemplate(vmTemplate));
            }
        }

        // API Calls
        internal static VdcQueryReturnValue GetTemplateById(Guid TemplateId)
        {
            return Frontend.RunQuery(VdcQueryType.GetVmTemplate, new GetVmTemplateParameters (TemplateId));
        }

        /// <summary>
        /// Returns the template on success; on failure it throws an Exception naming the id when
        /// ThrowErrorOnFailure is true, and returns null otherwise.
        /// </summary>
        internal static VmTemplate GetTemplateById(Guid TemplateId, bool ThrowErrorOnFailure)
        {
            VdcQueryReturnValue returnValue = GetTemplateById(TemplateId);

            if (returnValue != null && returnValue.Succeeded && returnValue.ReturnValue != null)
            {
                return (VmTemplate)returnValue.ReturnValue;
            }
            else
            {
                if (ThrowErrorOnFailure)
                {
                    throw new Exception(string.Format("Cannot find Template with id {0}", TemplateId));
                }
                return null;
            }
        }

        /// <summary>
        /// When the validator rejects the id, no query runs and an empty list is returned without
        /// throwing, even if ThrowErrorOnFailure is true.
        /// </summary>
        internal List<VmTemplate> GetVmTemplatesByStorageDomainId(Guid StorageDomainId, bool ThrowErrorOnFailure)
        {
            if (CalvaRix.Extentions.Validation.General.Validator.ValidateStorageDomainId(StorageDomainId))
            {
                VdcQueryReturnValue returnValue = Frontend.RunQuery(VdcQueryType.GetVmTemplatesFromStorageDomain, new StorageDomainQueryParametersBase(StorageDomainId));

                // A successful query with zero templates counts as a failure here; a ReturnValue
                // that is not a List<VmTemplate> throws InvalidCastException.
                if (returnValue != null && returnValue.Succeeded && returnValue.ReturnValue != null && ((System.Collections.Generic.List<VmTemplate>)returnValue.ReturnValue).Count > 0)
                {
                    return (System.Collections.Generic.List<VmTemplate>)returnValue.ReturnValue;
                }
                else
                {
                    if (ThrowErrorOnFailure)
                    {
                        throw new Exception(string.Format("Cannot find any Template on Storage Domain id {0}.", StorageDomainId));
                    }
                }
            }

            // Reached on a rejected id or on a failure with throwing disabled; callers always get
            // a list, never null.
            return new List<VmTemplate>();
        }
    }
}
