namespace VdcCommon.BusinessEntities {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    public class VDS : IVdcQueryable {
        
        private VdsNetworkInterface[] interfaceListField;
        
        private network[] networkListField;
        
        private int max_vds_memory_over_commitField;
        
        private int vds_spm_idField;
        
        private bool vds_spm_idFieldSpecified;
        
        private bool containingHooksField;
        
        private ServerCpu cpuNameField;
        
        private string iScsiInitiatorNameField;
        
        private double imagesLastDelayField;
        
        private bool imagesLastDelayFieldSpecified;
        
        private string managmentIpField;
        
        private NonOperationalReason nonOperationalReasonField;
        
        private bool nonOperationalReasonFieldSpecified;
        
        private valueObjectMap pmOptionsMapField;
        
        private VdsTransparentHugePages transparentHugePagesStateField;
        
        private bool transparentHugePagesStateFieldSpecified;
        
        private string uniqueIdField;
        
        private VdsVersion versionField;
        
        private string build_nameField;
        
        private int cpu_coresField;
        
        private bool cpu_coresFieldSpecified;
        
        private string cpu_flagsField;
        
        private double cpu_idleField;
        
        private bool cpu_idleFieldSpecified;
        
        private double cpu_loadField;
        
        private bool cpu_loadFieldSpecified;
        
        private string cpu_modelField;
        
        private int cpu_over_commit_duration_minutesField;

        private System.DateTime cpu_over_commit_time_stampField;

        private bool cpu_over_commit_time_stampFieldSpecified;

        private int cpu_socketsField;

        private bool cpu_socketsFieldSpecified;

        private double cpu_speed_mhField;

        private bool cpu_speed_mhFieldSpecified;

        private double cpu_sysField;

        private bool cpu_sysFieldSpecified;

        private double cpu_userField;

        private bool cpu_userFieldSpecified;

        private System.Nullable<int> guest_overheadField;

        private bool guest_overheadFieldSpecified;

        private int high_utilizationField;

        private string host_nameField;

        private string host_osField;

        private string if_total_speedField;

        private string kernel_versionField;

        private System.Nullable<int> ksm_cpu_percentField;

        private bool ksm_cpu_percentFieldSpecified;

        private System.Nullable<long> ksm_pagesField;

        private bool ksm_pagesFieldSpecified;

        private bool ksm_stateField;

        private bool ksm_stateFieldSpecified;

        private bool kvm_enabledField;

        private bool kvm_enabledFieldSpecified;

        private string kvm_versionField;

        private int low_utilizationField;

        private System.Nullable<long> mem_availableField;

        private bool mem_availableFieldSpecified;

        private int mem_commitedField;

        private bool mem_commitedFieldSpecified;

        private System.Nullable<int> mem_commited_percentField;

        private bool mem_commited_percentFieldSpecified;

        private System.Nullable<long> mem_sharedField;

        private bool mem_sharedFieldSpecified;

        private System.Nullable<int> mem_shared_percentField;

        private bool mem_shared_percentFieldSpecified;

        private System.Nullable<bool> net_config_dirtyField;

        private bool net_config_dirtyFieldSpecified;

        private int pending_vcpus_countField;

        private bool pending_vcpus_countFieldSpecified;

        private int pending_vmem_sizeField;

        private System.Nullable<int> physical_mem_mbField;

        private bool physical_mem_mbFieldSpecified;

        private bool pm_enabledField;

        private string pm_passwordField;

        private System.Nullable<int> pm_portField;

        private bool pm_portFieldSpecified;

        private string pm_typeField;

        private string pm_userField;

        private int portField;

        private VDSStatus previous_statusField;

        private bool previous_statusFieldSpecified;

        private System.Nullable<int> reserved_memField;

        private bool reserved_memFieldSpecified;

        private VdsSelectionAlgorithm selection_algorithmField;

        private bool selection_algorithmFieldSpecified;

        private bool server_SSL_enabledField;

        private string software_versionField;

        private string spice_versionField;

        private VdsSpmStatus spm_statusField;

        private bool spm_statusFieldSpecified;

        private VDSStatus statusField;

        private bool statusFieldSpecified;

        private guid storage_pool_idField;

        private string storage_pool_nameField;

        private string supported_cluster_levelsField;

        private string supported_rhevmsField;

        private System.Nullable<long> swap_freeField;

        private bool swap_freeFieldSpecified;

        private System.Nullable<long> swap_totalField;

        private bool swap_totalFieldSpecified;

        private System.Nullable<int> usage_cpu_percentField;

        private bool usage_cpu_percentFieldSpecified;

        private System.Nullable<int> usage_mem_percentField;

        private bool usage_mem_percentFieldSpecified;

        private System.Nullable<int> usage_network_percentField;

        private bool usage_network_percentFieldSpecified;

        private version vds_group_compatibility_versionField;

        private string vds_group_cpu_nameField;

        private string vds_group_descriptionField;

        private guid vds_group_idField;

        private string vds_group_nameField;

        private guid vds_idField;

        private string vds_nameField;

        private int vds_strengthField;

        private VDSType vds_typeField;

        private bool vds_typeFieldSpecified;

        private string version_nameField;

        private System.Nullable<int> vm_activeField;

        private bool vm_activeFieldSpecified;

        private int vm_countField;

        private int vm_migratingField;

        private bool vm_migratingFieldSpecified;

        private int vms_cores_countField;

