using System;
using System.Runtime.Serialization;

namespace VdcDAL
{
    /// <summary>
    /// The usage figures of one host as last reported by it: cpu, memory, swap, network and KSM.
    /// Null values mean not reported.
    /// </summary>
    [Serializable]
    [DataContract]
    public class VdsStatistics
    {
        public VdsStatistics()
        {
        }

        /// <summary>
        /// This is not nullable. It stays 0 unless it is set.
        /// </summary>
        [DataMember]
        public int vds_id { get; set; }

        /// <summary>
        /// The nullable figures stay null until a report sets them. Read them through HasValue, or
        /// .Value will throw.
        /// </summary>
        [DataMember]
        public Nullable<decimal> cpu_idle { get; set; }

        [DataMember]
        public Nullable<decimal> cpu_load { get; set; }

        [DataMember]
        public Nullable<decimal> cpu_sys { get; set; }

        [DataMember]
        public Nullable<decimal> cpu_user { get; set; }

        [DataMember]
        public Nullable<int> usage_cpu_percent { get; set; }

        [DataMember]
        public Nullable<int> usage_mem_percent { get; set; }

        [DataMember]
        public Nullable<int> usage_network_percent { get; set; }

        [DataMember]
        public Nullable<long> mem_available { get; set; }

        [DataMember]
        public Nullable<long> mem_shared { get; set; }

        [DataMember]
        public Nullable<long> swap_free { get; set; }

        [DataMember]
        public Nullable<long> swap_total { get; set; }

        [DataMember]
        public Nullable<int> ksm_cpu_percent { get; set; }

        [DataMember]
        public Nullable<long> ksm_pages { get; set; }

        /// <summary>
        /// The state is nullable, so it can be true, false or not reported.
        /// </summary>
        [DataMember]
        public Nullable<bool> ksm_state { get; set; }
    }
}
