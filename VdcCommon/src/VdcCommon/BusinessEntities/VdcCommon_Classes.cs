#pragma warning disable 1591

namespace VdcCommon.BusinessEntities {
    [System.Serializable]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://service.telvatix.pririvia.com")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ListIVdcQueryableUpdatedDataEntry1 : object, System.ComponentModel.INotifyPropertyChanged {
        
        private object keyField;
        
        private IVdcQueryable valueField;
        
        private System.ComponentModel.PropertyChangedEventHandler propertyChangedField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public object key {
            get {
                return this.keyField;
            }
            set {
                if ((object.ReferenceEquals(this.keyField, value) != true)) {
                    this.keyField = value;
                    this.RaisePropertyChanged("key");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public IVdcQueryable value {
            get {
                return this.valueField;
            }
            set {
                if ((object.ReferenceEquals(this.valueField, value) != true)) {
                    this.valueField = value;
                    this.RaisePropertyChanged("value");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                System.ComponentModel.PropertyChangedEventHandler handler = this.propertyChangedField;
                System.ComponentModel.PropertyChangedEventHandler handler2;
                do {
                    handler2 = handler;
                    System.ComponentModel.PropertyChangedEventHandler handler3 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Combine(handler2, value)));
                    handler = System.Threading.Interlocked.CompareExchange(ref this.propertyChangedField, handler3, handler2);
                }
                    while ((object.ReferenceEquals(handler, handler2) != true));
            }
            remove {
                System.ComponentModel.PropertyChangedEventHandler handler = this.propertyChangedField;
                System.ComponentModel.PropertyChangedEventHandler handler2;
                do {
                    handler2 = handler;
                    System.ComponentModel.PropertyChangedEventHandler handler3 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Remove(handler2, value)));
                    handler = System.Threading.Interlocked.CompareExchange(ref this.propertyChangedField, handler3, handler2);
                }
                    while ((object.ReferenceEquals(handler, handler2) != true));
            }
        }
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.propertyChangedField;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [System.Serializable]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.telvatix.pririvia.com")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class VDSGroup : IVdcQueryable {
        
        private VdsSelectionAlgorithm selection_algorithmField;

        private bool selection_algorithmFieldSpecified;
        
        private int high_utilizationField;
        
        private int low_utilizationField;
        
        private int cpu_over_commit_duration_minutesField;
        
        private HypervisorType hypervisor_typeField;

        private bool hypervisor_typeFieldSpecified;
        
        private nguid storage_pool_idField;
        
        private int max_vds_memory_over_commitField;
        
        private bool transparentHugepagesField;
        
        private MigrateOnErrorOptions migrateOnErrorField;

        private bool migrateOnErrorFieldSpecified;
        
        private guid idField;
        
        private version compatibility_versionField;
        
        private string cpu_nameField;

        private string descriptionField;
        