        private bool vms_cores_countFieldSpecified;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public override object QueryableId {
            get {
                return this.vds_id;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public override System.Collections.Generic.List<string> ChangeablePropertiesList
        {
            get
            {
                return _vdsProperties;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("InterfaceList", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public VdsNetworkInterface[] InterfaceList {
            get {
                if ((this.interfaceListField == null)) {
                    return new VdsNetworkInterface[0];
                }
                else {
                    return this.interfaceListField;
                }
            }
            set {
                if ((this.interfaceListField != value)) {
                    this.interfaceListField = value;
                    this.RaisePropertyChanged("InterfaceList");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("NetworkList", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public network[] NetworkList {
            get {
                if ((networkListField == null)) {
                    return new network[0];
                }
                return this.networkListField;
            }
            set {
                if ((this.networkListField != value)) {
                    this.networkListField = value;
                    this.RaisePropertyChanged("NetworkList");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public int max_vds_memory_over_commit {
            get {
                return this.max_vds_memory_over_commitField;
            }
            set {
                if ((this.max_vds_memory_over_commitField.Equals(value) != true)) {
                    this.max_vds_memory_over_commitField = value;
                    this.RaisePropertyChanged("max_vds_memory_over_commit");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
        public int vds_spm_id {
            get {
                return this.vds_spm_idField;
            }
            set {
                if ((this.vds_spm_idField.Equals(value) != true)) {
                    this.vds_spm_idField = value;
                    this.RaisePropertyChanged("vds_spm_id");
                }
                this.vds_spm_idFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool vds_spm_idSpecified {
            get {
                return this.vds_spm_idFieldSpecified;
            }
            set {
                if ((this.vds_spm_idFieldSpecified.Equals(value) != true)) {
                    this.vds_spm_idFieldSpecified = value;
                    this.RaisePropertyChanged("vds_spm_idSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=4)]
        public bool ContainingHooks {
            get {
                return this.containingHooksField;
            }
            set {
                if ((this.containingHooksField.Equals(value) != true)) {
                    this.containingHooksField = value;
                    this.RaisePropertyChanged("ContainingHooks");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=5)]
        public ServerCpu CpuName {
            get {
                return this.cpuNameField;
            }
            set {
                if ((object.ReferenceEquals(this.cpuNameField, value) != true)) {
                    this.cpuNameField = value;
                    this.RaisePropertyChanged("CpuName");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=6)]
        public string IScsiInitiatorName {
            get {
                return this.iScsiInitiatorNameField;
            }
            set {
                if ((this.iScsiInitiatorNameField != value)) {
                    this.iScsiInitiatorNameField = value;
                    this.RaisePropertyChanged("IScsiInitiatorName");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=7)]
        public double imagesLastDelay {
            get {
                return this.imagesLastDelayField;
            }
            set {
                if ((this.imagesLastDelayField != value)) {
                    this.imagesLastDelayField = value;
                    this.RaisePropertyChanged("imagesLastDelay");
                }
                this.imagesLastDelayFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool imagesLastDelaySpecified {
            get {
                return this.imagesLastDelayFieldSpecified;
            }
            set {
                if ((this.imagesLastDelayFieldSpecified.Equals(value) != true)) {
                    this.imagesLastDelayFieldSpecified = value;
                    this.RaisePropertyChanged("imagesLastDelaySpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=8)]
        public string ManagmentIp {
            get {
                return this.managmentIpField;
            }
            set {
                if ((this.managmentIpField != value)) {
                    this.managmentIpField = value;
                    this.RaisePropertyChanged("ManagmentIp");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=9)]
        public NonOperationalReason NonOperationalReason {
            get {
                return this.nonOperationalReasonField;
            }
            set {
                if ((this.nonOperationalReasonField.Equals(value) != true)) {
                    this.nonOperationalReasonField = value;
                    this.RaisePropertyChanged("NonOperationalReason");
                }
                this.nonOperationalReasonFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NonOperationalReasonSpecified {
            get {
                return this.nonOperationalReasonFieldSpecified;
            }
            set {
                if ((this.nonOperationalReasonFieldSpecified.Equals(value) != true)) {
                    this.nonOperationalReasonFieldSpecified = value;
                    this.RaisePropertyChanged("NonOperationalReasonSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=10)]
        public valueObjectMap PmOptionsMap {
            get {
                return this.pmOptionsMapField;
            }
            set {
                if ((object.ReferenceEquals(this.pmOptionsMapField, value) != true)) {
                    this.pmOptionsMapField = value;
                    this.RaisePropertyChanged("PmOptionsMap");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=11)]
        public VdsTransparentHugePages TransparentHugePagesState {
            get {
                return this.transparentHugePagesStateField;
            }
            set {
                if ((this.transparentHugePagesStateField.Equals(value) != true)) {
                    this.transparentHugePagesStateField = value;
                    this.RaisePropertyChanged("TransparentHugePagesState");
                }
                this.transparentHugePagesStateFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TransparentHugePagesStateSpecified {
            get {
                return this.transparentHugePagesStateFieldSpecified;
            }
            set {
                if ((this.transparentHugePagesStateFieldSpecified.Equals(value) != true)) {
                    this.transparentHugePagesStateFieldSpecified = value;
                    this.RaisePropertyChanged("TransparentHugePagesStateSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=12)]
        public string UniqueId {
            get {
                return this.uniqueIdField;
            }
            set {
                if ((this.uniqueIdField != value)) {
                    this.uniqueIdField = value;
                    this.RaisePropertyChanged("UniqueId");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=13)]
        public VdsVersion Version {
            get {
                return this.versionField;
            }
            set {
                if ((object.ReferenceEquals(this.versionField, value) != true)) {
                    this.versionField = value;
                    this.RaisePropertyChanged("Version");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=14)]
        public string build_name {
            get {
                return this.build_nameField;
            }
            set {
                if ((this.build_nameField != value)) {
                    this.build_nameField = value;
                    this.RaisePropertyChanged("build_name");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=15)]
        public int cpu_cores {
            get {
                return this.cpu_coresField;
            }
            set {
                if ((this.cpu_coresField.Equals(value) != true)) {
                    this.cpu_coresField = value;
                    this.RaisePropertyChanged("cpu_cores");
                }
                this.cpu_coresFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool cpu_coresSpecified {
            get {
                return this.cpu_coresFieldSpecified;
            }
            set {
                if ((this.cpu_coresFieldSpecified.Equals(value) != true)) {
                    this.cpu_coresFieldSpecified = value;
                    this.RaisePropertyChanged("cpu_coresSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=16)]
        public string cpu_flags {
            get {
                return this.cpu_flagsField;
            }
            set {
                if ((this.cpu_flagsField != value)) {
                    this.cpu_flagsField = value;
                    this.RaisePropertyChanged("cpu_flags");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=17)]
        public double cpu_idle {
            get {
                return this.cpu_idleField;
            }
            set {
                if ((this.cpu_idleField != value)) {
                    this.cpu_idleField = value;
                    this.RaisePropertyChanged("cpu_idle");
                }
                this.cpu_idleFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool cpu_idleSpecified {
            get {
                return this.cpu_idleFieldSpecified;
            }
            set {
                if ((this.cpu_idleFieldSpecified.Equals(value) != true)) {
                    this.cpu_idleFieldSpecified = value;
                    this.RaisePropertyChanged("cpu_idleSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=18)]
        public double cpu_load {
            get {
                return this.cpu_loadField;
            }
            set {
                if ((this.cpu_loadField != value)) {
                    this.cpu_loadField = value;
                    this.RaisePropertyChanged("cpu_load");
                }
                this.cpu_loadFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool cpu_loadSpecified {
            get {
                return this.cpu_loadFieldSpecified;
            }
            set {
                if ((this.cpu_loadFieldSpecified.Equals(value) != true)) {
                    this.cpu_loadFieldSpecified = value;
                    this.RaisePropertyChanged("cpu_loadSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=19)]
        public string cpu_model {
            get {
                return this.cpu_modelField;
            }
            set {
                if ((this.cpu_modelField != value)) {
                    this.cpu_modelField = value;
                    this.RaisePropertyChanged("cpu_model");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=20)]
        public int cpu_over_commit_duration_minutes {
            get {
                return this.cpu_over_commit_duration_minutesField;
            }
            set {
                if ((this.cpu_over_commit_duration_minutesField.Equals(value) != true)) {
                    this.cpu_over_commit_duration_minutesField = value;
                    this.RaisePropertyChanged("cpu_over_commit_duration_minutes");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=21)]
        public System.DateTime cpu_over_commit_time_stamp {
            get {
                return this.cpu_over_commit_time_stampField;
            }
            set {
                if ((this.cpu_over_commit_time_stampField.Equals(value) != true)) {
                    this.cpu_over_commit_time_stampField = value;
                    this.RaisePropertyChanged("cpu_over_commit_time_stamp");
                }
                this.cpu_over_commit_time_stampFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool cpu_over_commit_time_stampSpecified {
            get {
                return this.cpu_over_commit_time_stampFieldSpecified;
            }
            set {
                if ((this.cpu_over_commit_time_stampFieldSpecified.Equals(value) != true)) {
                    this.cpu_over_commit_time_stampFieldSpecified = value;
                    this.RaisePropertyChanged("cpu_over_commit_time_stampSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=22)]
        public int cpu_sockets {
            get {
                return this.cpu_socketsField;
            }
            set {
                if ((this.cpu_socketsField.Equals(value) != true)) {
                    this.cpu_socketsField = value;
                    this.RaisePropertyChanged("cpu_sockets");
                }
                this.cpu_socketsFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool cpu_socketsSpecified {
            get {
                return this.cpu_socketsFieldSpecified;
            }
            set {
                if ((this.cpu_socketsFieldSpecified.Equals(value) != true)) {
                    this.cpu_socketsFieldSpecified = value;
                    this.RaisePropertyChanged("cpu_socketsSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=23)]
        public double cpu_speed_mh {
            get {
                return this.cpu_speed_mhField;
            }
            set {
                if ((this.cpu_speed_mhField != value)) {
                    this.cpu_speed_mhField = value;
                    this.RaisePropertyChanged("cpu_speed_mh");
                }
                this.cpu_speed_mhFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool cpu_speed_mhSpecified {
            get {
                return this.cpu_speed_mhFieldSpecified;
            }
            set {
                if ((this.cpu_speed_mhFieldSpecified.Equals(value) != true)) {
                    this.cpu_speed_mhFieldSpecified = value;
                    this.RaisePropertyChanged("cpu_speed_mhSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=24)]
        public double cpu_sys {
            get {
                return this.cpu_sysField;
            }
            set {
                if ((this.cpu_sysField != value)) {
                    this.cpu_sysField = value;
                    this.RaisePropertyChanged("cpu_sys");
                }
                this.cpu_sysFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool cpu_sysSpecified {
            get {
                return this.cpu_sysFieldSpecified;
            }
            set {
                if ((this.cpu_sysFieldSpecified.Equals(value) != true)) {
                    this.cpu_sysFieldSpecified = value;
                    this.RaisePropertyChanged("cpu_sysSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=25)]
        public double cpu_user {
            get {
                return this.cpu_userField;
            }
            set {
                if ((this.cpu_userField != value)) {
                    this.cpu_userField = value;
                    this.RaisePropertyChanged("cpu_user");
                }
                this.cpu_userFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool cpu_userSpecified {
            get {
                return this.cpu_userFieldSpecified;
            }
            set {
                if ((this.cpu_userFieldSpecified.Equals(value) != true)) {
                    this.cpu_userFieldSpecified = value;
                    this.RaisePropertyChanged("cpu_userSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=26)]
        public System.Nullable<int> guest_overhead {
            get {
                return this.guest_overheadField;
            }
            set {
                if ((this.guest_overheadField.Equals(value) != true)) {
                    this.guest_overheadField = value;
                    this.RaisePropertyChanged("guest_overhead");
                }
                this.guest_overheadFieldSpecified = value.HasValue;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool guest_overheadSpecified {
            get {
                return this.guest_overheadFieldSpecified;
            }
            set {
                if ((this.guest_overheadFieldSpecified.Equals(value) != true)) {
                    this.guest_overheadFieldSpecified = value;
                    this.RaisePropertyChanged("guest_overheadSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=27)]
        public int high_utilization {
            get {
                return this.high_utilizationField;
            }
            set {
                if ((this.high_utilizationField.Equals(value) != true)) {
                    this.high_utilizationField = value;
                    this.RaisePropertyChanged("high_utilization");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=28)]
        public string host_name {
            get {
                return this.host_nameField;
            }
            set {
                if ((this.host_nameField != value)) {
                    this.host_nameField = value;
                    this.RaisePropertyChanged("host_name");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=29)]
        public string host_os {
            get {
                return this.host_osField;
            }
            set {
                if ((this.host_osField != value)) {
                    this.host_osField = value;
                    this.RaisePropertyChanged("host_os");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=30)]
        public string if_total_speed {
            get {
                return this.if_total_speedField;
            }
            set {
                if ((this.if_total_speedField != value)) {
                    this.if_total_speedField = value;
                    this.RaisePropertyChanged("if_total_speed");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=31)]
        public string kernel_version {
            get {
                return this.kernel_versionField;
            }
            set {
                if ((this.kernel_versionField != value)) {
                    this.kernel_versionField = value;
                    this.RaisePropertyChanged("kernel_version");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=32)]
        public System.Nullable<int> ksm_cpu_percent {
            get {
                return this.ksm_cpu_percentField;
            }
            set {
                if ((this.ksm_cpu_percentField.Equals(value) != true)) {
                    this.ksm_cpu_percentField = value;
                    this.RaisePropertyChanged("ksm_cpu_percent");
                }
                this.ksm_cpu_percentFieldSpecified = value.HasValue;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ksm_cpu_percentSpecified {
            get {
                return this.ksm_cpu_percentFieldSpecified;
            }
            set {
                if ((this.ksm_cpu_percentFieldSpecified.Equals(value) != true)) {
                    this.ksm_cpu_percentFieldSpecified = value;
                    this.RaisePropertyChanged("ksm_cpu_percentSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=33)]
        public System.Nullable<long> ksm_pages {
            get {
                return this.ksm_pagesField;
            }
            set {
                if ((this.ksm_pagesField.Equals(value) != true)) {
                    this.ksm_pagesField = value;
                    this.RaisePropertyChanged("ksm_pages");
                }
                this.ksm_pagesFieldSpecified = value.HasValue;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ksm_pagesSpecified {
            get {
                return this.ksm_pagesFieldSpecified;
            }
            set {
                if ((this.ksm_pagesFieldSpecified.Equals(value) != true)) {
                    this.ksm_pagesFieldSpecified = value;
                    this.RaisePropertyChanged("ksm_pagesSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=34)]
        public bool ksm_state {
            get {
                return this.ksm_stateField;
            }
            set {
                if ((this.ksm_stateField.Equals(value) != true)) {
                    this.ksm_stateField = value;
                    this.RaisePropertyChanged("ksm_state");
                }
                this.ksm_stateFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ksm_stateSpecified {
            get {
                return this.ksm_stateFieldSpecified;
            }
            set {
                if ((this.ksm_stateFieldSpecified.Equals(value) != true)) {
                    this.ksm_stateFieldSpecified = value;
                    this.RaisePropertyChanged("ksm_stateSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=35)]
        public bool kvm_enabled {
            get {
                return this.kvm_enabledField;
            }
            set {
                if ((this.kvm_enabledField.Equals(value) != true)) {
                    this.kvm_enabledField = value;
                    this.RaisePropertyChanged("kvm_enabled");
                }
                this.kvm_enabledFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool kvm_enabledSpecified {
            get {
                return this.kvm_enabledFieldSpecified;
            }
            set {
                if ((this.kvm_enabledFieldSpecified.Equals(value) != true)) {
                    this.kvm_enabledFieldSpecified = value;
                    this.RaisePropertyChanged("kvm_enabledSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=36)]
        public string kvm_version {
            get {
                return this.kvm_versionField;
            }
            set {
                if ((this.kvm_versionField != value)) {
                    this.kvm_versionField = value;
                    this.RaisePropertyChanged("kvm_version");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=37)]
        public int low_utilization {
            get {
                return this.low_utilizationField;
            }
            set {
                if ((this.low_utilizationField.Equals(value) != true)) {
                    this.low_utilizationField = value;
                    this.RaisePropertyChanged("low_utilization");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=38)]
        public System.Nullable<long> mem_available {
            get {
                return this.mem_availableField;
            }
            set {
                if ((this.mem_availableField.Equals(value) != true)) {
                    this.mem_availableField = value;
                    this.RaisePropertyChanged("mem_available");
                }
                this.mem_availableFieldSpecified = value.HasValue;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mem_availableSpecified {
            get {
                return this.mem_availableFieldSpecified;
            }
            set {
                if ((this.mem_availableFieldSpecified.Equals(value) != true)) {
                    this.mem_availableFieldSpecified = value;
                    this.RaisePropertyChanged("mem_availableSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=39)]
        public int mem_commited {
            get {
                return this.mem_commitedField;
            }
            set {
                if ((this.mem_commitedField.Equals(value) != true)) {
                    this.mem_commitedField = value;
                    this.RaisePropertyChanged("mem_commited");
                }
                this.mem_commitedFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mem_commitedSpecified {
            get {
                return this.mem_commitedFieldSpecified;
            }
            set {
                if ((this.mem_commitedFieldSpecified.Equals(value) != true)) {
                    this.mem_commitedFieldSpecified = value;
                    this.RaisePropertyChanged("mem_commitedSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=40)]
        public System.Nullable<int> mem_commited_percent {
            get {
                return this.mem_commited_percentField;
            }
            set {
                if ((this.mem_commited_percentField.Equals(value) != true)) {
                    this.mem_commited_percentField = value;
                    this.RaisePropertyChanged("mem_commited_percent");
                }
                this.mem_commited_percentFieldSpecified = value.HasValue;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mem_commited_percentSpecified {
            get {
                return this.mem_commited_percentFieldSpecified;
            }
            set {
                if ((this.mem_commited_percentFieldSpecified.Equals(value) != true)) {
                    this.mem_commited_percentFieldSpecified = value;
                    this.RaisePropertyChanged("mem_commited_percentSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=41)]
        public System.Nullable<long> mem_shared {
            get {
                return this.mem_sharedField;
            }
            set {
                if ((this.mem_sharedField.Equals(value) != true)) {
                    this.mem_sharedField = value;
                    this.RaisePropertyChanged("mem_shared");
                }
                this.mem_sharedFieldSpecified = value.HasValue;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mem_sharedSpecified {
            get {
                return this.mem_sharedFieldSpecified;
            }
            set {
                if ((this.mem_sharedFieldSpecified.Equals(value) != true)) {
                    this.mem_sharedFieldSpecified = value;
                    this.RaisePropertyChanged("mem_sharedSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=42)]
        public System.Nullable<int> mem_shared_percent {
            get {
                return this.mem_shared_percentField;
            }
            set {
                if ((this.mem_shared_percentField.Equals(value) != true)) {
                    this.mem_shared_percentField = value;
                    this.RaisePropertyChanged("mem_shared_percent");
                }
                this.mem_shared_percentFieldSpecified = value.HasValue;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mem_shared_percentSpecified {
            get {
                return this.mem_shared_percentFieldSpecified;
            }
            set {
                if ((this.mem_shared_percentFieldSpecified.Equals(value) != true)) {
                    this.mem_shared_percentFieldSpecified = value;
                    this.RaisePropertyChanged("mem_shared_percentSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=43)]
        public System.Nullable<bool> net_config_dirty {
            get {
                return this.net_config_dirtyField;
            }
            set {
                if ((this.net_config_dirtyField.Equals(value) != true)) {
                    this.net_config_dirtyField = value;
                    this.RaisePropertyChanged("net_config_dirty");
                }
                this.net_config_dirtyFieldSpecified = value.HasValue;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool net_config_dirtySpecified {
            get {
                return this.net_config_dirtyFieldSpecified;
            }
            set {
                if ((this.net_config_dirtyFieldSpecified.Equals(value) != true)) {
                    this.net_config_dirtyFieldSpecified = value;
                    this.RaisePropertyChanged("net_config_dirtySpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=44)]
        public int pending_vcpus_count {
            get {
                return this.pending_vcpus_countField;
            }
            set {
                if ((this.pending_vcpus_countField.Equals(value) != true)) {
                    this.pending_vcpus_countField = value;
                    this.RaisePropertyChanged("pending_vcpus_count");
                }
                this.pending_vcpus_countFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool pending_vcpus_countSpecified {
            get {
                return this.pending_vcpus_countFieldSpecified;
            }
            set {
                if ((this.pending_vcpus_countFieldSpecified.Equals(value) != true)) {
                    this.pending_vcpus_countFieldSpecified = value;
                    this.RaisePropertyChanged("pending_vcpus_countSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=45)]
        public int pending_vmem_size {
            get {
                return this.pending_vmem_sizeField;
            }
            set {
                if ((this.pending_vmem_sizeField.Equals(value) != true)) {
                    this.pending_vmem_sizeField = value;
                    this.RaisePropertyChanged("pending_vmem_size");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=46)]
        public System.Nullable<int> physical_mem_mb {
            get {
                return this.physical_mem_mbField;
            }
            set {
                if ((this.physical_mem_mbField.Equals(value) != true)) {
                    this.physical_mem_mbField = value;
                    this.RaisePropertyChanged("physical_mem_mb");
                }
                this.physical_mem_mbFieldSpecified = value.HasValue;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool physical_mem_mbSpecified {
            get {
                return this.physical_mem_mbFieldSpecified;
            }
            set {
                if ((this.physical_mem_mbFieldSpecified.Equals(value) != true)) {
                    this.physical_mem_mbFieldSpecified = value;
                    this.RaisePropertyChanged("physical_mem_mbSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=47)]
        public bool pm_enabled {
            get {
                return this.pm_enabledField;
            }
            set {
                if ((this.pm_enabledField.Equals(value) != true)) {
                    this.pm_enabledField = value;
                    this.RaisePropertyChanged("pm_enabled");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=48)]
        public string pm_password {
            get {
                return this.pm_passwordField;
            }
            set {
                if ((this.pm_passwordField != value)) {
                    this.pm_passwordField = value;
                    this.RaisePropertyChanged("pm_password");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=49)]
        public System.Nullable<int> pm_port {
            get {
                return this.pm_portField;
            }
            set {
                if ((this.pm_portField.Equals(value) != true)) {
                    this.pm_portField = value;
                    this.RaisePropertyChanged("pm_port");
                }
                this.pm_portFieldSpecified = value.HasValue;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool pm_portSpecified {
            get {
                return this.pm_portFieldSpecified;
            }
            set {
                if ((this.pm_portFieldSpecified.Equals(value) != true)) {
                    this.pm_portFieldSpecified = value;
                    this.RaisePropertyChanged("pm_portSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=50)]
        public string pm_type {
            get {
                return this.pm_typeField;
            }
            set {
                if ((this.pm_typeField != value)) {
                    this.pm_typeField = value;
                    this.RaisePropertyChanged("pm_type");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=51)]
        public string pm_user {
            get {
                return this.pm_userField;
            }
            set {
                if ((this.pm_userField != value)) {
                    this.pm_userField = value;
                    this.RaisePropertyChanged("pm_user");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=52)]
        public int port {
            get {
                return this.portField;
            }
            set {
                if ((this.portField.Equals(value) != true)) {
                    this.portField = value;
                    this.RaisePropertyChanged("port");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=53)]
        public VDSStatus previous_status {
            get {
                return this.previous_statusField;
            }
            set {
                if ((this.previous_statusField.Equals(value) != true)) {
                    this.previous_statusField = value;
                    this.RaisePropertyChanged("previous_status");
                }
                this.previous_statusFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool previous_statusSpecified {
            get {
                return this.previous_statusFieldSpecified;
            }
            set {
                if ((this.previous_statusFieldSpecified.Equals(value) != true)) {
                    this.previous_statusFieldSpecified = value;
                    this.RaisePropertyChanged("previous_statusSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=54)]
        public System.Nullable<int> reserved_mem {
            get {
                return this.reserved_memField;
            }
            set {
                if ((this.reserved_memField.Equals(value) != true)) {
                    this.reserved_memField = value;
                    this.RaisePropertyChanged("reserved_mem");
                }
                this.reserved_memFieldSpecified = value.HasValue;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool reserved_memSpecified {
            get {
                return this.reserved_memFieldSpecified;
            }
            set {
                if ((this.reserved_memFieldSpecified.Equals(value) != true)) {
                    this.reserved_memFieldSpecified = value;
                    this.RaisePropertyChanged("reserved_memSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=55)]
        public VdsSelectionAlgorithm selection_algorithm {
            get {
                return this.selection_algorithmField;
            }
            set {
                if ((this.selection_algorithmField.Equals(value) != true)) {
                    this.selection_algorithmField = value;
                    this.RaisePropertyChanged("selection_algorithm");
                }
                this.selection_algorithmFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool selection_algorithmSpecified {
            get {
                return this.selection_algorithmFieldSpecified;
            }
            set {
                if ((this.selection_algorithmFieldSpecified.Equals(value) != true)) {
                    this.selection_algorithmFieldSpecified = value;
                    this.RaisePropertyChanged("selection_algorithmSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=56)]
        public bool server_SSL_enabled {
            get {
                return this.server_SSL_enabledField;
            }
            set {
                if ((this.server_SSL_enabledField.Equals(value) != true)) {
                    this.server_SSL_enabledField = value;
                    this.RaisePropertyChanged("server_SSL_enabled");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=57)]
        public string software_version {
            get {
                return this.software_versionField;
            }
            set {
                if ((this.software_versionField != value)) {
                    this.software_versionField = value;
                    this.RaisePropertyChanged("software_version");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=58)]
        public string spice_version {
            get {
                return this.spice_versionField;
            }
            set {
                if ((this.spice_versionField != value)) {
                    this.spice_versionField = value;
                    this.RaisePropertyChanged("spice_version");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=59)]
        public VdsSpmStatus spm_status {
            get {
                return this.spm_statusField;
            }
            set {
                if ((this.spm_statusField.Equals(value) != true)) {
                    this.spm_statusField = value;
                    this.RaisePropertyChanged("spm_status");
                }
                this.spm_statusFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool spm_statusSpecified {
            get {
                return this.spm_statusFieldSpecified;
            }
            set {
                if ((this.spm_statusFieldSpecified.Equals(value) != true)) {
                    this.spm_statusFieldSpecified = value;
                    this.RaisePropertyChanged("spm_statusSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=60)]
        public VDSStatus status {
            get {
                return this.statusField;
            }
            set {
                if ((this.statusField.Equals(value) != true)) {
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
                if ((this.statusFieldSpecified.Equals(value) != true)) {
                    this.statusFieldSpecified = value;
                    this.RaisePropertyChanged("statusSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=61)]
        public guid storage_pool_id {
            get {
                return this.storage_pool_idField;
            }
            set {
                if ((this.storage_pool_idField != value)) {
                    this.storage_pool_idField = value;
                    this.RaisePropertyChanged("storage_pool_id");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=62)]
        public string storage_pool_name {
            get {
                return this.storage_pool_nameField;
            }
            set {
                if ((this.storage_pool_nameField != value)) {
                    this.storage_pool_nameField = value;
                    this.RaisePropertyChanged("storage_pool_name");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=63)]
        public string supported_cluster_levels {
            get {
                return this.supported_cluster_levelsField;
            }
            set {
                if ((this.supported_cluster_levelsField != value)) {
                    this.supported_cluster_levelsField = value;
                    this.RaisePropertyChanged("supported_cluster_levels");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=64)]
        public string supported_rhevms {
            get {
                return this.supported_rhevmsField;
            }
            set {
                if ((this.supported_rhevmsField != value)) {
                    this.supported_rhevmsField = value;
                    this.RaisePropertyChanged("supported_rhevms");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=65)]
        public System.Nullable<long> swap_free {
            get {
                return this.swap_freeField;
            }
            set {
                if ((this.swap_freeField.Equals(value) != true)) {
                    this.swap_freeField = value;
                    this.RaisePropertyChanged("swap_free");
                }
                this.swap_freeFieldSpecified = value.HasValue;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool swap_freeSpecified {
            get {
                return this.swap_freeFieldSpecified;
            }
            set {
                if ((this.swap_freeFieldSpecified.Equals(value) != true)) {
                    this.swap_freeFieldSpecified = value;
                    this.RaisePropertyChanged("swap_freeSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=66)]
        public System.Nullable<long> swap_total {
            get {
                return this.swap_totalField;
            }
            set {
                if ((this.swap_totalField.Equals(value) != true)) {
                    this.swap_totalField = value;
                    this.RaisePropertyChanged("swap_total");
                }
                this.swap_totalFieldSpecified = value.HasValue;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool swap_totalSpecified {
            get {
                return this.swap_totalFieldSpecified;
            }
            set {
                if ((this.swap_totalFieldSpecified.Equals(value) != true)) {
                    this.swap_totalFieldSpecified = value;
                    this.RaisePropertyChanged("swap_totalSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=67)]
        public System.Nullable<int> usage_cpu_percent {
            get {
                return this.usage_cpu_percentField;
            }
            set {
                if ((this.usage_cpu_percentField.Equals(value) != true)) {
                    this.usage_cpu_percentField = value;
                    this.RaisePropertyChanged("usage_cpu_percent");
                }
                this.usage_cpu_percentFieldSpecified = value.HasValue;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool usage_cpu_percentSpecified {
            get {
                return this.usage_cpu_percentFieldSpecified;
            }
            set {
                if ((this.usage_cpu_percentFieldSpecified.Equals(value) != true)) {
                    this.usage_cpu_percentFieldSpecified = value;
                    this.RaisePropertyChanged("usage_cpu_percentSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=68)]
        public System.Nullable<int> usage_mem_percent {
            get {
                return this.usage_mem_percentField;
            }
            set {
                if ((this.usage_mem_percentField.Equals(value) != true)) {
                    this.usage_mem_percentField = value;
                    this.RaisePropertyChanged("usage_mem_percent");
                }
                this.usage_mem_percentFieldSpecified = value.HasValue;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool usage_mem_percentSpecified {
            get {
                return this.usage_mem_percentFieldSpecified;
            }
            set {
                if ((this.usage_mem_percentFieldSpecified.Equals(value) != true)) {
                    this.usage_mem_percentFieldSpecified = value;
                    this.RaisePropertyChanged("usage_mem_percentSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=69)]
        public System.Nullable<int> usage_network_percent {
            get {
                return this.usage_network_percentField;
            }
            set {
                if ((this.usage_network_percentField.Equals(value) != true)) {
                    this.usage_network_percentField = value;
                    this.RaisePropertyChanged("usage_network_percent");
                }
                this.usage_network_percentFieldSpecified = value.HasValue;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool usage_network_percentSpecified {
            get {
                return this.usage_network_percentFieldSpecified;
            }
            set {
                if ((this.usage_network_percentFieldSpecified.Equals(value) != true)) {
                    this.usage_network_percentFieldSpecified = value;
                    this.RaisePropertyChanged("usage_network_percentSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=70)]
        public version vds_group_compatibility_version {
            get {
                return this.vds_group_compatibility_versionField;
            }
            set {
                if ((object.ReferenceEquals(this.vds_group_compatibility_versionField, value) != true)) {
                    this.vds_group_compatibility_versionField = value;
                    this.RaisePropertyChanged("vds_group_compatibility_version");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=71)]
        public string vds_group_cpu_name {
            get {
                return this.vds_group_cpu_nameField;
            }
            set {
                if ((this.vds_group_cpu_nameField != value)) {
                    this.vds_group_cpu_nameField = value;
                    this.RaisePropertyChanged("vds_group_cpu_name");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=72)]
        public string vds_group_description {
            get {
                return this.vds_group_descriptionField;
            }
            set {
                if ((this.vds_group_descriptionField != value)) {
                    this.vds_group_descriptionField = value;
                    this.RaisePropertyChanged("vds_group_description");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=73)]
        public guid vds_group_id {
            get {
                return this.vds_group_idField;
            }
            set {
                if ((this.vds_group_idField != value)) {
                    this.vds_group_idField = value;
                    this.RaisePropertyChanged("vds_group_id");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=74)]
        public string vds_group_name {
            get {
                return this.vds_group_nameField;
            }
            set {
                if ((this.vds_group_nameField != value)) {
                    this.vds_group_nameField = value;
                    this.RaisePropertyChanged("vds_group_name");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=75)]
        public guid vds_id {
            get {
                return this.vds_idField;
            }
            set {
                if ((this.vds_idField != value)) {
                    this.vds_idField = value;
                    this.RaisePropertyChanged("vds_id");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=76)]
        public string vds_name {
            get {
                return this.vds_nameField;
            }
            set {
                if ((this.vds_nameField != value)) {
                    this.vds_nameField = value;
                    this.RaisePropertyChanged("vds_name");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=77)]
        public int vds_strength {
            get {
                return this.vds_strengthField;
            }
            set {
                if ((this.vds_strengthField.Equals(value) != true)) {
                    this.vds_strengthField = value;
                    this.RaisePropertyChanged("vds_strength");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=78)]
        public VDSType vds_type {
            get {
                return this.vds_typeField;
            }
            set {
                if ((this.vds_typeField.Equals(value) != true)) {
                    this.vds_typeField = value;
                    this.RaisePropertyChanged("vds_type");
                }
                this.vds_typeFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool vds_typeSpecified {
            get {
                return this.vds_typeFieldSpecified;
            }
            set {
                if ((this.vds_typeFieldSpecified.Equals(value) != true)) {
                    this.vds_typeFieldSpecified = value;
                    this.RaisePropertyChanged("vds_typeSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=79)]
        public string version_name {
            get {
                return this.version_nameField;
            }
            set {
                if ((this.version_nameField != value)) {
                    this.version_nameField = value;
                    this.RaisePropertyChanged("version_name");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=80)]
        public System.Nullable<int> vm_active {
            get {
                return this.vm_activeField;
            }
            set {
                if ((this.vm_activeField.Equals(value) != true)) {
                    this.vm_activeField = value;
                    this.RaisePropertyChanged("vm_active");
                }
                this.vm_activeFieldSpecified = value.HasValue;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool vm_activeSpecified {
            get {
                return this.vm_activeFieldSpecified;
            }
            set {
                if ((this.vm_activeFieldSpecified.Equals(value) != true)) {
                    this.vm_activeFieldSpecified = value;
                    this.RaisePropertyChanged("vm_activeSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=81)]
        public int vm_count {
            get {
                return this.vm_countField;
            }
            set {
                if ((this.vm_countField.Equals(value) != true)) {
                    this.vm_countField = value;
                    this.RaisePropertyChanged("vm_count");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=82)]
        public int vm_migrating {
            get {
                return this.vm_migratingField;
            }
            set {
                if ((this.vm_migratingField.Equals(value) != true)) {
                    this.vm_migratingField = value;
                    this.RaisePropertyChanged("vm_migrating");
                }
                this.vm_migratingFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool vm_migratingSpecified {
            get {
                return this.vm_migratingFieldSpecified;
            }
            set {
                if ((this.vm_migratingFieldSpecified.Equals(value) != true)) {
                    this.vm_migratingFieldSpecified = value;
                    this.RaisePropertyChanged("vm_migratingSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=83)]
        public int vms_cores_count {
            get {
                return this.vms_cores_countField;
            }
            set {
                if ((this.vms_cores_countField.Equals(value) != true)) {
                    this.vms_cores_countField = value;
                    this.RaisePropertyChanged("vms_cores_count");
                }
                this.vms_cores_countFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool vms_cores_countSpecified {
            get {
                return this.vms_cores_countFieldSpecified;
            }
            set {
                if ((this.vms_cores_countFieldSpecified.Equals(value) != true)) {
                    this.vms_cores_countFieldSpecified = value;
                    this.RaisePropertyChanged("vms_cores_countSpecified");
                }
            }
        }

        public VDS()
        {
            this.InterfaceList = new VdsNetworkInterface[0];
            this.NetworkList = new network[0];
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public System.Collections.Generic.List<network> Networks
        {
            get { return System.Linq.Enumerable.ToList(NetworkList); }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public System.Collections.Generic.List<VdsNetworkInterface> Interfaces
        {
            get { return System.Linq.Enumerable.ToList(InterfaceList); }
        }

        private static readonly System.Collections.Generic.List<string> _vdsProperties = new System.Collections.Generic.List<string> { "NonOperationalReason",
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
            "UniqueId",
            "IScsiInitiatorName",
            "TransparentHugePagesState",
            "swap_free",
            "swap_total",
            "mem_shared_percent",
            "ManagmentIp",
            "supported_cluster_levels",
            "PmOptionsMap",
            "ContainingHooks",
            "host_os",
            "kernel_version",
            "spice_version",
            "kvm_version",
            "storage_pool_id",
            "physical_mem_mb"
        };
    }
}
