using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace VdcCommon.BusinessEntities
{
    [Serializable]
    [XmlType(Namespace = "http://service.engine.ovirt.org")]
    [DesignerCategory("code")]
    [GeneratedCode("svcutil", "3.0.4506.648")]
    public class network : IVdcQueryable
    {
        static readonly List<string> _networkProperties = new List<string>() { "addr", "description", "name", "subnet", "type", "vlan_id", "Status", "stp", "storage_pool_id", "gateway", "is_display" };

        private guid idField;
        private string nameField;
        private string descriptionField;
        private int? typeField;
        private bool typeFieldSpecified;
        private string addrField;
        private string subnetField;
        private string gatewayField;
        private int? vlan_idField;
        private bool vlan_idFieldSpecified;
        private bool stpField;
        private nguid storage_pool_idField;
        private NetworkStatus statusField;
        private bool statusFieldSpecified;
        private bool? is_displayField;
        private bool is_displayFieldSpecified;

        public network()
        {
        }

        #region IVdcQueryable Members

        [System.Xml.Serialization.XmlIgnore]
        public override object QueryableId
        {
            get
            { return Id; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public override List<string> ChangeablePropertiesList
        {
            get { return _networkProperties; }
        }
        #endregion

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 0)]
        public guid Id
        {
            get { return idField; }
            set
            {
                if (idField != value)
                {
                    idField = value;
                    RaisePropertyChanged("Id");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 1)]
        public string name
        {
            get { return nameField; }
            set
            {
                if (nameField != value)
                {
                    nameField = value;
                    RaisePropertyChanged("name");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 2)]
        public string description
        {
            get { return descriptionField; }
            set
            {
                if (descriptionField != value)
                {
                    descriptionField = value;
                    RaisePropertyChanged("description");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, IsNullable = true, Order = 3)]
        public int? type
        {
            get { return typeField; }
            set
            {
                if (typeField != value)
                {
                    typeField = value;
                    RaisePropertyChanged("type");
                }
                typeFieldSpecified = value.HasValue;
            }
        }

        [XmlIgnore]
        public bool typeSpecified
        {
            get { return typeFieldSpecified; }
            set
            {
                if (typeFieldSpecified != value)
                {
                    typeFieldSpecified = value;
                    RaisePropertyChanged("typeSpecified");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 4)]
        public string addr
        {
            get { return addrField; }
            set
            {
                if (addrField != value)
                {
                    addrField = value;
                    RaisePropertyChanged("addr");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 5)]
        public string subnet
        {
            get { return subnetField; }
            set
            {
                if (subnetField != value)
                {
                    subnetField = value;
                    RaisePropertyChanged("subnet");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 6)]
        public string gateway
        {
            get { return gatewayField; }
            set
            {
                if (gatewayField != value)
                {
                    gatewayField = value;
                    RaisePropertyChanged("gateway");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, IsNullable = true, Order = 7)]
        public int? vlan_id
        {
            get { return vlan_idField; }
            set
            {
                if (vlan_idField != value)
                {
                    vlan_idField = value;
                    RaisePropertyChanged("vlan_id");
                }
                vlan_idFieldSpecified = value.HasValue;
            }
        }

        [XmlIgnore]
        public bool vlan_idSpecified
        {
            get { return vlan_idFieldSpecified; }
            set
            {
                if (vlan_idFieldSpecified != value)
                {
                    vlan_idFieldSpecified = value;
                    RaisePropertyChanged("vlan_idSpecified");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 8)]
        public bool stp
        {
            get { return stpField; }
            set
            {
                if (stpField != value)
                {
                    stpField = value;
                    RaisePropertyChanged("stp");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 9)]
        public nguid storage_pool_id
        {
            get { return storage_pool_idField; }
            set
            {
                if (storage_pool_idField != value)
                {
                    storage_pool_idField = value;
                    RaisePropertyChanged("storage_pool_id");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 10)]
        public NetworkStatus Status
        {
            get { return statusField; }
            set
            {
                if (statusField != value)
                {
                    statusField = value;
                    RaisePropertyChanged("Status");
                }
                statusFieldSpecified = true;
            }
        }

        [XmlIgnore]
        public bool StatusSpecified
        {
            get { return statusFieldSpecified; }
            set
            {
                if (statusFieldSpecified != value)
                {
                    statusFieldSpecified = value;
                    RaisePropertyChanged("StatusSpecified");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, IsNullable = true, Order = 11)]
        public bool? is_display
        {
            get { return is_displayField; }
            set
            {
                if (is_displayField != value)
                {
                    is_displayField = value;
                    RaisePropertyChanged("is_display");
                }
                is_displayFieldSpecified = value.HasValue;
            }
        }

        [XmlIgnore]
        public bool is_displaySpecified
        {
            get { return is_displayFieldSpecified; }
            set
            {
                if (is_displayFieldSpecified != value)
                {
                    is_displayFieldSpecified = value;
                    RaisePropertyChanged("is_displaySpecified");
                }
            }
        }
    }
}
