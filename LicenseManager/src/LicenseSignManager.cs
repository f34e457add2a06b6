using VdcUtils;
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Xml;
using ObvoNor;
namespace LicenseManager
{
    /// <summary>
    /// License signe manager. this class is responsive for 
    /// loading, validating and signing license files.
    /// </summary>
    public class LicenseSignManager
    {
        /// <summary>
        /// The fingerprint is read from configuration once, when the type is first used; assigning
        /// the property later replaces it.
        /// </summary>
        static LicenseSignManager()
        {
            CertificationFingerPrint = Config.GetValue<string>(ConfigValues.LicenseCertificateFingerPrint);
        }
        private static string _certificationFingerPrint;
        /// <summary>
        /// Load xml and validate its structure.
        /// </summary>
        /// <param name="fileName">xml file path.</param>
        /// <returns>a valid xmlDocument for success, null/exception otherwise.</returns>
        private static XmlDocument loadXml(string fileName)
        {            
            var xmlDoc = new XmlDocument();
            try
            {
                // A null resolver stops the document from fetching external entities or DTDs while
                // loading.
                xmlDoc.XmlResolver = null;
                // Whitespace must be kept exactly, or the bytes hashed at check time would differ
                // from those signed.
                xmlDoc.PreserveWhitespace = true;
                xmlDoc.Load(fileName);               
            }
            catch (Exception e)
            {
                string msg = LicenseCOMInstaller.LicenseManagerMessages.GetMessage("LIC_XML_LOAD_EXCEPTION");
                QLogger.Instance.Error(msg, e);
            }
            // On a load failure an empty document is returned, not null, so verification then
            // fails on the signature count.
            return xmlDoc;
        }

        /// <summary>
        /// Validates a given xml with a certificate file.
        /// All the certificate's properties must be legal and existed.
        /// The xml must have only one signature tag, which is defines its own signing method and signature value.
        /// </summary>
        /// <param name="doc">xmlDocument which contains the value that the xml file had.(The xml is loaded  and contains already the signature.)</param>
        /// <param name="cert">certificate that contains the appropriate signature to the xml.</param>
        /// <returns>true for validation success, otherwise false.</returns>
        private static bool verifyXml(XmlDocument doc, X509Certificate2 cert)
        {
            if (doc == null || cert == null)
            {
                return false;
            }
            var signedXml = new SignedXml(doc);
            XmlNodeList nodeList = doc.GetElementsByTagName("Signature");
            // Exactly one Signature element is accepted; none or several fail verification.
            if (nodeList.Count != 1)
            {
                string msg = LicenseCOMInstaller.LicenseManagerMessages.GetMessage("LIC_FAILED_TO_VERIFY_SIGNATURE");
                QLogger.Instance.ErrorFormat(msg, nodeList.Count);
                return false;
            }
            try
            {
                signedXml.LoadXml((XmlElement)nodeList[0]);
            }
            catch (Exception e)
            {
                string msg = LicenseCOMInstaller.LicenseManagerMessages.GetMessage("LIC_INVALID_SIGNATURE_FORMAT");
                QLogger.Instance.Error(msg, e);
                return false;
            }
            // Passing true checks only the signature value against the certificate, not its trust
            // chain.
            return signedXml.CheckSignature(cert, true);
        }
        /// <summary>
        /// Sets the _certificationFingerPrint from a given value.
        /// </summary>
        public static string CertificationFingerPrint
        {
            get { return _certificationFingerPrint; }
            set { _certificationFingerPrint = value; }
        }

