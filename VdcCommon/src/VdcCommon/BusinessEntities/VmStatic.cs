namespace VdcCommon.BusinessEntities
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.ServiceModel;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    [GeneratedCodeAttribute("svcutil", "3.0.4506.648"), DesignerCategoryAttribute("code"), XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    [Serializable]
    public class VmStatic : VmBase
    {
        private guid idField;
        private bool fail_backField;
        private VmType vm_typeField;
        private bool vm_typeFieldSpecified;
        private BootSequence default_boot_sequenceField;
        private bool default_boot_sequenceFieldSpecified;
        private DisplayType default_display_typeField;
        private bool default_display_typeFieldSpecified;
        private int priorityField;
        private string iso_pathField;
        private OriginType originField;
        private bool originFieldSpecified;
        private string initrd_urlField;
        private string kernel_urlField;
        private string kernel_paramsField;
        private int minAllocatedMemField;
        private string customPropertiesField;
        private int diskSizeField;
        private MigrationSupport migrationSupportField;
        private bool migrationSupportFieldSpecified;
        private bool auto_startupField;
        private int cpu_per_socketField;
        private System.DateTime creation_dateField;
        private bool creation_dateFieldSpecified;
        private nguid dedicated_vm_for_vdsField;
        private string descriptionField;
        private string domainField;
        private bool is_auto_suspendField;
        private bool is_initializedField;
        private bool is_statelessField;
        private int mem_size_mbField;
        private int nice_levelField;
        private int num_of_cpusField;
        private int num_of_monitorsField;
        private int num_of_socketsField;
        private string time_zoneField;
        private UsbPolicy usb_policyField;
        private bool usb_policyFieldSpecified;
        private guid vds_group_idField;
        private string vm_nameField;
        private guid vmt_guidField;

        public VmStatic() {
            this.num_of_monitors = 1;
            this.num_of_sockets = 1;
            this.cpu_per_socket = 1;
            this.is_initialized = false;
            this.is_auto_suspend = false;
            this.nice_level = 0;
            this.default_boot_sequence = BootSequence.C;
            this.vm_type = VmType.Desktop;
            this.default_display_type = DisplayType.qxl;
        }

        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=0)]
        public guid Id {
            get {
                return this.idField;
            }
            set {
                if ((((nguid) (this.idField)) != ((nguid) (value)))) {
                    this.idField = value;
                    this.RaisePropertyChanged("Id");
                }
            }
        }

        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=1)]
        public bool fail_back {
            get {
                return this.fail_backField;
            }
            set {
                if ((this.fail_backField != value)) {
                    this.fail_backField = value;
                    this.RaisePropertyChanged("fail_back");
                }
            }
        }

        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=2)]
        public VmType vm_type {
            get {
                return this.vm_typeField;
            }
            set {
                if ((this.vm_typeField != value)) {
                    this.vm_typeField = value;
                    this.RaisePropertyChanged("vm_type");
                }
                this.vm_typeFieldSpecified = true;
            }
        }

        [XmlIgnoreAttribute()]
        public bool vm_typeSpecified {
            get {
                return this.vm_typeFieldSpecified;
            }
            set {
                if ((this.vm_typeFieldSpecified != value)) {
                    this.vm_typeFieldSpecified = value;
                    this.RaisePropertyChanged("vm_typeSpecified");
                }
            }
        }

        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=3)]
        public BootSequence default_boot_sequence {
            get {
                return this.default_boot_sequenceField;
            }
            set {
                if ((this.default_boot_sequenceField != value)) {
                    this.default_boot_sequenceField = value;
                    this.RaisePropertyChanged("default_boot_sequence");
                }
                this.default_boot_sequenceFieldSpecified = true;
            }
        }

        [XmlIgnoreAttribute()]
        public bool default_boot_sequenceSpecified {
            get {
                return this.default_boot_sequenceFieldSpecified;
            }
            set {
                if ((this.default_boot_sequenceFieldSpecified != value)) {
                    this.default_boot_sequenceFieldSpecified = value;
                    this.RaisePropertyChanged("default_boot_sequenceSpecified");
                }
            }
        }

        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=4)]
        public DisplayType default_display_type {
            get {
                return this.default_display_typeField;
            }
            set {
                if ((this.default_display_typeField != value)) {
                    this.default_display_typeField = value;
                    this.RaisePropertyChanged("default_display_type");
                }
                this.default_display_typeFieldSpecified = true;
            }
        }

        [XmlIgnoreAttribute()]
        public bool default_display_typeSpecified {
            get {
                return this.default_display_typeFieldSpecified;
            }
            set {
                if ((this.default_display_typeFieldSpecified != value)) {
                    this.default_display_typeFieldSpecified = value;
                    this.RaisePropertyChanged("default_display_typeSpecified");
                }
            }
        }

        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=5)]
        public int priority {
            get {
                return this.priorityField;
            }
            set {
                if ((this.priorityField != value)) {
                    this.priorityField = value;
                    this.RaisePropertyChanged("priority");
                }
            }
        }

        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=6)]
        public string iso_path {
            get {
                return this.iso_pathField;
            }
            set {
                if ((this.iso_pathField != value)) {
                    this.iso_pathField = value;
                    this.RaisePropertyChanged("iso_path");
                }
            }
        }

        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=7)]
        public OriginType origin {
            get {
                return this.originField;
            }
            set {
                if ((this.originField != value)) {
                    this.originField = value;
                    this.RaisePropertyChanged("origin");
                }
                this.originFieldSpecified = true;
            }
        }

        [XmlIgnoreAttribute()]
        public bool originSpecified {
            get {
                return this.originFieldSpecified;
            }
            set {
                if ((this.originFieldSpecified != value)) {
                    this.originFieldSpecified = value;
                    this.RaisePropertyChanged("originSpecified");
                }
            }
        }

        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=8)]
        public string initrd_url {
            get {
                return this.initrd_urlField;
            }
            set {
                if ((this.initrd_urlField != value)) {
                    this.initrd_urlField = value;
                    this.RaisePropertyChanged("initrd_url");
                }
            }
        }

        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=9)]
        public string kernel_url {
            get {
                return this.kernel_urlField;
            }
            set {
                if ((this.kernel_urlField != value)) {
                    this.kernel_urlField = value;
                    this.RaisePropertyChanged("kernel_url");
                }
            }
        }

        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=10)]
        public string kernel_params {
            get {
                return this.kernel_paramsField;
            }
            set {
                if ((this.kernel_paramsField != value)) {
                    this.kernel_paramsField = value;
                    this.RaisePropertyChanged("kernel_params");
                }
            }
        }

        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=11)]
        public int MinAllocatedMem {
            get {
                return this.minAllocatedMemField;
            }
            set {
                if ((this.minAllocatedMemField != value)) {
                    this.minAllocatedMemField = value;
                    this.RaisePropertyChanged("MinAllocatedMem");
                }
            }
        }

        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=12)]
        public string CustomProperties {
            get {
                return this.customPropertiesField;
            }
            set {
                if ((this.customPropertiesField != value)) {
                    this.customPropertiesField = value;
                    this.RaisePropertyChanged("CustomProperties");
                }
            }
        }

        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=13)]
        public int DiskSize {
            get {
                return this.diskSizeField;
            }
            set {
                if ((this.diskSizeField != value)) {
                    this.diskSizeField = value;
                    this.RaisePropertyChanged("DiskSize");
                }
            }
        }

        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=14)]
        public MigrationSupport MigrationSupport {
            get {
                return this.migrationSupportField;
            }
            set {
                if ((this.migrationSupportField != value)) {
                    this.migrationSupportField = value;
                    this.RaisePropertyChanged("MigrationSupport");
                }
                this.migrationSupportFieldSpecified = true;
            }
        }

        [XmlIgnoreAttribute()]
        public bool MigrationSupportSpecified {
            get {
                return this.migrationSupportFieldSpecified;
            }
            set {
                if ((this.migrationSupportFieldSpecified != value)) {
                    this.migrationSupportFieldSpecified = value;
                    this.RaisePropertyChanged("MigrationSupportSpecified");
                }
            }
        }

        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=15)]
        public bool auto_startup {
            get {
                return this.auto_startupField;
            }
            set {
                if ((this.auto_startupField != value)) {
                    this.auto_startupField = value;
                    this.RaisePropertyChanged("auto_startup");
                }
            }
        }

        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=16)]
        public int cpu_per_socket {
            get {
                return this.cpu_per_socketField;
            }
            set {
                if ((this.cpu_per_socketField != value)) {
                    this.cpu_per_socketField = value;
                    this.RaisePropertyChanged("cpu_per_socket");
                }
            }
        }

        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=17)]
        public System.DateTime creation_date {
            get {
                return this.creation_dateField;
            }
            set {
                if ((this.creation_dateField != value)) {
                    this.creation_dateField = value;
                    this.RaisePropertyChanged("creation_date");
                }
                this.creation_dateFieldSpecified = true;
            }
        }

        [XmlIgnoreAttribute()]
        public bool creation_dateSpecified {
            get {
                return this.creation_dateFieldSpecified;
            }
            set {
                if ((this.creation_dateFieldSpecified != value)) {
                    this.creation_dateFieldSpecified = value;
                    this.RaisePropertyChanged("creation_dateSpecified");
                }
            }
        }

        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, IsNullable=true, Order=18)]
        public nguid dedicated_vm_for_vds {
            get {
                return this.dedicated_vm_for_vdsField;
            }
            set {
                if ((this.dedicated_vm_for_vdsField != value)) {
                    this.dedicated_vm_for_vdsField = value;
                    this.RaisePropertyChanged("dedicated_vm_for_vds");
                }
            }
        }

        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=19)]
        public string description {
            get {
                return this.descriptionField;
            }
            set {
                if ((this.descriptionField != value)) {
                    this.descriptionField = value;
                    this.RaisePropertyChanged("description");
                }
            }
        }

        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=20)]
        public string domain {
            get {
                return this.domainField;
            }
            set {
                if ((this.domainField != value)) {
                    this.domainField = value;
                    this.RaisePropertyChanged("domain");
                }
            }
        }

        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=21)]
        public bool is_auto_suspend {
            get {
                return this.is_auto_suspendField;
            }
            set {
                if ((this.is_auto_suspendField != value)) {
                    this.is_auto_suspendField = value;
                    this.RaisePropertyChanged("is_auto_suspend");
                }
            }
        }

        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=22)]
        public bool is_initialized {
            get {
                return this.is_initializedField;
            }
            set {
                if ((this.is_initializedField != value)) {
                    this.is_initializedField = value;
                    this.RaisePropertyChanged("is_initialized");
                }
            }
        }

        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=23)]
        public bool is_stateless {
            get {
                return this.is_statelessField;
            }
            set {
                if ((this.is_statelessField != value)) {
                    this.is_statelessField = value;
                    this.RaisePropertyChanged("is_stateless");
                }
            }
        }

        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=24)]
        public int mem_size_mb {
            get {
                return this.mem_size_mbField;
            }
            set {
                if ((this.mem_size_mbField != value)) {
                    this.mem_size_mbField = value;
                    this.RaisePropertyChanged("mem_size_mb");
                }
            }
        }

        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=25)]
        public int nice_level {
            get {
                return this.nice_levelField;
            }
            set {
                if ((this.nice_levelField != value)) {
                    this.nice_levelField = value;
                    this.RaisePropertyChanged("nice_level");
                }
            }
        }

        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=26)]
        public int num_of_cpus {
            get {
                return this.num_of_cpusField;
            }
            set {
                if ((this.num_of_cpusField != value)) {
                    this.num_of_cpusField = value;
                    this.RaisePropertyChanged("num_of_cpus");
                }
            }
        }

        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=27)]
        public int num_of_monitors {
            get {
                return this.num_of_monitorsField;
            }
            set {
                if ((this.num_of_monitorsField != value)) {
                    this.num_of_monitorsField = value;
                    this.RaisePropertyChanged("num_of_monitors");
                }
            }
        }

        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=28)]
        public int num_of_sockets {
            get {
                return this.num_of_socketsField;
            }
            set {
                if ((this.num_of_socketsField != value)) {
                    this.num_of_socketsField = value;
                    this.RaisePropertyChanged("num_of_sockets");
                }
            }
        }

        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=29)]
        public string time_zone {
            get {
                return this.time_zoneField;
            }
            set {
                if ((this.time_zoneField != value)) {
                    this.time_zoneField = value;
                    this.RaisePropertyChanged("time_zone");
                }
            }
        }

        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=30)]
        public UsbPolicy usb_policy {
            get {
                return this.usb_policyField;
            }
            set {
                if ((this.usb_policyField != value)) {
                    this.usb_policyField = value;
                    this.RaisePropertyChanged("usb_policy");
                }
                this.usb_policyFieldSpecified = true;
            }
        }

        [XmlIgnoreAttribute()]
        public bool usb_policySpecified {
            get {
                return this.usb_policyFieldSpecified;
            }
            set {
                if ((this.usb_policyFieldSpecified != value)) {
                    this.usb_policyFieldSpecified = value;
                    this.RaisePropertyChanged("usb_policySpecified");
                }
            }
        }

        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=31)]
        public guid vds_group_id {
            get {
                return this.vds_group_idField;
            }
            set {
                if ((((nguid) (this.vds_group_idField)) != ((nguid) (value)))) {
                    this.vds_group_idField = value;
                    this.RaisePropertyChanged("vds_group_id");
                }
            }
        }

        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=32)]
        public string vm_name {
            get {
                return this.vm_nameField;
            }
            set {
                if ((this.vm_nameField != value)) {
                    this.vm_nameField = value;
                    this.RaisePropertyChanged("vm_name");
                }
            }
        }

        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=33)]
        public guid vmt_guid {
            get {
                return this.vmt_guidField;
            }
            set {
                if ((((nguid) (this.vmt_guidField)) != ((nguid) (value)))) {
                    this.vmt_guidField = value;
                    this.RaisePropertyChanged("vmt_guid");
                }
            }
        }
    }
}
