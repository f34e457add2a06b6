using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcCommon.VdcQueries;

namespace VdcDAL
{
    /// <summary>
    /// A cluster of hosts: its cpu name, compatibility version, storage pool and the load
    /// balancing settings (selection algorithm, utilization thresholds, over-commit).
    /// </summary>
    [Serializable, DataContract]
    public class VDSGroup : IVdcQueryable, IRegisterQueryUpdatedData, ICloneable
    {
        /// <summary>
        /// These entries must match the property names exactly, so renaming a property means
        /// editing this list. ID, hypervisor_type and is_initialized are left out. The one list is
        /// shared by every instance.
        /// </summary>
        private static readonly List<string> _vdsGroupProperties = new List<string> { "name", "description", "cpu_name", "selection_algorithm", "high_utilization", "low_utilization", "cpu_over_commit_duration_minutes", "storage_pool_id", "max_vds_memory_over_commit", "compatibility_version" };

        public VDSGroup()
        {
        }

        public VDSGroup(string name, string description, string cpu_name)
        {
            this.name = name;
            this.description = description;
            this.cpu_name = cpu_name;
        }

        [DataMember]
        public int ID { get; set; }

        [DataMember]
        public string name { get; set; }

        [DataMember]
        public string description { get; set; }

        [DataMember]
        public string cpu_name { get; set; }

        [DataMember]
        public VdsSelectionAlgorithm selection_algorithm { get; set; }

        [DataMember]
        public int high_utilization { get; set; }

        [DataMember]
        public int low_utilization { get; set; }

        [DataMember]
        public int cpu_over_commit_duration_minutes { get; set; }

        [DataMember]
        public HypervisorType hypervisor_type { get; set; }

        [DataMember]
        public Nullable<Guid> storage_pool_id { get; set; }

        [DataMember]
        public bool is_initialized { get; set; }

        [DataMember]
        public int max_vds_memory_over_commit { get; set; }

        [DataMember]
        public Version compatibility_version { get; set; }

        public object Clone()
        {
            // This is a shallow copy. Every member is a value type or an immutable string or
            // Version, so the copy shares no mutable state with the original.
            return MemberwiseClone();
        }

        public object QueryableId
        {
            // The int id is boxed on each read, so compare it with Equals, not ==.
            get { return ID; }
        }

        public List<string> ChangeablePropertiesList
        {
            // This returns the shared static list itself. Changing it would change it for every
            // VDSGroup.
            get { return _vdsGroupProperties; }
        }
    }
}
