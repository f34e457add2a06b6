/*
 * Builds a placeholder license for when no license can be loaded. It has an invalid customer id, a
 * "No License" description and an unknown version. The name argument is stored as the customer's
 * enterprise, productType is set to -1 cast to ProductType, and Resources is set to null.
 */
using VdcUtils;
using LicenseCOMInstaller;

namespace LicenseManager
{
    /// <summary>
    /// This class creates a placeholder license that carries no resources,
    /// used when no valid license is available.
    /// </summary>
    public class NoLicenseLoader : ILicenseObjectLoader
    {
        private const string DEFAULT_CUSTOMER_ID = "Invalid Customer ID";
        private const string DEFAULT_LICENSE_DESC = "No License";
        private const string DEFAULT_LICENSE_VERSION = "Unknown Version";

        public TELVATIXLicense Load(string name, out ProductType productType)
        {
            productType = (ProductType)(-1);
            // Customer and License are created only if the new object did not already supply them.
            TELVATIXLicense rlic = new TELVATIXLicense();
            if (rlic.Customer == null)
                rlic.Customer = new TELVATIXLicenseCustomer();
            rlic.Customer.id = DEFAULT_CUSTOMER_ID;
            rlic.Customer.enterprise = name;
            if (rlic.License == null)
                rlic.License = new TELVATIXLicenseLicense();
            rlic.License.description = DEFAULT_LICENSE_DESC;
            rlic.License.version = DEFAULT_LICENSE_VERSION;
            rlic.Resources = null;
            return rlic;
        }
    }
}
