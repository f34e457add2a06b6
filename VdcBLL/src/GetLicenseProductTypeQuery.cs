/*
 * Returns the license manager singleton's current product type as the name of its enum member, a
 * string, rather than as the enum value.
 */
using LicenseCOMInstaller;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcUtils;

namespace VdcBLL
{
    internal class GetLicenseProductTypeQuery : QueriesCommandBase
    {        
        internal GetLicenseProductTypeQuery(VdcQueryParametersBase parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteQueryCommand()
        {
            ProductType productType= LicenseManager.LicenseManager.Instance.ProductType;
            // Enum.GetName returns null when the value matches no defined ProductType member, so
            // the query result can be null.
            string productTypeName = System.Enum.GetName(typeof(ProductType), productType);
            QueryReturnValue.ReturnValue = productTypeName;
        }
    }
}
