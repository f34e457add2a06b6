/*
 * Represents one host by combining three backing objects for static configuration, dynamic state
 * and statistics with a few values kept directly on the class. Most properties read and write
 * through to one of those three objects, so the constructors must create them before any property
 * is set. Many setters raise PropertyChanged through a hand-written event whose add and remove
 * accessors lock on the instance. The class also reports derived memory percentages, builds
 * fencing options from its power-management fields, and serves a fixed list of property names and
 * the host id through QueryableId and ChangeablePropertiesList.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.Xml;
using VdcCommon.VdcQueries;


namespace VdcDAL
{
    /// <summary>
    /// Because of DataContract, DataContractSerializer writes only the members marked DataMember.
    /// The three backing objects go out through StaticData, DynamicData and StatisticsData, while
    /// the many pass-through properties without the attribute are not written on their own.
    /// </summary>
    [DataContract]
    [Serializable]
    public class VDS : INotifyPropertyChanged, IVdcQueryable, IRegisterQueryUpdatedData
    {
        public enum VDSRefreshType
        {
            LIST,
            STATS
        };

        /// <summary>
        /// Storage for most properties below. StaticData, DynamicData and StatisticsData can swap
        /// these references, which changes every pass-through property at once and raises no
        /// PropertyChanged event.
        /// </summary>
        private VdsStatic mVdsStatic;
        private VdsDynamic mVdsDynamic;
        private VdsStatistics mVdsStatistics;

        /// <summary>
        /// These private lists are serialized directly as data members. Outside code reaches them
        /// only through the read-only Interfaces and Networks properties, which return the live
        /// list and not a copy.
        /// </summary>
        [DataMember]
        private List<Interface> mInterfaceList;
        [DataMember]
        private List<network> mNetworkList;

        /// <summary>
        /// Creates empty backing objects and lists so that every pass-through getter and setter has
        /// a non-null target, and Networks and Interfaces never return null after construction.
        /// </summary>
        public VDS()
        {
            mVdsStatic = new VdsStatic();
            mVdsDynamic = new VdsDynamic();
            mVdsStatistics = new VdsStatistics();
            mInterfaceList = new List<Interface>();
            mNetworkList = new List<network>();
        }

        /// <summary>
        /// Fills every value through the public setters. No handler can be attached while the
        /// constructor runs, so m_handler is still null and the OnPropertyChanged calls made by
        /// those setters raise nothing. The ip argument goes to ManagmentIp, cpu_name goes to
        /// cpu_flags, and the int status is cast to VDSStatus.
        /// </summary>
        public VDS(int vds_group_id, string vds_group_name, string vds_group_description,
            int vds_id, string vds_name, string ip, string host_name, int port, int status,
            int? cpu_cores, string cpu_model, decimal? cpu_speed_mh, string if_total_speed, bool? kvm_enabled,
            int? physical_mem_mb, decimal? cpu_idle, decimal? cpu_load, decimal? cpu_sys, decimal? cpu_user,
            int? mem_commited, int? vm_active, int? vm_count, int? vm_migrating, int? usage_mem_percent,
            int? usage_cpu_percent, int? usage_network_percent, int? reserved_mem, int? guest_overhead,
            VDSStatus previous_status, string software_version, string version_name,
            string build_name, long? mem_available, long? mem_shared, bool server_SSL_enabled, string vds_group_cpu_name,
            string cpu_name, bool? net_config_dirty, string pm_type, string pm_user, string pm_password, int pm_port, string pm_options, bool pm_enabled)
        {

            // These must come before the assignments below, because those setters dereference
            // mVdsStatic, mVdsDynamic and mVdsStatistics and would throw NullReferenceException on
            // null references.
            mVdsStatic = new VdsStatic();
            mVdsDynamic = new VdsDynamic();
            mVdsStatistics = new VdsStatistics();
            mInterfaceList = new List<Interface>();
            mNetworkList = new List<network>();

            this.vds_group_id = vds_group_id;
            this.vds_group_name = vds_group_name;
            this.vds_group_description = vds_group_description;
            // Goes through the vds_id setter, which copies the id into all three backing objects.
            this.vds_id = vds_id;
            this.vds_name = vds_name;
            this.ManagmentIp = ip;
            this.host_name = host_name;
            this.port = port;
            // An enum cast does no range check. An int with no named VDSStatus member is stored as
            // that raw value.
            this.status = (VDSStatus)status;
            this.cpu_cores = cpu_cores;
            this.cpu_model = cpu_model;
            this.cpu_speed_mh = cpu_speed_mh;
            this.if_total_speed = if_total_speed;
            this.kvm_enabled = kvm_enabled;
            this.physical_mem_mb = physical_mem_mb;
            this.cpu_idle = cpu_idle;
            this.cpu_load = cpu_load;
            this.cpu_sys = cpu_sys;
            this.cpu_user = cpu_user;
            this.mem_commited = mem_commited;
            this.vm_active = vm_active;
            this.vm_count = vm_count;
            this.vm_migrating = vm_migrating;
            this.usage_mem_percent = usage_mem_percent;
            this.usage_cpu_percent = usage_cpu_percent;
            this.usage_network_percent = usage_network_percent;
            this.reserved_mem = reserved_mem;
            this.guest_overhead = guest_overhead;
            this.previous_status = previous_status;
            this.mem_available = mem_available;
            this.mem_shared = mem_shared;
            this.software_version = software_version;
            this.version_name = version_name;
            this.build_name = build_name;
            this.server_SSL_enabled = server_SSL_enabled;
            this.vds_group_cpu_name = vds_group_cpu_name;
            // The cpu_name argument is stored as the CPU flags string. The CpuName property is a
            // separate ServerCpu and this constructor does not set it.
            this.cpu_flags = cpu_name;
            this.net_config_dirty = net_config_dirty;
            this.pm_enabled = pm_enabled;
            this.pm_password = pm_password;
            this.pm_port = pm_port;
            this.pm_options = pm_options;
            this.pm_type = pm_type;
            this.pm_user = pm_user;
        }

        /// <summary>
        /// Kept on this object, not in a backing object, so replacing StaticData or DynamicData
        /// leaves it unchanged.
        /// </summary>
        private Version vds_group_compatibility_versionField;

        [DataMember]
        public Version vds_group_compatibility_version
        {
            get
            {
                return this.vds_group_compatibility_versionField;
            }
            set
            {
                // Assigning a value equal to the current one by this comparison raises no event.
                // Setting null over null is silent as well.
                if (vds_group_compatibility_versionField != value)
                {
                    this.vds_group_compatibility_versionField = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("vds_group_compatibility_version"));
                }

            }
        }

        /// <summary>
        /// Lives in the static data. The setter raises PropertyChanged on every assignment, even
        /// when the value has not changed.
        /// </summary>
        public System.Int32 vds_group_id
        {
            get
            {
                return mVdsStatic.vds_group_id;
            }
            set
            {
                mVdsStatic.vds_group_id = value;
                OnPropertyChanged(new PropertyChangedEventArgs("vds_group_id"));
            }
        }
        /// <summary>
        /// Stored locally and serialized as its own data member, independent of the static data
        /// that holds vds_group_id.
        /// </summary>
        private string vds_group_nameField;

        [DataMember]
        public string vds_group_name
        {
            get
            {
                return this.vds_group_nameField;
            }
            set
            {
                this.vds_group_nameField = value;
                OnPropertyChanged(new PropertyChangedEventArgs("vds_group_name"));
            }
        }

        /// <summary>
        /// A data member, but its setter raises no PropertyChanged event.
        /// </summary>
        private string vds_group_descriptionField;
        [DataMember]
        public string vds_group_description
        {
            get
            {
                return this.vds_group_descriptionField;
            }
            set
            {
                this.vds_group_descriptionField = value;
            }
        }

        private string vds_group_cpu_nameField;
        [DataMember]
        public string vds_group_cpu_name
        {
            get
            {
                return this.vds_group_cpu_nameField;
            }
            set
            {
                this.vds_group_cpu_nameField = value;
            }
        }

        /// <summary>
        /// Writes the same id into the static, dynamic and statistics objects so all three refer to
        /// the same host. The getter reads only the static copy, so after StaticData, DynamicData
        /// or StatisticsData is replaced the three ids can differ until this setter runs again. No
        /// event is raised.
        /// </summary>
        public System.Int32 vds_id
        {
            get
            {
                return mVdsStatic.vds_id;
            }
            set
            {
                mVdsStatic.vds_id = value;
                mVdsDynamic.vds_id = value;
                mVdsStatistics.vds_id = value;
            }
        }
        /// <summary>
        /// Raises PropertyChanged only when the new name differs from the stored one.
        /// </summary>
        public System.String vds_name
        {
            get
            {
                return mVdsStatic.vds_name;
            }
            set
            {
                if (mVdsStatic.vds_name != value)
                {
                    mVdsStatic.vds_name = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("vds_name"));
                }
            }
        }
        /// <summary>
        /// Stored in the static data without notification, unlike host_name below.
        /// </summary>
        public System.String ManagmentIp
        {
            get
            {
                return mVdsStatic.ManagmentIp;
            }
            set
            {
                mVdsStatic.ManagmentIp = value;
            }
        }

        /// <summary>
        /// Maps to the static object's UniqueID member. The setter raises no event.
        /// </summary>
        public string UniqueId
        {
            get
            {
                return mVdsStatic.UniqueID;
            }
            set
            {
                mVdsStatic.UniqueID = value;
            }
        }
        public System.String host_name
        {
            get
            {
                return mVdsStatic.host_name;
            }
            set
            {
                mVdsStatic.host_name = value;
                OnPropertyChanged(new PropertyChangedEventArgs("host_name"));
            }
        }
        public System.Int32 port
        {
            get
            {
                return mVdsStatic.port;
            }
            set
            {
                mVdsStatic.port = value;
            }
        }

        public bool server_SSL_enabled
        {
            get
            {
                return mVdsStatic.server_SSL_enabled;
            }
            set
            {
                mVdsStatic.server_SSL_enabled = value;
            }
        }


        /// <summary>
        /// Raises PropertyChanged on every assignment, with no equality check.
        /// </summary>
        public VDSType vds_type
        {
            get
            {
                return mVdsStatic.vds_type;
            }
            set
            {
                mVdsStatic.vds_type = value;
                OnPropertyChanged(new PropertyChangedEventArgs("vds_type"));
            }
        }

        public String subnet_mask
        {
            get
            {
                return mVdsStatic.subnet_mask;
            }
            set
            {
                mVdsStatic.subnet_mask = value;
            }
        }

        /// <summary>
        /// Status lives in the dynamic data. PropertyChanged fires only on an actual change, so
        /// setting the same status again is silent.
        /// </summary>
        public VDSStatus status
        {
            get
            {
                return mVdsDynamic.status;
            }
            set
            {
                if (mVdsDynamic.status != value)
                {
                    mVdsDynamic.status = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("status"));
                }
            }
        }

        /// <summary>
        /// This group of hardware details reads and writes the dynamic data without raising any
        /// events.
        /// </summary>
        public System.Int32? cpu_cores
        {
            get
            {
                return mVdsDynamic.cpu_cores;
            }
            set
            {
                mVdsDynamic.cpu_cores = value;
            }
        }
        public int? cpu_sockets
        {
            get
            {
                return mVdsDynamic.cpu_sockets;
            }
            set
            {
                mVdsDynamic.cpu_sockets = value;
            }
        }
        public String cpu_model
        {
            get
            {
                return mVdsDynamic.cpu_model;
            }
            set
            {
                mVdsDynamic.cpu_model = value;
            }
        }
        public decimal? cpu_speed_mh
        {
            get
            {
                return mVdsDynamic.cpu_speed_mh;
            }
            set
            {
                mVdsDynamic.cpu_speed_mh = value;
            }
        }
        public String if_total_speed
        {
            get
            {
                return mVdsDynamic.if_total_speed;
            }
            set
            {
                mVdsDynamic.if_total_speed = value;
            }
        }
        public bool? kvm_enabled
        {
            get
            {
                return mVdsDynamic.kvm_enabled;
            }
            set
            {
                mVdsDynamic.kvm_enabled = value;
            }
        }
        public System.Int32? physical_mem_mb
        {
            get
            {
                return mVdsDynamic.physical_mem_mb;
            }
            set
            {
                mVdsDynamic.physical_mem_mb = value;
            }
        }

        /// <summary>
        /// Kept as a single string in the dynamic data. SupportedClusterVersionsSet below has no
        /// setter and returns whatever set the dynamic object exposes.
        /// </summary>
        public String supported_cluster_levels
        {
            get
            {
                return mVdsDynamic.supported_cluster_levels;
            }
            set
            {
                mVdsDynamic.supported_cluster_levels = value;
            }
        }

        public HashSet<Version> SupportedClusterVersionsSet
        {
            get { return mVdsDynamic.SupportedClusterVersionsSet; }
        }

        /// <summary>
        /// Same pattern as the cluster levels: a string with a setter, plus a read-only set taken
        /// from the dynamic data.
        /// </summary>
        public String supported_rhevms
        {
            get
            {
                return mVdsDynamic.supported_rhevms;
            }
            set
            {
                mVdsDynamic.supported_rhevms = value;
            }
        }

        public HashSet<Version> SupportedRHEVMSVersionsSet
        {
            get { return mVdsDynamic.SupportedRHEVMSVersionsSet; }
        }

        /// <summary>
        /// The CPU time breakdown comes from the statistics object, and its setters raise no
        /// events.
        /// </summary>
        public System.Decimal? cpu_idle
        {
            get
            {
                return mVdsStatistics.cpu_idle;
            }
            set
            {
                mVdsStatistics.cpu_idle = value;
            }
        }
        public System.Decimal? cpu_load
        {
            get
            {
                return mVdsStatistics.cpu_load;
            }
            set
            {
                mVdsStatistics.cpu_load = value;
            }
        }
        public System.Decimal? cpu_sys
        {
            get
            {
                return mVdsStatistics.cpu_sys;
            }
            set
            {
                mVdsStatistics.cpu_sys = value;
            }
        }
        public System.Decimal? cpu_user
        {
            get
            {
                return mVdsStatistics.cpu_user;
            }
            set
            {
                mVdsStatistics.cpu_user = value;
            }
        }
        /// <summary>
        /// Also raises mem_commited_percent, because that derived property is computed from this
        /// value and a bound view would otherwise show a stale percentage.
        /// </summary>
        public System.Int32? mem_commited
        {
            get
            {
                return mVdsDynamic.mem_commited;
            }
            set
            {
                mVdsDynamic.mem_commited = value;
                OnPropertyChanged(new PropertyChangedEventArgs("mem_commited"));
                OnPropertyChanged(new PropertyChangedEventArgs("mem_commited_percent"));
            }
        }
        /// <summary>
        /// VM counters live in the dynamic data. vm_active, vm_count and vms_cores_count notify,
        /// while vm_migrating below does not.
        /// </summary>
        public System.Int32? vm_active
        {
            get
            {
                return mVdsDynamic.vm_active;
            }
            set
            {
                mVdsDynamic.vm_active = value;
                OnPropertyChanged(new PropertyChangedEventArgs("vm_active"));
            }
        }
        public System.Int32? vm_count
        {
            get
            {
                return mVdsDynamic.vm_count;
            }
            set
            {
                mVdsDynamic.vm_count = value;
                OnPropertyChanged(new PropertyChangedEventArgs("vm_count"));
            }
        }

        public System.Int32? vms_cores_count
        {
            get
            {
                return mVdsDynamic.vms_cores_count;
            }
            set
            {
                mVdsDynamic.vms_cores_count = value;
                OnPropertyChanged(new PropertyChangedEventArgs("vms_cores_count"));
            }
        }
        public System.Int32? vm_migrating
        {
            get
            {
                return mVdsDynamic.vm_migrating;
            }
            set
            {
                mVdsDynamic.vm_migrating = value;
            }
        }
        /// <summary>
        /// The three usage percentages are stored in the statistics object, and each setter
        /// notifies on every assignment.
        /// </summary>
        public System.Int32? usage_mem_percent
        {
            get
            {
                return mVdsStatistics.usage_mem_percent;
            }
            set
            {
                mVdsStatistics.usage_mem_percent = value;
                OnPropertyChanged(new PropertyChangedEventArgs("usage_mem_percent"));
            }
        }
        public System.Int32? usage_cpu_percent
        {
            get
            {
                return mVdsStatistics.usage_cpu_percent;
            }
            set
            {
                mVdsStatistics.usage_cpu_percent = value;
                OnPropertyChanged(new PropertyChangedEventArgs("usage_cpu_percent"));
            }
        }
        public System.Int32? usage_network_percent
        {
            get
            {
                return mVdsStatistics.usage_network_percent;
            }
            set
            {
                mVdsStatistics.usage_network_percent = value;
                OnPropertyChanged(new PropertyChangedEventArgs("usage_network_percent"));
            }
        }
        /// <summary>
        /// guest_overhead and reserved_mem are plain pass-throughs to the dynamic data with no
        /// notification.
        /// </summary>
        public System.Int32? guest_overhead
        {
            get
            {
                return mVdsDynamic.guest_overhead;
            }
            set
            {
                mVdsDynamic.guest_overhead = value;
            }
        }
        public System.Int32? reserved_mem
        {
            get
            {
                return mVdsDynamic.reserved_mem;
            }
            set
            {
                mVdsDynamic.reserved_mem = value;
            }
        }
        public VDSStatus
        previous_status
        {
            get
            {
                return mVdsDynamic.previous_status;
            }
            set
            {
                mVdsDynamic.previous_status = value;
            }
        }
        /// <summary>
        /// Memory figures come from the statistics object, and only mem_shared raises events.
        /// </summary>
        public System.Int64? mem_available
        {
            get
            {
                return mVdsStatistics.mem_available;
            }
            set
            {
                mVdsStatistics.mem_available = value;
            }
        }
        /// <summary>
        /// Also raises mem_shared_percent, because that derived value is computed from mem_shared.
        /// </summary>
        public System.Int64? mem_shared
        {
            get
            {
                return mVdsStatistics.mem_shared;
            }
            set
            {
                mVdsStatistics.mem_shared = value;
                OnPropertyChanged(new PropertyChangedEventArgs("mem_shared"));
                OnPropertyChanged(new PropertyChangedEventArgs("mem_shared_percent"));
            }
        }

        /// <summary>
        /// Committed memory as a whole percentage of physical memory. It returns 0, not null, when
        /// either value is null or physical memory is 0, which avoids dividing by zero. The int
        /// division truncates: mem_commited 6144 and physical_mem_mb 8192 give 614400 / 8192 = 75.
        /// </summary>
        public int? mem_commited_percent
        {
            get
            {
                if (mVdsDynamic.mem_commited != null &&
                    mVdsDynamic.physical_mem_mb != null &&
                    mVdsDynamic.physical_mem_mb != 0)
                    return mVdsDynamic.mem_commited * 100 / mVdsDynamic.physical_mem_mb;
                return 0;
            }
        }

        /// <summary>
        /// The long mem_shared is multiplied and divided in long arithmetic, then cast to int. For
        /// example, mem_shared 1024 and physical_mem_mb 4096 give 102400 / 4096 = 25. It returns 0
        /// when either value is null or physical memory is 0.
        /// </summary>
        public int? mem_shared_percent
        {
            get
            {
                if (mVdsStatistics.mem_shared != null &&
                    mVdsDynamic.physical_mem_mb != null &&
                    mVdsDynamic.physical_mem_mb != 0)
                    return (int)(mVdsStatistics.mem_shared * 100 / mVdsDynamic.physical_mem_mb);
                return 0;
            }
        }

        /// <summary>
        /// The swap and KSM figures are pass-throughs to the statistics object. Only ksm_state
        /// raises a PropertyChanged event.
        /// </summary>
        public System.Int64? swap_free
        {
            get
            {
                return mVdsStatistics.swap_free;
            }
            set
            {
                mVdsStatistics.swap_free = value;
            }
        }
        public System.Int64? swap_total
        {
            get
            {
                return mVdsStatistics.swap_total;
            }
            set
            {
                mVdsStatistics.swap_total = value;
            }
        }
        public System.Int32? ksm_cpu_percent
        {
            get
            {
                return mVdsStatistics.ksm_cpu_percent;
            }
            set
            {
                mVdsStatistics.ksm_cpu_percent = value;
            }
        }
        public System.Int64? ksm_pages
        {
            get
            {
                return mVdsStatistics.ksm_pages;
            }
            set
            {
                mVdsStatistics.ksm_pages = value;
            }
        }
        public bool? ksm_state
        {
            get
            {
                return mVdsStatistics.ksm_state;
            }
            set
            {
                mVdsStatistics.ksm_state = value;
                OnPropertyChanged(new PropertyChangedEventArgs("ksm_state"));
            }
        }

        /// <summary>
        /// Version strings reported for the host, stored in the dynamic data without notification.
        /// </summary>
        public String software_version
        {
            get
            {
                return mVdsDynamic.software_version;
            }
            set
            {
                mVdsDynamic.software_version = value;
            }
        }

        public String version_name
        {
            get
            {
                return mVdsDynamic.version_name;
            }
            set
            {
                mVdsDynamic.version_name = value;
            }
        }

        public String build_name
        {
            get
            {
                return mVdsDynamic.build_name;
            }
            set
            {
                mVdsDynamic.build_name = value;
            }
        }

        /// <summary>
        /// Holds what the long constructor receives as cpu_name.
        /// </summary>
        public string cpu_flags
        {
            get
            {
                return mVdsDynamic.cpu_flags;
            }
            set
            {
                mVdsDynamic.cpu_flags = value;
            }
        }

        public DateTime? cpu_over_commit_time_stamp
        {
            get
            {
                return mVdsDynamic.cpu_over_commit_time_stamp;
            }
            set
            {
                mVdsDynamic.cpu_over_commit_time_stamp = value;
            }
        }

        public HypervisorType? hypervisor_type
        {
            get
            {
                return mVdsDynamic.hypervisor_type;
            }
            set
            {
                mVdsDynamic.hypervisor_type = value;
            }
        }

        /// <summary>
        /// Stored in the static data. This class does not read it.
        /// </summary>
        public int vds_strength
        {
            get
            {
                return mVdsStatic.vds_strength;
            }
            set
            {
                mVdsStatic.vds_strength = value;
            }
        }

        /// <summary>
        /// The utilization thresholds, the over-commit duration and the initialization flag are
        /// local data members, separate from the backing objects and with no notification.
        /// </summary>
        private int high_utilizationField;

        [DataMember]
        public int high_utilization
        {
            get
            {
                return this.high_utilizationField;
            }
            set
            {
                this.high_utilizationField = value;
            }
        }

        private int low_utilizationField;
        [DataMember]
        public int low_utilization
        {
            get
            {
                return this.low_utilizationField;
            }
            set
            {
                this.low_utilizationField = value;
            }
        }

        private int cpu_over_commit_duration_minutesField;
        [DataMember]
        public int cpu_over_commit_duration_minutes
        {
            get
            {
                return this.cpu_over_commit_duration_minutesField;
            }
            set
            {
                this.cpu_over_commit_duration_minutesField = value;
            }
        }

        private bool is_initializedField;

        [DataMember]
        public bool is_initialized
        {
            get
            {
                return this.is_initializedField;
            }
            set
            {
                this.is_initializedField = value;
            }
        }

        /// <summary>
        /// Storage pool id and name are local data members. A default Guid is Guid.Empty.
        /// </summary>
        private System.Guid storage_pool_idField;

        [DataMember]
        public System.Guid storage_pool_id
        {
            get
            {
                return this.storage_pool_idField;
            }
            set
            {
                this.storage_pool_idField = value;
            }
        }


        private string storage_pool_nameField;

        [DataMember]
        public string storage_pool_name
        {
            get
            {
                return this.storage_pool_nameField;
            }
            set
            {
                this.storage_pool_nameField = value;
            }
        }


        private VdsSelectionAlgorithm selection_algorithmField;
        [DataMember]
        public VdsSelectionAlgorithm selection_algorithm
        {
            get
            {
                return this.selection_algorithmField;
            }
            set
            {
                this.selection_algorithmField = value;
            }
        }

        /// <summary>
        /// DataMember marks the field here, not the property, so DataContractSerializer reads and
        /// writes the field directly and skips the setter.
        /// </summary>
        [DataMember]
        private int max_vds_memory_over_commitField;
        public int max_vds_memory_over_commit
        {
            get
            {
                return this.max_vds_memory_over_commitField;
            }
            set
            {
                this.max_vds_memory_over_commitField = value;
            }
        }

        /// <summary>
        /// Marked as a data member even though its value lives in the dynamic data, which is also
        /// serialized through DynamicData. On deserialization the setter writes into whichever
        /// dynamic object mVdsDynamic refers to at that moment.
        /// </summary>
        [DataMember]
        public int? pending_vcpus_count
        {
            get
            {
                return mVdsDynamic.pending_vcpus_count;
            }
            set
            {
                mVdsDynamic.pending_vcpus_count = value;
            }
        }


        /// <summary>
        /// Stored in the dynamic data, and PropertyChanged is raised on every assignment.
        /// </summary>
        [DataMember]
        public bool? net_config_dirty
        {
            get
            {
                return mVdsDynamic.net_config_dirty;
            }
            set
            {
                mVdsDynamic.net_config_dirty = value;
                OnPropertyChanged(new PropertyChangedEventArgs("net_config_dirty"));
            }
        }

        /// <summary>
        /// Stored locally, not in the backing objects, and not announced through PropertyChanged.
        /// </summary>
        private int? vds_spm_idField;
        [DataMember]
        public int? vds_spm_id
        {
            get
            {
                return vds_spm_idField;
            }
            set
            {
                vds_spm_idField = value;
            }
        }


        /// <summary>
        /// Backing delegate for the custom PropertyChanged event. OnPropertyChanged invokes it, and
        /// the event accessors change it under a lock.
        /// </summary>
        private PropertyChangedEventHandler m_handler;

        /// <summary>
        /// The power-management settings are stored in the static data. Each is both a data member
        /// and a notifying property, so they are serialized directly and through StaticData.
        /// </summary>
        [DataMember]
        public string pm_type
        {
            get
            {
                return mVdsStatic.pm_type;
            }
            set
            {
                mVdsStatic.pm_type = value;
                OnPropertyChanged(new PropertyChangedEventArgs("pm_type"));
            }
        }

        [DataMember]
        public string pm_user
        {
            get
            {
                return mVdsStatic.pm_user;
            }
            set
            {
                mVdsStatic.pm_user = value;
                OnPropertyChanged(new PropertyChangedEventArgs("pm_user"));
            }
        }

        [DataMember]
        public string pm_password
        {
            get
            {
                return mVdsStatic.pm_password;
            }
            set
            {
                mVdsStatic.pm_password = value;
                OnPropertyChanged(new PropertyChangedEventArgs("pm_password"));
            }
        }

        /// <summary>
        /// The long constructor takes a plain int port, which is widened to this nullable type on
        /// assignment.
        /// </summary>
        [DataMember]
        public int? pm_port
        {
            get
            {
                return mVdsStatic.pm_port;
            }
            set
            {
                mVdsStatic.pm_port = value;
                OnPropertyChanged(new PropertyChangedEventArgs("pm_port"));
            }
        }

        [DataMember]
        public string pm_options
        {
            get
            {
                return mVdsStatic.pm_options;
            }
            set
            {
                mVdsStatic.pm_options = value;
                OnPropertyChanged(new PropertyChangedEventArgs("pm_options"));
            }
        }

        [DataMember]
        public bool pm_enabled
        {
            get
            {
                return mVdsStatic.pm_enabled;
            }
            set
            {
                mVdsStatic.pm_enabled = value;
                OnPropertyChanged(new PropertyChangedEventArgs("pm_enabled"));
            }
        }

        /// <summary>
        /// Host software versions from the dynamic data, with no notification.
        /// </summary>
        public string host_os
        {
            get
            {
                return mVdsDynamic.host_os;
            }
            set
            {
                mVdsDynamic.host_os = value;
            }
        }

        public string kvm_version
        {
            get
            {
                return mVdsDynamic.kvm_version;
            }
            set
            {
                mVdsDynamic.kvm_version = value;
            }
        }

        public string spice_version
        {
            get
            {
                return mVdsDynamic.spice_version;
            }
            set
            {
                mVdsDynamic.spice_version = value;
            }
        }

        public string kernel_version
        {
            get
            {
                return mVdsDynamic.kernel_version;
            }
            set
            {
                mVdsDynamic.kernel_version = value;
            }
        }

        /// <summary>
        /// Swaps the whole static backing object. Every property that delegates to it changes at
        /// once and no PropertyChanged event is raised. A null value makes those properties throw
        /// when next accessed.
        /// </summary>
        [DataMember]
        public VdsStatic StaticData
        {
            get
            {
                return mVdsStatic;
            }
            set
            {
                mVdsStatic = value;
            }
        }

        /// <summary>
        /// Same swap rules as StaticData, applied to the dynamic backing object.
        /// </summary>
        [DataMember]
        public VdsDynamic DynamicData
        {
            get
            {
                return mVdsDynamic;
            }
            set
            {
                mVdsDynamic = value;
            }
        }

        /// <summary>
        /// Same swap rules as StaticData, applied to the statistics backing object.
        /// </summary>
        [DataMember]
        public VdsStatistics StatisticsData
        {
            get
            {
                return mVdsStatistics;
            }
            set
            {
                mVdsStatistics = value;
            }
        }

        /// <summary>
        /// Builds a new options object from pm_type and pm_options on every read, so changes to
        /// those fields show up on the next get. It returns null when pm_type is null or empty,
        /// even if pm_options is set.
        /// </summary>
        public VdcCommon.VDSCommands.VdsFencingOptions VdsFencingOptions
        {
            get
            {
                if (!String.IsNullOrEmpty(pm_type))
                    return new VdcCommon.VDSCommands.VdsFencingOptions(pm_type, pm_options);
                else
                    return null;
            }
        }

        /// <summary>
        /// Explicit accessors with MethodImplOptions.Synchronized lock on this instance, so
        /// subscriptions added or removed on several threads do not lose each other's changes to
        /// m_handler.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_handler += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_handler -= value; }
        }

        /// <summary>
        /// Does nothing when no handler is attached. Subclasses can override it to observe or
        /// redirect every notification the setters raise.
        /// </summary>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (m_handler != null)
            {
                m_handler(this, e);
            }
        }

        /// <summary>
        /// Returns the live list. Callers add or remove entries in place, because there is no
        /// setter to replace it.
        /// </summary>
        public List<network> Networks { get { return this.mNetworkList; } }
        public List<Interface> Interfaces { get { return this.mInterfaceList; } }

        /// <summary>
        /// An auto-property without DataMember, so DataContractSerializer does not write it.
        /// Neither constructor assigns it, so it stays null until set.
        /// </summary>
        public List<VDSDomainsData> Domains { get; set; }

        /// <summary>
        /// ImagesLastCheck is not a data member, while ImagesLastDelay below is, so only the delay
        /// goes through DataContractSerializer.
        /// </summary>
        private decimal? mImagesLastCheck;
        public decimal? ImagesLastCheck
        {
            get { return mImagesLastCheck; }
            set { mImagesLastCheck = value; }
        }

        private decimal? mImagesLastDelay;

        [DataMember]
        public decimal? ImagesLastDelay
        {
            get { return mImagesLastDelay; }
            set { mImagesLastDelay = value; }
        }

        /// <summary>
        /// Stored in the dynamic data, and PropertyChanged is raised on every assignment.
        /// </summary>
        [DataMember]
        public VdsVersion Version
        {
            get { return mVdsDynamic.Version; }
            set
            {
                mVdsDynamic.Version = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Version")); ;
            }
        }

        /// <summary>
        /// A ServerCpu kept locally. It is separate from cpu_flags, which the constructor fills
        /// from its cpu_name argument.
        /// </summary>
        private ServerCpu _cpuName;
        [DataMember]
        public ServerCpu CpuName
        {
            get { return _cpuName; }
            set
            {
                _cpuName = value;
                OnPropertyChanged(new PropertyChangedEventArgs("CpuName")); ;
            }
        }

        /// <summary>
        /// Formatting is delegated entirely to VdcUtils.ObjectDescriptor.
        /// </summary>
        public override string ToString()
        {
            return VdcUtils.ObjectDescriptor.ToString(this);
        }


        /// <summary>
        /// Property names returned by ChangeablePropertiesList, matched by exact string, so each
        /// entry must spell the property exactly as declared. The list is static, so one instance
        /// is shared by every VDS, and a change made through ChangeablePropertiesList affects all
        /// hosts.
        /// </summary>
        private static readonly List<string> _vdsProperties = new List<string>()
            {
                "vds_name",
                "status",
                "usage_cpu_percent",
                "usage_mem_percent",
                "usage_network_percent",
                "mem_commited",
                "vm_count",
                "vm_active",
                "host_name",
                "vds_group_name",
                "vds_type",
                "CpuName",
                "vds_group_id",
                "net_config_dirty",
                "spm_status",
                "pm_enabled",
                "pm_user",
                "pm_password",
                "pm_type",
                "pm_port",
                "pm_options",
                "vms_cores_count",
                "ksm_state",
                "mem_shared",
                "Version",
                "vds_group_compatibility_version",
                "UniqueId"
            };

        /// <summary>
        /// Boxes the host id, which is read from the static data through vds_id.
        /// </summary>
        public object QueryableId
        {
            get { return vds_id; }
        }

        /// <summary>
        /// Returns the shared static list itself, not a copy.
        /// </summary>
        public List<string> ChangeablePropertiesList
        {
            get { return _vdsProperties; }
        }

        /// <summary>
        /// SPM status is stored locally, not in the dynamic data, and its setter raises
        /// PropertyChanged on every assignment.
        /// </summary>
        private VdsSpmStatus _spm_status;
        [DataMember]
        public VdsSpmStatus spm_status
        {
            get { return _spm_status; }
            set
            {
                _spm_status = value;
                OnPropertyChanged(new PropertyChangedEventArgs("spm_status")); ;
            }
        }
    }
}
