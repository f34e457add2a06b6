/*
 * A mutable, serializable network definition. Its private fields are the data contract members.
 * Every property except id raises PropertyChanged under its own name after storing. IVdcQueryable
 * is implemented explicitly, so QueryableId and ChangeablePropertiesList are reachable only
 * through that interface. Clone gives a shallow field-by-field copy.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using VdcCommon.VdcQueries;
using System.ComponentModel;

namespace VdcDAL
{
    [Serializable()]
    [DataContractAttribute()]
    public class network : INotifyPropertyChanged, IVdcQueryable, IRegisterQueryUpdatedData, ICloneable
    {
        /// <summary>
        /// The DataMember attributes sit on the private fields, so the serialized member names are
        /// the field names, such as addrField, not the property names.
        /// </summary>
        [DataMemberAttribute()]
        private string addrField;

        [DataMemberAttribute()]
        private string descriptionField;

        [DataMemberAttribute()]
        private System.Guid idField;

        [DataMemberAttribute()]
        private string nameField;

        [DataMemberAttribute()]
        private string subnetField;

        [DataMemberAttribute()]
        private string gatewayField;

        [DataMemberAttribute()]
        private Nullable<Int32> typeField;

        [DataMemberAttribute()]
        private Nullable<Int32> vlan_idField;

        /// <summary>
        /// This field is exposed as Status, and "Status" is both the raised event name and the
        /// entry in the changeable list.
        /// </summary>
        [DataMemberAttribute()]
        private NetworkStatus status_idField;

        [DataMemberAttribute()]
        private Boolean stp_idField;
        [DataMemberAttribute()]
        private Nullable<System.Guid> storage_pool_id_idField;
        [DataMemberAttribute()]
        private Nullable<Boolean> is_display_Field;

        /// <summary>
        /// Generates a new Guid on each default construction. Every other field keeps its default:
        /// null strings and nullables, stp false, and the enum's zero value for status.
        /// </summary>
        public network()
        {
            idField = System.Guid.NewGuid();
        }

        /// <summary>
        /// Uses the given id as is and does not generate one. Status, storage_pool_id and
        /// is_display are not parameters and keep their defaults until set through their
        /// properties.
        /// </summary>
        public network(string addr, string description, System.Guid id, string name, string subnet, string gateway, Nullable<Int32> type, Nullable<Int32> vlan_id, bool stp)
        {
            addrField = addr;
            descriptionField = description;
            idField = id;
            nameField = name;
            subnetField = subnet;
            gatewayField = gateway;
            typeField = type;
            vlan_idField = vlan_id;
            stp_idField = stp;
        }

        public string addr
        {
            get { return this.addrField; }
            set
            {
                this.addrField = value;
                OnPropertyChanged(new PropertyChangedEventArgs("addr"));
            }
        }

        public string description
        {
            get { return this.descriptionField; }
            set
            {
                this.descriptionField = value;
                OnPropertyChanged(new PropertyChangedEventArgs("description"));
            }
        }

        /// <summary>
        /// Unlike every other setter, this one raises no PropertyChanged, and id is also absent
        /// from the changeable list.
        /// </summary>
        public System.Guid id
        {
            get { return this.idField; }
            set { this.idField = value; }
        }

        public string name
        {
            get { return this.nameField; }
            set
            {
                this.nameField = value;
                OnPropertyChanged(new PropertyChangedEventArgs("name"));
            }
        }

        public string subnet
        {
            get { return this.subnetField; }
            set
            {
                this.subnetField = value;
                OnPropertyChanged(new PropertyChangedEventArgs("subnet"));
            }
        }

        public string gateway
        {
            get { return this.gatewayField; }
            set
            {
                this.gatewayField = value;
                OnPropertyChanged(new PropertyChangedEventArgs("gateway"));
            }
        }

        public Nullable<Int32> type
        {
            get { return this.typeField; }
            set
            {
                this.typeField = value;
                OnPropertyChanged(new PropertyChangedEventArgs("type"));
            }
        }

        public Nullable<Int32> vlan_id
        {
            get { return this.vlan_idField; }
            set
            {
                this.vlan_idField = value;
                OnPropertyChanged(new PropertyChangedEventArgs("vlan_id"));
            }
        }

        public NetworkStatus Status
        {
            get { return this.status_idField; }
            set
            {
                this.status_idField = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Status"));
            }
        }

        public Boolean stp
        {
            get { return this.stp_idField; }
            set
            {
                this.stp_idField = value;
                OnPropertyChanged(new PropertyChangedEventArgs("stp"));
            }
        }
        public Nullable<System.Guid> storage_pool_id
        {
            get { return this.storage_pool_id_idField; }
            set
            {
                this.storage_pool_id_idField = value;
                OnPropertyChanged(new PropertyChangedEventArgs("storage_pool_id"));
            }
        }
        public Nullable<Boolean> is_display
        {
            get { return this.is_display_Field; }
            set
            {
                this.is_display_Field = value;
                OnPropertyChanged(new PropertyChangedEventArgs("is_display"));
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, e);
        }

        #region IVdcQueryable Members

        /// <summary>
        /// Returns the id Guid boxed as an object. Callers must cast the instance to IVdcQueryable
        /// to reach it.
        /// </summary>
        object IVdcQueryable.QueryableId
        {
            get { return id; }
        }

        /// <summary>
        /// Lists the eleven properties that raise PropertyChanged, under the same strings the
        /// setters use; id is the one property left out. The list is static and shared by every
        /// instance.
        /// </summary>
        private static readonly List<string> _networkProperties = new List<string> { "addr", "description", "name", "subnet", "type", "vlan_id", "Status", "stp", "storage_pool_id", "gateway", "is_display" };
        List<string> IVdcQueryable.ChangeablePropertiesList
        {
            get { return _networkProperties; }
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// MemberwiseClone copies every field value, so the clone keeps the same id. The
        /// PropertyChanged delegate is also copied, so handlers attached to the source are also
        /// called for changes on the clone, with the clone as sender.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }

        #endregion
    }
}
