using System;
using System.CodeDom.Compiler;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.ServiceModel;
using System.ComponentModel;

namespace VdcCommon.BusinessEntities
{
    [Serializable]
    [XmlType(Namespace = "http://service.engine.ovirt.org")]
    [GeneratedCode("svcutil", "3.0.4506.648")]
    [DesignerCategory("code")]
    public class VdsStatic : INotifyPropertyChanged
    {
        private string pm_typeField;
        private string pm_userField;
        private string pm_passwordField;
        private int? pm_portField;
        private bool pm_portFieldSpecified;
        private string pm_optionsField;
        private bool pm_enabledField;
        private valueObjectMap pmOptionsMapField;
        private guid idField;
        private string managmentIpField;
        private string uniqueIDField;
        private string host_nameField;
        private int portField;
        private bool server_SSL_enabledField;
        private guid vds_group_idField;
        private string vds_nameField;
        private int vds_strengthField;
        private VDSType vds_typeField;
        private bool vds_typeFieldSpecified;

        #region c'tors

        public VdsStatic()
        {
            server_SSL_enabled = false;
            vds_strength = 100;
            pm_options = string.Empty;

        }
        #endregion

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 0)]
        public string pm_type
        {
            get { return pm_typeField; }
            set
            {
                if (pm_typeField != value)
                {
                    pm_typeField = value;
                    RaisePropertyChanged("pm_type");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 1)]
        public string pm_user
        {
            get { return pm_userField; }
            set
            {
                if (pm_userField != value)
                {
                    pm_userField = value;
                    RaisePropertyChanged("pm_user");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 2)]
        public string pm_password
        {
            get { return pm_passwordField; }
            set
            {
                if (pm_passwordField != value)
                {
                    pm_passwordField = value;
                    RaisePropertyChanged("pm_password");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, IsNullable = true, Order = 3)]
        public int? pm_port
        {
            get { return pm_portField; }
            set
            {
                if (pm_portField != value)
                {
                    pm_portField = value;
                    RaisePropertyChanged("pm_port");
                }
                pm_portFieldSpecified = value.HasValue;
            }
        }

        [XmlIgnore]
        public bool pm_portSpecified
        {
            get { return pm_portFieldSpecified; }
            set
            {
                if (pm_portFieldSpecified != value)
                {
                    pm_portFieldSpecified = value;
                    RaisePropertyChanged("pm_portSpecified");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, IsNullable = true, Order = 4)]
        public string pm_options
        {
            get { return pm_optionsField; }
            set
            {
                if (pm_optionsField != value)
                {
                    pm_optionsField = value;
                    RaisePropertyChanged("pm_options");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 5)]
        public bool pm_enabled
        {
            get { return pm_enabledField; }
            set
            {
                if (pm_enabledField != value)
                {
                    pm_enabledField = value;
                    RaisePropertyChanged("pm_enabled");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 6)]
        public valueObjectMap PmOptionsMap
        {
            get { return pmOptionsMapField; }
            set
            {
                if (pmOptionsMapField != value)
                {
                    pmOptionsMapField = value;
                    RaisePropertyChanged("PmOptionsMap");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 7)]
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

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 8)]
        public string ManagmentIp
        {
            get { return managmentIpField; }
            set
            {
                if (managmentIpField != value)
                {
                    managmentIpField = value;
                    RaisePropertyChanged("ManagmentIp");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 9)]
        public string UniqueID
        {
            get { return uniqueIDField; }
            set
            {
                if (uniqueIDField != value)
                {
                    uniqueIDField = value;
                    RaisePropertyChanged("UniqueID");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 10)]
        public string host_name
        {
            get { return host_nameField; }
            set
            {
                if (host_nameField != value)
                {
                    host_nameField = value;
                    RaisePropertyChanged("host_name");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 11)]
        public int port
        {
            get { return portField; }
            set
            {
                if (portField != value)
                {
                    portField = value;
                    RaisePropertyChanged("port");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 12)]
        public bool server_SSL_enabled
        {
            get { return server_SSL_enabledField; }
            set
            {
                if (server_SSL_enabledField != value)
                {
                    server_SSL_enabledField = value;
                    RaisePropertyChanged("server_SSL_enabled");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 13)]
        public guid vds_group_id
        {
            get { return vds_group_idField; }
            set
            {
                if (vds_group_idField != value)
                {
                    vds_group_idField = value;
                    RaisePropertyChanged("vds_group_id");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 14)]
        public string vds_name
        {
            get { return vds_nameField; }
            set
            {
                if (vds_nameField != value)
                {
                    vds_nameField = value;
                    RaisePropertyChanged("vds_name");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 15)]
        public int vds_strength
        {
            get { return vds_strengthField; }
            set
            {
                if (vds_strengthField != value)
                {
                    vds_strengthField = value;
                    RaisePropertyChanged("vds_strength");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 16)]
        public VDSType vds_type
        {
            get { return vds_typeField; }
            set
            {
                if (vds_typeField != value)
                {
                    vds_typeField = value;
                    RaisePropertyChanged("vds_type");
                }
                vds_typeFieldSpecified = true;
            }
        }

        [XmlIgnore]
        public bool vds_typeSpecified
        {
            get { return vds_typeFieldSpecified; }
            set
            {
                if (vds_typeFieldSpecified != value)
                {
                    vds_typeFieldSpecified = value;
                    RaisePropertyChanged("vds_typeSpecified");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler propertyChanged = PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
