namespace VdcCommon.BusinessEntities {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.ovirt.org")]
    public partial class VmDynamic : object, System.ComponentModel.INotifyPropertyChanged {
        
        private DiskImageDynamic[] disksField;
        
        private string exitMessageField;
        
        private VmExitStatus exitStatusField;
        
        private bool exitStatusFieldSpecified;
        
        private guid idField;
        
        private VmPauseStatus pauseStatusField;
        
        private bool pauseStatusFieldSpecified;
        
        private bool win2kHackEnableField;
        
        private System.Nullable<bool> acpi_enableField;
        
        private bool acpi_enableFieldSpecified;
        
        private string app_listField;
        
        private BootSequence boot_sequenceField;
        
        private bool boot_sequenceFieldSpecified;
        
        private string client_ipField;
        
        private System.Nullable<int> displayField;
        
        private bool displayFieldSpecified;
        
        private string display_ipField;
        
        private System.Nullable<int> display_secure_portField;
        
        private bool display_secure_portFieldSpecified;
        
        private DisplayType display_typeField;
        
        private bool display_typeFieldSpecified;
        
        private nguid guest_cur_user_idField;
        
        private string guest_cur_user_nameField;
        
        private System.Nullable<System.DateTime> guest_last_login_timeField;
        
        private bool guest_last_login_timeFieldSpecified;
        
        private System.Nullable<System.DateTime> guest_last_logout_timeField;
        
        private bool guest_last_logout_timeFieldSpecified;
        
        private string guest_osField;
        
        private System.Nullable<int> guest_requested_memoryField;
        
        private bool guest_requested_memoryFieldSpecified;
        
        private string hibernation_vol_handleField;
        
        private System.Nullable<bool> kvm_enableField;
        
        private bool kvm_enableFieldSpecified;
        
        private nguid last_vds_run_onField;
        
        private nguid migrating_to_vdsField;
        
        private nguid run_on_vdsField;
        
        private SessionState sessionField;
        
        private bool sessionFieldSpecified;
        
        private VMStatus statusField;
        
        private bool statusFieldSpecified;
        
        private System.Nullable<int> utc_diffField;
        
        private bool utc_diffFieldSpecified;
        
        private string vm_hostField;
        
        private string vm_ipField;
        
        private System.Nullable<System.DateTime> vm_last_boot_timeField;
        
        private bool vm_last_boot_timeFieldSpecified;
        
        private System.Nullable<System.DateTime> vm_last_up_timeField;
        
        private bool vm_last_up_timeFieldSpecified;
        
        private System.Nullable<int> vm_pidField;
        
        private bool vm_pidFieldSpecified;
        
