using System.Collections.Generic;
using System.Runtime.Serialization;

namespace VdcDAL
{
    /// <summary>
    /// Describes a block-storage LUN, its physical volume, volume group and server connections.
    /// </summary>
    [System.SerializableAttribute()]
    [DataContract]
    public class LUNs
    {
        /// <summary>
        /// The private backing fields are the serialized members; the public properties are not
        /// marked.
        /// </summary>
        [DataMember]
        private string lUN_idField;

        [DataMember]
        private string phisical_volume_idField;

        [DataMember]
        private string volume_group_idField;

        [DataMember]
        private List<storage_server_connections> _lunConnections;

        public LUNs()
        {
        }

        /// <summary>
        /// LunConnections, PathsDictionary and the other properties stay null or default until set.
        /// </summary>
        public LUNs(string lUN_id, string phisical_volume_id, string volume_group_id)
        {
            this.lUN_idField = lUN_id;
            this.phisical_volume_idField = phisical_volume_id;
            this.volume_group_idField = volume_group_id;
        }

        public string LUN_id
        {
            get
            {
                return this.lUN_idField;
            }
            set
            {
                this.lUN_idField = value;
            }
        }

        public string phisical_volume_id
        {
            get
            {
                return this.phisical_volume_idField;
            }
            set
            {
                this.phisical_volume_idField = value;
            }
        }

        public string volume_group_id
        {
            get
            {
                return this.volume_group_idField;
            }
            set
            {
                this.volume_group_idField = value;
            }
        }

        public List<storage_server_connections> LunConnections
        {
            get { return _lunConnections; }
            set { _lunConnections = value; }
        }
        
        /// <summary>
        /// DeviceSize conatians to LUN size in Gig - used for block devices
        /// </summary>
        [DataMember]
        public int DeviceSize { get; set; }

        /// <summary>
        /// VendorName represents the LUN vendor 
        /// </summary>
        [DataMember]
        public string VendorName { get; set; }

        /// <summary>
        /// PathsDictionary contains path names and whether they are connected (i.e. in the same mutiPath as their deviceId)
        /// </summary>
        [DataMember]
        public Dictionary<string, bool> PathsDictionary { get; set; }

        /// <summary>
        /// LunType determines the storage type iSCSI or FCP
        /// </summary>
        [DataMember]
        public StorageType LunType { get; set; }
    }
}
