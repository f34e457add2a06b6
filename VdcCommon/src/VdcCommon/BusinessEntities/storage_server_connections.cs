using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace VdcDAL
{
    using org.belraro.engine.ui.uicompat;

    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://service.engine.ovirt.org")]
    [System.CodeDom.Compiler.GeneratedCode("svcutil", "3.0.4506.648")]
    public class storage_server_connections : INotifyPropertyChanged, ICloneable
    {
        private string connectionField;
        private string idField;
        private string iqnField;
        private string portField;
        private string portalField;
        private string passwordField;
        private StorageType storage_typeField;
        private bool storage_typeFieldSpecified;
        private string user_nameField;
        private string vfs_typeField;

        public storage_server_connections()
        {
        }

        public storage_server_connections(string connection, string id, string iqn, string password, int storage_type, string user_name, string port, string portal)
        {
            this.connection = connection;
            this.id = id;
            this.iqn = iqn;
            this.password = password;
            this.storage_type = (StorageType)storage_type;
            this.user_name = user_name;
            this.port = port;
            this.portal = portal;
        }

        #region object Overrides

        public override bool Equals(object obj)
        {
            bool returnValue = base.Equals(obj);
            if (!returnValue && obj != null && obj is storage_server_connections)
            {
                returnValue = id != string.Empty && id == (obj as storage_server_connections).id;
            }

            return returnValue;
        }

        public override int GetHashCode()
        {
            return id != null ? id.GetHashCode() : default(int);
        }
        #endregion

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 0)]
        public string connection
        {
            get { return this.connectionField; }
            set
            {
                if (this.connectionField != value)
                {
                    this.connectionField = value;
                    this.RaisePropertyChanged("connection");
                }
            }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 1)]
        public string id
        {
            get { return this.idField; }
            set
            {
                if (this.idField != value)
                {
                    this.idField = value;
                    this.RaisePropertyChanged("id");
                }
            }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 2)]
        public string iqn
        {
            get { return this.iqnField; }
            set
            {
                if (this.iqnField != value)
                {
                    this.iqnField = value;
                    this.RaisePropertyChanged("iqn");
                }
            }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 3)]
        public string port
        {
            get { return this.portField; }
            set
            {
                if (this.portField != value)
                {
                    this.portField = value;
                    this.RaisePropertyChanged("port");
                }
            }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 4)]
        public string portal
        {
            get { return this.portalField; }
            set
            {
                if (this.portalField != value)
                {
                    this.portalField = value;
                    this.RaisePropertyChanged("portal");
                }
            }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 5)]
        public string password
        {
            get { return this.passwordField; }
            set
            {
                if (this.passwordField != value)
                {
                    this.passwordField = value;
                    this.RaisePropertyChanged("password");
                }
            }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 6)]
        public StorageType storage_type
        {
            get { return this.storage_typeField; }
            set
            {
                if (this.storage_typeField != value)
                {
                    this.storage_typeField = value;
                    this.RaisePropertyChanged("storage_type");
                }
                this.storage_typeFieldSpecified = true;
            }
        }

        [XmlIgnore]
        public bool storage_typeSpecified
        {
            get { return this.storage_typeFieldSpecified; }
            set
            {
                if (this.storage_typeFieldSpecified != value)
                {
                    this.storage_typeFieldSpecified = value;
                    this.RaisePropertyChanged("storage_typeSpecified");
                }
            }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 7)]
        public string user_name
        {
            get { return this.user_nameField; }
            set
            {
                if (this.user_nameField != value)
                {
                    this.user_nameField = value;
                    this.RaisePropertyChanged("user_name");
                }
            }
        }

        /// <summary>
        /// The file system type of a mount connection (e.g. nfs); empty for block storage.
        /// </summary>
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 8)]
        public string vfs_type
        {
            get { return this.vfs_typeField; }
            set
            {
                if (this.vfs_typeField != value)
                {
                    this.vfs_typeField = value;
                    this.RaisePropertyChanged("vfs_type");
                }
            }
        }

        /// <summary>
        /// A copy with the same values and no change listeners.
        /// </summary>
        public object Clone()
        {
            storage_server_connections copy = (storage_server_connections)MemberwiseClone();
            copy.PropertyChanged = null;
            return copy;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
