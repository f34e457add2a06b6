namespace VdcCommon.BusinessEntities {
    using System;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class StorageServerConnectionParametersBase : VdcCommon.BusinessEntities.StoragePoolParametersBase {

        private storage_server_connections storageServerConnectionField;

        public StorageServerConnectionParametersBase() {
        }

        public StorageServerConnectionParametersBase(storage_server_connections connection, Guid vdsId) : base(Guid.Empty)
        {
            StorageServerConnection = connection;
            VdsId = vdsId;
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public storage_server_connections StorageServerConnection {
            get {
                return this.storageServerConnectionField;
            }
            set {
                if ((object.ReferenceEquals(this.storageServerConnectionField, value) != true)) {
                    this.storageServerConnectionField = value;
                    this.RaisePropertyChanged("StorageServerConnection");
                }
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class RemoveVgParameters : VdcCommon.BusinessEntities.StoragePoolParametersBase {

        private string vgIdField;

        public RemoveVgParameters() {
        }

        public RemoveVgParameters(string vgId) : base(Guid.Empty)
        {
            VgId = vgId;
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string VgId {
            get {
                return this.vgIdField;
            }
            set {
                if ((this.vgIdField != value)) {
                    this.vgIdField = value;
                    this.RaisePropertyChanged("VgId");
                }
            }
        }
    }
}
