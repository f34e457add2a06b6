namespace VdcCommon.BusinessEntities {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.ovirt.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GetAllNetworkQueryParamenters : VdcQueryParametersBase {
        
        private guid storagePoolIdField;
        public GetAllNetworkQueryParamenters() {
        }
        
        public GetAllNetworkQueryParamenters(System.Guid storagePoolId) {
            this.StoragePoolId = storagePoolId;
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
    }
}
