namespace VdcCommon.BusinessEntities {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(UpdateNetworkToVdsParameters))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.ovirt.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class AttachNetworkToVdsParameters : VdsActionParameters {
        
        private bool checkConnectivityField;
        
        private network networkField;
        
        private string oldNetworkNameField;
        
        private VdsNetworkInterface interfaceField;
        
        private string addressField;
        
        private string subnetField;
        
        private string gatewayField;
        
        private string bondingOptionsField;
        
        private NetworkBootProtocol bootProtocolField;

        private bool bootProtocolFieldSpecified;
        public AttachNetworkToVdsParameters() {
        }
        
        public AttachNetworkToVdsParameters(System.Guid vdsId, network net, VdsNetworkInterface iface) : 
                base(vdsId) {
            this.CheckConnectivity = false;
            this.Network = net;
            this.Interface = iface;
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public bool CheckConnectivity {
            get {
                return this.checkConnectivityField;
            }
            set {
                if ((this.checkConnectivityField.Equals(value) != true)) {
                    this.checkConnectivityField = value;
                    this.RaisePropertyChanged("CheckConnectivity");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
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

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public string OldNetworkName {
            get {
                return this.oldNetworkNameField;
            }
            set {
                if ((this.oldNetworkNameField != value)) {
                    this.oldNetworkNameField = value;
                    this.RaisePropertyChanged("OldNetworkName");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
        public VdsNetworkInterface Interface {
            get {
                return this.interfaceField;
            }
            set {
                if ((object.ReferenceEquals(this.interfaceField, value) != true)) {
                    this.interfaceField = value;
                    this.RaisePropertyChanged("Interface");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=4)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=5)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=6)]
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
