/*
 * Holds one action type together with the minimal cluster and storage pool version strings it
 * needs. The versions are kept as unparsed strings, and no value is checked when set.
 */
namespace VdcDAL
{
    using NGuid = System.Nullable<System.Guid>;
    using NInt = System.Nullable<int>;

    public class action_version_map
    {
        public action_version_map()
        {
        }

        /// <summary>
        /// Stores the arguments as given; null version strings are accepted.
        /// </summary>
        public action_version_map(VdcCommon.VdcAction.VdcActionType actionType, string clusterMinimalVersion, string storagePoolMinimalVersion)
        {
            this.action_type = actionType;
            this.cluster_minimal_version = clusterMinimalVersion;
            this.storage_pool_minimal_version = storagePoolMinimalVersion;
        }

        public VdcCommon.VdcAction.VdcActionType action_type { get; set; }

        public string cluster_minimal_version { get; set; }

        public string storage_pool_minimal_version { get; set; }
    }
}
