using System;
using VdcDAL;
using VdcDAL.DbBroker;
using System.Linq;
using VdcCommon.VdcQueries;

namespace VdcBLL
{
    /// <summary>
    /// This class is used to query the clusters that are available for a given server CPU
    /// 
    /// </summary>
    /// <seealso cref="VdcBLL.QueriesCommandBase"/>
    internal class GetAvailableClustersByServerCpuQuery : QueriesCommandBase
    {
        internal GetAvailableClustersByServerCpuQuery(GetAvailableClustersByServerCpuParameters parameters)
            : base(parameters)
        {

        }

        /// <summary>
        /// Strongly typed view of Parameters; the cast throws if the wrong parameter type was
        /// supplied.
        /// </summary>
        private GetAvailableClustersByServerCpuParameters GetParameters
        {
            get
            {
                return (GetAvailableClustersByServerCpuParameters)Parameters;
            }
        }

        /// <summary>
        /// This method filters the clusters by the CPUs below the given CPU
        /// 
        /// </summary>
        protected override void ExecuteQueryCommand()
        {
            // Loads every cluster and filters it in memory, so the cost grows with the total
            // cluster count.
            var allClusters = DbFacade.Instance.GetAllVDSGroups();
            // Names of the CPUs that rank below the given CPU for the given version. Only clusters
            // whose cpu_name is in this list are returned.
            var availableCpus = CpuFlagsManagerHandler.GetAllServerCpusBelowCpu(GetParameters.CpuName, GetParameters.Version)
                                                        .Select(a => a.CpuName)
                                                        .ToList();
            // The match is an exact, case-sensitive string comparison. A cluster with a null
            // cpu_name is never included.
            QueryReturnValue.ReturnValue = allClusters.Where(a => availableCpus.Contains(a.cpu_name)).ToList();               
        }
    }
}
