/*
 * Returns the license properties reported by the license manager singleton, unchanged, as the
 * query result; no query parameters are read.
 */
using LicenseCOMInstaller;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcUtils;

namespace VdcBLL
{
    internal class GetLicensePropertiesQuery : QueriesCommandBase
    {        
        internal GetLicensePropertiesQuery(VdcQueryParametersBase parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteQueryCommand()
        {
            QueryReturnValue.ReturnValue = LicenseManager.LicenseManager.Instance.GetLicenseProperties();
        }
    }
}
