namespace VdcCommon.BusinessEntities {
    using System;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class DiscoverSendTargetsQueryParameters : VdcCommon.BusinessEntities.VdcQueryParametersBase {

        private storage_server_connections connectionField;

        private guid vdsIdField;

        public DiscoverSendTargetsQueryParameters()
        {
        }

        public DiscoverSendTargetsQueryParameters(System.Guid vdsId, storage_server_connections connection)
        {
            VdsId = vdsId;
            Connection = connection;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public storage_server_connections Connection {
            get {
                return this.connectionField;
            }
            set {
                if ((object.ReferenceEquals(this.connectionField, value) != true)) {
                    this.connectionField = value;
                    this.RaisePropertyChanged("Connection");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public guid VdsId {
            get {
                return this.vdsIdField;
            }
            set {
                if ((this.vdsIdField != value)) {
                    this.vdsIdField = value;
                    this.RaisePropertyChanged("VdsId");
                }
            }
        }
    }
}