        private string nameField;

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=4)]
        public HypervisorType hypervisor_type {
            get {
                return this.hypervisor_typeField;
            }
            set {
                if ((this.hypervisor_typeField.Equals(value) != true)) {
                    this.hypervisor_typeField = value;
                    this.RaisePropertyChanged("hypervisor_type");
                }
                this.hypervisor_typeFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool hypervisor_typeSpecified {
            get {
                return this.hypervisor_typeFieldSpecified;
            }
            set {
                if ((this.hypervisor_typeFieldSpecified.Equals(value) != true)) {
                    this.hypervisor_typeFieldSpecified = value;
                    this.RaisePropertyChanged("hypervisor_typeSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=5)]
        public nguid storage_pool_id {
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
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=6)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=7)]
        public bool TransparentHugepages {
            get {
                return this.transparentHugepagesField;
            }
            set {
                if ((this.transparentHugepagesField.Equals(value) != true)) {
                    this.transparentHugepagesField = value;
                    this.RaisePropertyChanged("TransparentHugepages");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=8)]
        public MigrateOnErrorOptions MigrateOnError {
            get {
                return this.migrateOnErrorField;
            }
            set {
                if ((this.migrateOnErrorField.Equals(value) != true)) {
                    this.migrateOnErrorField = value;
                    this.RaisePropertyChanged("MigrateOnError");
                }
                this.migrateOnErrorFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MigrateOnErrorSpecified {
            get {
                return this.migrateOnErrorFieldSpecified;
            }
            set {
                if ((this.migrateOnErrorFieldSpecified.Equals(value) != true)) {
                    this.migrateOnErrorFieldSpecified = value;
                    this.RaisePropertyChanged("MigrateOnErrorSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=9)]
        public guid ID {
            get {
                return this.idField;
            }
            set {
                if (((nguid)this.idField != (nguid)value)) {
                    this.idField = value;
                    this.RaisePropertyChanged("ID");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=10)]
        public version compatibility_version {
            get {
                return this.compatibility_versionField;
            }
            set {
                if ((object.ReferenceEquals(this.compatibility_versionField, value) != true)) {
                    this.compatibility_versionField = value;
                    this.RaisePropertyChanged("compatibility_version");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=11)]
        public string cpu_name {
            get {
                return this.cpu_nameField;
            }
            set {
                if ((this.cpu_nameField != value)) {
                    this.cpu_nameField = value;
                    this.RaisePropertyChanged("cpu_name");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=12)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=13)]
        public string name {
            get {
                return this.nameField;
            }
            set {
                if ((this.nameField != value)) {
                    this.nameField = value;
                    this.RaisePropertyChanged("name");
                }
            }
        }

        public VDSGroup() {
            selection_algorithm = VdsSelectionAlgorithm.None;
            high_utilization = -1;
            low_utilization = -1;
            cpu_over_commit_duration_minutes = -1;
            hypervisor_type = HypervisorType.KVM;
            compatibility_version = (version)new System.Version(2, 1);
        }
        public VDSGroup(string name, string description, string cpu_name)
            : this()
        {
            this.name = name;
            this.description = description;
            this.cpu_name = cpu_name;
        }

        [System.Xml.Serialization.XmlIgnore]
        public override object QueryableId
        {
            get { return ID; }
        }

        [System.Xml.Serialization.XmlIgnore] // must be ignored for Xml-Serialization, otherwise the field 'vmProperties' is accessed, redundantly included to the SOAP and cannot be handled correctly 
        public override System.Collections.Generic.List<string> ChangeablePropertiesList
        {
            get { return _vmProperties; }
        }

        private static readonly System.Collections.Generic.List<string> _vmProperties = new System.Collections.Generic.List<string>()
        {
            "name",
            "description", 
            "cpu_name",
            "cpu_over_commit_duration_minutes",
            "low_utilization",
            "high_utilization",
            "selection_algorithm",
            "max_vds_memory_over_commit",
            "storage_pool_id",
            "compatibility_version",
            "TransparentHugepages",
            "MigrateOnError"
        };

    }

    [System.Serializable]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class RpmVersion : version {
        
        private string rpmNameField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string RpmName {
            get {
                return this.rpmNameField;
            }
            set {
                if ((this.rpmNameField != value)) {
                    this.rpmNameField = value;
                    this.RaisePropertyChanged("RpmName");
                }
            }
        }
    }
    
    [System.Serializable]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.telvatix.pririvia.com")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class storage_pool :IVdcQueryable {
        
        private guid idField;

        private string nameField;
        
        private string descriptionField;

        private StorageFormatType?  storagePoolFormatTypeField;

        private bool storagePoolFormatTypeFieldSpecified;

        private StoragePoolStatus statusField;

        private bool statusFieldSpecified;

        private int master_domain_versionField;

        private nguid spm_vds_idField;

        private string lVERField;
        
        private RecoveryMode recovery_modeField;

        private bool recovery_modeFieldSpecified;
        
        private version compatibility_versionField;
        
        private StorageType storage_pool_typeField;

        private bool storage_pool_typeFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public guid Id {
            get {
                return this.idField;
            }
            set {
                if (((nguid)this.idField != (nguid)value)) {
                    this.idField = value;
                    this.RaisePropertyChanged("Id");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public string name {
            get {
                return this.nameField;
            }
            set {
                if ((this.nameField != value)) {
                    this.nameField = value;
                    this.RaisePropertyChanged("name");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=3)]
        public StorageFormatType? StoragePoolFormatType {
            get {
                return this.storagePoolFormatTypeField;
            }
            set {
                if ((this.storagePoolFormatTypeField.Equals(value) != true)) {
                    this.storagePoolFormatTypeField = value;
                    this.RaisePropertyChanged("StoragePoolFormatType");
                }
                this.storagePoolFormatTypeFieldSpecified = value.HasValue;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StoragePoolFormatTypeSpecified {
            get {
                return this.storagePoolFormatTypeFieldSpecified;
            }
            set {
                if ((this.storagePoolFormatTypeFieldSpecified.Equals(value) != true)) {
                    this.storagePoolFormatTypeFieldSpecified = value;
                    this.RaisePropertyChanged("StoragePoolFormatTypeSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=4)]
        public StoragePoolStatus status {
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
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=5)]
        public int master_domain_version {
            get {
                return this.master_domain_versionField;
            }
            set {
                if ((this.master_domain_versionField.Equals(value) != true)) {
                    this.master_domain_versionField = value;
                    this.RaisePropertyChanged("master_domain_version");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=6)]
        public nguid spm_vds_id {
            get {
                return this.spm_vds_idField;
            }
            set {
                if ((this.spm_vds_idField != value)) {
                    this.spm_vds_idField = value;
                    this.RaisePropertyChanged("spm_vds_id");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=7)]
        public string LVER {
            get {
                return this.lVERField;
            }
            set {
                if ((this.lVERField != value)) {
                    this.lVERField = value;
                    this.RaisePropertyChanged("LVER");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=8)]
        public RecoveryMode recovery_mode {
            get {
                return this.recovery_modeField;
            }
            set {
                if ((this.recovery_modeField.Equals(value) != true)) {
                    this.recovery_modeField = value;
                    this.RaisePropertyChanged("recovery_mode");
                }
                this.recovery_modeFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool recovery_modeSpecified {
            get {
                return this.recovery_modeFieldSpecified;
            }
            set {
                if ((this.recovery_modeFieldSpecified.Equals(value) != true)) {
                    this.recovery_modeFieldSpecified = value;
                    this.RaisePropertyChanged("recovery_modeSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=9)]
        public version compatibility_version {
            get {
                return this.compatibility_versionField;
            }
            set {
                if ((object.ReferenceEquals(this.compatibility_versionField, value) != true)) {
                    this.compatibility_versionField = value;
                    this.RaisePropertyChanged("compatibility_version");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=10)]
        public StorageType storage_pool_type {
            get {
                return this.storage_pool_typeField;
            }
            set {
                if ((this.storage_pool_typeField.Equals(value) != true)) {
                    this.storage_pool_typeField = value;
                    this.RaisePropertyChanged("storage_pool_type");
                }
                this.storage_pool_typeFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool storage_pool_typeSpecified {
            get {
                return this.storage_pool_typeFieldSpecified;
            }
            set {
                if ((this.storage_pool_typeFieldSpecified.Equals(value) != true)) {
                    this.storage_pool_typeFieldSpecified = value;
                    this.RaisePropertyChanged("storage_pool_typeSpecified");
                }
            }
        }

        public storage_pool() {
            description = string.Empty;
            master_domain_version = 0;
            compatibility_version = (version)new System.Version(2, 1);
        }

        public storage_pool(string description, System.Guid id, string name,
            int storage_pool_type, int status)
            : this()
        {
            this.description = description;
            this.Id = (guid)id;
            this.name = name;
            this.storage_pool_type = (StorageType)storage_pool_type;
            this.status = (StoragePoolStatus)status;
        }
        [System.Xml.Serialization.XmlIgnore]
        public override object QueryableId
        {
            get { return Id; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public override System.Collections.Generic.List<string> ChangeablePropertiesList
        {
            get { return _spProperties; }
        }

        private static readonly System.Collections.Generic.List<string> _spProperties = new System.Collections.Generic.List<string>()
        {
            "name",
            "description", 
            "status", 
            "storage_pool_type",
            "compatibility_version"
        };
        
    }

    [System.Serializable]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class RepoFileMetaData : IVdcQueryable {
        
        private System.DateTime dateCreatedField;

        private bool dateCreatedFieldSpecified;

        private FileTypeExtension fileTypeField;

        private bool fileTypeFieldSpecified;
        
        private long lastRefreshedField;
        
        private guid repoDomainIdField;
        
        private string repoFileNameField;
        
        private long sizeField;

        private StorageDomainStatus storageDomainStatusField;

        private bool storageDomainStatusFieldSpecified;
        
        private guid storagePoolIdField;

        private StoragePoolStatus storagePoolStatusField;

        private bool storagePoolStatusFieldSpecified;

        private VDSStatus vdsStatusField;

        private bool vdsStatusFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public System.DateTime DateCreated {
            get {
                return this.dateCreatedField;
            }
            set {
                if ((this.dateCreatedField.Equals(value) != true)) {
                    this.dateCreatedField = value;
                    this.RaisePropertyChanged("DateCreated");
                }
                this.dateCreatedFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DateCreatedSpecified {
            get {
                return this.dateCreatedFieldSpecified;
            }
            set {
                if ((this.dateCreatedFieldSpecified.Equals(value) != true)) {
                    this.dateCreatedFieldSpecified = value;
                    this.RaisePropertyChanged("DateCreatedSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public FileTypeExtension fileType {
            get {
                return this.fileTypeField;
            }
            set {
                if ((this.fileTypeField.Equals(value) != true)) {
                    this.fileTypeField = value;
                    this.RaisePropertyChanged("fileType");
                }
                this.fileTypeFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool fileTypeSpecified {
            get {
                return this.fileTypeFieldSpecified;
            }
            set {
                if ((this.fileTypeFieldSpecified.Equals(value) != true)) {
                    this.fileTypeFieldSpecified = value;
                    this.RaisePropertyChanged("fileTypeSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public long lastRefreshed {
            get {
                return this.lastRefreshedField;
            }
            set {
                if ((this.lastRefreshedField.Equals(value) != true)) {
                    this.lastRefreshedField = value;
                    this.RaisePropertyChanged("lastRefreshed");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
        public guid RepoDomainId {
            get {
                return this.repoDomainIdField;
            }
            set {
                if (((nguid)this.repoDomainIdField != (nguid)value)) {
                    this.repoDomainIdField = value;
                    this.RaisePropertyChanged("RepoDomainId");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=4)]
        public string RepoFileName {
            get {
                return this.repoFileNameField;
            }
            set {
                if ((this.repoFileNameField != value)) {
                    this.repoFileNameField = value;
                    this.RaisePropertyChanged("RepoFileName");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=5)]
        public long Size {
            get {
                return this.sizeField;
            }
            set {
                if ((this.sizeField.Equals(value) != true)) {
                    this.sizeField = value;
                    this.RaisePropertyChanged("Size");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=6)]
        public StorageDomainStatus StorageDomainStatus {
            get {
                return this.storageDomainStatusField;
            }
            set {
                if ((this.storageDomainStatusField.Equals(value) != true)) {
                    this.storageDomainStatusField = value;
                    this.RaisePropertyChanged("StorageDomainStatus");
                }
                this.storageDomainStatusFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StorageDomainStatusSpecified {
            get {
                return this.storageDomainStatusFieldSpecified;
            }
            set {
                if ((this.storageDomainStatusFieldSpecified.Equals(value) != true)) {
                    this.storageDomainStatusFieldSpecified = value;
                    this.RaisePropertyChanged("StorageDomainStatusSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=7)]
        public guid StoragePoolId {
            get {
                return this.storagePoolIdField;
            }
            set {
                if (((nguid)this.storagePoolIdField != (nguid)value)) {
                    this.storagePoolIdField = value;
                    this.RaisePropertyChanged("StoragePoolId");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=8)]
        public StoragePoolStatus StoragePoolStatus {
            get {
                return this.storagePoolStatusField;
            }
            set {
                if ((this.storagePoolStatusField.Equals(value) != true)) {
                    this.storagePoolStatusField = value;
                    this.RaisePropertyChanged("StoragePoolStatus");
                }
                this.storagePoolStatusFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StoragePoolStatusSpecified {
            get {
                return this.storagePoolStatusFieldSpecified;
            }
            set {
                if ((this.storagePoolStatusFieldSpecified.Equals(value) != true)) {
                    this.storagePoolStatusFieldSpecified = value;
                    this.RaisePropertyChanged("StoragePoolStatusSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=9)]
        public VDSStatus VdsStatus {
            get {
                return this.vdsStatusField;
            }
            set {
                if ((this.vdsStatusField.Equals(value) != true)) {
                    this.vdsStatusField = value;
                    this.RaisePropertyChanged("VdsStatus");
                }
                this.vdsStatusFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool VdsStatusSpecified {
            get {
                return this.vdsStatusFieldSpecified;
            }
            set {
                if ((this.vdsStatusFieldSpecified.Equals(value) != true)) {
                    this.vdsStatusFieldSpecified = value;
                    this.RaisePropertyChanged("VdsStatusSpecified");
                }
            }
        }
    }
}
