namespace VdcCommon.BusinessEntities {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.ovirt.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class UpdateNetworkToVdsParameters : AttachNetworkToVdsParameters {
        
        private VdsNetworkInterface[] interfacesField;
        
        private string bondNameField;

        public UpdateNetworkToVdsParameters() {
        }
        
        public UpdateNetworkToVdsParameters(System.Guid vdsId, network net, System.Collections.Generic.List<VdsNetworkInterface> interfaces) : 
                base(vdsId, net, null) {
            this.Interfaces = interfaces.ToArray();
        }

        [System.Xml.Serialization.XmlElementAttribute("Interfaces", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public VdsNetworkInterface[] Interfaces {
            get {
                if (this.interfacesField == null) return new VdsNetworkInterface[0];
                return this.interfacesField;
            }
            set {
                if ((object.ReferenceEquals(this.interfacesField, value) != true)) {
                    this.interfacesField = value;
                    this.RaisePropertyChanged("Interfaces");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public string BondName {
            get {
                return this.bondNameField;
            }
            set {
                if ((this.bondNameField != value)) {
                    this.bondNameField = value;
                    this.RaisePropertyChanged("BondName");
                }
            }
        }
    }
}
