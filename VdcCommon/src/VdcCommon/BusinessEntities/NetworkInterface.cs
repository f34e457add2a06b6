namespace VdcCommon.BusinessEntities
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Xml.Serialization;


    [GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [DesignerCategoryAttribute("code")]
    [SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    [XmlIncludeAttribute(typeof(VmNetworkInterface))]
    [XmlIncludeAttribute(typeof(VdsNetworkInterface))]
    public abstract class NetworkInterface : IVdcQueryable {
        
        private guid idField;
        
        private string nameField;
        
        private string macAddressField;
        
        private string networkNameField;
        
        private System.Nullable<int> typeField;
        
        private bool typeFieldSpecified;
        
        private System.Nullable<int> speedField;
        
        private bool speedFieldSpecified;
        
        private NetworkStatistics statisticsField;
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public guid Id {
            get {
                return this.idField;
            }
            set {
                if ((this.idField != value)) {
                    this.idField = value;
                    this.RaisePropertyChanged("Id");
                }
            }
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                if ((this.nameField != value)) {
                    this.nameField = value;
                    this.RaisePropertyChanged("Name");
                }
            }
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public string MacAddress {
            get {
                return this.macAddressField;
            }
            set {
                if ((this.macAddressField != value)) {
                    this.macAddressField = value;
                    this.RaisePropertyChanged("MacAddress");
                }
            }
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
        public string NetworkName {
            get {
                return this.networkNameField;
            }
            set {
                if ((this.networkNameField != value)) {
                    this.networkNameField = value;
                    this.RaisePropertyChanged("NetworkName");
                }
            }
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=4)]
        public System.Nullable<int> Type {
            get {
                return this.typeField;
            }
            set {
                if ((this.typeField.Equals(value) != true)) {
                    this.typeField = value;
                    this.RaisePropertyChanged("Type");
                }
                this.typeFieldSpecified = (value != null);
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool TypeSpecified {
            get {
                return this.typeFieldSpecified;
            }
            set {
                if ((this.typeFieldSpecified != value)) {
                    this.typeFieldSpecified = value;
                    this.RaisePropertyChanged("TypeSpecified");
                }
            }
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=5)]
        public System.Nullable<int> Speed {
            get {
                return this.speedField;
            }
            set {
                if ((this.speedField.Equals(value) != true)) {
                    this.speedField = value;
                    this.RaisePropertyChanged("Speed");
                }
                this.speedFieldSpecified = (value != null);
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool SpeedSpecified {
            get {
                return this.speedFieldSpecified;
            }
            set {
                if ((this.speedFieldSpecified != value)) {
                    this.speedFieldSpecified = value;
                    this.RaisePropertyChanged("SpeedSpecified");
                }
            }
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=6)]
        public NetworkStatistics Statistics {
            get {
                return this.statisticsField;
            }
            set {
                if ((object.ReferenceEquals(this.statisticsField, value) != true)) {
                    this.statisticsField = value;
                    this.RaisePropertyChanged("Statistics");
                }
            }
        }
    }

    [GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [DesignerCategoryAttribute("code")]
    [SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]    
    public class VmNetworkInterface : NetworkInterface {
        
        private nguid vmIdField;

        private static readonly List<string> _interfaceProperties = new List<string>()
        {
                "ReceiveRate",
                "TransmitRate",
                "TransmitDropRate",
                "ReceiveDropRate",
                "Type",
                "Speed",
                "MacAddress",
                "NetworkName",
                "Name",
                "Status",
                "VmId",
                "VmTemplateId",
                "VmName"
        };
        
        private string vmNameField;
        
        private nguid vmTemplateIdField;

        public VmNetworkInterface()
        {
            Statistics = new VmNetworkStatistics();
        }

        [XmlIgnoreAttribute()]
        public override object QueryableId
        {
            get
            {
                return Id;
            }
        }

        [XmlIgnoreAttribute()]
        public override List<string> ChangeablePropertiesList
        {
            get { return _interfaceProperties; }
        }


        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 0)]
        public nguid VmId
        {
            get
            {
                return this.vmIdField;
            }
            set
            {
                if ((this.vmIdField != value))
                {
                    this.vmIdField = value;
                    this.RaisePropertyChanged("VmId");
                }
            }
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public string VmName {
            get {
                return this.vmNameField;
            }
            set {
                if ((this.vmNameField != value)) {
                    this.vmNameField = value;
                    this.RaisePropertyChanged("VmName");
                }
            }
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public nguid VmTemplateId {
            get {
                return this.vmTemplateIdField;
            }
            set {
                if ((this.vmTemplateIdField != value)) {
                    this.vmTemplateIdField = value;
                    this.RaisePropertyChanged("VmTemplateId");
                }
            }
        }
    }

    [GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [DesignerCategoryAttribute("code")]
    [SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    public class VdsNetworkInterface : NetworkInterface {
        
        private static readonly List<string> _interfaceProperties = new List<string>()
        {
                "ReceiveRate",
                "TransmitRate",
                "TransmitDropRate",
                "ReceiveDropRate",
                "Type",
                "Gateway",
                "Subnet",
                "Address",
                "Speed",
                "VlanId",
                "BondType",
                "BondName",
                "Bonded",
                "MacAddress",
                "NetworkName",
                "Name",
                "VdsId",
                "VdsName",
                "Status",
                "BootProtocol"
        };

        private nguid vdsIdField;
        
        private string vdsNameField;
        
        private NetworkBootProtocol bootProtocolField;
        
        private bool bootProtocolFieldSpecified;
        
        private string addressField;
        
        private string subnetField;
        
        private string gatewayField;
        
        private System.Nullable<int> vlanIdField;
        
        private bool vlanIdFieldSpecified;
        
        private System.Nullable<bool> bondedField;
        
        private bool bondedFieldSpecified;
        
        private string bondNameField;
        
        private System.Nullable<int> bondTypeField;

        private bool bondTypeFieldSpecified;
        
        private string bondOptionsField;

        private bool isManagementField;

        public VdsNetworkInterface()
        {
            Statistics = new VdsNetworkStatistics();
        }
        
        [XmlIgnoreAttribute()]
        public override object QueryableId
        {
            get
            {
                return Id;
            }
        }

        [XmlIgnoreAttribute()]
        public override List<string> ChangeablePropertiesList
        {
            get { return _interfaceProperties; }
        }

        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=0)]
        public nguid VdsId {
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
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public string VdsName {
            get {
                return this.vdsNameField;
            }
            set {
                if ((this.vdsNameField != value)) {
                    this.vdsNameField = value;
                    this.RaisePropertyChanged("VdsName");
                }
            }
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public NetworkBootProtocol BootProtocol {
            get {
                return this.bootProtocolField;
            }
            set {
                if ((this.bootProtocolField != value)) {
                    this.bootProtocolField = value;
                    this.RaisePropertyChanged("BootProtocol");
                }
                this.bootProtocolFieldSpecified = true;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool BootProtocolSpecified {
            get {
                return this.bootProtocolFieldSpecified;
            }
            set {
                if ((this.bootProtocolFieldSpecified != value)) {
                    this.bootProtocolFieldSpecified = value;
                    this.RaisePropertyChanged("BootProtocolSpecified");
                }
            }
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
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
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=4)]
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
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=5)]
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
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=6)]
        public System.Nullable<int> VlanId {
            get {
                return this.vlanIdField;
            }
            set {
                if ((this.vlanIdField.Equals(value) != true)) {
                    this.vlanIdField = value;
                    this.RaisePropertyChanged("VlanId");
                }
                this.vlanIdFieldSpecified = (value != null);
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool VlanIdSpecified {
            get {
                return this.vlanIdFieldSpecified;
            }
            set {
                if ((this.vlanIdFieldSpecified != value)) {
                    this.vlanIdFieldSpecified = value;
                    this.RaisePropertyChanged("VlanIdSpecified");
                }
            }
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=7)]
        public System.Nullable<bool> Bonded {
            get {
                return this.bondedField;
            }
            set {
                if ((this.bondedField.Equals(value) != true)) {
                    this.bondedField = value;
                    this.RaisePropertyChanged("Bonded");
                }
                this.bondedFieldSpecified = (value != null);
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool BondedSpecified {
            get {
                return this.bondedFieldSpecified;
            }
            set {
                if ((this.bondedFieldSpecified != value)) {
                    this.bondedFieldSpecified = value;
                    this.RaisePropertyChanged("BondedSpecified");
                }
            }
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=8)]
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
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=9)]
        public System.Nullable<int> BondType {
            get {
                return this.bondTypeField;
            }
            set {
                if ((this.bondTypeField.Equals(value) != true)) {
                    this.bondTypeField = value;
                    this.RaisePropertyChanged("BondType");
                }
                this.bondTypeFieldSpecified = (value != null);
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool BondTypeSpecified {
            get {
                return this.bondTypeFieldSpecified;
            }
            set {
                if ((this.bondTypeFieldSpecified != value)) {
                    this.bondTypeFieldSpecified = value;
                    this.RaisePropertyChanged("BondTypeSpecified");
                }
            }
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=10)]
        public string BondOptions {
            get {
                return this.bondOptionsField;
            }
            set {
                if ((this.bondOptionsField != value)) {
                    this.bondOptionsField = value;
                    this.RaisePropertyChanged("BondOptions");
                }
            }
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=11)]
        public bool IsManagement {
            get {
                return this.isManagementField;
            }
            set {
                if ((this.isManagementField != value)) {
                    this.isManagementField = value;
                    this.RaisePropertyChanged("IsManagement");
                }
            }
        }
    }
}