        /// <summary>
        /// Signing an xml with a certificate, inculding creating signedXml object.
        /// </summary>
        /// <param name="doc">an xmlDocument that represents the file data, before signing.</param>
        /// <param name="cert">certificate that used for signing xml.</param>
        /// <returns>true for success, false otherwise.</returns>
        private static bool signXml(XmlDocument doc, X509Certificate2 cert)
        {
            if (doc == null || cert == null)
            {
                return false;
            }
            try
            {
                var signedXml = new SignedXml(doc);
                signedXml.SigningKey = cert.PrivateKey;
                var reference = new Reference();
                // An empty Uri signs the whole document; the enveloped transform leaves the
                // Signature element itself out of the digest.
                reference.Uri = "";
                var env = new XmlDsigEnvelopedSignatureTransform();
                reference.AddTransform(env);
                signedXml.AddReference(reference);
                // Compute the signature.
                signedXml.ComputeSignature();

                // Get the XML representation of the signature and save it to an XmlElement object.
                XmlElement xmlDigitalSignature = signedXml.GetXml();

                // Append the element to the XML document.
                if (doc.DocumentElement != null)
                    doc.DocumentElement.AppendChild(doc.ImportNode(xmlDigitalSignature, true));
            }
            catch (ArgumentNullException e)
            {
                string msg = LicenseCOMInstaller.LicenseManagerMessages.GetMessage("LIC_SIGN_ARGUMENT_NULL_EXCEPTION");
                QLogger.Instance.Error(msg, e);
                return false;
            }
            catch (ArgumentException e)
            {
                string msg = LicenseCOMInstaller.LicenseManagerMessages.GetMessage("LIC_SIGN_ARGUMENT_EXCEPTION");
                QLogger.Instance.Error(msg, e);
                return false;
            }
            catch (InvalidOperationException e)
            {
                string msg = LicenseCOMInstaller.LicenseManagerMessages.GetMessage("LIC_SIGN_INVALID_OPERATION_EXCEPTION");
                QLogger.Instance.Error(msg, e);
                return false;               
            }
            catch (CryptographicException e)
            {
                string msg = LicenseCOMInstaller.LicenseManagerMessages.GetMessage("LIC_SIGN_CRYPTOGRAPHIC_EXCEPTION");
                QLogger.Instance.Error(msg, e);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Load given xmlDocument file.
        /// </summary>
        /// <param name="licenseFile">full path including file name.</param>
        /// <returns>xmlDocument object that represents the file.</returns>
        private static XmlDocument getXmlDocument(string licenseFile)
        {
            var retDocument = new XmlDocument();
            try
            {
                retDocument.XmlResolver = null;
                retDocument.PreserveWhitespace = true;
                retDocument.Load(licenseFile);                
            }
            catch (Exception e)
            {
                string msg = LicenseCOMInstaller.LicenseManagerMessages.GetMessage("LIC_XML_LOAD_EXCEPTION");
                QLogger.Instance.Error(msg, e);
            }
            return retDocument;
        }

        /// <summary>
        /// Verify given license file.
        /// </summary>
        /// <param name="licenseFile">full path including file name.</param>
        /// <param name="telvatixLicense">TELVATIXLicense Object</param>
        /// <returns>true for success, false otherwise.</returns>
        public static bool Verify(string licenseFile, TELVATIXLicense telvatixLicense)
        {           
            bool success = false;
            try
            {
                string errMsg;
                X509Certificate2 cert =
                    ObvoNor.EncryptionUtils.GetCertificate(StoreName.TrustedPublisher, CertificationFingerPrint, out errMsg);
                if (cert == null)
                {
                    QLogger.Instance.Error(errMsg);
                }
                else if (!verifyXml(getXmlDocument(licenseFile), cert))
                {
                    string msg = LicenseCOMInstaller.LicenseManagerMessages.GetMessage("LIC_FAILED_TO_VERIFY_FILE");
                    QLogger.Instance.ErrorFormat(msg, licenseFile);
                }
                else
                {
                    success = ValidateLicenseFileSettings(telvatixLicense);
                }
            } 
            catch(Exception ex)
            {
                success = false;
                string msg = LicenseCOMInstaller.LicenseManagerMessages.GetMessage("LIC_FAILED_TO_VERIFY_FILE");
                // Only the inner exception is logged, which is null when the exception has no
                // inner one.
                QLogger.Instance.Error(msg, ex.InnerException);
            }
            return success;
        }

        /// <summary>
        /// A null customer id fails without asking the license manager.
        /// </summary>
        private static bool ValidateCustomerId(TELVATIXLicense telvatixLicense)
        {
            bool success = true;
            if (telvatixLicense.Customer.id == null || !LicenseManager.Instance.ValidateCustomerID(telvatixLicense.Customer.id))
            {
                // Logs the message key itself as the format string, not a looked-up message.
                QLogger.Instance.ErrorFormat("LIC_FILE_VERIFY_INVALID_CUSTOMER", telvatixLicense.Customer.id);
                success = false;
            }         
            return success;
        }

        private static bool ValidateLicenseId(TELVATIXLicense telvatixLicense)
        {
            bool success = true;
            if (telvatixLicense.License.id == null || !LicenseManager.Instance.ValidateLicenseID(telvatixLicense.License.id))
            {
                QLogger.Instance.ErrorFormat("LIC_FILE_VERIFY_INVALID_LICENSE", telvatixLicense.License.id);
                success = false;
            }
            return success;
        }

        private static bool ValidateFileId(TELVATIXLicense telvatixLicense)
        {
            bool success = true;
            // A failure here is logged as a duplicate file.
            if (telvatixLicense.File.id == null || !LicenseManager.Instance.ValidateFileID(telvatixLicense.File.id))
            {
                QLogger.Instance.ErrorFormat("LIC_FILE_VERIFY_DUPLICATE_FILE", telvatixLicense.File.id);
                success = false;
            }
            return success;
        }

        private static bool ValidateLicenseFileSettings(TELVATIXLicense telvatixLicense)
        {
            // Short-circuits, so only the first failing id is logged.
            bool success = ValidateCustomerId(telvatixLicense) &&
                           ValidateLicenseId(telvatixLicense) && ValidateFileId(telvatixLicense);         

            return success;
        }
       
        /// <summary>
        /// Sign given license file.
        /// </summary>
        /// <param name="licFile">full path including file name.</param>
        /// <returns>true for success, false otherwise.</returns>
        public static bool Sign(string licFile)
        {
            string errMsg;
            try
            {
                XmlDocument xml = loadXml(licFile);
                X509Certificate2 cert =
                    ObvoNor.EncryptionUtils.GetCertificate(StoreName.TrustedPublisher, CertificationFingerPrint, out errMsg);
                if (cert == null)
                {
                    QLogger.Instance.Error(errMsg);
                    return false;
                }
                bool isSigned = signXml(xml, cert);
                if (!isSigned)
                {
                    errMsg = LicenseCOMInstaller.LicenseManagerMessages.GetMessage("LIC_INSTALLER_FAILED_TO_SIGN_FILE");
                    QLogger.Instance.ErrorFormat(errMsg, licFile);
                    return false;
                }
                xml.Save(licFile + ".lic");
            }
            catch (XmlException e)
            {
                string msg = LicenseCOMInstaller.LicenseManagerMessages.GetMessage("LIC_INSTALLER_FAILED_TO_SIGN_XML");
                QLogger.Instance.Error(String.Format(msg, licFile), e);
                return false;
            }
            catch (Exception ex)
            {
                string msg = LicenseCOMInstaller.LicenseManagerMessages.GetMessage("LIC_INSTALLER_FAILED_TO_SIGN_GENERAL");
                QLogger.Instance.Error(String.Format(msg, licFile), ex);
                return false;
            }
            return true;
        }
    }
}
