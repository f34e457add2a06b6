namespace VdcCommon.BusinessEntities {
    using System;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RecoveryStoragePoolParameters))]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ReconstructMasterParameters : VdcCommon.BusinessEntities.StorageDomainPoolParametersBase {

        private bool isDeactivateField;

        public ReconstructMasterParameters() {
        }

        public ReconstructMasterParameters(Guid storagePoolId, Guid storageDomainId, bool isDeactivate)
            : base(storageDomainId, storagePoolId)
        {
            IsDeactivate = isDeactivate;
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public bool IsDeactivate {
            get {
                return this.isDeactivateField;
            }
            set {
                if ((this.isDeactivateField != value)) {
                    this.isDeactivateField = value;
                    this.RaisePropertyChanged("IsDeactivate");
                }
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class RecoveryStoragePoolParameters : VdcCommon.BusinessEntities.ReconstructMasterParameters {
        private guid newMasterDomainIdField;
        public RecoveryStoragePoolParameters() {
        }

        public RecoveryStoragePoolParameters(Guid storagePoolId, Guid newMasterDomainId)
            : base(storagePoolId, Guid.Empty, false)
        {
            NewMasterDomainId = newMasterDomainId;
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public guid NewMasterDomainId {
            get {
                return this.newMasterDomainIdField;
            }
            set {
                if ((this.newMasterDomainIdField != value)) {
                    this.newMasterDomainIdField = value;
                    this.RaisePropertyChanged("NewMasterDomainId");
                }
            }
        }
    }
}
