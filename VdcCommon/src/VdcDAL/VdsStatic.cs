/*
 * Holds a host's stored settings (name, management address, port, cluster and host ids, SSL flag,
 * type, strength and power-management fields) for data contract and binary serialization. Six
 * setters raise PropertyChanged with their property name. The constructors write fields directly,
 * so building an instance raises nothing. The vds_strength setter keeps the value between 1 and
 * 100, and Clone returns a shallow copy.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace VdcDAL
{
    [Serializable]
    [DataContract]
    public class VdsStatic : INotifyPropertyChanged, ICloneable
    {
        // Specific initializations for the structure vds_statics.
        public VdsStatic()
        {
            // Both constructors start with SSL off, strength 100 and pm_options empty rather than
            // null; the strength goes straight to the field, bypassing the clamp.
            this.server_SSL_enabledField = false;
            vds_strengthField = 100;

            pm_options = String.Empty;
        }

        /// <summary>
        /// Assigns through fields, so no PropertyChanged fires. server_SSL_enabled is first reset
        /// to false and then overwritten with the argument, and power-management fields other than
        /// pm_options stay at their defaults.
        /// </summary>
        public VdsStatic(string host_name, string ip, string uniqueId, int port, int vds_group_id, int vds_id, string vds_name,
            bool server_SSL_enabled, VDSType vds_type, string subnet_mask)
        {
            this.server_SSL_enabledField = false;
            vds_strengthField = 100;

            this.host_nameField = host_name;
            this.ipField = ip;
            this.uniqueIdField = uniqueId;
            this.portField = port;
            this.vds_group_idField = vds_group_id;
            this.vds_idField = vds_id;
            this.vds_nameField = vds_name;
            this.server_SSL_enabledField = server_SSL_enabled;
            this.vds_type = vds_type;
            this.subnet_mask = subnet_mask;

            pm_options = String.Empty;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Called only by the host_name, ManagmentIp, UniqueID, port, vds_group_id and vds_name
        /// setters; every other property changes without notice.
        /// </summary>
        protected void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, e);
        }

        private bool server_SSL_enabledField;
        [DataMember]
        public bool server_SSL_enabled
        {
            get
            {
                return this.server_SSL_enabledField;
            }
            set
            {
                this.server_SSL_enabledField = value;
            }
        }

        private string host_nameField;
        [DataMember]
        public string host_name
        {
            get
            {
                return this.host_nameField;
            }
            set
            {
                this.host_nameField = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs("host_name"));
            }
        }
        private string ipField;
        [DataMember]
        public string ManagmentIp
        {
            get
            {
                return this.ipField;
            }
            set
            {
                this.ipField = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs("ManagmentIp"));
            }
        }
        private string uniqueIdField;
        [DataMember]
        public string UniqueID
        {
            get
            {
                return this.uniqueIdField;
            }
            set
            {
                this.uniqueIdField = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs("UniqueID"));
            }
        }

        private int portField;
        [DataMember]
        public int port
        {
            get
            {
                return this.portField;
            }
            set
            {
                this.portField = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs("port"));
            }
        }
        private int vds_group_idField;
        [DataMember]
        public int vds_group_id
        {
            get
            {
                return this.vds_group_idField;
            }
            set
            {
                this.vds_group_idField = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs("vds_group_id"));
            }
        }
        private int vds_idField;
        [DataMember]
        public int vds_id
        {
            get
            {
                return this.vds_idField;
            }
            set
            {
                this.vds_idField = value;
            }
        }
        private string vds_nameField;
        [DataMember]
        public string vds_name
        {
            get
            {
                return this.vds_nameField;
            }
            set
            {
                this.vds_nameField = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs("vds_name"));
            }
        }

        [DataMember]
        public VDSType vds_type
        {
            get;
            set;
        }
        private string subnet_maskField;
        [DataMember]
        public string subnet_mask
        {
            get
            {
                return this.subnet_maskField;
            }
            set
            {
                this.subnet_maskField = value;
            }
        }

        private int vds_strengthField;
        [DataMember]
        public int vds_strength
        {
            get { return vds_strengthField; }
            // Clamps into 1..100: 0 or a negative value becomes 1, 150 becomes 100, and 50 stays
            // 50. No PropertyChanged is raised.
            set { vds_strengthField = value < 1 ? 1 : (value > 100 ? 100 : value); }
        }

        [DataMember]
        public string pm_type
        {
            get;
            set;
        }

        [DataMember]
        public string pm_user
        {
            get;
            set;
        }

        [DataMember]
        public string pm_password
        {
            get;
            set;
        }

        /// <summary>
        /// Null when no port is set.
        /// </summary>
        [DataMember]
        public int? pm_port
        {
            get;
            set;
        }

        [DataMember]
        public string pm_options
        {
            get;
            set;
        }

        [DataMember]
        public bool pm_enabled
        {
            get;
            set;
        }

        #region ICloneable Members

        /// <summary>
        /// MemberwiseClone copies every field, including the PropertyChanged delegate, so the clone
        /// notifies the same subscribers as the original. The strings and numbers can then change
        /// on one copy without affecting the other.
        /// </summary>
        public Object Clone()
        {
            return this.MemberwiseClone();
        }

        #endregion
    }
}
