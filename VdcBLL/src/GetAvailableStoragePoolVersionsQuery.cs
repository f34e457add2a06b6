/*
 * Lists the compatibility levels a data center can be set to. Without a pool id it returns every
 * configured SupportedClusterLevels entry. With one, it loads the pool and its clusters and keeps
 * each level that is at or above the pool's current level and not above any cluster's level. An
 * unknown pool id yields an empty list.
 */
using System;
using System.Collections.Generic;
using VdcCommon.VdcQueries;
using VdcDAL.DbBroker;
using VdcUtils;
using VdcDAL;

namespace VdcBLL
{
    internal class GetAvailableStoragePoolVersionsQuery : QueriesCommandBase
    {
        internal GetAvailableStoragePoolVersionsQuery(GetAvailableStoragePoolVersionsParameters parameters)
            : base(parameters)
        {
        }

        private GetAvailableStoragePoolVersionsParameters GetParameters
        {
            get
            {
                return (GetAvailableStoragePoolVersionsParameters)Parameters;
            }
        }

        protected override void ExecuteQueryCommand()
        {
            List<Version> versions;

            if (GetParameters.StoragePoolId != null)
            {
                versions = new List<Version>();

                // Get Storage Pool
                storage_pool storagePool = DbFacade.Instance.GetStoragePoolById(GetParameters.StoragePoolId.Value);
                if (storagePool != null)
                {
                    // Clusters are read once and reused for every candidate level.
                    List<VDSGroup> clusters = DbFacade.Instance.GetVDSGroupsByStoragePoolId(storagePool.id);

                    foreach (Version poolVersion in Config.GetValue<HashSet<Version>>(ConfigValues.SupportedClusterLevels))
                    {
                        // Skip version below the current one - It's always avaiable even if there are no hosts
                        if (poolVersion >= storagePool.compatibility_version)
                        {
                            // Pool at 2.1 with clusters at 2.2 and 2.1: level 2.1 passes, 2.2
                            // fails against the 2.1 cluster, so the result is [2.1]; with no
                            // clusters every level from the current one upward is kept.
                            bool poolVersionAvailable = true;
                            foreach (VDSGroup cluster in clusters)
                            {
                                // Pool can only be granter level than the clusters
                                if (poolVersion > cluster.compatibility_version)
                                {
                                    poolVersionAvailable = false;
                                    // One cluster below the level is enough to exclude it.
                                    break;
                                }
                            }

                            if (poolVersionAvailable)
                            {
                                versions.Add(poolVersion);
                            }
                        }
                    }
                }

                QueryReturnValue.ReturnValue = versions;
            }
            else
            {
                QueryReturnValue.ReturnValue = new List<Version>(Config.GetValue<HashSet<Version>>(ConfigValues.SupportedClusterLevels));
            }
        }
    }
}
