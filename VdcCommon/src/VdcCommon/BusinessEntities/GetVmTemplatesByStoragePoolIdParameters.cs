namespace VdcCommon.BusinessEntities {
    using System;
    

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GetVmTemplatesByStoragePoolIdParameters : VdcQueryParametersBase {
        
        private guid storagePoolIdField;

        public GetVmTemplatesByStoragePoolIdParameters() {
        }

        public GetVmTemplatesByStoragePoolIdParameters(System.Guid storagePoolId) {
            this.StoragePoolId = (guid)storagePoolId;
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=0, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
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
    }
}
