/*
 * Loads every .lic file in one directory, oldest modification time first, and merges each loaded
 * license into a single LicenseSettings object. It then checks the merged MAC address against the
 * engine's network cards. Each file goes through LicenseFileLoader, which throws on a bad
 * signature or unsupported version; that exception stops the loop and marks the result as having
 * no license. The result is also flagged as having no license when no merge succeeded or the MAC
 * check fails. Stage is set to MERGE once any merge has succeeded.
 */
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using VdcUtils;
using VdcCommon.VdcQueries;
using System;
using System.Collections.Generic;
using System.IO;
using LicenseCOMInstaller;
using ObvoNor;
namespace LicenseManager
{
    public sealed class LicenseFileManager
    {
        private const string EXT = "*.lic";
        private readonly LicenseFileLoader _licenseFileLoader = new LicenseFileLoader();
        private LicenseFileStage _stage;

        public LicenseFileStage Stage
        {
            get { return _stage; }
            set { _stage = value; }
        }

        /// <summary>
        ///  Sorted files by their modification date in an ascending order (latest file is the last one).        
        /// </summary>
        /// <param name="files">files to sort.</param>
        /// <returns>sorted files.</returns>
        private static IList<string> sortFilesByDateModification(IEnumerable<string> files)
        {
            // Keys are compared by last write time, so Values come out oldest first. A fresh Guid
            // per file keeps two files with the same time from comparing as equal keys, which Add
            // would reject.
            var sortedFiles = new SortedList<LicenseFileInfo, string>();
            try
            {
                Guid id;
                FileInfo fi;
                LicenseFileInfo fileInfo;
                foreach (string file in files)
                {
                    id = Guid.NewGuid();
                    fi = new FileInfo(file);
                    fileInfo = new LicenseFileInfo(id, fi.LastWriteTimeUtc);
                    sortedFiles.Add(fileInfo, file);
                }
            }
            catch (Exception e)
            {
                // On any failure the error is logged with an empty message, and the files added so
                // far are still returned.
                QLogger.Instance.Error("", e);
            }
            return sortedFiles.Values;
        }

        /// <summary>
        /// Replace special character(colons and hyphens) 
        /// with underscores of two strings in order to compare them.
        /// </summary>
        /// <param name="val">the string to be modified.</param>
        private static void OmitSpecialCharacters(ref string val)
        {
            // For example, "00:1A-2B" becomes "00_1A_2B", so the same address written with colons
            // or hyphens compares equal. Letter case is not changed, so the comparison stays
            // case-sensitive.
            char[] delimiters = { ':', '-' };
            foreach (var c in delimiters)
            {
                val = val.Replace(c, '_');
            }
        }

        /// <summary>
        /// Validating MAC address from license file and manager's LocalMACAddress.
        /// </summary>
        /// <param name="licenseSettings">License Settings object contains localMACAddress attribute.</param>
        /// <returns>
        /// Valid in the following terms: 
        ///         1. No LocalMACAddress in license file.
        ///         2. LocalMACAddress value appears in one of engine's network cards. 
        /// </returns>
        private static bool ValidateMACAddress(LicenseSettings licenseSettings)
        {
            bool ok = false;
            string localMACAddress = licenseSettings.GetResource(new ResourceNameTypePair("MACAddress", "string"));
            // An empty resource means the license names no MAC address, which counts as valid
            // without querying the backend.
            if (localMACAddress != String.Empty)
            {
                bool isMACAddressExist = false;
                OmitSpecialCharacters(ref localMACAddress);
                // Asks the backend for the engine's MAC addresses and casts the return value to a
                // list of strings.
                VdcQueryReturnValue vdcQueryReturnValue = LicenseManager.Instance.Backend.RunQuery(VdcQueryType.GetMACAddress, new VdcQueryParametersBase());
                var engineMACAddresses = (List<string>)vdcQueryReturnValue.ReturnValue;
                foreach (var engineMACAddress in engineMACAddresses)
                {
                    string curMacAddress = engineMACAddress;
                    OmitSpecialCharacters(ref curMacAddress);
                    if (curMacAddress == localMACAddress)
                    {
                        ok = true;
                        isMACAddressExist = true;
                        break;
                    }
                }
                if (!isMACAddressExist)
                {
                    string msg = LicenseManagerMessages.GetMessage("LIC_FILE_VERIFY_INVALID_MAC_ADDRESS");
                    QLogger.Instance.ErrorFormat(msg, localMACAddress);
                }
            }
            else
            {
                ok = true;
            }
            return ok;
        }

        /// <summary>
        /// Load licenses from a path.
        /// </summary>
        /// <param name="path">A path that contains license files.</param>
        /// <param name="productType">Permitted product type</param>
        /// <returns>License settings object that contains all of the licenses data.</returns>
        public LicenseSettings Load(string path, out ProductType productType)
        {
            // Placeholder until the file loader assigns it. After the loop it holds the value from
            // the last file attempted.
            productType = (ProductType)(-1);
            var settings = new LicenseSettings();
            if (!Directory.Exists(path))
            {
                string msg = LicenseManagerMessages.GetMessage("LIC_DIRECTORY_NOT_FOUND");
                QLogger.Instance.ErrorFormat(msg, path);
            }
            else
            {
                string[] files = Directory.GetFiles(path, EXT, SearchOption.TopDirectoryOnly);
                // Oldest first, so each later file is merged on top of the earlier ones.
                IList<string> sortedFiles = sortFilesByDateModification(files);
                bool haveLicense = false;
                foreach (string file in sortedFiles)
                {
                    TELVATIXLicense rlic;
                    try
                    {
                        string msg = LicenseManagerMessages.GetMessage("LIC_TRYING_TO_LOAD_FILE");
                        QLogger.Instance.InfoFormat(msg, file);
                        rlic = _licenseFileLoader.Load(file, out productType);
                    }
                    catch (LicenseException e)
                    {
                        var msg = LicenseManagerMessages.GetMessage("LIC_CORRUPTED_FILE_FOUND");
                        QLogger.Instance.Error(msg, e);
                        haveLicense = false;
                        // One failing file marks the whole result as having no license, even if
                        // earlier files merged, and later files are not tried. Data already merged
                        // stays in settings.
                        break;
                    }
                    // A null result means the validator returned nothing for this file; it is
                    // skipped without marking the state.
                    if (rlic != null)
                    {
                        bool merge = settings.Merge(rlic);
                        // Once any merge returns true, haveLicense stays true for the rest of the
                        // loop.
                        haveLicense = haveLicense ? true : merge;
                        if (haveLicense)
                        {
                            _stage = LicenseFileStage.MERGE;
                        }
                    }
                }
                // Runs even when no file was loaded, against whatever the settings hold.
                bool isValidated = ValidateMACAddress(settings);
                if (!haveLicense || !isValidated)
                {
                    settings.IsInNoLicenseState = true;
                }
            }
            return settings;
        }
    }
}
