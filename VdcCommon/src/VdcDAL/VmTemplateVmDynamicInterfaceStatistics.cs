/*
 * Defines three serializable data holders: a VM template that raises change notifications, a VM's
 * runtime state, and per-interface traffic figures. VmTemplate routes many setters through
 * OnPropertyChanged, derives num_of_cpus from sockets times cores, and uses vmt_guid as its
 * identity for Equals, GetHashCode and QueryableId. Its disk data lives in three collections:
 * DiskMap of template images keyed by drive mapping and filled by addDiskImageTemplate,
 * DiskImageMap whose image sizes feed ActualDiskSize, and DiskList. VmDynamic and
 * interface_statistics are plain field-backed records, and VmTemplate and VmDynamic both clone
 * shallowly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ServiceModel;
using System.Runtime.Serialization;
using VdcCommon.VdcQueries;
using VdcUtils;

namespace VdcDAL
{
    /// <summary>
    /// This class describes a VM template.
    /// </summary>
    [Serializable]
    [DataContract]
    public class VmTemplate : VmBase, IVdcQueryable, IRegisterQueryUpdatedData, ICloneable
    {

        /// <summary>
        /// Most backing fields here are serialized through the [DataMember] properties that wrap
        /// them; the few marked [DataMember] themselves (display type, priority, ISO path, origin)
        /// are serialized directly while their properties are not.
        /// </summary>
        private int child_countField;

        private System.DateTime creation_dateField;

        private string descriptionField;

        private int mem_size_mbField;

        private string nameField;

        private int num_of_cpusField;

        private int vds_group_idField;

        private System.Guid vmt_guidField;

        private string domainField;

        private int num_of_monitorsField;

        private UsbPolicy usb_policyField;

        private VmTemplateStatus statusField;

        private string time_zoneField;

        private bool fail_backField;

        private bool is_auto_suspendField;

        private string vds_group_nameField;

        private BootSequence default_boot_sequenceField;

        private VmType vm_typeField;

        private HypervisorType hypervisor_typeField;

        private OperationMode operation_modeField;

        private int nice_levelField;


        /// <summary>
        /// Sockets and cores per socket both start at 1, so a template made with the default
        /// constructor reports num_of_cpus as 1 until either is set.
        /// </summary>
        private int num_of_socketsField = 1;

        private int cpu_per_socketField = 1;

        /// <summary>
        /// Because the data member is this private field, its serialized name is the field name
        /// rather than default_display_type, so renaming the field changes the wire form.
        /// </summary>
        [DataMember]
        private DisplayType default_display_typeField;

        [DataMember]
        private int priorityField;

        private bool auto_startupField;

        private bool is_statelessField;

        [DataMember]
        private string iso_pathField;

        [DataMember]
        private OriginType originField;

        /// <summary>
        /// Default constructor
        /// </summary>
        public VmTemplate()
        {
            // Replaces the dictionary already created by the field initializer with a new empty
            // one; the complete constructor keeps the initializer's dictionary.
            is_auto_suspendField = false;
            nice_levelField = 0;
            mDiskMap = new Dictionary<string, DiskImageTemplate>();
        }

        /// <summary>
        /// Complete constructor
        /// </summary>
        public VmTemplate(int child_count,
            System.DateTime creation_date,
            string description,
            int mem_size_mb,
            string name,

            int num_of_sockets,
            int cpu_per_socket,

            VmOsType os, int vds_group_id, System.Guid vmt_guid,
            string domain, int num_of_monitors,
            int status,
            int usb_policy,
            string time_zone,

            bool is_auto_suspend,
            int nice_level,
            bool fail_back,
            BootSequence default_boot_sequence,
            VmType vm_type,
            HypervisorType hypervisor_type,
            OperationMode operation_mode
            )
        {
            // The first five values are written straight to fields, so no change notifications
            // fire for them; num_of_monitors, status and default_boot_sequence go through setters
            // that do raise notifications during construction.
            this.child_countField = child_count;
            this.creation_dateField = creation_date;
            this.descriptionField = description;
            this.mem_size_mbField = mem_size_mb;
            this.nameField = name;

            this.num_of_socketsField = num_of_sockets;
            this.cpu_per_socketField = cpu_per_socket;

            this.os = os;
            this.vds_group_idField = vds_group_id;
            this.vmt_guidField = vmt_guid;
            this.domainField = domain;
            this.num_of_monitors = num_of_monitors;
            // status and usb_policy arrive as int and are cast to their enums without a range
            // check, so a number outside the defined members is stored unchanged.
            this.status = (VmTemplateStatus)status;
            this.usb_policyField = (UsbPolicy)usb_policy;
            this.time_zoneField = time_zone;

            this.is_auto_suspend = is_auto_suspend;
            this.nice_level = nice_level;
            this.fail_back = fail_back;
            this.default_boot_sequence = default_boot_sequence;
            this.vm_type = vm_type;
            this.hypervisor_type = hypervisor_type;
            this.operation_mode = operation_mode;
        }

        /// <summary>
        /// Describes the number of childrens
        /// </summary>
        [DataMember]
        public int child_count
        {
            get { return this.child_countField; }
            set
            {
                this.child_countField = value;
                OnPropertyChanged(new PropertyChangedEventArgs("child_count"));
            }
        }

        /// <summary>
        /// Describes the creation date
        /// </summary>
        [DataMember]
        public System.DateTime creation_date
        {
            get { return this.creation_dateField; }
            set { this.creation_dateField = value; }
        }

        /// <summary>
        /// Describes the VM template description
        /// </summary>
        [DataMember]
        public string description
        {
            get { return this.descriptionField; }
            set
            {
                this.descriptionField = value;
                OnPropertyChanged(new PropertyChangedEventArgs("description"));
            }
        }

        /// <summary>
        /// Describes the VM template memory size in MB
        /// </summary>
        [DataMember]
        public int mem_size_mb
        {
            get { return this.mem_size_mbField; }
            set
            {
                this.mem_size_mbField = value;
                OnPropertyChanged(new PropertyChangedEventArgs("mem_size_mb"));
            }
        }

        /// <summary>
        /// Describes the VM template name
        /// </summary>
        [DataMember]
        public string name
        {
            get { return this.nameField; }
            set
            {
                // Notifies only on a real change: assigning an equal string, or null over null,
                // raises nothing, whereas most other setters here notify on every assignment.
                if (nameField != value) {
                    this.nameField = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("name"));
                }
            }
        }

        /// <summary>
        /// Describes the number of virtual CPUs
        /// </summary>
        public int num_of_cpus
        {
            // Computed, not stored, and not a data member: 2 sockets with 4 cores each give 8, and
            // the defaults give 1; the two setters below announce it when either factor changes.
            get { return this.cpu_per_socket * this.num_of_sockets; }
        }

        /// <summary>
        /// Describes the number of CPU sockets
        /// </summary>
        [DataMember]
        public int num_of_sockets
        {
            get { return this.num_of_socketsField; }
            set
            {
                this.num_of_socketsField = value;
                OnPropertyChanged(new PropertyChangedEventArgs("num_of_sockets"));
                // Also announces num_of_cpus because its value is derived from this one.
                OnPropertyChanged(new PropertyChangedEventArgs("num_of_cpus"));
            }
        }

        /// <summary>
        /// Describes the number of CPUs per socket
        /// </summary>
        [DataMember]
        public int cpu_per_socket
        {
            get { return this.cpu_per_socketField; }
            set
            {
                this.cpu_per_socketField = value;
                OnPropertyChanged(new PropertyChangedEventArgs("cpu_per_socket"));
                // Same reason as in num_of_sockets: listeners bound to num_of_cpus must learn that
                // the product changed.
                OnPropertyChanged(new PropertyChangedEventArgs("num_of_cpus"));
            }
        }

        /// <summary>
        /// Describes the VdsGroup's ID
        /// </summary>
        [DataMember]
        public int vds_group_id
        {
            get { return this.vds_group_idField; }
            set { this.vds_group_idField = value; }
        }

        /// <summary>
        /// Describes the VM template's unique ID
        /// </summary>
        [DataMember]
        public System.Guid vmt_guid
        {
            get { return this.vmt_guidField; }
            set { this.vmt_guidField = value; }
        }

        /// <summary>
        /// Describes the VM template domain name
        /// </summary>
        [DataMember]
        public string domain
        {
            get { return this.domainField; }
            set
            {
                this.domainField = value;
                OnPropertyChanged(new PropertyChangedEventArgs("domain"));
            }
        }

        /// <summary>
        /// Describes the number of monitors
        /// </summary>
        [DataMember]
        public int num_of_monitors
        {
            get { return this.num_of_monitorsField; }
            set
            {
                this.num_of_monitorsField = value;
                OnPropertyChanged(new PropertyChangedEventArgs("num_of_monitors"));
            }
        }

        /// <summary>
        /// Describes the usb policy
        /// </summary>
        [DataMember]
        public UsbPolicy usb_policy
        {
            get { return this.usb_policyField; }
            set { this.usb_policyField = value; }
        }

        /// <summary>
        /// Describes the VM template status
        /// </summary>
        [DataMember]
        public VmTemplateStatus status
        {
            get { return this.statusField; }
            set
            {
                // Like name, compares first so repeated status updates with the same value raise
                // no notification.
                if (this.statusField != value) {
                    this.statusField = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("status"));
                }
            }
        }

        /// <summary>
        /// Describes the time zone
        /// </summary>
        [DataMember]
        public string time_zone
        {
            get { return this.time_zoneField; }
            set
            {
                this.time_zoneField = value;
                OnPropertyChanged(new PropertyChangedEventArgs("time_zone"));
            }
        }

        /// <summary>
        /// Describes fail back flag
        /// </summary>
        [DataMember]
        public bool fail_back
        {
            get { return this.fail_backField; }
            set { this.fail_backField = value; }
        }

        /// <summary>
        /// Describes auto suspend flag
        /// </summary>
        [DataMember]
        public bool is_auto_suspend
        {
            get { return this.is_auto_suspendField; }
            set { this.is_auto_suspendField = value; }
        }

        /// <summary>
        /// Describes the VdsGroup's name
        /// </summary>
        [DataMember]
        public string vds_group_name
        {
            get { return this.vds_group_nameField; }
            set
            {
                this.vds_group_nameField = value;
                OnPropertyChanged(new PropertyChangedEventArgs("vds_group_name"));
            }
        }

        /// <summary>
        /// Describes the default boot sequence
        /// </summary>
        [DataMember]
        public BootSequence default_boot_sequence
        {
            get { return this.default_boot_sequenceField; }
            set
            {
                this.default_boot_sequenceField = value;
                OnPropertyChanged(new PropertyChangedEventArgs("default_boot_sequence"));
            }
        }

        /// <summary>
        /// Describes the VM template type - desktop, server, other
        /// </summary>
        [DataMember]
        public VmType vm_type
        {
            get { return this.vm_typeField; }
            set { this.vm_typeField = value; }
        }

        /// <summary>
        /// Describes the planned hypervisor type
        /// </summary>
        [DataMember]
        public HypervisorType hypervisor_type
        {
            get { return this.hypervisor_typeField; }
            set { this.hypervisor_typeField = value; }
        }

        /// <summary>
        /// Describes the efficiency and security compromise
        /// </summary>
        [DataMember]
        public OperationMode operation_mode
        {
            get { return this.operation_modeField; }
            set { this.operation_modeField = value; }
        }

        /// <summary>
        /// Describes the Unix priority
        /// </summary>
        [DataMember]
        public int nice_level
        {
            get { return this.nice_levelField; }
            set { this.nice_levelField = value; }
        }

        /// <summary>
        /// No [DataMember] here; the value crosses the data contract through its backing field, as
        /// do priority, iso_path and origin below.
        /// </summary>
        public DisplayType default_display_type
        {
            get { return this.default_display_typeField; }
            set
            {
                default_display_typeField = value;
                OnPropertyChanged(new PropertyChangedEventArgs("default_display_type"));
            }
        }

        public int priority
        {
            get { return this.priorityField; }
            set
            {
                priorityField = value;
                OnPropertyChanged(new PropertyChangedEventArgs("priority"));
            }
        }

        [DataMember]
        public bool auto_startup
        {
            get { return this.auto_startupField; }
            set
            {
                auto_startupField = value;
                OnPropertyChanged(new PropertyChangedEventArgs("auto_startup"));
            }
        }

        /// <summary>
        /// Serialized through this property, but its setter raises no notification, unlike
        /// auto_startup above.
        /// </summary>
        [DataMember]
        public bool is_stateless
        {
            get { return this.is_statelessField; }
            set { this.is_statelessField = value; }
        }

        public string iso_path
        {
            get { return this.iso_pathField; }
            set
            {
                iso_pathField = value;
                OnPropertyChanged(new PropertyChangedEventArgs("iso_path"));
            }
        }

        public OriginType origin
        {
            get { return this.originField; }
            set { this.originField = value; }
        }

        /// <summary>
        /// Exposed as SizeGB; nothing in this class computes or updates it.
        /// </summary>
        [DataMember]
        private double boot_disk_size_gb = 0.0;
        /// <summary>
        /// Cache for ActualDiskSize, where 0.0 means the total has not been computed yet; being a
        /// data member, a cached total travels with the object.
        /// </summary>
        [DataMember]
        private double _actualDiskSize = 0.0;
        /// <summary>
        /// Serialized through the Interfaces property rather than directly; the setter accepts any
        /// list, including null.
        /// </summary>
        private List<Interface> _Interfaces = new List<Interface>();
        [DataMember]
        private Dictionary<string, DiskImage> _diskMap = new Dictionary<string, DiskImage>();
        [DataMember]
        private List<DiskImage> _diskList = new List<DiskImage>();

        [DataMember]
        public List<Interface> Interfaces
        {
            get
            {
                return _Interfaces;
            }
            set
            {
                _Interfaces = value;
            }
        }
        public double SizeGB
        {
            get { return boot_disk_size_gb; }
            set { boot_disk_size_gb = value; }
        }
        /// <summary>
        /// Backs DiskMap; the getter-only property lets callers add entries directly, while
        /// addDiskImageTemplate adds them only under a new key.
        /// </summary>
        [DataMember]
        private Dictionary<string, DiskImageTemplate> mDiskMap = new Dictionary<string, DiskImageTemplate>();
        public Dictionary<string, DiskImageTemplate> DiskMap
        {
            get { return mDiskMap; }
        }
        #region IVdcQueryable Members

        /// <summary>
        /// Returns vmt_guid boxed as object, the same identity that Equals and GetHashCode rely on.
        /// </summary>
        public object QueryableId
        {
            get { return vmt_guid; }
        }

        #endregion

        #region IRegisterQueryUpdatedData Members

        /// <summary>
        /// One static list shared by every template and handed out by reference from
        /// ChangeablePropertiesList, so a caller that modifies it changes it for all instances.
        /// </summary>
        private static readonly List<string> _vmProperties = new List<string>() {
                "name", "domain", "child_count", "description",
                "default_display_type", "mem_size_mb", "vds_group_name",
                "status", "time_zone", "num_of_monitors", "vds_group_id",
                "usb_policy", "num_of_sockets", "cpu_per_socket", "os",
                "is_auto_suspend", "auto_startup", "priority", "default_boot_sequence",
                "is_stateless", "iso_path"};

        public List<string> ChangeablePropertiesList
        {
            get { return _vmProperties; }
        }

        public double ActualDiskSize
        {
            get
            {
                // Sums ActualSize over DiskImageMap only while the cache is 0.0: disks of 2.5 and
                // 1.5 store and return 4.0, and later calls return 4.0 without rereading the map
                // even if disks change; an empty map or one summing to 0 is rescanned on each
                // call, and a null map gives 0.0.
                if (_actualDiskSize == 0.0 && DiskImageMap != null)
                {
                    foreach (DiskImage disk in DiskImageMap.Values)
                    {
                        _actualDiskSize += disk.ActualSize;
                    }
                }
                return _actualDiskSize;
            }
        }

        public Dictionary<string, DiskImage> DiskImageMap
        {
            get { return _diskMap;  }
            set { _diskMap = value; }
        }

        public List<DiskImage> DiskList
        {
            get { return _diskList; }
        }
        /// <summary>
        /// Nullable, so a template with no storage pool serializes null here.
        /// </summary>
        [DataMember]
        public Guid?           storage_pool_id { get; set; }
        [DataMember]
        public string          storage_pool_name { get; set; }

        #endregion

        public bool addDiskImageTemplate(DiskImageTemplate dit)
        {
            bool ret = false;
            // Keyed by internal_drive_mapping: the first template for a mapping stays, a later one
            // with the same mapping is rejected with false and leaves the map unchanged, and a
            // null mapping makes the dictionary throw ArgumentNullException.
            if (!DiskMap.ContainsKey(dit.internal_drive_mapping)) {
                DiskMap.Add(dit.internal_drive_mapping, dit);

                ret = true;
            }
            return ret;
        }

        public override string ToString()
        {
            return ObjectDescriptor.ToString(this);
        }

        #region ICloneable Members

        /// <summary>
        /// Clones this object
        /// </summary>
        /// <remarks>
        /// Notice that this is a SHALLOW clone.
        /// </remarks>
        public object Clone()
        {
            // MemberwiseClone copies references, so the clone shares DiskMap, DiskImageMap,
            // DiskList and Interfaces with the original, and a disk added through one shows in the
            // other; value fields such as name and status are independent.
            return this.MemberwiseClone();
        }

        #endregion

        public override bool Equals(Object obj)
        {
            // Tries the base comparison first; only if that fails are two VmTemplate objects
            // treated as equal when their vmt_guid values match, so two separately loaded copies
            // of one template compare equal, and a null or non-template argument keeps the base
            // result.
            bool res = base.Equals(obj);
            if (!res) {
                if (null != obj && obj is VmTemplate) {
                    res = this.vmt_guid == (obj as VmTemplate).vmt_guid;
                }
            }

            return res;
        }

        public override int GetHashCode()
        {
            // Hashes only vmt_guid, in line with the guid comparison in Equals; changing vmt_guid
            // while the template sits in a hashed collection leaves it under the old hash.
            return this.vmt_guid.GetHashCode();
        }
    }

    /// <summary>
    /// This class describes the dynamic state of a VM.
    /// </summary>
    [Serializable]
    [DataContract]
    public class VmDynamic : ICloneable
    {
        /// <summary>
        /// None of these fields is a data member; each crosses the data contract through its
        /// [DataMember] property, except last_vds_run_on and mDisks, whose properties carry no
        /// attribute.
        /// </summary>
        private string app_listField;

        private System.Nullable<System.Guid> guest_cur_user_idField;

        private string guest_cur_user_nameField;

        private string guest_osField;

        private System.Nullable<System.DateTime> guest_last_login_timeField;

        private System.Nullable<System.DateTime> guest_last_logout_timeField;

        private System.Nullable<int> migrating_to_vdsField;

        private System.Nullable<int> run_on_vdsField;

        private VMStatus statusField;

        private System.Guid vm_guidField;

        private string vm_hostField;

        private string vm_ipField;

        private System.Nullable<System.DateTime> vm_last_boot_timeField;

        private System.Nullable<System.DateTime> vm_last_up_timeField;

        private System.Nullable<int> vm_pidField;

        private System.Nullable<int> displayField;

        private System.Nullable<bool> acpi_enableField;

        private string display_ipField;

        private DisplayType display_typeField;

        private System.Nullable<bool> kvm_enableField;

        private SessionState sessionField;

        private BootSequence boot_sequenceField;

        private System.Nullable<int> display_secure_portField;

        private System.Nullable<int> utc_diffField;

        private System.Nullable<int> last_vds_run_onField;

        private string client_ipField;

        private System.Nullable<int> guest_requested_memoryField;

        private string hibernation_vol_handleField;

        /// <summary>
        /// Both constructors set the exit status to Normal and the Windows 2000 flag to false
        /// before anything else.
        /// </summary>
        private VmExitStatus mExitStatus;

        private List<DiskImageDynamic> mDisks;

        private string mExitMessage;

        private bool mWin2kHackEnable;

        /// <summary>
        /// Default constructor - Get defaults for adding a new VM
        /// </summary>
        public VmDynamic()
        {
            // Defaults for a new VM: normal exit, hack off, ACPI and KVM on, session Unknown and
            // boot from C; every other field, including Disks, stays at its type default, so
            // references and nullables are null.
            mExitStatus = VmExitStatus.Normal;
            mWin2kHackEnable = false;

            acpi_enableField = true;
            kvm_enableField = true;
            sessionField = SessionState.Unknown;
            boot_sequenceField = BootSequence.C;

        }

        /// <summary>
        /// Complete constructor
        /// </summary>
        public VmDynamic(string app_list,
            System.Nullable<System.Guid> guest_cur_user_id,
            string guest_cur_user_name,
            System.Nullable<System.DateTime> guest_last_login_time,
            System.Nullable<System.DateTime> guest_last_logout_time,

            string guest_os,
            System.Nullable<int> migrating_to_vds,
            System.Nullable<int> run_on_vds,
            int status,
            System.Guid vm_guid,
            string vm_host,

            string vm_ip,
            System.Nullable<System.DateTime> vm_last_boot_time,
            System.Nullable<System.DateTime> vm_last_up_time,
            System.Nullable<int> vm_pid,
            System.Nullable<int> display,
            System.Nullable<bool> acpi_enable,
            string display_ip,
            System.Nullable<int> display_type,
            System.Nullable<bool> kvm_enable,
            System.Nullable<int> session,
            System.Nullable<int> boot_sequence,
            System.Nullable<int> display_secure_port,
            System.Nullable<int> utc_diff,
            System.Nullable<int> last_vds_run_on,
            string client_ip,
            System.Nullable<int> guest_requested_memory)
        {
            // Unlike the default constructor, ACPI, KVM, session and boot sequence all come from
            // the arguments, and hibernation_vol_handle, ExitMessage and Disks are left unset.
            mExitStatus = VmExitStatus.Normal;
            mWin2kHackEnable = false;

            this.app_listField = app_list;
            this.guest_cur_user_idField = guest_cur_user_id;
            this.guest_cur_user_nameField = guest_cur_user_name;
            this.guest_last_login_timeField = guest_last_login_time;
            this.guest_last_logout_timeField = guest_last_logout_time;
            this.guest_osField = guest_os;
            this.migrating_to_vdsField = migrating_to_vds;
            this.run_on_vdsField = run_on_vds;
            // status is an int cast to VMStatus without a range check, so any number is accepted.
            this.statusField = (VMStatus)status;
            this.vm_guidField = vm_guid;
            this.vm_hostField = vm_host;
            this.vm_ipField = vm_ip;
            this.vm_last_boot_timeField = vm_last_boot_time;
            this.vm_last_up_timeField = vm_last_up_time;
            this.vm_pidField = vm_pid;
            this.displayField = display;
            this.acpi_enableField = acpi_enable;
            this.display_ipField = display_ip;
            // display_type, session and boot_sequence are nullable ints cast to non-nullable
            // enums, so passing null for any of them throws InvalidOperationException; non-null
            // values are cast without range checks.
            this.display_typeField = (DisplayType)display_type;
            this.kvm_enableField = kvm_enable;
            this.sessionField = (SessionState)session;
            this.boot_sequenceField = (BootSequence)boot_sequence;
            this.display_secure_portField = display_secure_port;
            this.utc_diffField = utc_diff;
            this.last_vds_run_onField = last_vds_run_on;
            this.client_ipField = client_ip;
            this.guest_requested_memoryField = guest_requested_memory;
        }

        [DataMember]
        public string app_list
        {
            get { return this.app_listField; }
            set { this.app_listField = value; }
        }

        [DataMember]
        public System.Nullable<System.Guid> guest_cur_user_id
        {
            get { return this.guest_cur_user_idField; }
            set { this.guest_cur_user_idField = value; }
        }

        [DataMember]
        public string guest_cur_user_name
        {
            get { return this.guest_cur_user_nameField; }
            set { this.guest_cur_user_nameField = value; }
        }

        [DataMember]
        public string guest_os
        {
            get { return this.guest_osField; }
            set { this.guest_osField = value; }
        }

        [DataMember]
        public System.Nullable<System.DateTime> guest_last_login_time
        {
            get { return this.guest_last_login_timeField; }
            set { this.guest_last_login_timeField = value; }
        }

        [DataMember]
        public System.Nullable<System.DateTime> guest_last_logout_time
        {
            get { return this.guest_last_logout_timeField; }
            set { this.guest_last_logout_timeField = value; }
        }

        [DataMember]
        public System.Nullable<int> migrating_to_vds
        {
            get { return this.migrating_to_vdsField; }
            set { this.migrating_to_vdsField = value; }
        }

        [DataMember]
        public System.Nullable<int> run_on_vds
        {
            get { return this.run_on_vdsField; }
            set { this.run_on_vdsField = value; }
        }

        [DataMember]
        public VMStatus status
        {
            get { return this.statusField; }
            set { this.statusField = value; }
        }

        [DataMember]
        public System.Guid vm_guid
        {
            get { return this.vm_guidField; }
            set { this.vm_guidField = value; }
        }

        [DataMember]
        public string vm_host
        {
            get { return this.vm_hostField; }
            set { this.vm_hostField = value; }
        }

        [DataMember]
        public string vm_ip
        {
            get { return this.vm_ipField; }
            set { this.vm_ipField = value; }
        }

        [DataMember]
        public System.Nullable<System.DateTime> vm_last_boot_time
        {
            get { return this.vm_last_boot_timeField; }
            set { this.vm_last_boot_timeField = value; }
        }

        [DataMember]
        public System.Nullable<System.DateTime> vm_last_up_time
        {
            get { return this.vm_last_up_timeField; }
            set { this.vm_last_up_timeField = value; }
        }

        [DataMember]
        public System.Nullable<int> vm_pid
        {
            get { return this.vm_pidField; }
            set { this.vm_pidField = value; }
        }

        [DataMember]
        public System.Nullable<int> display
        {
            get { return this.displayField; }
            set { this.displayField = value; }
        }

        [DataMember]
        public System.Nullable<bool> acpi_enable
        {
            get { return this.acpi_enableField; }
            set { this.acpi_enableField = value; }
        }

        [DataMember]
        public string display_ip
        {
            get { return this.display_ipField; }
            set { this.display_ipField = value; }
        }

        [DataMember]
        public DisplayType display_type
        {
            get { return this.display_typeField; }
            set { this.display_typeField = value; }
        }

        [DataMember]
        public System.Nullable<bool> kvm_enable
        {
            get { return this.kvm_enableField; }
            set { this.kvm_enableField = value; }
        }

        [DataMember]
        public SessionState session
        {
            get { return this.sessionField; }
            set { this.sessionField = value; }
        }

        [DataMember]
        public BootSequence boot_sequence
        {
            get { return this.boot_sequenceField; }
            set { this.boot_sequenceField = value; }
        }

        [DataMember]
        public System.Nullable<int> display_secure_port
        {
            get { return this.display_secure_portField; }
            set { this.display_secure_portField = value; }
        }

        [DataMember]
        public System.Nullable<int> utc_diff
        {
            get { return this.utc_diffField; }
            set { this.utc_diffField = value; }
        }

        /// <summary>
        /// Without [DataMember] this value is left out of data-contract serialization, although
        /// formatters that honor [Serializable] still copy its field.
        /// </summary>
        public System.Nullable<int> last_vds_run_on
        {
            get { return this.last_vds_run_onField; }
            set { this.last_vds_run_onField = value; }
        }

        [DataMember]
        public string client_ip
        {
            get { return this.client_ipField; }
            set { this.client_ipField = value; }
        }

        [DataMember]
        public System.Nullable<int> guest_requested_memory
        {
            get { return this.guest_requested_memoryField; }
            set { this.guest_requested_memoryField = value; }
        }

        [DataMember]
        public string hibernation_vol_handle
        {
            get { return this.hibernation_vol_handleField; }
            set { this.hibernation_vol_handleField = value; }
        }


        [DataMember]
        public string ExitMessage
        {
            get { return mExitMessage; }
            set { mExitMessage = value; }
        }

        /// <summary>
        /// Get or set the cause of exiting Run VM.
        /// </summary>
        [DataMember]
        public VmExitStatus ExitStatus
        {
            get { return mExitStatus; }
            set { mExitStatus = value; }
        }

        /// <summary>
        /// Null unless assigned, since neither constructor creates a list, and not a data member,
        /// so it is dropped by data-contract serialization.
        /// </summary>
        public List<DiskImageDynamic> Disks
        {
            get { return mDisks; }
            set { mDisks = value; }
        }

        /// <summary>
        /// If TRUE HDD will be set with IDE controller which enables Windows2000 VM bootstrap
        /// </summary>
        [DataMember]
        public bool Win2kHackEnable
        {
            // Defaults to false in both constructors and changes only through this setter.
            get { return mWin2kHackEnable; }
            set { mWin2kHackEnable = value; }
        }

        #region ICloneable Members

        /// <summary>
        /// Clones this object
        /// </summary>
        /// <remarks>
        /// Notice that this is a SHALLOW clone.
        /// </remarks>
        public object Clone()
        {
            // The clone shares the Disks list with the original; replacing Disks on one does not
            // affect the other, but adding to the shared list does.
            return this.MemberwiseClone();
        }

        #endregion
    }
    /// <summary>
    /// Record of one network interface's receive and transmit drop and rate figures plus its
    /// status, with optional vds_id and vm_id; every figure is nullable so a missing reading stays
    /// null rather than zero.
    /// </summary>
    [Serializable]
    [DataContract]
    public class interface_statistics
    {
        /// <summary>
        /// The data contract is declared on these private fields, so serialized names follow the
        /// field names (for example iface_statusField) rather than the property names, and renaming
        /// a field changes the wire form.
        /// </summary>
        [DataMember]
        private System.Guid idField;

        [DataMember]
        private System.Nullable<decimal> rx_dropField;

        [DataMember]
        private System.Nullable<decimal> rx_rateField;

        [DataMember]
        private System.Nullable<decimal> tx_dropField;

        [DataMember]
        private System.Nullable<decimal> tx_rateField;

        [DataMember]
        private System.Nullable<int> vds_idField;

        [DataMember]
        private System.Nullable<System.Guid> vm_idField;

        [DataMember]
        private InterfaceStatus iface_statusField;

        /// <summary>
        /// Leaves every nullable figure and both optional ids null and the status at its enum
        /// default.
        /// </summary>
        public interface_statistics() { }

        public interface_statistics(System.Guid id,
        System.Nullable<decimal> rx_drop,
        System.Nullable<decimal> rx_rate,
        System.Nullable<decimal> tx_drop,
        System.Nullable<decimal> tx_rate,

        System.Nullable<int> vds_id,
        System.Nullable<System.Guid> vm_id,
        InterfaceStatus ifaceStatus)
        {
            // Copies each argument as given, with no check for negative or null figures or for
            // which of vds_id and vm_id is set.
            this.idField = id;
            this.rx_dropField = rx_drop;
            this.rx_rateField = rx_rate;
            this.tx_dropField = tx_drop;
            this.tx_rateField = tx_rate;
            this.vds_idField = vds_id;
            this.vm_idField = vm_id;
            this.iface_statusField = ifaceStatus;
        }

        public System.Guid id
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }

        public System.Nullable<decimal> rx_drop
        {
            get
            {
                return this.rx_dropField;
            }
            set
            {
                this.rx_dropField = value;
            }
        }

        public System.Nullable<decimal> rx_rate
        {
            get
            {
                return this.rx_rateField;
            }
            set
            {
                this.rx_rateField = value;
            }
        }

        public System.Nullable<decimal> tx_drop
        {
            get
            {
                return this.tx_dropField;
            }
            set
            {
                this.tx_dropField = value;
            }
        }

        public System.Nullable<decimal> tx_rate
        {
            get
            {
                return this.tx_rateField;
            }
            set
            {
                this.tx_rateField = value;
            }
        }

        public System.Nullable<int> vds_id
        {
            get
            {
                return this.vds_idField;
            }
            set
            {
                this.vds_idField = value;
            }
        }

        public System.Nullable<System.Guid> vm_id
        {
            get
            {
                return this.vm_idField;
            }
            set
            {
                this.vm_idField = value;
            }
        }

        /// <summary>
        /// The property name differs from its field; only the field name matters to the data
        /// contract.
        /// </summary>
        public InterfaceStatus IfaceStatus
        {
            get
            {
                return this.iface_statusField;
            }
            set
            {
                this.iface_statusField = value;
            }
        }
    }

}
