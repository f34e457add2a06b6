/*
 * Represents one virtual machine as a single bindable object built over three parts: a VmStatic
 * record of configured settings, a VmDynamic record of runtime state and a VmStatistics record of
 * usage figures. Template, cluster, storage-pool and pool fields are held directly on the object
 * instead. Most properties read and write straight through to one of the parts, and many setters
 * raise PropertyChanged so bound views refresh; ChangeablePropertiesList names the properties a
 * query result may update. Disks are registered by drive in DiskMap and DiskList through
 * addDriveToImageMap, and DiskSize and ActualDiskWithSnapshotsSize sum those images lazily.
 * updateRunTimeDynamicData and updateRunTimeStatisticsData copy fresh host readings into an
 * existing instance, static helpers classify statuses and OS types, and identity, equality and
 * hashing rest on vm_guid alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using VdcUtils;
using System.ComponentModel;
using VdcCommon.VdcQueries;

namespace VdcDAL
{
    /// <summary>
    /// Carried by data-contract serialization, where only members marked as data members travel.
    /// Values wrapped from VmStatic, VmDynamic and VmStatistics move through the marked part fields
    /// at the end of the class. Unmarked members such as vmt_time_zone, the migration ports,
    /// IsReinitialize and _IsConfigured come back at their defaults, because data-contract
    /// deserialization runs neither constructors nor field initializers. Enumerating a VM yields
    /// the DiskMap images, not the separate Images list.
    /// </summary>
    [global::System.Serializable]
    [global::System.Runtime.Serialization.DataContractAttribute()]
    public class VM: INotifyPropertyChanged, IEnumerable<DiskImage>, IVdcQueryable, IRegisterQueryUpdatedData
    {

        /// <summary>
        /// Creates empty parts and collections so every wrapping property can be read at once, and
        /// reads the VdsRefreshRate setting from configuration on each construction. vm_guid stays
        /// Guid.Empty, so any two instances made this way compare equal until a guid is set.
        /// </summary>
        public VM()
        {
            mVmStatic = new VmStatic();
            mVmDynamic = new VmDynamic();
            mVmStatistics = new VmStatistics();
            mImages = new List<DiskImage>();
            mInterfaces = new List<Interface>(); ;
            mDiskMap = new Dictionary<string, DiskImage>();
            mCdPath = string.Empty;
            mFloppyPath = string.Empty;
            mRunAndPause = false;
            _numberRefreshesBeforeSave = Config.GetValue<int>(ConfigValues.VdsRefreshRate);
            _diskSize = 0;
        }

        /// <summary>
        /// Wraps the given parts by reference, so changes made through this VM are seen by anyone
        /// else holding the same VmStatic, VmDynamic or VmStatistics objects, and the other way
        /// round. The parts are not checked: each must be non-null, since nearly every property
        /// dereferences one of them.
        /// </summary>
        public VM(VmStatic vmStatic, VmDynamic vmDynamic, VmStatistics vmStatistics)
        {
            mImages = new List<DiskImage>();
            mInterfaces = new List<Interface>(); ;
            mDiskMap = new Dictionary<string, DiskImage>();
            mCdPath = string.Empty;
            mFloppyPath = string.Empty;
            mRunAndPause = false;
            _numberRefreshesBeforeSave = Config.GetValue<int>(ConfigValues.VdsRefreshRate);
            _diskSize = 0;
            // Assigned straight to the fields, not through vm_guid, so each part keeps whatever
            // guid it already carries and the three are not brought into line here.
            mVmStatic = vmStatic;
            mVmDynamic = vmDynamic;
            mVmStatistics = vmStatistics;
        }

        /// <summary>
        /// Builds a VM from one flat row of columns. The three parts are created first because the
        /// property assignments that follow write into them; moving those assignments above the
        /// part creation would throw on the first one.
        /// </summary>
        public VM(
            Guid vm_guid, // vm_guid,
            string vm_name, // vm_name,
            int vm_mem_size_mb, // vm_mem_size_mb,
            Guid vmt_guid, // vmt_guid,
            VmOsType vm_os, // vm_os,
            string vm_description, // vm_description
            int vds_group_id, // vds_group_id,
            string vds_group_name, // vds_group_name,
            string vds_group_description, // vds_group_description,
            string vmt_name,
            int vmt_mem_size_mb,
            VmOsType vmt_os,
            DateTime vmt_creation_date,
            int vmt_child_count,
            int vmt_num_of_cpus,
            int vmt_num_of_sockets,
            int vmt_cpu_per_socket,
            string vmt_description,
            int status, // status,
            string vm_ip, // vm_ip,
            string vm_host, // vm_host,
            int? vm_pid, // vm_pid,
            DateTime? vm_last_up_time, // vm_last_up_time,
            DateTime? vm_last_boot_time, // vm_last_boot_time,
            string guest_cur_user_name, // guest_cur_user_name,
            DateTime? guest_last_login_time, // guest_last_login_time,
            Guid? guest_cur_user_id, // guest_cur_user_id,
            DateTime? guest_last_logout_time, // guest_last_logout_time,
            string guest_os, // guest_os,
            decimal? cpu_user, // cpu_user
            decimal? cpu_sys, // cpu_sys
            int? vm_if_id_1, // vm_if_id_1
            string vm_if_name_1, // vm_if_name_1
            int? vm_line_rate_1, // vm_line_rate_1
            decimal? rx_dropped_1, // rx_dropped_1
            decimal? rx_rate_1, // rx_rate_1
            decimal? tx_dropped_1, // tx_dropped_1
            decimal? tx_rate_1, // tx_rate_1
            int? vm_if_id_2, // vm_if_id_2
            string vm_if_name_2, // vm_if_name_2
            int? vm_line_rate_2, // vm_line_rate_2
            decimal? rx_dropped_2, // rx_dropped_2
            decimal? rx_rate_2, // rx_rate_2
            decimal? tx_dropped_2, // tx_dropped_2
            decimal? tx_rate_2, // tx_rate_2
            decimal? elapsed_time, // elapsed_time
            int? usage_network_percent, // usage_network_percent
            int? usage_mem_percent, // usage_mem_percent
            int? usage_cpu_percent, // usage_cpu_percent
            int? run_on_vds, // run_on_vds
            int? migrating_to_vds, // migrating_to_vds
            string app_list, // app_list
            int? display, // display
            string vm_domain, // vm_domain
            DateTime vm_creation_date, // vm_creation_date  
            string run_on_vds_name, // run_on_vds_name
            string time_zone, // time_zone
            bool? acpi_enable,
            int? session,
            string display_ip,
            int? display_type, // display_type
            bool? kvm_enable,
            int? boot_sequence,
            string vmt_time_zone, // vmt_time_zone
            int? display_secure_port,
            int? utc_diff,
            bool is_stateless,
            string vds_cpu_name,
            bool fail_back,
            BootSequence default_boot_sequence,
            VmType vm_type,
            HypervisorType hypervisor_type,
            OperationMode operation_mode
            )
        {
            mVmStatic = new VmStatic();
            mVmDynamic = new VmDynamic();
            mVmStatistics = new VmStatistics();
            mImages = new List<DiskImage>();
            mInterfaces = new List<Interface>(); ;
            mDiskMap = new Dictionary<string, DiskImage>();
            mCdPath = string.Empty;
            mFloppyPath = string.Empty;
            mRunAndPause = false;
            _numberRefreshesBeforeSave = Config.GetValue<int>(ConfigValues.VdsRefreshRate);
            _diskSize = 0;
           
            // Going through the vm_guid setter copies the guid into all three parts. Setters that
            // raise PropertyChanged during construction do nothing visible, since no handler can
            // be attached yet.
            this.vm_guid = vm_guid;
            this.vm_name = vm_name;
            this.vm_mem_size_mb = vm_mem_size_mb;
            this.vmt_guid = vmt_guid;
            this.vm_domain = vm_domain;
            this.vm_os = (VmOsType)vm_os;
            this.vm_creation_date = vm_creation_date;            
            this.vm_description = vm_description;
            this.vds_group_id = vds_group_id;
            // Template, cluster and host names are written to their backing fields directly rather
            // than through their setters, which would only add a notification with no listener.
            this.vds_group_nameField = vds_group_name;
            this.vds_group_description = vds_group_description;
            this.vmt_nameField = vmt_name;
            this.vmt_mem_size_mb = vmt_mem_size_mb;
            this.vmt_os = (VmOsType)vmt_os;
            this.vmt_creation_date = vmt_creation_date;
            this.vmt_child_count = vmt_child_count;
            this.vmt_num_of_cpus = vmt_num_of_cpus;
            this.vmt_num_of_sockets = vmt_num_of_sockets;
            this.vmt_cpu_per_socket = vmt_cpu_per_socket;
            this.vmt_description = vmt_description;
            this.vmt_time_zone = vmt_time_zone;
            // status arrives as a raw int and is cast to VMStatus without a range check, so an
            // unknown number is kept as an undefined enum value and fails every status test below.
            this.status = (VMStatus)status;
            this.vm_ip = vm_ip;
            this.vm_host = vm_host;
            this.vm_pid = vm_pid;
            this.vm_last_up_time = vm_last_up_time;
            this.vm_last_boot_time = vm_last_boot_time;
            this.guest_cur_user_name = guest_cur_user_name;
            this.guest_last_login_time = guest_last_login_time;
            this.guest_cur_user_id = guest_cur_user_id;
            this.guest_last_logout_time = guest_last_logout_time;
            this.guest_os = guest_os;
            this.cpu_user = cpu_user;
            this.cpu_sys = cpu_sys;           
            this.elapsed_time = elapsed_time;
            this.usage_network_percent = usage_network_percent;
            this.usage_mem_percent = usage_mem_percent;
            this.usage_cpu_percent = usage_cpu_percent;
            this.run_on_vds = run_on_vds;
            this.migrating_to_vds = migrating_to_vds;
            this.app_list = app_list;
            this.display = display;
            this.run_on_vds_nameField = run_on_vds_name;
            this.time_zone = time_zone;
            this.acpi_enable = acpi_enable;
            // session, display_type and boot_sequence arrive as nullable ints and are cast
            // straight to enums, so each must be non-null here or the conversion throws
            // InvalidOperationException.
            this.session = (SessionState)session;
            this.display_ip = display_ip;
            this.display_type = (DisplayType)display_type;
            this.kvm_enable = kvm_enable;
            this.boot_sequence = (BootSequence)boot_sequence;
            this.display_secure_port = display_secure_port;
            this.utc_diff = utc_diff;
            this.is_stateless = is_stateless;
            this.vds_group_cpu_name = vds_cpu_name;
            this.fail_back = fail_back;
            this.default_boot_sequence = default_boot_sequence;
            this.vm_type = vm_type; ;
            this.hypervisor_type = hypervisor_type;
            this.operation_mode = operation_mode;
        }

        #region Properties

        /// <summary>
        /// Used only as the ceiling of 100 that updateRunTimeStatisticsData applies to
        /// usage_cpu_percent.
        /// </summary>
        private const int TotalRateKBytes = 100;
        
        #region VmStatic properties

        /// <summary>
        /// The VM’s unique Globally Unique Identifier (GUID)
        /// </summary>
        public Guid vm_guid
        {
            get
            {
                return mVmStatic.vm_guid;
            }
            // Copies the guid into all three parts so the static, dynamic and statistics records
            // stay keyed to the same VM. No change notification is raised, so bound views are not
            // told about a new identity.
            set
            {
                mVmStatic.vm_guid = value;
                mVmDynamic.vm_guid = value; ;
                mVmStatistics.vm_guid = value; ;
            }
        }

        /// <summary>
        /// The name of the VM.
        /// </summary>
        public string vm_name
        {
            get
            {
                return mVmStatic.vm_name;
            }
            // Notifies only when the name really changes, so a refresh that writes back the same
            // name raises nothing.
            set
            {
                if (mVmStatic.vm_name != value)
                {
                    mVmStatic.vm_name = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("vm_name"));
                }
            }
        }

        /// <summary>
        /// The VM’s memory size in MB
        /// </summary>
        public int vm_mem_size_mb
        {
            get
            {
                return mVmStatic.mem_size_mb;
            }
            // Notifies on every assignment, even when the value is unchanged; the same holds for
            // each setter here that has no equality check in front of OnPropertyChanged.
            set
            {
                mVmStatic.mem_size_mb = value;
                OnPropertyChanged(new PropertyChangedEventArgs("vm_mem_size_mb"));
            }
        }

        /// <summary>
        /// Domain Name
        /// </summary>
        public string vm_domain
        {
            get
            {
                return mVmStatic.domain;
            }
            set
            {
                mVmStatic.domain = value;
                OnPropertyChanged(new PropertyChangedEventArgs("vm_domain"));
            }
        }

        /// <summary>
        /// The VM’s operation system type
        /// </summary>
        public VmOsType vm_os
        {
            get
            {
                return mVmStatic.os;
            }
            set
            {
                mVmStatic.os = value;
                OnPropertyChanged(new PropertyChangedEventArgs("vm_os"));
            }
        }

        /// <summary>
        /// The VM’s creation date
        /// </summary>
        public DateTime vm_creation_date
        {
            get
            {
                return mVmStatic.creation_date;
            }
            // Written silently: no PropertyChanged is raised, so a bound view keeps showing the
            // old date until something else makes it re-read.
            set
            {
                mVmStatic.creation_date = value;
            }
        }

        /// <summary>
        /// The VM’s description
        /// </summary>
        public string vm_description
        {
            get
            {
                return mVmStatic.description;
            }
            set
            {
                mVmStatic.description = value;
                OnPropertyChanged(new PropertyChangedEventArgs("vm_description"));
            }
        }

        /// <summary>
        /// The number of the screens on the VM
        /// </summary>
        public int num_of_monitors
        {
            get
            {
                return mVmStatic.num_of_monitors;
            }
            set
            {
                mVmStatic.num_of_monitors = value;
                OnPropertyChanged(new PropertyChangedEventArgs("num_of_monitors"));
            }
        }

        /// <summary>
        /// Instance shortcuts that run the static OS tests on this VM's vm_os.
        /// </summary>
        public bool isLinux()
        {
            return VM.IsLinux(this.vm_os);
        }

        public bool isWindows()
        {
            return VM.IsWindows(this.vm_os);
        }

        /// <summary>
        /// Is the virtual machine already initialized.
        /// </summary>
        public bool is_initialized
        {
            get
            {
                return mVmStatic.is_initialized;
            }
            set
            {
                mVmStatic.is_initialized = value;
                OnPropertyChanged(new PropertyChangedEventArgs("is_initialized"));
            }
        }

        /// <summary>
        /// Should the virtual machine be suspended when host is going down for maintenance.
        /// </summary>
        public bool is_auto_suspend
        {
            get
            {
                return mVmStatic.is_auto_suspend;
            }
            set
            {
                mVmStatic.is_auto_suspend = value;
                OnPropertyChanged(new PropertyChangedEventArgs("is_auto_suspend"));
            }
        }

        /// <summary>
        /// The VM’s number of CPU’s. Deprecated in favor of sockets * cores
        /// </summary>
        public int num_of_cpus { get { return mVmStatic.num_of_cpus; } }
        
        /// <summary>
        /// VM number of sockets (cpus) to emulate
        /// </summary>
        public int num_of_sockets
        {
            get { return mVmStatic.num_of_sockets; }
            // Also raises num_of_cpus, which is read-only and has no setter of its own to announce
            // a change, so views showing the CPU count re-read it after the socket count changes.
            set
            {
                mVmStatic.num_of_sockets = value;
                OnPropertyChanged(new PropertyChangedEventArgs("num_of_sockets"));
                OnPropertyChanged(new PropertyChangedEventArgs("num_of_cpus"));
            }
        }

        /// <summary>
        /// VM's number of cores in a socket to emulate
        /// </summary>
        public int cpu_per_socket
        {
            get { return mVmStatic.cpu_per_socket; }
            // Raises num_of_cpus as well, for the same reason as num_of_sockets.
            set
            {
                mVmStatic.cpu_per_socket = value;
                OnPropertyChanged(new PropertyChangedEventArgs("cpu_per_socket"));
                OnPropertyChanged(new PropertyChangedEventArgs("num_of_cpus"));
            }
        }

        /// <summary>
        /// USB policy when emulated by qemu.
        /// </summary>
        public UsbPolicy usb_policy
        {
            get
            {
                return mVmStatic.usb_policy;
            }
            set
            {
                mVmStatic.usb_policy = value;
                OnPropertyChanged(new PropertyChangedEventArgs("usb_policy"));
            }
        }

        /// <summary>
        /// Should we start the VM automatically when the VDS starts
        /// </summary>
        public bool auto_startup
        {
            get
            {
                return mVmStatic.auto_startup;
            }
            set
            {
                mVmStatic.auto_startup = value;
                OnPropertyChanged(new PropertyChangedEventArgs("auto_startup"));
            }
        }

        /// <summary>
        /// Indicates whether there is a dedicated VM for specific VDS. We'll always prefer to run this VM on its VDS
        /// </summary>
        public int? dedicated_vm_for_vds
        {
            get
            {
                return mVmStatic.dedicated_vm_for_vds;
            }
            set
            {
                mVmStatic.dedicated_vm_for_vds = value;
                OnPropertyChanged(new PropertyChangedEventArgs("dedicated_vm_for_vds"));
            }
        }

        /// <summary>
        /// The VM’s VDS group ID
        /// </summary>
        public int vds_group_id
        {
            get
            {
                return mVmStatic.vds_group_id;
            }
            set
            {
                mVmStatic.vds_group_id = value;
                OnPropertyChanged(new PropertyChangedEventArgs("vds_group_id"));
            }
        }

        /// <summary>
        /// The time zone of the VM, supported only Windows platforms.
        /// </summary>
        public string time_zone
        {
            get
            {
                return mVmStatic.time_zone;
            }
            set
            {
                mVmStatic.time_zone = value;
                // don't fire notifications for this field.
            }            
        }
        
        /// <summary>
        /// TRUE means there will be no modifications to the image.
        /// </summary>
        public bool is_stateless
        {
            get
            {
                return mVmStatic.is_stateless;
            }
            set
            {
                mVmStatic.is_stateless = value;
                OnPropertyChanged(new PropertyChangedEventArgs("is_stateless"));
            }
        }

        /// <summary>
        /// Default display type of the VM.
        /// </summary>
        public DisplayType default_display_type
        {
            get
            {
                return mVmStatic.default_display_type;
            }
            set
            {
                mVmStatic.default_display_type = value;
                OnPropertyChanged(new PropertyChangedEventArgs("default_display_type"));
            }
        }

        /// <summary>
        /// The VM’s priority in VDS fail-over queue
        /// </summary>
        public int priority
        {
            get
            {
                return mVmStatic.priority;
            }
            set
            {
                mVmStatic.priority = value;
                OnPropertyChanged(new PropertyChangedEventArgs("priority"));
            }
        }

        /// <summary>
        /// The VM’s cdrom path
        /// </summary>
        public string iso_path
        {
            get
            {
                return mVmStatic.iso_path;
            }
            set
            {
                // Change-checked like vm_name: assigning an identical path raises no notification.
                if(mVmStatic.iso_path != value) {
                    mVmStatic.iso_path = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("iso_path"));
                }
            }
        }
        
        public OriginType origin
        {
            get
            {
                return mVmStatic.origin;
            }
            // Set silently, with no PropertyChanged; origin is also absent from
            // ChangeablePropertiesList.
            set
            {
                mVmStatic.origin = value;
            }
        }
        #endregion VmStatic properties

        #region VmDynamic properties

        /// <summary>
        /// Self explanatory
        /// </summary>
        public VMStatus status
        {
            get
            {
                return mVmDynamic.status;
            }
            // Notifies only on a real transition, so repeated refreshes reporting the same status
            // do not flood listeners. isStatusUp and the other static tests read this value.
            set
            {
                if (mVmDynamic.status != value)
                {
                    mVmDynamic.status = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("status"));
                }
            }
        }

        /// <summary>
        /// The VM’s IP
        /// </summary>
        public string vm_ip
        {
            get
            {
                return mVmDynamic.vm_ip;
            }
            set
            {
                mVmDynamic.vm_ip = value;
                OnPropertyChanged(new PropertyChangedEventArgs("vm_ip"));
            }
        }

        /// <summary>
        /// The VM's host; the IP when known, otherwise name.domain.
        /// </summary>
        public string vm_host
        {
            // The getter writes back into the dynamic record. A non-empty vm_ip always overrides
            // the stored host, and only when no host is stored and vm_ip is empty does it fall
            // back to name.domain. Example: with vm_ip empty, no stored host, vm_name "web1" and
            // vm_domain "lab", the host becomes "web1.lab" and stays stored; a null domain gives
            // "web1.", since string.Format treats null as empty. A later non-empty vm_ip replaces
            // it on the next read.
            get
            {
                if (!string.IsNullOrEmpty(vm_ip))
                {
                    mVmDynamic.vm_host = vm_ip;
                }
                if (string.IsNullOrEmpty(mVmDynamic.vm_host))
                {
                    mVmDynamic.vm_host = string.Format("{0}.{1}", vm_name, vm_domain);
                }
                return mVmDynamic.vm_host;
            }
            // Stores the raw value, but the getter may still replace it with vm_ip or name.domain
            // when read.
            set
            {
                mVmDynamic.vm_host = value;
            }
        }

        /// <summary>
        /// The VM’s process Id
        /// </summary>
        public int? vm_pid
        {
            get
            {
                return mVmDynamic.vm_pid;
            }
            // Runtime fields set like this one are written silently; only the dynamic properties
            // whose setters call OnPropertyChanged reach bound views.
            set
            {
                mVmDynamic.vm_pid = value;
            }
        }

        /// <summary>
        /// The VM’s last up time
        /// </summary>
        public DateTime? vm_last_up_time
        {
            get
            {
                return mVmDynamic.vm_last_up_time;
            }
            set
            {
                mVmDynamic.vm_last_up_time = value;
            }
        }

        /// <summary>
        /// The VM's last boot time
        /// </summary>
        public DateTime? vm_last_boot_time
        {
            get
            {
                return mVmDynamic.vm_last_boot_time;
            }
            set
            {
                mVmDynamic.vm_last_boot_time = value;
            }
        }

        /// <summary>
        /// The guest windows username of the VM
        /// </summary>
        public string guest_cur_user_name
        {
            get
            {
                return mVmDynamic.guest_cur_user_name;
            }
            set
            {
                mVmDynamic.guest_cur_user_name = value;
                OnPropertyChanged(new PropertyChangedEventArgs("guest_cur_user_name"));
            }
        }

        /// <summary>
        /// The guest last login time
        /// </summary>
        public DateTime? guest_last_login_time
        {
            get
            {
                return mVmDynamic.guest_last_login_time;
            }
            set
            {
                mVmDynamic.guest_last_login_time = value;
            }
        }

        /// <summary>
        /// The current guest user ID
        /// </summary>
        public Guid? guest_cur_user_id
        {
            get
            {
                return mVmDynamic.guest_cur_user_id;
            }
            set
            {
                mVmDynamic.guest_cur_user_id = value;
            }
        }

        /// <summary>
        /// The guest last logout time
        /// </summary>
        public DateTime? guest_last_logout_time
        {
            get
            {
                return mVmDynamic.guest_last_logout_time;
            }
            set
            {
                mVmDynamic.guest_last_logout_time = value;
            }
        }

        /// <summary>
        /// The guest OS
        /// </summary>
        public string guest_os
        {
            get
            {
                return mVmDynamic.guest_os;
            }
            set
            {
                mVmDynamic.guest_os = value;
            }
        }
        
        /// <summary>
        /// The VM’s VDS ID
        /// </summary>
        public int? run_on_vds
        {
            get
            {
                return mVmDynamic.run_on_vds;
            }
            set
            {
                mVmDynamic.run_on_vds = value;
                OnPropertyChanged(new PropertyChangedEventArgs("run_on_vds"));
            }
        }

        /// <summary>
        /// tgt vds id when the vm is in migration
        /// </summary>
        public int? migrating_to_vds
        {
            get
            {
                return mVmDynamic.migrating_to_vds;
            }
            set
            {
                mVmDynamic.migrating_to_vds = value;
            }
        }

        /// <summary>
        /// The VM’s app_list
        /// </summary>
        public string app_list
        {
            get
            {
                return mVmDynamic.app_list;
            }
            set
            {
                mVmDynamic.app_list = value;
                OnPropertyChanged(new PropertyChangedEventArgs("app_list"));
            }
        }

        /// <summary>
        /// The VM's display.
        /// </summary>
        public int? display
        {
            get
            {
                return mVmDynamic.display;
            }
            set
            {
                mVmDynamic.display = value;
            }
        }

        /// <summary>
        /// ACPI Enable.
        /// </summary>
        public bool? acpi_enable
        {
            get
            {
                return mVmDynamic.acpi_enable;
            }
            set
            {
                mVmDynamic.acpi_enable = value;
            }
        }

        /// <summary>
        /// Skinny protocol display ip when appropriate.
        /// </summary>
        public string display_ip
        {
            get
            {
                return mVmDynamic.display_ip;
            }
            set
            {
                mVmDynamic.display_ip = value;
            }
        }

        /// <summary>
        /// The display protocol
        /// </summary>
        public DisplayType display_type
        {
            get
            {
                return mVmDynamic.display_type;
            }
            set
            {
                mVmDynamic.display_type = value;
                OnPropertyChanged(new PropertyChangedEventArgs("display_type"));
            }
        }

        /// <summary>
        /// Kvm Enable.
        /// </summary>
        public bool? kvm_enable
        {
            get
            {
                return mVmDynamic.kvm_enable;
            }
            set
            {
                mVmDynamic.kvm_enable = value;
            }
        }

        /// <summary>
        /// Session when the vm is running.
        /// </summary>
        public SessionState session
        {
            get
            {
                return mVmDynamic.session;
            }
            set
            {
                mVmDynamic.session = value;

            }
        }

        /// <summary>
        /// Boot sequence (using for run once).
        /// </summary>
        public BootSequence boot_sequence
        {
            get
            {
                return mVmDynamic.boot_sequence;
            }
            set
            {
                mVmDynamic.boot_sequence = value;

            }
        }

        /// <summary>
        /// Secure port for a spice display.
        /// </summary>
        public int? display_secure_port
        {
            get
            {
                return mVmDynamic.display_secure_port;
            }
            set
            {
                mVmDynamic.display_secure_port = value;

            } 
        }

        /// <summary>
        /// Holds the normal/abnormal exit status of a VM when moving from PoweringDown to Down
        /// </summary>
        public VmExitStatus ExitStatus
        {
            get
            {
                return mVmDynamic.ExitStatus;
            }
            set
            {
                mVmDynamic.ExitStatus = value;
            }
        }

        /// <summary>
        /// Holds a description of fatal error taken from VdsmVmStatus when calling vds_destroy_vm
        /// This will displayed only for when status is down and vm_exit_reason is VmExitReason.GenericError
        /// </summary> 
        public string ExitMessage
        {
            get
            {
                return mVmDynamic.ExitMessage;
            }
            set
            {
                mVmDynamic.ExitMessage = value;
            }
        }

        /// <summary>
        /// The guest's time difference from UTC
        /// </summary>
        public int? utc_diff
        {
            get
            {
                return mVmDynamic.utc_diff;
            }
            set
            {
                mVmDynamic.utc_diff = value;
            }
        }

        /// <summary>
        /// The last VDS the VM ran on
        /// </summary>
        public int? last_vds_run_on
        {
            get
            {
                return mVmDynamic.last_vds_run_on;
            }
            set
            {
                mVmDynamic.last_vds_run_on = value;
            }
        }

        /// <summary>
        /// The IP of the connected client
        /// </summary>
        public string client_ip
        {
            get
            {
                return mVmDynamic.client_ip;
            }
            set
            {
                mVmDynamic.client_ip = value;
            }
        }

        /// <summary>
        /// The memory requested by the guest
        /// </summary>
        public int? guest_requested_memory
        {
            get
            {
                return mVmDynamic.guest_requested_memory;
            }
            set
            {
                mVmDynamic.guest_requested_memory = value;
                OnPropertyChanged(new PropertyChangedEventArgs("guest_requested_memory"));
            }
        }

        #endregion VmDynamic properties

        #region VmStatistics properties

        /// <summary>
        /// The VM’s percent of CPU usage in the user mode
        /// </summary>
        public decimal? cpu_user
        {
            get
            {
                return mVmStatistics.cpu_user;
            }
            // Set silently. updateRunTimeStatisticsData derives usage_cpu_percent from this and
            // cpu_sys, and that derived value is the one that notifies.
            set
            {
                mVmStatistics.cpu_user = value;
            }
        }

        /// <summary>
        /// The VM’s percent of CPU usage in the kernal mode
        /// </summary>
        public decimal? cpu_sys
        {
            get
            {
                return mVmStatistics.cpu_sys;
            }
            set
            {
                mVmStatistics.cpu_sys = value;
            }
        }

        /// <summary>
        /// The VM’s up time
        /// </summary>
        public decimal? elapsed_time
        {
            get
            {
                return mVmStatistics.elapsed_time;
            }
            set
            {
                mVmStatistics.elapsed_time = value;
                OnPropertyChanged(new PropertyChangedEventArgs("elapsed_time"));
            }
        }

        /// <summary>
        /// percent of usage
        /// </summary>
        public int? usage_network_percent
        {
            get
            {
                return mVmStatistics.usage_network_percent;
            }
            set
            {
                mVmStatistics.usage_network_percent = value;
                OnPropertyChanged(new PropertyChangedEventArgs("usage_network_percent"));
            }
        }

        /// <summary>
        /// percent of usage 
        /// </summary>
        public int? usage_mem_percent
        {
            get
            {
                return mVmStatistics.usage_mem_percent;
            }
            set
            {
                mVmStatistics.usage_mem_percent = value;
                OnPropertyChanged(new PropertyChangedEventArgs("usage_mem_percent"));
            }
        }
        /// <summary>
        /// percent of usage 
        /// </summary>
        public int? usage_cpu_percent
        {
            get
            {
                return mVmStatistics.usage_cpu_percent;
            }
            set
            {
                mVmStatistics.usage_cpu_percent = value;
                OnPropertyChanged(new PropertyChangedEventArgs("usage_cpu_percent"));
            }
        }

        #endregion VmStatistics properties

        #region VmTemplate properties

        /// <summary>
        /// The VM’ Template Id
        /// </summary>
        public Guid vmt_guid
        {
            // The template guid lives in the static record, but the template fields below it are
            // held on this object rather than in any of the three parts.
            get
            {
                return mVmStatic.vmt_guid;
            }
            set
            {
                mVmStatic.vmt_guid = value;
                OnPropertyChanged(new PropertyChangedEventArgs("vmt_guid"));
            }
        }

        /// <summary>
        /// The VM’ Template Name 
        /// </summary>
        private string vmt_nameField;
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string vmt_name
        {
            get
            {
                return this.vmt_nameField;
            }
            set
            {
                this.vmt_nameField = value;
                OnPropertyChanged(new PropertyChangedEventArgs("vmt_name"));
            }
        }        

        /// <summary>
        /// The VM’ Template memory size in MB
        /// </summary>
        private int vmt_mem_size_mbField;
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int vmt_mem_size_mb
        {
            get
            {
                return this.vmt_mem_size_mbField;
            }
            set
            {
                this.vmt_mem_size_mbField = value;
            }
        }        

        /// <summary>
        /// The VM’ Template OS type
        /// </summary>
        private VmOsType vmt_osField;
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public VmOsType vmt_os
        {
            get
            {
                return this.vmt_osField;
            }
            set
            {
                this.vmt_osField = value;
            }
        }        

        /// <summary>
        /// The VM’ Template creation date
        /// </summary>
        private System.DateTime vmt_creation_dateField;
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime vmt_creation_date
        {
            get
            {
                return this.vmt_creation_dateField;
            }
            set
            {
                this.vmt_creation_dateField = value;
            }
        }        

        /// <summary>
        /// How many childs has the Template
        /// </summary>
        private int vmt_child_countField;
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int vmt_child_count
        {
            get
            {
                return this.vmt_child_countField;
            }
            set
            {
                this.vmt_child_countField = value;
            }
        }

        /// <summary>
        /// How many CPUs has the Template
        /// </summary>
        private int vmt_num_of_cpusField;
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int vmt_num_of_cpus
        {
            get
            {
                return this.vmt_num_of_cpusField;
            }
            set
            {
                this.vmt_num_of_cpusField = value;
            }
        }

        private int vmt_num_of_socketsField;

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int vmt_num_of_sockets 
        {
            get { return vmt_num_of_socketsField; } 
            set { vmt_num_of_socketsField = value; } 
        }

        private int vmt_cpu_per_socketField;

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int vmt_cpu_per_socket 
        {
            get { return vmt_cpu_per_socketField; } 
            set { vmt_cpu_per_socketField = value; } 
        }


        /// <summary>
        /// the Template description
        /// </summary>
        private string vmt_descriptionField;
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string vmt_description
        {
            get
            {
                return this.vmt_descriptionField;
            }
            set
            {
                this.vmt_descriptionField = value;
            }
        }        

        /// <summary>
        /// The Template’ time zone
        /// </summary>
        private string vmt_time_zoneField;
        /// <summary>
        /// Unlike the neighbouring template fields this one has no data-member mark, so it does not
        /// survive data-contract serialization.
        /// </summary>
        public string vmt_time_zone
        {
            get
            {
                return this.vmt_time_zoneField;
            }
            set
            {
                this.vmt_time_zoneField = value;
            }
        }

        #endregion VmTemplate properties

        #region ADDED VDS Group- migration to Cluster - 2.1

        /// <summary>
        /// The VM’ VDS group compatibility Version
        /// </summary>
        private System.Version vds_group_compatibility_versionField;
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Version vds_group_compatibility_version
        {
            get
            {
                return this.vds_group_compatibility_versionField;
            }
            // System.Version overloads != to compare by value, so an equal version held in a
            // different object raises no notification. A null on either side is handled by that
            // operator.
            set
            {
                if (this.vds_group_compatibility_version != value)
                {
                    this.vds_group_compatibility_versionField = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("vds_group_compatibility_version"));
                }

            }
        }        

        /// <summary>
        /// The VM’ VDS group name
        /// </summary>
        private string vds_group_nameField;
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        /// The VM’ VDS group description
        /// </summary>
        private string vds_group_descriptionField;
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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

        /// <summary>
        /// Cpu name of the vds group
        /// </summary>
        private string vds_group_cpu_nameField;
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        /// Run in failback mode.
        /// </summary>
        public bool fail_back
        {
            get
            {
                return mVmStatic.fail_back;
            }
            set
            {
                mVmStatic.fail_back = value;
            }
        }

        /// <summary>
        /// Default boot sequence to restore after fail-over.
        /// </summary>
        public BootSequence default_boot_sequence
        {
            get
            {
                return mVmStatic.default_boot_sequence;
            }
            set
            {
                mVmStatic.default_boot_sequence = value;
            }
        }

        public int nice_level 
        {
            get { return mVmStatic.nice_level; }
            set { mVmStatic.nice_level = value; }
        }

        /// <summary>
        /// Type of vm for cluster.
        /// </summary>
        public VmType vm_type
        {
            get
            {
                return mVmStatic.vm_type;
            }
            set
            {
                mVmStatic.vm_type = value;
            }
        }

        public HypervisorType hypervisor_type
        {
            get
            {
                return mVmStatic.hypervisor_type;                
            }
            
            set
            {
                mVmStatic.hypervisor_type = value;                
            }
        }


        public OperationMode operation_mode        
        {
            get
            {
                return mVmStatic.operation_mode;
            }
            set
            {
                mVmStatic.operation_mode = value;
            }
        }

        /// <summary>
        /// Volume handle of hibernation disk.
        /// </summary>
        public string hibernation_vol_handle
        {
            get
            {
                return mVmDynamic.hibernation_vol_handle;
            }
            set
            {
                mVmDynamic.hibernation_vol_handle = value;
            }
        }

        /// <summary>
        /// Storage pool group id.
        /// </summary>
        private System.Guid storage_pool_idField;
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        /// <summary>
        /// Storage pool group name.
        /// </summary>
        private string storage_pool_nameField;
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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

        /// <summary>
        /// Storage pool selection algorithm.
        /// </summary>
        private VdsSelectionAlgorithm selection_algorithmField;
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        /// Interfaces descriptions.
        /// </summary>
        private List<Interface> mInterfaces;
        /// <summary>
        /// Returns the live list. Replacing it does not reset IsConfigured, which is worked out
        /// once from whatever list was present at its first read.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public List<Interface> Interfaces
        {
            get
            {
                return mInterfaces;
            }
            set
            {
                mInterfaces = value;
            }
        }

        /// <summary>
        /// Disk images.
        /// </summary>
        private List<DiskImage> mImages;
        /// <summary>
        /// A list kept apart from DiskMap and DiskList: addDriveToImageMap does not add here, and
        /// enumeration, DiskSize and ActualDiskWithSnapshotsSize read DiskMap instead.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public List<DiskImage> Images
        {
            get
            {
                return mImages;
            }
            set
            {
                mImages = value;
            }
        }

        #endregion ADDED VDS Group- migration to Cluster - 2.1

        #endregion Properties

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        /// <summary>
        /// Raises PropertyChanged with this VM as sender; subclasses can override it to see every
        /// notification from the setters above. With no subscribers it does nothing.
        /// </summary>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, e);
            }
        }

        /// <summary>
        /// Closes an open guest session once the VM is destroyed. When a login time exists and the
        /// logout time is missing or earlier than the login, the logout is stamped with the local
        /// current time. Example: login 10:00 with logout 09:00 means the last login never logged
        /// out, so logout becomes now; login 10:00 with logout 11:00 is left alone. With no login
        /// time nothing changes.
        /// </summary>
        public void guestLogoutTimeTreatmentAfterDestroy()
        {
            if (this.guest_last_login_time != null)
            {
                // make sure there is an answer to the guest logout time
                if (guest_last_logout_time == null || guest_last_login_time > guest_last_logout_time)
                {
                    guest_last_logout_time = DateTime.Now;
                }
            }
        }

        public bool isStatusUp()
        {
            return isStatusUp(status);
        }

        /// <summary>
        /// Plain flag with no backing part, no notification and no data-member mark.
        /// </summary>
        public bool IsReinitialize { get; set; }

        public bool IsFirstRun 
        {
            get { return mVmStatic.IsFirstRun; }
        }

        /// <summary>
        /// Seven statuses count as up: Up, PoweredDown, PoweringDown, PoweringUp, MigratingFrom,
        /// WaitForLaunch and RebootInProgress. Paused, SavingState, RestoringState and Suspended do
        /// not; the wider tests below add them.
        /// </summary>
        public static bool isStatusUp(VMStatus st)
        {
            return
                st == VMStatus.Up ||
                st == VMStatus.PoweredDown || st == VMStatus.PoweringDown ||
                st == VMStatus.PoweringUp || st == VMStatus.MigratingFrom ||
                st == VMStatus.WaitForLaunch || st == VMStatus.RebootInProgress;
        }

        /// <summary>
        /// Widens isStatusUp with Paused, SavingState and RestoringState, the states in which this
        /// class treats the VM as held rather than stopped.
        /// </summary>
        public static bool isStatusUpOrPaused(VMStatus st)
        {
            return isStatusUp(st) || st == VMStatus.Paused || st == VMStatus.SavingState || st == VMStatus.RestoringState;
        }

        /// <summary>
        /// A narrower set than isStatusUp: only Up, PoweringUp, Paused and RebootInProgress
        /// qualify, so a VM that is MigratingFrom, WaitForLaunch or powering down does not qualify.
        /// </summary>
        public static bool isStatusQualifyToMigrate(VMStatus st)
        {
            return st == VMStatus.Up || st == VMStatus.PoweringUp ||
                st == VMStatus.Paused || st == VMStatus.RebootInProgress;
        }

        /// <summary>
        /// Adds Suspended, which isStatusDown also accepts, so a suspended VM passes both this test
        /// and isStatusDown.
        /// </summary>
        public static bool isStatusUpOrPausedOrSuspended(VMStatus st)
        {
            return isStatusUpOrPaused(st) || st == VMStatus.Suspended;
        }

        /// <summary>
        /// Down also covers Suspended and the two image states ImageLocked and ImageIllegal.
        /// Statuses such as Paused or SavingState are neither up nor down by isStatusUp and this
        /// test.
        /// </summary>
        public static bool isStatusDown(VMStatus st)
        {
            return st == VMStatus.Down || st == VMStatus.Suspended || st == VMStatus.ImageLocked || st == VMStatus.ImageIllegal;
        }

        /// <summary>
        /// Stricter than isStatusUp: only Up, PoweringDown, PoweredDown and PoweringUp count, so
        /// MigratingFrom, WaitForLaunch and RebootInProgress are excluded.
        /// </summary>
        public static bool isGuestUp(VMStatus st)
        {
            return
                st == VMStatus.Up || st == VMStatus.PoweringDown || st == VMStatus.PoweredDown || st == VMStatus.PoweringUp;
        }

        /// <summary>
        /// Matches the listed Windows members by value. Any VmOsType member not named here or in
        /// IsLinux tests false for both.
        /// </summary>
        public static bool IsWindows(VmOsType os)
        {
            return
                os == VmOsType.WindowsXP || os == VmOsType.Windows2003 || os == VmOsType.Windows2003x64 ||
                os == VmOsType.Windows2008 || os == VmOsType.Windows2008x64 || os == VmOsType.Windows2008R2x64 ||
                os == VmOsType.Windows7 || os == VmOsType.Windows7x64;
        }

        public static bool IsLinux(VmOsType os)
        {
            return
                os == VmOsType.OtherLinux || os == VmOsType.RHEL3 || os == VmOsType.RHEL4 || os == VmOsType.RHEL5 ||
                os == VmOsType.RHEL3x64 || os == VmOsType.RHEL4x64 || os == VmOsType.RHEL5x64;
        }

        /// <summary>
        /// Decides by the enum member's name rather than a list: a name ending in x64, in any
        /// letter case, means 64-bit. Example: Windows2008R2x64 gives "windows2008r2x64", so true;
        /// RHEL5 gives false. Enum.GetName returns null for a value that is not a defined member,
        /// so os must be a defined member or ToLower throws.
        /// </summary>
        public static bool Is64Bit(VmOsType os)
        {
            string osName = Enum.GetName(typeof(VmOsType), os);
            return osName.ToLower().EndsWith("x64");
        }

        public double ActualDiskWithSnapshotsSize
        {
            // Sums each DiskMap image's own ActualDiskWithSnapshotsSize on the first read and
            // keeps the total. Zero doubles as "not yet computed", so the sum is rebuilt on every
            // read while it stays zero, and once it is non-zero images added to DiskMap later are
            // ignored. Example: images of 1.5 and 2.0 give 3.5 on the first read and 3.5 from then
            // on.
            get
            {
                if (_actualDiskWithSnapthotsSize == 0 && this.DiskMap != null)
                {
                    foreach (DiskImage image in DiskMap.Values)
                    {
                        _actualDiskWithSnapthotsSize += image.ActualDiskWithSnapshotsSize;
                    }
                }

                return _actualDiskWithSnapthotsSize;
            }
        }

        /// <summary>
        /// A data member, so a deserialized VM keeps the total computed before it was sent instead
        /// of summing again.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        private double _actualDiskWithSnapthotsSize;

        public double DiskSize
        {
            // Converts each DiskMap image's size from bytes to GiB and sums the results, computing
            // only while the stored value is zero. Example: sizes of 10737418240 and 5368709120
            // bytes give 10 + 5 = 15. The double divisor keeps the division fractional, so
            // 536870912 bytes adds 0.5 rather than 0.
            get
            {
                if (_diskSize == 0)
                {
                    foreach (DiskImage image in DiskMap.Values)
                    {
                        _diskSize += image.size / (Convert.ToDouble(1024) * 1024 * 1024);
                    }
                }

                return _diskSize;
            }
            // Overrides the computed total and notifies. Setting 0 makes the next read recompute
            // from DiskMap, adding onto zero.
            set 
            {
                _diskSize = value; 
                OnPropertyChanged(new PropertyChangedEventArgs("DiskSize"));
            }
        }

        /// <summary>
        /// Not a data member, so after data-contract deserialization it starts at zero and the
        /// getter recomputes it from DiskMap.
        /// </summary>
        private double _diskSize;
        #region Internal Helper Functions
        /// <summary>
        /// These expose the parts themselves. Replacing one swaps the object every wrapping
        /// property reads from, raises no notification and does not bring vm_guid into line across
        /// the three.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public VmDynamic DynamicData
        {
            get { return mVmDynamic; }
            set { mVmDynamic = value; }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public VmStatic StaticData
        {
            get { return mVmStatic; }
            set { mVmStatic = value; }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public VmStatistics StatisticsData
        {
            get { return mVmStatistics; }
            set { mVmStatistics = value; }
        }
        #endregion Internal Helper Functions
        #region Additional VM functions

        private int mMigreatingToPort;
        private int mMigreatingFromPort;
        
        /// <summary>
        /// Stored ports with no data-member mark and no notification, so they do not survive
        /// data-contract serialization.
        /// </summary>
        public int MigreatingToPort
        {
            get { return mMigreatingToPort; }
            set { mMigreatingToPort = value; }
        }
        public int MigreatingFromPort
        {
            get { return mMigreatingFromPort; }
            set { mMigreatingFromPort = value; }
        }

        /// <summary>
        /// The name of the VDS where the VM  runs
        /// </summary>
        private string run_on_vds_nameField;
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string run_on_vds_name
        {
            get
            {
                return this.run_on_vds_nameField;
            }
            set
            {
                this.run_on_vds_nameField = value;
                OnPropertyChanged(new PropertyChangedEventArgs("run_on_vds_name"));
            }
        }

        /// <summary>
        /// Returns null rather than throwing when the drive is absent. Keys use the dictionary's
        /// default case-sensitive ordinal comparison, so "C" and "c" are different drives, and a
        /// null drive makes ContainsKey throw ArgumentNullException.
        /// </summary>
        public DiskImage getDriveToImageMap(string drive)
        {
            DiskImage image = null;

            if (mDiskMap.ContainsKey(drive) == true)
            {
                image = mDiskMap[drive];
            }

            return image;
        }

        /// <summary>
        /// Also reset by every constructor. As a data member the map survives serialization, which
        /// DiskSize and ActualDiskWithSnapshotsSize rely on when recomputing.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        private Dictionary<string, DiskImage> mDiskMap = new Dictionary<string, DiskImage>();

        /// <summary>
        /// Returns the live dictionary. Adding to it directly bypasses DiskList, so
        /// addDriveToImageMap is the way to keep both in step.
        /// </summary>
        public Dictionary<string, DiskImage> DiskMap
        {
            get { return mDiskMap; }
        }

        /// <summary>
        /// Keeps DiskMap keyed by drive and DiskList in insertion order. A repeated drive replaces
        /// its map entry but is appended to DiskList each time, so two calls for "hda" leave one
        /// map entry and two list entries. The stored DiskSize and ActualDiskWithSnapshotsSize
        /// totals are not updated once they are non-zero.
        /// </summary>
        public void addDriveToImageMap(string drive, DiskImage image)
        {
            mDiskMap[drive] = image;
            _diskList.Add(image);
        }

        /// <summary>
        /// Also set by every constructor, so CdPath and FloppyPath start as empty strings and are
        /// null only if a caller assigns null.
        /// </summary>
        private string mCdPath = string.Empty;

        public string CdPath
        {
            get { return mCdPath; }
            set { mCdPath = value; }
        }

        private string mFloppyPath = string.Empty;

        public string FloppyPath
        {
            get { return mFloppyPath; }
            set { mFloppyPath = value; }
        }
        private bool mRunAndPause = false;

        public bool RunAndPause
        {
            get { return mRunAndPause; }
            set { mRunAndPause = value; }
        }

        /// <summary>
        /// Reads and writes through DynamicData, which is the same mVmDynamic object the other
        /// dynamic properties use.
        /// </summary>
        public bool Win2kHackEnable
        {
            get
            {
                return DynamicData.Win2kHackEnable;
            }
            set
            {
                DynamicData.Win2kHackEnable = value;
            }
        }
        #endregion

        /// <summary>
        /// Copies a fresh runtime reading from a host into this VM field by field. Assigning
        /// through the properties means status, vm_ip, app_list, guest_cur_user_name, run_on_vds,
        /// run_on_vds_name and display_type raise change notifications, status only when it
        /// differs. The host id and name come from the caller, not from vm. Fields not listed, such
        /// as last_vds_run_on, migrating_to_vds, boot_sequence and hibernation_vol_handle, keep
        /// their current values. Because vm_host is worked out on read, the order of the vm_host
        /// and vm_ip assignments does not change what vm_host returns.
        /// </summary>
        public void updateRunTimeDynamicData(VmDynamic vm, int vdsId, string vdsName)
        {
            status = vm.status;
            run_on_vds = vdsId;
            run_on_vds_name = vdsName;
            display = vm.display;
            display_secure_port = vm.display_secure_port;
            vm_host = vm.vm_host;
            vm_ip = vm.vm_ip;
            app_list = vm.app_list;
            guest_os = vm.guest_os;
            guest_cur_user_name = vm.guest_cur_user_name;
            display_type = vm.display_type;
            display_ip = vm.display_ip;
            kvm_enable = vm.kvm_enable;
            acpi_enable = vm.acpi_enable;
            Win2kHackEnable = vm.Win2kHackEnable;
            utc_diff = vm.utc_diff;
            ExitStatus = vm.ExitStatus;
            ExitMessage = vm.ExitMessage;
            client_ip = vm.client_ip;
        }

        /// <summary>
        /// Copies the statistics and derives usage_cpu_percent as the sum of system and user CPU,
        /// rounded to an int, divided by the CPU count of the vm argument with integer division,
        /// and capped at 100. Example: 30.4 + 50.3 = 80.7 rounds to 81, and on 2 CPUs 81 / 2 gives
        /// 40. A sum of 250 on 2 CPUs gives 125, capped to 100. Convert.ToInt32 rounds halves to
        /// even, so 80.5 becomes 80. When either figure is null, usage_cpu_percent keeps its
        /// previous value.
        /// </summary>
        public void updateRunTimeStatisticsData(VmStatistics vmStatistics, VM vm)
        {
            elapsed_time = vmStatistics.elapsed_time;
            usage_network_percent = vmStatistics.usage_network_percent;
            cpu_sys = vmStatistics.cpu_sys;
            cpu_user = vmStatistics.cpu_user;
            if (cpu_sys != null && cpu_user != null)
            {
                usage_cpu_percent = Convert.ToInt32(cpu_sys + cpu_user) / vm.num_of_cpus;
                usage_cpu_percent = (usage_cpu_percent > TotalRateKBytes) ? TotalRateKBytes : usage_cpu_percent;
            }
            usage_mem_percent = vmStatistics.usage_mem_percent;
        }

        public override string ToString()
        {
            return ObjectDescriptor.ToString(this);
        }

        /// <summary>
        /// Identity is by vm_guid alone: two VM objects with the same guid are equal even if every
        /// other field differs, and fresh instances left at Guid.Empty all equal one another.
        /// base.Equals is reference equality here and returns true early for the same object.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (base.Equals(obj))
                return true;

            VM vm = obj as VM;
            if (vm != null && vm.vm_guid == this.vm_guid)
                return true;
            return false;
        }

        /// <summary>
        /// The null checks use object.Equals rather than ==, because == on VM operands inside this
        /// operator would call itself again. Two nulls are equal; a null and a non-null are not.
        /// </summary>
        public static bool operator ==(VM vm1, VM vm2)
        {
            if (object.Equals(vm1, null) && object.Equals(vm2, null))
                return true;
            return !object.Equals(vm1, null) && vm1.Equals(vm2);
        }

        public static bool operator !=(VM vm1, VM vm2)
        {
            return !(vm1 == vm2);
        }

        /// <summary>
        /// Hashes the guid to agree with Equals. Changing vm_guid while the VM is a key in a
        /// dictionary or an entry in a hash set leaves it in the wrong bucket.
        /// </summary>
        public override int GetHashCode()
        {
            return vm_guid.GetHashCode();
        }

        #region IEnumerable<DiskImage> Members

        /// <summary>
        /// Enumerates DiskMap values in the dictionary's own order, which is not guaranteed to
        /// match insertion. Changing DiskMap during enumeration makes the enumerator throw
        /// InvalidOperationException.
        /// </summary>
        public IEnumerator<DiskImage> GetEnumerator()
        {
            return this.mDiskMap.Values.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator IEnumerable.GetEnumerator()
        {
            return this.mDiskMap.Values.GetEnumerator();
        }

        #endregion

        #region VmPool properties

        private string mVmPoolName;
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string VmPoolName
        {
            get { return mVmPoolName; }
            set { mVmPoolName = value; }
        }

        /// <summary>
        /// Starts as null for a VM outside any pool, and the setter notifies on every assignment.
        /// </summary>
        private int? mVmPoolId = null;
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int? VmPoolId
        {
            get { return mVmPoolId; }
            set 
            {
                mVmPoolId = value;
                OnPropertyChanged(new PropertyChangedEventArgs("VmPoolId"));
            }
        }
        #endregion


        /// <summary>
        /// A null value stands for no agent; HasAgent and PartialVersion test it.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Version GuestAgentVersion { get; set; }

        /// <summary>
        /// Keeps only Major and Minor of the guest agent version and returns null when no agent
        /// version is known. Example: Major 3, Minor 4, Build 7 yields a Version of Major 3, Minor
        /// 4 with Build and Revision at -1. A new Version object is built on each read.
        /// </summary>
        public Version PartialVersion
        {
            get
            {
                Version v = GuestAgentVersion;
                if (v != null)
                    return new Version(v.Major, v.Minor);
                else
                    return null;
            }
        }

        public bool HasAgent { get { return GuestAgentVersion != null; } }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Version SpiceDriverVersion { get; set; }

        public bool HasSpiceDriver { get { return SpiceDriverVersion != null; } }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string vds_group_cpu_flags_data { get; set; }

        #region IVdcQueryable Members


        /// <summary>
        /// Returns the boxed vm_guid, so the queryable identity matches Equals and GetHashCode.
        /// </summary>
        public object QueryableId
        {
            get { return vm_guid; }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string TemplateName { get; set; }

        #region IVdcQueryable Members

        /// <summary>
        /// Names of the properties listed as changeable for this class. Each entry is a property
        /// name on this class, so renaming a property without updating its string here drops it
        /// from the list.
        /// </summary>
        private static readonly List<string> _vmProperties = new List<string> { 
            "vm_name",
            "status", 
            "usage_cpu_percent", 
            "usage_mem_percent", 
            "usage_network_percent", 
            "run_on_vds",
            "run_on_vds_name",
            "vm_description",
            "vds_group_id",
            "vds_group_name",
            "vm_ip",
            "guest_cur_user_name",
            "DiskSize",
            "vm_os",
            "num_of_monitors",
            "elapsed_time",
            "vm_mem_size_mb",
            "vm_domain",
            "dedicated_vm_for_vds",
            "guest_requested_memory",
            "is_stateless",
            "is_initialized",
            "display",
            "display_type",
            "default_display_type",
            "run_on_vds",
            "app_list",
            "time_zone",
            "display_secure_port",
            "IsConfigured",
            "is_auto_suspend",
            "auto_startup",
            "display_ip",
            "priority",
            "default_boot_sequence",
            "iso_path",
            "VmPoolId",
            "num_of_sockets",
            "cpu_per_socket",
            "vds_group_compatibility_version",
            "usb_policy",
            "vmt_guid",
            "vmt_name",
            };

        /// <summary>
        /// Returns the shared static list itself, so a change made to it by any caller affects
        /// every VM.
        /// </summary>
        public List<string> ChangeablePropertiesList
        {
            get
            {
                return _vmProperties;
            }
        }

        #endregion
        #endregion

        /// <summary>
        /// Worked out once, on the first read: true only when Interfaces and DiskMap both exist and
        /// each has at least one entry. Later changes to either collection do not change the
        /// answer; only the setter, which also notifies, can. Example: one interface and no disks
        /// gives false, and it stays false after a disk is added unless the setter is used.
        /// </summary>
        public bool IsConfigured
        {
            get
            {
                if (!_IsConfigured.HasValue)
                {
                    _IsConfigured = Interfaces != null && DiskMap != null &&
                        Interfaces.Count > 0 && DiskMap.Count > 0;
                }

                return _IsConfigured.Value;
            }

            set
            {
                _IsConfigured = value;
                OnPropertyChanged(new PropertyChangedEventArgs("IsConfigured"));
            }
        }

        /// <summary>
        /// Null means not yet worked out. It is not a data member, so after deserialization the
        /// value is recomputed from the collections then present.
        /// </summary>
        private bool? _IsConfigured;

        /// <summary>
        /// The live list, filled only through addDriveToImageMap and in the order of those calls.
        /// </summary>
        public List<DiskImage> DiskList
        {
            get { return _diskList; }
        }

        /// <summary>
        /// A data member, so the drive list survives serialization alongside DiskMap.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        private List<DiskImage> _diskList = new List<DiskImage>();

        private int _numberRefreshesBeforeSave = Config.GetValue<int>(ConfigValues.VdsRefreshRate);
        # region immutable object.
        /// <summary>
        /// The three parts that every wrapping property reads and writes; as data members they
        /// carry the static, dynamic and statistics values through serialization.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        private VmDynamic mVmDynamic;
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        private VmStatic mVmStatic;
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        private VmStatistics mVmStatistics;
        #endregion 
    }
}
