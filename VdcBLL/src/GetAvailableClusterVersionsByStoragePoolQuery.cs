/*
 * Lists the supported cluster compatibility levels usable within a data center. Without a storage
 * pool id it returns every configured SupportedClusterLevels entry. With one, it keeps only levels
 * at or above the pool's compatibility_version, and an unknown pool id yields an empty list.
 */
using System;
using System.Collections.Generic;
using VdcCommon.VdcQueries;
using VdcDAL.DbBroker;
using VdcUtils;
using VdcDAL;

namespace VdcBLL
{
    internal class GetAvailableClusterVersionsByStoragePoolQuery : QueriesCommandBase
    {
        internal GetAvailableClusterVersionsByStoragePoolQuery(GetAvailableClusterVersionsByStoragePoolParameters parameters)
            : base(parameters)
        {
        }

        private GetAvailableClusterVersionsByStoragePoolParameters GetParameters
        {
            get
            {
                // A direct cast, so parameters of another type throw InvalidCastException here
                // instead of giving null.
                return (GetAvailableClusterVersionsByStoragePoolParameters)Parameters;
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
                    // With configured levels 2.1 and 2.2 and a pool at 2.2, only 2.2 is added; a
                    // pool at 2.1 gets both.
                    foreach (Version clusterVersion in Config.GetValue<HashSet<Version>>(ConfigValues.SupportedClusterLevels))
                    {
                        // Skip version below the current one - It's always avaiable even if the data center is uninitialized
                        if (clusterVersion >= storagePool.compatibility_version)
                        {
                            versions.Add(clusterVersion);
                        }
                    }
                }

                QueryReturnValue.ReturnValue = versions;
            }
            else
            {
                // The list is copied from a HashSet, so its order is not guaranteed to be sorted.
                QueryReturnValue.ReturnValue = new List<Version>(Config.GetValue<HashSet<Version>>(ConfigValues.SupportedClusterLevels));
            }
        }
    }
}
