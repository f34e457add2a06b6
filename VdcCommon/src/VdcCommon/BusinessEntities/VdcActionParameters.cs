namespace VdcCommon.BusinessEntities {
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.ovirt.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(StoragePoolWithStoragesParameter))]
    public class StoragePoolManagementParameter : StoragePoolParametersBase {
        
        private storage_pool storagePoolField;
        
        public StoragePoolManagementParameter() {
        }
        
        public StoragePoolManagementParameter(storage_pool storagePool)
            : base(storagePool.Id) {
            StoragePool = storagePool;
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public storage_pool StoragePool {
            get {
                return this.storagePoolField;
            }
            set {
                if ((object.ReferenceEquals(this.storagePoolField, value) != true)) {
                    this.storagePoolField = value;
                    this.RaisePropertyChanged("StoragePool");
                }
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.ovirt.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class StoragePoolWithStoragesParameter : StoragePoolManagementParameter {
        
        private guid[] storagesGuidArrayField;
        
        private bool isInternalField;

        [XmlIgnoreAttribute()]
        public System.Guid[] Storages {
            get {
                return this.StoragesGuidArray.GuidArray();
            }
            set {
                this.StoragesGuidArray = value.GuidArray();
            }
        }

        public StoragePoolWithStoragesParameter() {
        }

        public StoragePoolWithStoragesParameter(storage_pool storagePool, List<System.Guid> storage_domain_ids)
            : base(storagePool) {
            Storages = storage_domain_ids.ToArray();
        }
        
        [System.Xml.Serialization.XmlElementAttribute("StoragesGuidArray", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public guid[] StoragesGuidArray {
            get {
                if ((this.storagesGuidArrayField == null)) {
                    return new guid[0];
                }
                else {
                    return this.storagesGuidArrayField;
                }
            }
            set {
                if ((object.ReferenceEquals(this.storagesGuidArrayField, value) != true)) {
                    this.storagesGuidArrayField = value;
                    this.RaisePropertyChanged("StoragesGuidArray");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public bool IsInternal {
            get {
                return this.isInternalField;
            }
            set {
                if ((this.isInternalField.Equals(value) != true)) {
                    this.isInternalField = value;
                    this.RaisePropertyChanged("IsInternal");
                }
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.ovirt.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class RemoveImageParameters : ImagesContainterParametersBase {
        
        private guid[] imagesToRemoveListGuidArrayField;
        
        private DiskImage diskImageField;
        
        private bool privateForceDeleteField;

        [XmlIgnoreAttribute()]
        public System.Guid[] ImagesToRemoveList {
            get {
                return this.ImagesToRemoveListGuidArray.GuidArray();
            }
            set {
                this.ImagesToRemoveListGuidArray = value.GuidArray();
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("ImagesToRemoveListGuidArray", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public guid[] ImagesToRemoveListGuidArray {
            get {
                if ((this.imagesToRemoveListGuidArrayField == null)) {
                    return new guid[0];
                }
                else {
                    return this.imagesToRemoveListGuidArrayField;
                }
            }
            set {
                if ((object.ReferenceEquals(this.imagesToRemoveListGuidArrayField, value) != true)) {
                    this.imagesToRemoveListGuidArrayField = value;
                    this.RaisePropertyChanged("ImagesToRemoveListGuidArray");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public DiskImage DiskImage {
            get {
                return this.diskImageField;
            }
            set {
                if ((object.ReferenceEquals(this.diskImageField, value) != true)) {
                    this.diskImageField = value;
                    this.RaisePropertyChanged("DiskImage");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public bool privateForceDelete {
            get {
                return this.privateForceDeleteField;
            }
            set {
                if ((this.privateForceDeleteField.Equals(value) != true)) {
                    this.privateForceDeleteField = value;
                    this.RaisePropertyChanged("privateForceDelete");
                }
            }
        }
    }


    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://service.engine.ovirt.org")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AttachVdsToTagParameters))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TagsVmMapParameters))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TagsOperationParameters))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MoveTagParameters))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AttachEntityToTagParameters))]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class TagsActionParametersBase : VdcActionParametersBase
    {

        private guid tagIdField;

        public TagsActionParametersBase()
        {
        }

        public TagsActionParametersBase(System.Guid tagId)
        {
            TagId = tagId;
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public guid TagId {
            get {
                return this.tagIdField;
            }
            set {
                if ((this.tagIdField != value)) {
                    this.tagIdField = value;
                    this.RaisePropertyChanged("TagId");
                }
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.ovirt.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class AttachEntityToTagParameters : TagsActionParametersBase {
        
        private guid[] _entitiesIdGuidArrayField;
        
        [XmlIgnoreAttribute()]        
        public System.Guid[] _entitiesId {
            get {
                return this._entitiesIdGuidArray.GuidArray();
            }
            set {
                this._entitiesIdGuidArray = value.GuidArray();
            }
        }

        public AttachEntityToTagParameters() {}

        public AttachEntityToTagParameters(System.Guid tagId, List<System.Guid> entitiesId)
            : base(tagId) {
                _entitiesId = entitiesId.ToArray();
        }

        [System.Xml.Serialization.XmlElementAttribute("_entitiesIdGuidArray", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public guid[] _entitiesIdGuidArray {
            get {
                if ((this._entitiesIdGuidArrayField == null)) {
                    return new guid[0];
                }
                else {
                    return this._entitiesIdGuidArrayField;
                }
            }
            set {
                if ((object.ReferenceEquals(this._entitiesIdGuidArrayField, value) != true)) {
                    this._entitiesIdGuidArrayField = value;
                    this.RaisePropertyChanged("_entitiesIdGuidArray");
                }
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.telvatix.pririvia.com")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class asyncQueryResults : object, System.ComponentModel.INotifyPropertyChanged {
        
        private listIVdcQueryableUpdatedDataValues[] queryDataField;
        
        private guid[] queryIDsGuidArrayField;

        [XmlIgnoreAttribute()]
        public System.Guid[] queryIDs {
            get {
                return this.QueryIDsGuidArray.GuidArray();
            }
            set {
                this.QueryIDsGuidArray = value.GuidArray();
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("queryData", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public listIVdcQueryableUpdatedDataValues[] queryData {
            get {
                if ((this.queryDataField == null)) {
                    return new listIVdcQueryableUpdatedDataValues[0];
                }
                else {
                    return this.queryDataField;
                }
            }
            set {
                if ((object.ReferenceEquals(this.queryDataField, value) != true)) {
                    this.queryDataField = value;
                    this.RaisePropertyChanged("queryData");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("QueryIDsGuidArray", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public guid[] QueryIDsGuidArray {
            get {
                if ((this.queryIDsGuidArrayField == null)) {
                    return new guid[0];
                }
                else {
                    return this.queryIDsGuidArrayField;
                }
            }
            set {
                if ((object.ReferenceEquals(this.queryIDsGuidArrayField, value) != true)) {
                    this.queryIDsGuidArrayField = value;
                    this.RaisePropertyChanged("QueryIDsGuidArray");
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

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.ovirt.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GetAllFromExportDomainQueryParamenters : VdcQueryParametersBase {
        
        private guid storagePoolIdField;
        
        private guid storageDomainIdField;
        
        private guid[] idsGuidArrayField;
        
        private bool getAllField;
        
        [XmlIgnoreAttribute()]
        public System.Guid[] Ids {
            get {
                return this.IdsGuidArray.GuidArray();
            }
            set {
                this.IdsGuidArray = value.GuidArray();
            }
        }

        public GetAllFromExportDomainQueryParamenters() {
        }

        public GetAllFromExportDomainQueryParamenters(System.Guid storagePoolId, System.Guid storageDomainId) {
            GetAll = false;
            StoragePoolId = storagePoolId;
            StorageDomainId = storageDomainId;
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public guid StoragePoolId {
            get {
                return this.storagePoolIdField;
            }
            set {
                if ((this.storagePoolIdField != value)) {
                    this.storagePoolIdField = value;
                    this.RaisePropertyChanged("StoragePoolId");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public guid StorageDomainId {
            get {
                return this.storageDomainIdField;
            }
            set {
                if ((this.storageDomainIdField != value)) {
                    this.storageDomainIdField = value;
                    this.RaisePropertyChanged("StorageDomainId");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("IdsGuidArray", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public guid[] IdsGuidArray {
            get {
                if ((this.idsGuidArrayField == null)) {
                    return new guid[0];
                }
                else {
                    return this.idsGuidArrayField;
                }
            }
            set {
                if ((object.ReferenceEquals(this.idsGuidArrayField, value) != true)) {
                    this.idsGuidArrayField = value;
                    this.RaisePropertyChanged("IdsGuidArray");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
        public bool GetAll {
            get {
                return this.getAllField;
            }
            set {
                if ((this.getAllField.Equals(value) != true)) {
                    this.getAllField = value;
                    this.RaisePropertyChanged("GetAll");
                }
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.ovirt.org")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RpmVersion))]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class version : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string valueField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string value {
            get {
                return this.valueField;
            }
            set {
                if ((this.valueField != value)) {
                    this.valueField = value;
                    this.RaisePropertyChanged("value");
                }
            }
        }

        public static implicit operator version(System.Version v){
            if (v != null)
            {
                return new version() { value = v.ToString() };
            }
            return null;
        }

        public static implicit operator System.Version(version v)
        {
            if (v != null)
            {
                return new System.Version(v.value);
            }
            return null;
        }

        public override string ToString()
        {
            return ((System.Version) this).ToString();
        }

        public int compareTo(version v)
        {
            return ((System.Version) this).CompareTo((System.Version) v);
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
