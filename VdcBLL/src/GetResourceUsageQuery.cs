/*
 * Asks the license manager singleton for the usage of one named resource, taken from the query
 * parameters, and returns its answer.
 */
using LicenseManager;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcUtils;

namespace VdcBLL
{
    internal class GetResourceUsageQuery : QueriesCommandBase
    {
        internal GetResourceUsageQuery(VdcQueryParametersBase parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteQueryCommand()
        {
            // The 'as' cast gives null for any other parameter type, and reading ResourceName then
            // throws NullReferenceException.
            QueryReturnValue.ReturnValue = LicenseManager.LicenseManager.Instance.GetResourceUsage(
                (Parameters as GetResourceUsageParameters).ResourceName);
        }


    }
}