        public VmDynamic() {
            this.ExitStatus = VmExitStatus.Normal;
            this.Win2kHackEnable = false;
            this.acpi_enable = true;
            this.kvm_enable = true;
            this.session = SessionState.Unknown;
            this.boot_sequence = BootSequence.C;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("disks", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=0)]
        public DiskImageDynamic[] disks {
            get {
                if ((this.disksField == null)) {
                    return new DiskImageDynamic[0];
                }
                else {
                    return this.disksField;
                }
            }
            set {
                if ((this.disksField != value)) {
                    this.disksField = value;
                    this.RaisePropertyChanged("disks");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public string ExitMessage {
            get {
                return this.exitMessageField;
            }
            set {
                if ((this.exitMessageField != value)) {
                    this.exitMessageField = value;
                    this.RaisePropertyChanged("ExitMessage");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public VmExitStatus ExitStatus {
            get {
                return this.exitStatusField;
            }
            set {
                if ((this.exitStatusField != value)) {
                    this.exitStatusField = value;
                    this.RaisePropertyChanged("ExitStatus");
                }
                this.exitStatusFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ExitStatusSpecified {
            get {
                return this.exitStatusFieldSpecified;
            }
            set {
                if ((this.exitStatusFieldSpecified != value)) {
                    this.exitStatusFieldSpecified = value;
                    this.RaisePropertyChanged("ExitStatusSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
        public guid id {
            get {
                return this.idField;
            }
            set {
                if ((((nguid)(this.idField)) != ((nguid)value))) {
                    this.idField = value;
                    this.RaisePropertyChanged("id");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=4)]
        public VmPauseStatus PauseStatus {
            get {
                return this.pauseStatusField;
            }
            set {
                if ((this.pauseStatusField != value)) {
                    this.pauseStatusField = value;
                    this.RaisePropertyChanged("PauseStatus");
                }
                this.pauseStatusFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PauseStatusSpecified {
            get {
                return this.pauseStatusFieldSpecified;
            }
            set {
                if ((this.pauseStatusFieldSpecified != value)) {
                    this.pauseStatusFieldSpecified = value;
                    this.RaisePropertyChanged("PauseStatusSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=5)]
        public bool Win2kHackEnable {
            get {
                return this.win2kHackEnableField;
            }
            set {
                if ((this.win2kHackEnableField != value)) {
                    this.win2kHackEnableField = value;
                    this.RaisePropertyChanged("Win2kHackEnable");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=6)]
        public System.Nullable<bool> acpi_enable {
            get {
                return this.acpi_enableField;
            }
            set {
                if ((this.acpi_enableField.Equals(value) != true)) {
                    this.acpi_enableField = value;
                    this.RaisePropertyChanged("acpi_enable");
                }
                this.acpi_enableFieldSpecified = value.HasValue;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool acpi_enableSpecified {
            get {
                return this.acpi_enableFieldSpecified;
            }
            set {
                if ((this.acpi_enableFieldSpecified != value)) {
                    this.acpi_enableFieldSpecified = value;
                    this.RaisePropertyChanged("acpi_enableSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=7)]
        public string app_list {
            get {
                return this.app_listField;
            }
            set {
                if ((this.app_listField != value)) {
                    this.app_listField = value;
                    this.RaisePropertyChanged("app_list");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=8)]
        public BootSequence boot_sequence {
            get {
                return this.boot_sequenceField;
            }
            set {
                if ((this.boot_sequenceField != value)) {
                    this.boot_sequenceField = value;
                    this.RaisePropertyChanged("boot_sequence");
                }
                this.boot_sequenceFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool boot_sequenceSpecified {
            get {
                return this.boot_sequenceFieldSpecified;
            }
            set {
                if ((this.boot_sequenceFieldSpecified != value)) {
                    this.boot_sequenceFieldSpecified = value;
                    this.RaisePropertyChanged("boot_sequenceSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=9)]
        public string client_ip {
            get {
                return this.client_ipField;
            }
            set {
                if ((this.client_ipField != value)) {
                    this.client_ipField = value;
                    this.RaisePropertyChanged("client_ip");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=10)]
        public System.Nullable<int> display {
            get {
                return this.displayField;
            }
            set {
                if ((this.displayField.Equals(value) != true)) {
                    this.displayField = value;
                    this.RaisePropertyChanged("display");
                }
                this.displayFieldSpecified = value.HasValue;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool displaySpecified {
            get {
                return this.displayFieldSpecified;
            }
            set {
                if ((this.displayFieldSpecified != value)) {
                    this.displayFieldSpecified = value;
                    this.RaisePropertyChanged("displaySpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=11)]
        public string display_ip {
            get {
                return this.display_ipField;
            }
            set {
                if ((this.display_ipField != value)) {
                    this.display_ipField = value;
                    this.RaisePropertyChanged("display_ip");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=12)]
        public System.Nullable<int> display_secure_port {
            get {
                return this.display_secure_portField;
            }
            set {
                if ((this.display_secure_portField.Equals(value) != true)) {
                    this.display_secure_portField = value;
                    this.RaisePropertyChanged("display_secure_port");
                }
                this.display_secure_portFieldSpecified = value.HasValue;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool display_secure_portSpecified {
            get {
                return this.display_secure_portFieldSpecified;
            }
            set {
                if ((this.display_secure_portFieldSpecified != value)) {
                    this.display_secure_portFieldSpecified = value;
                    this.RaisePropertyChanged("display_secure_portSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=13)]
        public DisplayType display_type {
            get {
                return this.display_typeField;
            }
            set {
                if ((this.display_typeField != value)) {
                    this.display_typeField = value;
                    this.RaisePropertyChanged("display_type");
                }
                this.display_typeFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool display_typeSpecified {
            get {
                return this.display_typeFieldSpecified;
            }
            set {
                if ((this.display_typeFieldSpecified != value)) {
                    this.display_typeFieldSpecified = value;
                    this.RaisePropertyChanged("display_typeSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=14)]
        public nguid guest_cur_user_id {
            get {
                return this.guest_cur_user_idField;
            }
            set {
                if ((this.guest_cur_user_idField != value)) {
                    this.guest_cur_user_idField = value;
                    this.RaisePropertyChanged("guest_cur_user_id");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=15)]
        public string guest_cur_user_name {
            get {
                return this.guest_cur_user_nameField;
            }
            set {
                if ((this.guest_cur_user_nameField != value)) {
                    this.guest_cur_user_nameField = value;
                    this.RaisePropertyChanged("guest_cur_user_name");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=16)]
        public System.Nullable<System.DateTime> guest_last_login_time {
            get {
                return this.guest_last_login_timeField;
            }
            set {
                if ((this.guest_last_login_timeField.HasValue != value.HasValue) || 
                        (((this.guest_last_login_timeField.HasValue == true) 
                            && (this.guest_last_login_timeField.Value.Equals(value.Value) != true)))) {
                    this.guest_last_login_timeField = value;
                    this.RaisePropertyChanged("guest_last_login_time");
                }
                this.guest_last_login_timeFieldSpecified = value.HasValue;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool guest_last_login_timeSpecified {
            get {
                return this.guest_last_login_timeFieldSpecified;
            }
            set {
                if ((this.guest_last_login_timeFieldSpecified != value)) {
                    this.guest_last_login_timeFieldSpecified = value;
                    this.RaisePropertyChanged("guest_last_login_timeSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=17)]
        public System.Nullable<System.DateTime> guest_last_logout_time {
            get {
                return this.guest_last_logout_timeField;
            }
            set {
                if ((this.guest_last_logout_timeField.HasValue != value.HasValue) || 
                        (((this.guest_last_logout_timeField.HasValue == true) 
                            && (this.guest_last_logout_timeField.Value.Equals(value.Value) != true)))) {
                    this.guest_last_logout_timeField = value;
                    this.RaisePropertyChanged("guest_last_logout_time");
                }
                this.guest_last_logout_timeFieldSpecified = value.HasValue;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool guest_last_logout_timeSpecified {
            get {
                return this.guest_last_logout_timeFieldSpecified;
            }
            set {
                if ((this.guest_last_logout_timeFieldSpecified != value)) {
                    this.guest_last_logout_timeFieldSpecified = value;
                    this.RaisePropertyChanged("guest_last_logout_timeSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=18)]
        public string guest_os {
            get {
                return this.guest_osField;
            }
            set {
                if ((this.guest_osField != value)) {
                    this.guest_osField = value;
                    this.RaisePropertyChanged("guest_os");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=19)]
        public System.Nullable<int> guest_requested_memory {
            get {
                return this.guest_requested_memoryField;
            }
            set {
                if ((this.guest_requested_memoryField.Equals(value) != true)) {
                    this.guest_requested_memoryField = value;
                    this.RaisePropertyChanged("guest_requested_memory");
                }
                this.guest_requested_memoryFieldSpecified = value.HasValue;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool guest_requested_memorySpecified {
            get {
                return this.guest_requested_memoryFieldSpecified;
            }
            set {
                if ((this.guest_requested_memoryFieldSpecified != value)) {
                    this.guest_requested_memoryFieldSpecified = value;
                    this.RaisePropertyChanged("guest_requested_memorySpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=20)]
        public string hibernation_vol_handle {
            get {
                return this.hibernation_vol_handleField;
            }
            set {
                if ((this.hibernation_vol_handleField != value)) {
                    this.hibernation_vol_handleField = value;
                    this.RaisePropertyChanged("hibernation_vol_handle");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=21)]
        public System.Nullable<bool> kvm_enable {
            get {
                return this.kvm_enableField;
            }
            set {
                if ((this.kvm_enableField.Equals(value) != true)) {
                    this.kvm_enableField = value;
                    this.RaisePropertyChanged("kvm_enable");
                }
                this.kvm_enableFieldSpecified = value.HasValue;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool kvm_enableSpecified {
            get {
                return this.kvm_enableFieldSpecified;
            }
            set {
                if ((this.kvm_enableFieldSpecified != value)) {
                    this.kvm_enableFieldSpecified = value;
                    this.RaisePropertyChanged("kvm_enableSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=22)]
        public nguid last_vds_run_on {
            get {
                return this.last_vds_run_onField;
            }
            set {
                if ((this.last_vds_run_onField != value)) {
                    this.last_vds_run_onField = value;
                    this.RaisePropertyChanged("last_vds_run_on");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=23)]
        public nguid migrating_to_vds {
            get {
                return this.migrating_to_vdsField;
            }
            set {
                if ((this.migrating_to_vdsField != value)) {
                    this.migrating_to_vdsField = value;
                    this.RaisePropertyChanged("migrating_to_vds");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=24)]
        public nguid run_on_vds {
            get {
                return this.run_on_vdsField;
            }
            set {
                if ((this.run_on_vdsField != value)) {
                    this.run_on_vdsField = value;
                    this.RaisePropertyChanged("run_on_vds");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=25)]
        public SessionState session {
            get {
                return this.sessionField;
            }
            set {
                if ((this.sessionField != value)) {
                    this.sessionField = value;
                    this.RaisePropertyChanged("session");
                }
                this.sessionFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool sessionSpecified {
            get {
                return this.sessionFieldSpecified;
            }
            set {
                if ((this.sessionFieldSpecified != value)) {
                    this.sessionFieldSpecified = value;
                    this.RaisePropertyChanged("sessionSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=26)]
        public VMStatus status {
            get {
                return this.statusField;
            }
            set {
                if ((this.statusField != value)) {
                    this.statusField = value;
                    this.RaisePropertyChanged("status");
                }
                this.statusFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool statusSpecified {
            get {
                return this.statusFieldSpecified;
            }
            set {
                if ((this.statusFieldSpecified != value)) {
                    this.statusFieldSpecified = value;
                    this.RaisePropertyChanged("statusSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=27)]
        public System.Nullable<int> utc_diff {
            get {
                return this.utc_diffField;
            }
            set {
                if ((this.utc_diffField.Equals(value) != true)) {
                    this.utc_diffField = value;
                    this.RaisePropertyChanged("utc_diff");
                }
                this.utc_diffFieldSpecified = value.HasValue;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool utc_diffSpecified {
            get {
                return this.utc_diffFieldSpecified;
            }
            set {
                if ((this.utc_diffFieldSpecified != value)) {
                    this.utc_diffFieldSpecified = value;
                    this.RaisePropertyChanged("utc_diffSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=28)]
        public string vm_host {
            get {
                return this.vm_hostField;
            }
            set {
                if ((this.vm_hostField != value)) {
                    this.vm_hostField = value;
                    this.RaisePropertyChanged("vm_host");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=29)]
        public string vm_ip {
            get {
                return this.vm_ipField;
            }
            set {
                if ((this.vm_ipField != value)) {
                    this.vm_ipField = value;
                    this.RaisePropertyChanged("vm_ip");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=30)]
        public System.Nullable<System.DateTime> vm_last_boot_time {
            get {
                return this.vm_last_boot_timeField;
            }
            set {
                if ((this.vm_last_boot_timeField.HasValue != value.HasValue) || 
                        (((this.vm_last_boot_timeField.HasValue == true) 
                            && (this.vm_last_boot_timeField.Value.Equals(value.Value) != true)))) {
                    this.vm_last_boot_timeField = value;
                    this.RaisePropertyChanged("vm_last_boot_time");
                }
                this.vm_last_boot_timeFieldSpecified = value.HasValue;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool vm_last_boot_timeSpecified {
            get {
                return this.vm_last_boot_timeFieldSpecified;
            }
            set {
                if ((this.vm_last_boot_timeFieldSpecified != value)) {
                    this.vm_last_boot_timeFieldSpecified = value;
                    this.RaisePropertyChanged("vm_last_boot_timeSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=31)]
        public System.Nullable<System.DateTime> vm_last_up_time {
            get {
                return this.vm_last_up_timeField;
            }
            set {
                if ((this.vm_last_up_timeField.HasValue != value.HasValue) || 
                        (((this.vm_last_up_timeField.HasValue == true) 
                            && (this.vm_last_up_timeField.Value.Equals(value.Value) != true)))) {
                    this.vm_last_up_timeField = value;
                    this.RaisePropertyChanged("vm_last_up_time");
                }
                this.vm_last_up_timeFieldSpecified = value.HasValue;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool vm_last_up_timeSpecified {
            get {
                return this.vm_last_up_timeFieldSpecified;
            }
            set {
                if ((this.vm_last_up_timeFieldSpecified != value)) {
                    this.vm_last_up_timeFieldSpecified = value;
                    this.RaisePropertyChanged("vm_last_up_timeSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=32)]
        public System.Nullable<int> vm_pid {
            get {
                return this.vm_pidField;
            }
            set {
                if ((this.vm_pidField.Equals(value) != true)) {
                    this.vm_pidField = value;
                    this.RaisePropertyChanged("vm_pid");
                }
                this.vm_pidFieldSpecified = value.HasValue;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool vm_pidSpecified {
            get {
                return this.vm_pidFieldSpecified;
            }
            set {
                if ((this.vm_pidFieldSpecified != value)) {
                    this.vm_pidFieldSpecified = value;
                    this.RaisePropertyChanged("vm_pidSpecified");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
