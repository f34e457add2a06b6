/*
 * Defines the sort key that orders license files by modification time, and the loader that turns
 * one file into a license object. Loading first validates the file, then requires a supported
 * version, then verifies the signature and identifiers. Either of the last two failures throws
 * LicenseException, while a null result from the validator is logged and returned.
 */
using System;
using LicenseCOMInstaller;
using VdcUtils;
using System.Xml.Schema;

namespace LicenseManager
{
    public class LicenseFileInfo : IComparable
    {
        private readonly Guid _id;
        private readonly DateTime _modificationDate;

        public Guid ID
        {
            get { return _id; }
        }

        public DateTime ModificationDate
        {
            get { return _modificationDate; }
        }

        public LicenseFileInfo(Guid id, DateTime modificationDate)
        {
            _id = id;
            _modificationDate = modificationDate;
        }

        /// <summary>
        /// Orders by modification date, ascending. It returns 0 only when both dates and ids match,
        /// so two entries with the same date but different ids never count as equal.
        /// </summary>
        public int CompareTo(object obj)
        {
            var other = (LicenseFileInfo) obj;
            if (_modificationDate > other.ModificationDate)
            {
                return 1;
            }
            if (_modificationDate == other.ModificationDate)
            {
                if (_id.Equals(other.ID))
                {
                    return 0;
                }
            }
            return -1;
        }
    }

    /// <summary>
    /// This class loads a license file, validates it and
    /// verifies its version and identifiers.
    /// </summary>
    public class LicenseFileLoader : ILicenseObjectLoader
    {
        public TELVATIXLicense Load(string licenseFile, out ProductType productType)
        {
            TELVATIXLicense rlic = LicenseFileValidator.Validate(licenseFile, out productType);
            if (rlic != null)
            {
                // Only license versions 4.4 and later are supported.
                if (VerifyVersion(rlic.License.version))
                {
                    if (!LicenseSignManager.Verify(licenseFile, rlic))
                    {
                        var msg = LicenseManagerMessages.GetMessage("LIC_FILE_LOAD_EXCEPTION");
                        QLogger.Instance.ErrorFormat(msg, licenseFile);
                        throw new LicenseException();
                    }
                }
                else
                {
                    var msg = LicenseManagerMessages.GetMessage("LIC_UNSUPPORTED_VERSION");
                    QLogger.Instance.ErrorFormat(msg, rlic.License.version);
                    throw new LicenseException();
                }
            }
            else
            {
                // No exception here: the caller receives null and skips the file.
                string msg = LicenseManagerMessages.GetMessage("LIC_FILE_NOT_FOUND");
                QLogger.Instance.ErrorFormat(msg, licenseFile);
            }
                
            return rlic;
        }

        /// <summary>
        /// Splits at the first dot and compares major and minor numbers. "4.4" and "5.0" pass and
        /// "4.3" fails. "4.4.1" fails because "4.1" is not an integer, and a string with no dot
        /// fails.
        /// </summary>
        private static bool VerifyVersion(string version)
        {
            char[] delimiter = { '.' };
            bool success = false;
            string[] arg = version.Split(delimiter, 2);
            if (arg.Length == 2)
            {
                int num1, num2;
                bool ok = Int32.TryParse(arg[0].Trim(), out num1);
                if (ok)
                {
                    ok = Int32.TryParse(arg[1].Trim(), out num2);
                    if (ok)
                        success = (num1 == 4 && num2 >= 4) || (num1 > 4);
                }
            }
            return success;
        }
    }
}
