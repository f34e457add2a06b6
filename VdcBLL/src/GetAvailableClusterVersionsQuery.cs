/*
 * Lists the cluster compatibility levels a cluster can use. Without a cluster id it returns every
 * configured SupportedClusterLevels entry. With one, it loads the cluster, searches for its hosts
 * in status UP, and keeps each level at or above the cluster's current level that every such host
 * supports according to HandleVdsVersionCommand.CheckClusterVersionSupported. An unknown cluster
 * id yields an empty list.
 */
using System;
using VdcCommon.Interfaces;
using System.Collections.Generic;
using VdcCommon.VdcQueries;
using VdcDAL.DbBroker;
using VdcUtils;
using VdcDAL;

namespace VdcBLL
{
    internal class GetAvailableClusterVersionsQuery : QueriesCommandBase
    {
        internal GetAvailableClusterVersionsQuery(GetAvailableClusterVersionsParameters parameters)
            : base(parameters)
        {
        }

        private GetAvailableClusterVersionsParameters GetParameters
        {
            get
            {
                return (GetAvailableClusterVersionsParameters)Parameters;
            }
        }

        protected override void ExecuteQueryCommand()
        {
            List<Version> versions;

            if (GetParameters.VdsGroupId != null)
            {
                versions = new List<Version>();

                // Get Cluster
                VDSGroup vdsGroup = DbFacade.Instance.GetVDSGroupsByGroupId(GetParameters.VdsGroupId.Value);
                if (vdsGroup != null)
                {
                    // Get Hosts
                    SearchParameters searchParams = new SearchParameters(
                        string.Format("HOST: status = UP and CLUSTER = {0}", vdsGroup.name), SearchType.VDS);
                    // Raising the cap lets every matching host be returned and checked.
                    searchParams.MaxCount = Int32.MaxValue;
                    // Each element is later cast to VDS by the foreach, so the search result must
                    // contain hosts.
                    IEnumerable<IVdcQueryable> vdsList = (IEnumerable<IVdcQueryable>)Backend.Instance.RunQuery(VdcQueryType.Search, searchParams).ReturnValue;

                    // See which host vesion fullfill the requirement
                    foreach (Version clusterVersion in Config.GetValue<HashSet<Version>>(ConfigValues.SupportedClusterLevels))
                    {
                        // Skip version below the current one - It's always avaiable even if cluster is empty
                        if (clusterVersion >= vdsGroup.compatibility_version)
                        {
                            // A level stays available unless some host rejects it; with no UP
                            // hosts the inner loop never runs and every level from the current one
                            // upward is kept.
                            bool clusterVersionAvailable = true;
                            foreach (VDS vds in vdsList)
                            {
                                // Check that the Cluster version is supported by the host
                                if (!HandleVdsVersionCommand.CheckClusterVersionSupported(clusterVersion, vds))
                                {
                                    clusterVersionAvailable = false;
                                    // One host that does not support the level is enough to
                                    // exclude it.
                                    break;
                                }
                            }

                            if (clusterVersionAvailable)
                            {
                                versions.Add(clusterVersion);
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
