namespace VdcCommon.BusinessEntities {
    using System;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RecoveryStoragePoolParameters))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ReconstructMasterParameters))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DetachStorageDomainFromPoolParameters))]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class StorageDomainPoolParametersBase : VdcCommon.BusinessEntities.StorageDomainParametersBase {
        public StorageDomainPoolParametersBase() {
        }

        public StorageDomainPoolParametersBase(System.Guid storageId, System.Guid storagePoolId) : base(storageId)
        {
            StoragePoolId = storagePoolId;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class DetachStorageDomainFromPoolParameters : VdcCommon.BusinessEntities.StorageDomainPoolParametersBase {

        private bool removeLastField;

        private bool destroyingPoolField;
        public DetachStorageDomainFromPoolParameters() {
        }

        public DetachStorageDomainFromPoolParameters(Guid storageId, Guid storagePoolId)
            : base(storageId, storagePoolId)
        {
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public bool RemoveLast {
            get {
                return this.removeLastField;
            }
            set {
                if ((this.removeLastField != value)) {
                    this.removeLastField = value;
                    this.RaisePropertyChanged("RemoveLast");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public bool DestroyingPool {
            get {
                return this.destroyingPoolField;
            }
            set {
                if ((this.destroyingPoolField != value)) {
                    this.destroyingPoolField = value;
                    this.RaisePropertyChanged("DestroyingPool");
                }
            }
        }
    }
}
