/*
 * Builds a license object by name and reports the product type it covers.
 */
namespace LicenseManager
{
    public interface ILicenseObjectLoader
    {
        TELVATIXLicense Load(string name, out LicenseCOMInstaller.ProductType productType);
    }
}
