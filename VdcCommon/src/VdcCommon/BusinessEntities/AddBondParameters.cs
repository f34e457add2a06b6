namespace VdcCommon.BusinessEntities {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.ovirt.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class AddBondParameters : RemoveBondParameters {
        
        private string[] nicsField;

        private int vlanTagField;
        
        private bool vlanTagFieldSpecified;
        
        private network networkField;
        
        private string addressField;
        
        private string subnetField;
        
        private string gatewayField;

        private int vlanIdField;
        
        private bool vlanIdFieldSpecified;
        
        private string bondingOptionsField;
        
        private NetworkBootProtocol bootProtocolField;

        private bool bootProtocolFieldSpecified;
        public AddBondParameters() {
        }
        
        public AddBondParameters(System.Guid vdsId, string bondName, network network, string[] nics) : 
                base(vdsId, bondName) {
            this.Nics = nics;
            this.Network = network;
        }

        [System.Xml.Serialization.XmlElementAttribute("Nics", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string[] Nics {
            get {
                if (this.nicsField == null) return new string[0];
                return this.nicsField;
            }
            set {
                if ((object.ReferenceEquals(this.nicsField, value) != true)) {
                    this.nicsField = value;
                    this.RaisePropertyChanged("Nics");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public int VlanTag {
            get {
                return this.vlanTagField;
            }
            set {
                if ((this.vlanTagField.Equals(value) != true)) {
                    this.vlanTagField = value;
                    this.RaisePropertyChanged("VlanTag");
                }
                this.vlanTagFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool VlanTagSpecified {
            get {
                return this.vlanTagFieldSpecified;
            }
            set {
                if ((this.vlanTagFieldSpecified.Equals(value) != true)) {
                    this.vlanTagFieldSpecified = value;
                    this.RaisePropertyChanged("VlanTagSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public network Network {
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
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
        public string Address {
            get {
                return this.addressField;
            }
            set {
                if ((this.addressField != value)) {
                    this.addressField = value;
                    this.RaisePropertyChanged("Address");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=4)]
        public string Subnet {
            get {
                return this.subnetField;
            }
            set {
                if ((this.subnetField != value)) {
                    this.subnetField = value;
                    this.RaisePropertyChanged("Subnet");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=5)]
        public string Gateway {
            get {
                return this.gatewayField;
            }
            set {
                if ((this.gatewayField != value)) {
                    this.gatewayField = value;
                    this.RaisePropertyChanged("Gateway");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=6)]
        public int VlanId {
            get {
                return this.vlanIdField;
            }
            set {
                if ((this.vlanIdField.Equals(value) != true)) {
                    this.vlanIdField = value;
                    this.RaisePropertyChanged("VlanId");
                }
                this.vlanIdFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool VlanIdSpecified {
            get {
                return this.vlanIdFieldSpecified;
            }
            set {
                if ((this.vlanIdFieldSpecified.Equals(value) != true)) {
                    this.vlanIdFieldSpecified = value;
                    this.RaisePropertyChanged("VlanIdSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=7)]
        public string BondingOptions {
            get {
                return this.bondingOptionsField;
            }
            set {
                if ((this.bondingOptionsField != value)) {
                    this.bondingOptionsField = value;
                    this.RaisePropertyChanged("BondingOptions");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=8)]
        public NetworkBootProtocol BootProtocol {
            get {
                return this.bootProtocolField;
            }
            set {
                if ((this.bootProtocolField.Equals(value) != true)) {
                    this.bootProtocolField = value;
                    this.RaisePropertyChanged("BootProtocol");
                }
                this.bootProtocolFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BootProtocolSpecified {
            get {
                return this.bootProtocolFieldSpecified;
            }
            set {
                if ((this.bootProtocolFieldSpecified.Equals(value) != true)) {
                    this.bootProtocolFieldSpecified = value;
                    this.RaisePropertyChanged("BootProtocolSpecified");
                }
            }
        }
    }
}
