using System;
using System.Runtime.Serialization;

namespace VdcDAL
{
    /// <summary>
    /// Records that one VM belongs to one VM pool.
    /// </summary>
    [Serializable, DataContract]
    public class vm_pool_map
    {
        public vm_pool_map()
        {
        }

        public vm_pool_map(Guid vm_guid, Nullable<int> vm_pool_id)
        {
            this.vm_guid = vm_guid;
            this.vm_pool_id = vm_pool_id;
        }

        [DataMember]
        public Guid vm_guid { get; set; }

        [DataMember]
        public Nullable<int> vm_pool_id { get; set; }
    }
}
