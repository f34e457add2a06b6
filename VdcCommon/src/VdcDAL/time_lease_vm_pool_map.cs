using System;
using System.Runtime.Serialization;

namespace VdcDAL
{
    /// <summary>
    /// Leases a VM pool to a user or group (id) from start_time to end_time; type tells which
    /// kind of ad element the id names.
    /// </summary>
    [Serializable, DataContract]
    public class time_lease_vm_pool_map
    {
        public time_lease_vm_pool_map()
        {
        }

        public time_lease_vm_pool_map(DateTime end_time, Guid id, DateTime start_time, int type, int vm_pool_id)
        {
            this.end_time = end_time;
            this.id = id;
            this.start_time = start_time;
            this.type = type;
            this.vm_pool_id = vm_pool_id;
        }

        [DataMember]
        public DateTime end_time { get; set; }

        [DataMember]
        public Guid id { get; set; }

        [DataMember]
        public DateTime start_time { get; set; }

        [DataMember]
        public int type { get; set; }

        [DataMember]
        public int vm_pool_id { get; set; }

        /// <summary>
        /// The map as it was before an update (set by the update commands, not stored).
        /// </summary>
        [DataMember]
        public time_lease_vm_pool_map oldMap { get; set; }
    }
}
