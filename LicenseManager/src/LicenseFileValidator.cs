using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using LicenseCOMInstaller;
using VdcUtils;

namespace LicenseManager
{
    /// <summary>
    /// Reads a licence file into a TELVATIXLicense and checks that it has the parts the loader
    /// reads (customer, licence with version, file id). Returns null when the file is missing,
    /// is not a licence document or lacks one of them. The product type comes from the
    /// "ProductType" resource; without one it is Unknown.
    /// </summary>
    public static class LicenseFileValidator
    {
        private const string PRODUCT_TYPE_RESOURCE = "ProductType";

        public static TELVATIXLicense Validate(string licenseFile, out ProductType productType)
        {
            productType = ProductType.Unknown;
            if (!File.Exists(licenseFile))
            {
                return null;
            }

            TELVATIXLicense rlic = null;
            try
            {
                var settings = new XmlReaderSettings();
                settings.DtdProcessing = DtdProcessing.Prohibit;
                settings.XmlResolver = null;
                using (XmlReader reader = XmlReader.Create(licenseFile, settings))
                {
                    var serializer = new XmlSerializer(typeof(TELVATIXLicense));
                    if (serializer.CanDeserialize(reader))
                    {
                        rlic = (TELVATIXLicense)serializer.Deserialize(reader);
                    }
                }
            }
            catch (Exception e)
            {
                QLogger.Instance.Error(LicenseManagerMessages.GetMessage("LIC_XML_LOAD_EXCEPTION"), e);
                return null;
            }

            if (rlic == null || rlic.Customer == null || rlic.License == null || rlic.License.version == null || rlic.File == null)
            {
                QLogger.Instance.Error(LicenseManagerMessages.GetMessage("LIC_FILE_VERIFY_FAILURE"));
                return null;
            }

            if (rlic.Resources != null)
            {
                foreach (TELVATIXLicenseResource res in rlic.Resources)
                {
                    if (res.name == PRODUCT_TYPE_RESOURCE && res.value != null && Enum.IsDefined(typeof(ProductType), res.value))
                    {
                        productType = (ProductType)Enum.Parse(typeof(ProductType), res.value);
                    }
                }
            }
            return rlic;
        }
    }
}
