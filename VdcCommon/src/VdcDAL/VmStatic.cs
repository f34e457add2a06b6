/*
 * Holds a VM's stored settings (identity, memory, CPU layout, monitors, display, boot, USB, time
 * zone and related flags) on top of VmBase, together with a small subscriber notification record.
 * Values come from one of three constructors: defaults, a full argument list, or a copy of another
 * VmStatic. After that they are read and changed through properties. Some setters call
 * OnPropertyChanged with the property's name and others assign silently, so only some changes are
 * announced. num_of_cpus and IsFirstRun are worked out on each read rather than stored.
 */
using System;
using Guid = System.Guid;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace VdcDAL
{
    #region VM/VMT Related Classes

    /// <summary>
    /// Carries both Serializable and DataContract. The binary serializer copies every field. For
    /// the data contract, each field declared here is reached either through its own DataMember
    /// attribute or through a DataMember property. Clone gives a shallow copy.
    /// </summary>
    [global::System.Serializable]
    [DataContract]
    public class VmStatic : VmBase, ICloneable
    {

        private int m_nDiskSize;

        private string descriptionField;

        private int mem_size_mbField;

        private int vds_group_idField;

        private Guid vm_guidField;

        private string vm_nameField;

        private Guid vmt_guidField;

        private string domainField;

        private DateTime creation_dateField;

        private int num_of_monitorsField;

        private bool is_initializedField;

        private bool is_auto_suspendField;

        /// <summary>
        /// Both start at 1, so num_of_cpus is 1 (1 × 1) for an instance that never sets them. The
        /// full and copy constructors overwrite these values.
        /// </summary>
        private int num_of_socketsField = 1;

        private int cpu_per_socketField = 1;
        
        private UsbPolicy usb_policyField;

        private string time_zoneField;

        private bool auto_startupField;

        private bool is_statelessField;

        private global::System.Nullable<int> dedicated_vm_for_vdsField;

        private int nice_levelField;

        /// <summary>
        /// From here on the DataMember attribute sits on the field and not on its property.
        /// Data-contract deserialization therefore writes these fields directly, bypassing the
        /// setters and the OnPropertyChanged call in fail_back.
        /// </summary>
        [DataMember]
        private bool fail_backField;

        [DataMember]
        private BootSequence default_boot_sequenceField;

        [DataMember]
        private VmType vm_typeField;

        [DataMember]
        private HypervisorType hypervisor_typeField;

        [DataMember]
        private OperationMode operation_modeField;

        [DataMember]
        private DisplayType default_display_typeField;

        [DataMember]
        private int priorityField;

        [DataMember]
        private string iso_pathField;

        [DataMember]
        private OriginType originField;

        /// <summary>
        /// Sets the defaults: one monitor, not initialized (so IsFirstRun is true), boot sequence
        /// C, qxl display, Desktop type, KVM and full virtualization. It assigns fields directly,
        /// so no OnPropertyChanged call is made. Deserialization does not run this constructor, so
        /// these defaults apply only to objects created with new.
        /// </summary>
        public VmStatic()
        {
            this.num_of_monitorsField = 1;
            this.is_initializedField = false;
            this.is_auto_suspendField = false;
            this.nice_levelField = 0;
            default_boot_sequenceField = BootSequence.C;
            default_display_typeField = DisplayType.qxl;
            vm_typeField = VmType.Desktop;
            hypervisor_typeField = HypervisorType.KVM;
            operation_modeField = OperationMode.FullVirtualized;
        }

        /// <summary>
        /// Assigns every argument. num_of_monitors, is_initialized, is_auto_suspend, auto_startup,
        /// is_stateless, dedicated_vm_for_vds and fail_back go through setters that call
        /// OnPropertyChanged while the object is still being built. default_display_type, priority,
        /// iso_path, origin and nDiskSize are not taken, so they keep their type defaults; unlike
        /// the parameterless constructor, this one does not set default_display_type to qxl.
        /// </summary>
        public VmStatic(global::System.String description, global::System.Int32 mem_size_mb, VmOsType os, global::System.Int32 vds_group_id, global::System.Guid vm_guid, global::System.String vm_name, global::System.Guid vmt_guid, global::System.String domain,
            global::System.DateTime creation_date, global::System.Int32 num_of_monitors, global::System.Boolean is_initialized, global::System.Boolean is_auto_suspend, global::System.Nullable<int> dedicated_vm_for_vds, global::System.Int32 num_of_sockets, global::System.Int32 cpu_per_socket,
            UsbPolicy usb_policy, global::System.String time_zone, global::System.Boolean auto_startup, global::System.Boolean is_stateless, global::System.Boolean fail_back, BootSequence default_boot_sequence, VmType vm_type, HypervisorType hypervisor_type, OperationMode operation_mode)
        {
            nice_levelField = 0;
            descriptionField = description;
            mem_size_mbField = mem_size_mb;
            this.os = os;
            vds_group_idField = vds_group_id;
            vm_guidField = vm_guid;
            vm_nameField = vm_name;
            vmt_guidField = vmt_guid;
            domainField = domain;
            creation_dateField = creation_date;
            this.num_of_monitors = num_of_monitors;
            this.is_initialized = is_initialized;
            this.is_auto_suspend = is_auto_suspend;
            this.num_of_sockets = num_of_sockets;
            this.cpu_per_socket = cpu_per_socket;
            this.usb_policyField = usb_policy;
            this.time_zoneField = time_zone;
            this.auto_startup = auto_startup;
            this.is_stateless = is_stateless;
            this.dedicated_vm_for_vds = dedicated_vm_for_vds;
            this.fail_back = fail_back;
            this.default_boot_sequence = default_boot_sequence;
            this.vm_type = vm_type;
            this.hypervisor_type = hypervisor_type;
            this.operation_mode = operation_mode;
        }
        

        [DataMember]
        public global::System.String description
        {
            get
            {
                return this.descriptionField;
            }
            set
            {
                this.descriptionField = value;
            }
        }

        /// <summary>
        /// Stores the value before calling OnPropertyChanged with the property name, so the field
        /// already holds the new value when that call runs. There is no equality check, so
        /// assigning the same value still calls it; the other notifying setters follow the same
        /// pattern.
        /// </summary>
        [DataMember]
        public global::System.Int32 mem_size_mb
        {
            get
            {
                return this.mem_size_mbField;
            }
            set
            {
                this.mem_size_mbField = value;
                OnPropertyChanged(new PropertyChangedEventArgs("mem_size_mb"));
            }
        }

        [DataMember]
        public global::System.Int32 vds_group_id
        {
            get
            {
                return this.vds_group_idField;
            }
            set
            {
                this.vds_group_idField = value;
                OnPropertyChanged(new PropertyChangedEventArgs("vds_group_id"));
            }
        }

        /// <summary>
        /// Silent setter, like vmt_guid and creation_date: changing the id calls no
        /// OnPropertyChanged.
        /// </summary>
        [DataMember]
        public global::System.Guid vm_guid
        {
            get
            {
                return this.vm_guidField;
            }
            set
            {
                this.vm_guidField = value;
            }
        }

        [DataMember]
        public global::System.String vm_name
        {
            get
            {
                return this.vm_nameField;
            }
            set
            {
                this.vm_nameField = value;
                OnPropertyChanged(new PropertyChangedEventArgs("vm_name"));
            }
        }

        [DataMember]
        public global::System.Guid vmt_guid
        {
            get
            {
                return this.vmt_guidField;
            }
            set
            {
                this.vmt_guidField = value;
            }
        }

        [DataMember]
        public global::System.String domain
        {
            get
            {
                return this.domainField;
            }
            set
            {
                this.domainField = value;
                OnPropertyChanged(new PropertyChangedEventArgs("domain"));
            }
        }

        [DataMember]
        public global::System.DateTime creation_date
        {
            get
            {
                return this.creation_dateField;
            }
            set
            {
                this.creation_dateField = value;
            }
        }

        [DataMember]
        public global::System.Int32 num_of_monitors
        {
            get
            {
                return this.num_of_monitorsField;
            }
            set
            {
                this.num_of_monitorsField = value;
                OnPropertyChanged(new PropertyChangedEventArgs("num_of_monitors"));
            }
        }

        [DataMember]
        public global::System.Boolean is_initialized
        {
            get
            {
                return this.is_initializedField;
            }
            set
            {
                this.is_initializedField = value;
                OnPropertyChanged(new PropertyChangedEventArgs("is_initialized"));
            }
        }

        [DataMember]
        public global::System.Boolean is_auto_suspend
        {
            get
            {
                return this.is_auto_suspendField;
            }
            set
            {
                this.is_auto_suspendField = value;
                OnPropertyChanged(new PropertyChangedEventArgs("is_auto_suspend"));
            }
        }

        /// <summary>
        /// Worked out on each read as cpu_per_socket × num_of_sockets; for example, 2 sockets with
        /// 4 CPUs each give 8. It has no setter and no DataMember, so it is never stored or
        /// serialized. The setters of both factors are silent, so no OnPropertyChanged call
        /// accompanies a change in this value.
        /// </summary>
        public global::System.Int32 num_of_cpus
        {
            get
            {
                return this.cpu_per_socket * this.num_of_sockets;
            }           
        }

        [DataMember]
        public global::System.Int32 num_of_sockets
        {
            get
            {
                return this.num_of_socketsField;
            }
            set
            {
                this.num_of_socketsField = value;
            }
        }

        [DataMember]
        public global::System.Int32 cpu_per_socket
        {
            get
            {
                return this.cpu_per_socketField;
            }
            set
            {
                this.cpu_per_socketField = value;
            }
        }

        [DataMember]
        public UsbPolicy usb_policy
        {
            get
            {
                return this.usb_policyField;
            }
            set
            {
                this.usb_policyField = value;
                OnPropertyChanged(new PropertyChangedEventArgs("usb_policy"));
            }
        }

        [DataMember]
        public global::System.String time_zone
        {
            get
            {
                return this.time_zoneField;
            }
            set
            {
                this.time_zoneField = value;
                OnPropertyChanged(new PropertyChangedEventArgs("time_zone"));
            }
        }

        [DataMember]
        public global::System.Boolean auto_startup
        {
            get
            {
                return this.auto_startupField;
            }
            set
            {
                this.auto_startupField = value;
                OnPropertyChanged(new PropertyChangedEventArgs("auto_startup"));
            }
        }

        [DataMember]
        public global::System.Boolean is_stateless
        {
            get
            {
                return this.is_statelessField;
            }
            set
            {
                this.is_statelessField = value;
                OnPropertyChanged(new PropertyChangedEventArgs("is_stateless"));
            }
        }

        [DataMember]
        public global::System.Nullable<int> dedicated_vm_for_vds
        {
            get
            {
                return this.dedicated_vm_for_vdsField;
            }
            set
            {
                this.dedicated_vm_for_vdsField = value;
                OnPropertyChanged(new PropertyChangedEventArgs("dedicated_vm_for_vds"));
            }
        }

        /// <summary>
        /// Silent setter. The value starts at 0 in the parameterless and full constructors and is
        /// copied in the copy constructor.
        /// </summary>
        [DataMember]
        public global::System.Int32 nice_level
        {
            get
            {
                return this.nice_levelField;
            }
            set
            {
                this.nice_levelField = value;
            }
        }

        /// <summary>
        /// The property has no DataMember while its field does. Its OnPropertyChanged call
        /// therefore runs only for assignments made in code, not when deserialization writes the
        /// field.
        /// </summary>
        public global::System.Boolean fail_back
        {
            get
            {
                return this.fail_backField;
            }
            set
            {
                this.fail_backField = value;
                OnPropertyChanged(new PropertyChangedEventArgs("fail_back"));
            }
        }

        /// <summary>
        /// This setter and those of the settings below it up to origin are silent and are
        /// serialized through their DataMember fields.
        /// </summary>
        public BootSequence default_boot_sequence
        {
            get
            {
                return this.default_boot_sequenceField;
            }
            set
            {
                this.default_boot_sequenceField = value;
            }
        }

        public VmType vm_type
        {
            get
            {
                return this.vm_typeField;
            }
            set
            {
                this.vm_typeField = value;
            }
        }

        public HypervisorType hypervisor_type
        {
            get
            {
                return this.hypervisor_typeField;
            }
            set
            {
                this.hypervisor_typeField = value;
            }
        }

        public OperationMode operation_mode
        {
            get
            {
                return this.operation_modeField;
            }
            set
            {
                this.operation_modeField = value;
            }
        }

        public DisplayType default_display_type
        {
            get
            {
                return this.default_display_typeField;
            }
            set
            {
                this.default_display_typeField = value;
            }
        }

        public global::System.Int32 priority
        {
            get
            {
                return this.priorityField;
            }
            set
            {
                this.priorityField = value;
            }
        }

        public global::System.String iso_path
        {
            get
            {
                return this.iso_pathField;
            }
            set
            {
                this.iso_pathField = value;
            }
        }

        public OriginType origin
        {
            get
            {
                return this.originField;
            }
            set
            {
                this.originField = value;
            }
        }

        /// <summary>
        /// Copies each setting from vmStatic one at a time, so vmStatic must not be null. Some
        /// values go straight into fields. Others go through setters: domain, num_of_monitors,
        /// is_initialized, is_auto_suspend, auto_startup, usb_policy, time_zone, is_stateless,
        /// fail_back and dedicated_vm_for_vds each call OnPropertyChanged during the copy.
        /// nDiskSize is not copied and stays 0, and os is the only VmBase member read here.
        /// </summary>
        public VmStatic(VmStatic vmStatic)
        {
            nice_levelField = vmStatic.nice_level;
            vm_nameField = vmStatic.vm_name;
            descriptionField = vmStatic.description;
            mem_size_mbField = vmStatic.mem_size_mb;
            os = vmStatic.os;
            vds_group_idField = vmStatic.vds_group_id;
            vm_guidField = vmStatic.vm_guid;
            creation_date = vmStatic.creation_date;
            domain = vmStatic.domain;
            vmt_guidField = vmStatic.vmt_guid;
            num_of_sockets = vmStatic.num_of_sockets;
            cpu_per_socket = vmStatic.cpu_per_socket;
            num_of_monitors = vmStatic.num_of_monitors;
            is_initialized = vmStatic.is_initialized;
            is_auto_suspend = vmStatic.is_auto_suspend;
            auto_startup = vmStatic.auto_startup;
            usb_policy = vmStatic.usb_policy;
            time_zone = vmStatic.time_zone;
            is_stateless = vmStatic.is_stateless;
            fail_back = vmStatic.fail_back;
            default_boot_sequence = vmStatic.default_boot_sequence;
            vm_type = vmStatic.vm_type;
            hypervisor_type = vmStatic.hypervisor_type;
            operation_mode = vmStatic.operation_mode;
            default_display_type = vmStatic.default_display_type;
            dedicated_vm_for_vds = vmStatic.dedicated_vm_for_vds;
            iso_path = vmStatic.iso_path;
            origin = vmStatic.origin;
            priority = vmStatic.priority;
        }

        /// <summary>
        /// Each set calls OnPropertyChanged. No constructor assigns it, so it starts at 0 until a
        /// caller or deserialization sets it.
        /// </summary>
        [DataMember]
        public global::System.Int32 nDiskSize
        {
            get { return m_nDiskSize; }
            set
            {
                m_nDiskSize = value;
                OnPropertyChanged(new PropertyChangedEventArgs("nDiskSize"));
            }
        }

        /// <summary>
        /// Mirrors is_initialized inverted, so an instance from the parameterless constructor
        /// reports true. It is worked out on read and has no DataMember, so it changes only when
        /// is_initialized does.
        /// </summary>
        public global::System.Boolean IsFirstRun
        {
            get { return !is_initialized; }
        }


        #region ICloneable Members

        /// <summary>
        /// MemberwiseClone makes a shallow copy. Value fields are duplicated, reference fields such
        /// as the strings are shared, and no constructor or OnPropertyChanged call runs. Unlike the
        /// copy constructor, it also copies nDiskSize and every VmBase field.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        #endregion
    }
    #endregion

    /// <summary>
    /// A plain record linking a subscriber Guid to an event name and a method-type string. Values
    /// are stored as given, and all three are serialized through DataMember properties.
    /// </summary>
    [DataContract]
    public class event_subscriber_notification_methods
    {

        private global::System.Guid subscriber_idField;

        private global::System.String event_up_nameField;

        private global::System.String method_typeField;

        public event_subscriber_notification_methods()
        {
        }

        public event_subscriber_notification_methods(global::System.Guid subscriber_id, global::System.String event_up_name, global::System.String method_type)
        {
            this.subscriber_idField = subscriber_id;
            this.event_up_nameField = event_up_name;
            this.method_typeField = method_type;
        }

        [DataMember]
        public global::System.Guid subscriber_id
        {
            get
            {
                return this.subscriber_idField;
            }
            set
            {
                this.subscriber_idField = value;
            }
        }

        [DataMember]
        public global::System.String event_up_name
        {
            get
            {
                return this.event_up_nameField;
            }
            set
            {
                this.event_up_nameField = value;
            }
        }

        [DataMember]
        public global::System.String method_type
        {
            get
            {
                return this.method_typeField;
            }
            set
            {
                this.method_typeField = value;
            }
        }
    }
}
