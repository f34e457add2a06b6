namespace VdcCommon.BusinessEntities {
    using System;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class AddNetworkStoragePoolParameters : VdcCommon.BusinessEntities.StoragePoolParametersBase {

        private VdcCommon.BusinessEntities.network networkField;
        public AddNetworkStoragePoolParameters() {
        }

        public AddNetworkStoragePoolParameters(System.Guid storagePoolId, network net) : base(storagePoolId)
        {
            Network = net;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public VdcCommon.BusinessEntities.network Network {
            get {
                return this.networkField;
            }
            set {
                if ((object.ReferenceEquals(this.networkField, value) != true)) {
                    this.networkField = value;
                    this.RaisePropertyChanged("Network");
                }
            }
        }
    }
}
