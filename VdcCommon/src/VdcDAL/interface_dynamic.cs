/*
 * Describes a network interface as a serializable data contract. It covers address, gateway,
 * subnet, bonding, VLAN, network name, speed, boot protocol and the ids vds_id, vm_guid and
 * vmt_guid. Here the private fields carry the DataMember attributes, and the public properties are
 * plain pass-throughs. Clone gives a memberwise copy.
 */
using System;
using System.Runtime.Serialization;

namespace VdcDAL
{
    [Serializable]
    [DataContract]
    public class interface_dynamic : ICloneable
    {
        public interface_dynamic()
        {
            // In the default constructor, typeField starts at 0 rather than null. The full
            // constructor accepts null for it.
            this.typeField = 0;
        }

        /// <summary>
        /// Values are stored as given, with no cross-checks such as is_bond against bond_name.
        /// vds_name and BootProtocol are not parameters, so they keep null and the enum's zero
        /// value.
        /// </summary>
        public interface_dynamic(
            string addr,
            string bond_name,
            Nullable<int> bond_type,
            string gateway,
            Guid id,
            Nullable<bool> is_bond,
            string mac_addr,
            string name,
            string network_name,
            Nullable<int> speed,
            string subnet,
            Nullable<int> type,
            Nullable<int> vds_id,
            Nullable<int> vlan_id,
            Nullable<Guid> vm_guid,
            Nullable<Guid> vmt_guid,
            string vm_name)
        {
            this.addrField = addr;
            this.bond_nameField = bond_name;
            this.bond_typeField = bond_type;
            this.gatewayField = gateway;
            this.idField = id;
            this.is_bondField = is_bond;
            this.mac_addrField = mac_addr;
            this.nameField = name;
            this.network_nameField = network_name;
            this.speedField = speed;
            this.subnetField = subnet;
            this.typeField = type;
            this.vds_idField = vds_id;
            this.vlan_idField = vlan_id;
            this.vm_guidField = vm_guid;
            this.vmt_guidField = vmt_guid;
            this.vm_nameField = vm_name;
        }

        /// <summary>
        /// Because the attributes sit on the fields, the serialized member names are field names
        /// such as addrField, not property names.
        /// </summary>
        [DataMemberAttribute]
        private string addrField;

        [DataMemberAttribute]
        private string bond_nameField;

        [DataMemberAttribute]
        private Nullable<int> bond_typeField;

        [DataMemberAttribute]
        private string gatewayField;

        [DataMemberAttribute]
        private Guid idField;

        [DataMemberAttribute]
        private Nullable<bool> is_bondField;

        [DataMemberAttribute]
        private string mac_addrField;

        [DataMemberAttribute]
        private string nameField;

        /// <summary>
        /// Neither constructor sets this field; only the vds_name setter fills it.
        /// </summary>
        [DataMemberAttribute]
        private string vds_nameField;

        [DataMemberAttribute]
        private string network_nameField;

        [DataMemberAttribute]
        private Nullable<int> speedField;

        [DataMemberAttribute]
        private string subnetField;

        /// <summary>
        /// This field has no "Field" suffix, so its serialized name is bootProtocol, unlike the
        /// public BootProtocol property.
        /// </summary>
        [DataMemberAttribute]
        private NetworkBootProtocol bootProtocol;
        
        [DataMemberAttribute]
        private Nullable<int> typeField;

        [DataMemberAttribute]
        private Nullable<int> vds_idField;

        [DataMemberAttribute]
        private Nullable<int> vlan_idField;

        [DataMemberAttribute]
        private Nullable<Guid> vm_guidField;

        [DataMemberAttribute]
        private Nullable<Guid> vmt_guidField;

        [DataMemberAttribute]
        private string vm_nameField;

        public string addr
        {
            get
            {
                return this.addrField;
            }
            set
            {
                this.addrField = value;
            }
        }

        public string bond_name
        {
            get
            {
                return this.bond_nameField;
            }
            set
            {
                this.bond_nameField = value;
            }
        }

        public Nullable<int> bond_type
        {
            get
            {
                return this.bond_typeField;
            }
            set
            {
                this.bond_typeField = value;
            }
        }

        public string gateway
        {
            get
            {
                return this.gatewayField;
            }
            set
            {
                this.gatewayField = value;
            }
        }

        public Guid id
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }

        public Nullable<bool> is_bond
        {
            get
            {
                return this.is_bondField;
            }
            set
            {
                this.is_bondField = value;
            }
        }

        public string mac_addr
        {
            get
            {
                return this.mac_addrField;
            }
            set
            {
                this.mac_addrField = value;
            }
        }
        public string name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        public string vds_name 
        {
            get
            {
                return this.vds_nameField;
            }
            set
            {
                this.vds_nameField = value;
            }
        }

        public string network_name
        {
            get
            {
                return this.network_nameField;
            }
            set
            {
                this.network_nameField = value;
            }
        }

        public Nullable<int> speed
        {
            get
            {
                return this.speedField;
            }
            set
            {
                this.speedField = value;
            }
        }

        public string subnet
        {
            get
            {
                return this.subnetField;
            }
            set
            {
                this.subnetField = value;
            }
        }

        public NetworkBootProtocol BootProtocol
        {
            get
            {
                return bootProtocol;
            }
            set
            {
                bootProtocol = value;
            }
        }

        public Nullable<int> type
        {
            get
            {
                return this.typeField;
            }
            set
            {
                this.typeField = value;
            }
        }

        public Nullable<int> vds_id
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

        public Nullable<int> vlan_id
        {
            get
            {
                return this.vlan_idField;
            }
            set
            {
                this.vlan_idField = value;
            }
        }

        public Nullable<Guid> vm_guid
        {
            get
            {
                return this.vm_guidField;
            }
            set
            {
                this.vm_guidField = value;
            }
        }

        public Nullable<Guid> vmt_guid
        {
            get
            {
                return this.vmt_guidField;
            }
            set
            {
                this.vmt_guidField = value;
            }
        }

        public string vm_name 
        {
            get
            {
                return this.vm_nameField;
            }
            set
            {
                this.vm_nameField = value;
            }
        }

        /// <summary>
        /// Returns a memberwise copy typed as Object, which callers must cast back. Each setter
        /// only replaces a field, so setting a property on the clone leaves the original unchanged.
        /// </summary>
        public Object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
