/*
 * Returns the license manager singleton's answer on whether the license is supported; no query
 * parameters are read.
 */
using LicenseManager;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcUtils;

namespace VdcBLL
{
    internal class IsLicenseSupportedQuery : QueriesCommandBase
    {
        internal IsLicenseSupportedQuery(VdcQueryParametersBase parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteQueryCommand()
        {
            QueryReturnValue.ReturnValue = LicenseManager.LicenseManager.Instance.IsLicenseSupported();
        }
    }
}
