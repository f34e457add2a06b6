/*
 * A query that takes the plain base parameters and whose execution does nothing, so it never sets
 * a return value.
 */
using VdcCommon.VdcQueries;
using VdcDAL;

namespace VdcBLL
{
    internal class GetStorageStatisticsQuery : QueriesCommandBase
    {
        internal GetStorageStatisticsQuery(VdcQueryParametersBase parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteQueryCommand()
        {
        }
    }
}
