using System;
using System.Configuration;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace ObvoNor
{
    /// <summary>
    /// Wraps RSA certificate encryption and configuration-file protection. Every public entry point
    /// reports failure through an error string and never rethrows.
    /// </summary>
    public class EncryptionUtils
    {
        /// <summary>
        /// Shared by both private helpers, so only one RSA key operation runs at a time across all
        /// instances.
        /// </summary>
        private static readonly object _locker = new object();

        /// <summary>
        /// encrypt a string with a given X509Certificate2
        /// </summary>
        /// <param name="source">string to be encrypted</param>
        /// <param name="cert">certificate to use</param>
        /// <param name="error"> returns error, or empty string if none</param>
        /// <returns> base64 string of encrypted value</returns>
        static string Encrypt(string source, X509Certificate2 cert, out string error)
        {
            error = string.Empty;
            var encryptedValue = string.Empty;
            try
            {
                // The input is UTF-8 encoded as is, so a decrypt of the result reproduces it
                // exactly. ASCII input yields the same bytes as before.
                var sourceBytes = Encoding.UTF8.GetBytes(source);
                lock (_locker)
                {
                    using (var publicKey = (RSACryptoServiceProvider)cert.PublicKey.Key)
                    {
                        // With false the padding is PKCS#1 v1.5, which limits the plaintext to the
                        // key size in bytes minus 11. For a 2048-bit key that is 256 - 11 = 245
                        // bytes. Longer input throws and ends up in error.
                        var encryptedBytes = publicKey.Encrypt(sourceBytes, false);
                        // Clear runs before the ciphertext is converted. The encrypted bytes are
                        // already held in a local array.
                        publicKey.Clear();
                        encryptedValue = Convert.ToBase64String(encryptedBytes);
                    }
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }

            // Any empty result overwrites error with the generic message, including an exception
            // message set above.
            if (encryptedValue == string.Empty)
            {
                error = EncryptionManagerMessages.GetMessage("CRYPT_FAILED_TO_ENCRYPT");
            }

            return encryptedValue;
        }

        /// <summary>
        /// decrypt a string with a given X509Certificate2
        /// </summary>
        /// <param name="source">base64 encoded string to be decrypted</param>
        /// <param name="cert">certificate to use</param>
        /// <param name="error">returns error, or empty string if none</param>
        /// <returns> decrypted value</returns>
        static string Decrypt(string source, X509Certificate2 cert, out string error)
        {
            error = string.Empty;
            string decoded = string.Empty;
            try
            {
                var encryptedBytes = Convert.FromBase64String(source);
                lock (_locker)
                {
                    // Without a private key nothing is decrypted. The result stays empty and error
                    // reports the missing key.
                    if (!cert.HasPrivateKey)
                    {
                        error = "The certificate has no private key.";
                    }
                    else
                    {
                        using (RSACryptoServiceProvider privateKey = (RSACryptoServiceProvider)cert.PrivateKey)
                        {
                            // The padding flag must match the one used in Encrypt. A mismatch or a
                            // wrong key throws and is caught below.
                            var decryptedBytes = privateKey.Decrypt(encryptedBytes, false);
                            privateKey.Clear();
                            var codec = new System.Text.UTF8Encoding();
                            decoded = codec.GetString(decryptedBytes);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
            }

            return decoded;
        }
        
        /// <summary>
        /// encrypt a string with a given certificate using public key
        /// </summary>
        /// <param name="source">string to be encrypted</param>
        /// <param name="certificateFile"> .cer or .pfx file name including path</param>
        /// <param name="passwd"> provide if using .pfx certificate else use an empty string</param>
        /// <param name="error"> returns error, or empty string if none</param>
        /// <returns>base64 string of encrypted value</returns>
        [ComVisible(true)]
        public string Encrypt(string source, string certificateFile, string passwd, out string error)
        {
            error = string.Empty;
            var encryptedValue = string.Empty;
            // A null source throws NullReferenceException here, outside the try. Whitespace-only
            // input skips encryption and falls through to the generic failure message.
            if (!string.IsNullOrEmpty(source.Trim()))
            {
                try
                {
                    var certificate = new X509Certificate2(certificateFile, passwd);
                    encryptedValue = Encrypt(source, certificate, out error);
                }
                catch(CryptographicException ex)
                {
                    error = ex.Message;
                }
            }
            if (encryptedValue == string.Empty)
            {
                error = EncryptionManagerMessages.GetMessage("CRYPT_FAILED_TO_ENCRYPT");
            }

            return encryptedValue;
        }

        /// <summary>
        /// decrypt a string with a certificate (.cer or .pfx) provided, using private key
        /// </summary>
        /// <param name="source">string to be decrypted</param>
        /// <param name="certificateFile">certificate .cer or .pfx (containing private key) file name including path</param>
        /// <param name="passwd"> provide if using .pfx certificate else use an empty string</param>
        /// <param name="error">returns error, or empty string if none</param>
        /// <returns>decrypted value</returns>
        [ComVisible(true)]
        public string Decrypt(string source, string certificateFile, string passwd, out string error)
        {
            error = string.Empty;
            // Decrypt starts from the input itself. Whitespace-only input is returned unchanged,
            // with no error.
            var decryptedValue = source;
            if (!string.IsNullOrEmpty(source.Trim()))
            {
                try
                {
                    var certificate = new X509Certificate2(certificateFile, passwd);
                    // If the certificate has no private key, this yields an empty string with a
                    // non-empty error.
                    decryptedValue = Decrypt(source, certificate, out error);
                }
                catch(CryptographicException ex)
                {
                    error = ex.Message;
                }
            }

            return decryptedValue;
        }

        /// <summary>
        /// Encrypts a string with a given certificate thumbPrint using public key
        /// </summary>
        /// <param name="source">string to be encrypted</param>
        /// <param name="certificateFingerPrint"> certificate thumbprint</param>
        /// <param name="error"> returns error, or empty string if none</param>
        /// <returns>base64 string of encrypted value</returns>
        public static string Encrypt(string source, string certificateFingerPrint, out string error)
        {
            error = string.Empty;
            var encryptedValue = string.Empty;
            if (!string.IsNullOrEmpty(source.Trim()))
            {
                try
                {
                    // The lookup uses the Personal (My) store. The machine store is searched
                    // first, then the current user's.
                    var cert = GetCertificate(StoreName.My, certificateFingerPrint, out error);
                    // A non-empty error means no certificate was returned, so encryption is
                    // skipped.
                    if (error == string.Empty)
                    {
                        encryptedValue = Encrypt(source, cert, out error);
                    }
                }
                catch(CryptographicException ex)
                {
                    error = ex.Message;
                }
            }
            if (encryptedValue == string.Empty)
            {
                // The generic message is prefixed to any specific cause. If there is no cause, the
                // result ends in "; " followed by nothing.
                error = EncryptionManagerMessages.GetMessage("CRYPT_FAILED_TO_ENCRYPT") + "; " + error;
            }

            return encryptedValue;
        }

        /// <summary>
        /// Decrypts a string with a given certificate thumbPrint using private key
        /// </summary>
        /// <param name="source">string to be decrypted</param>
        /// <param name="certificateFingerPrint"> certificate thumbprint</param>
        /// <param name="error"> returns error, or empty string if none</param>
        /// <returns> decrypted value</returns>
        public static string Decrypt(string source, string certificateFingerPrint, out string error)
        {
            error = string.Empty;
            // On a lookup failure the original source comes back, not an empty string. Callers
            // must check error.
            var decryptedValue = source;
            if (!string.IsNullOrEmpty(source.Trim()))
            {
                try
                {
                    var cert = GetCertificate(StoreName.My, certificateFingerPrint, out error);
                    if (error == string.Empty)
                    {
                        decryptedValue = Decrypt(source, cert, out error);
                    }
                }
                catch(CryptographicException ex)
                {
                    error = ex.Message;
                }
            }

            return decryptedValue;
        }

        /// <summary>
        /// verify if the name is a password
        /// </summary>
        /// <param name="name">param name</param>
        /// <returns>true if the name ends with "password"</returns>
        public static bool IsPassword(string name)
        {
            // The match is case-insensitive on the suffix. For example, "DbPassword" and
            // "PASSWORD" both return true. A null name throws.
            return name.ToLower().EndsWith("password");
        }

        /// <summary>
        /// Gets the X509Certificate2 corresponding to the given fingerPrint
        /// </summary>
        /// <param name="storeName">store name</param>
        /// <param name="certificateFingerPrint">certificate thumbprint</param>
        /// <param name="error"> returns error, or empty string if none</param>
        /// <returns>X509Certificate2 certificate if found else null</returns>
        public static X509Certificate2 GetCertificate(StoreName storeName, string certificateFingerPrint, out string error)
        {
            error = string.Empty;
            X509Certificate2 cert = null;
            X509Store store = null;
            try
            {
                store = new X509Store(storeName, StoreLocation.LocalMachine);
                store.Open(OpenFlags.ReadOnly);

                // With validOnly false, expired or untrusted certificates still match. The
                // thumbprint must be given exactly as the store expects it.
                var certs = store.Certificates.Find(X509FindType.FindByThumbprint, certificateFingerPrint, false);

                // A machine-store result is used only when exactly one certificate matches. Zero
                // or several matches both fall back to the user store.
                if (certs.Count == 1)
                {
                    cert = certs[0];
                }
                else
                {
                    // The machine store object is replaced here without Close. Only the user store
                    // is closed in finally.
                    store = new X509Store(storeName, StoreLocation.CurrentUser);
                    store.Open(OpenFlags.ReadOnly);
                    certs = store.Certificates.Find(X509FindType.FindByThumbprint, certificateFingerPrint, false);

                    switch (certs.Count)
                    {
                        case 0:
                            // Passing the count is harmless because this message has no
                            // placeholder.
                            error = string.Format(EncryptionManagerMessages.GetMessage("CRYPT_INSTALLER_FAILED_TO_SIGN_NO_CERT"), certs.Count);
                            break;
                        case 1:
                            cert = certs[0];
                            break;
                        default:
                            error = string.Format(EncryptionManagerMessages.GetMessage("CRYPT_MULTIPLE_CERTIFICATES_FOUND"), certs.Count);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception from either store opening is reported as a failure to open the
                // store, with the exception message appended.
                error = string.Format("{0},{1}",string.Format(EncryptionManagerMessages.GetMessage("CRYPT_FAILED_TO_OPEN_CERTIFICATE_STORE"), storeName), ex.Message);
            }
            finally
            {
                if (store != null)
                {
                    store.Close();
                }

                // This guarantees that a null return always comes with a non-empty error.
                if (cert == null && error == string.Empty)
                {
                    error = EncryptionManagerMessages.GetMessage("CRYPT_INSTALLER_FAILED_TO_SIGN_NO_CERT");
                }
            }

            return cert;
        }

        /// <summary>
        /// encrypt xml config file fields connection string fields :
        ///             Data Source={0};Initial Catalog={1};Persist Security Info=True;User ID={2};password={3}
        /// and protect the connectionStrings section
        /// </summary>
        /// <param name="exeConfigName">exe config file name, to open with ConfigurationManager.OpenExeConfiguration</param>
        /// <param name="connectionName">connection string name in the connectionStrings section</param>
        /// <param name="serverName">database server name</param>
        /// <param name="database">database name</param>
        /// <param name="user">database user name</param>
        /// <param name="password">database password</param>
        /// <returns>empty string if succeeded error if not</returns>
        [ComVisible(true)]
        public string EncryptConfig(string exeConfigName, string connectionName, string serverName, string database, string user, string password)
        {
            string error;
            try
            {
                // OpenExeConfiguration takes the executable path and works on its matching .config
                // file.
                var config = ConfigurationManager.OpenExeConfiguration(exeConfigName);

                // The as cast yields null if the section is missing or of another type. The
                // following line then throws, and the exception is returned as its message.
                var connectionStringSettingsSection = config.GetSection("connectionStrings") as ConnectionStringsSection;

                // Values are inserted verbatim. A ';' or '=' inside any argument changes how the
                // string is parsed.
                var connectionString = string.Format("Data Source={0};Initial Catalog={1};Persist Security Info=True;User ID={2};password={3};",
                                              serverName,
                                              database,
                                              user,
                                              password);
                // Remove by name does nothing if the entry is absent. Calling it first makes the
                // method an overwrite rather than a duplicate-key failure.
                connectionStringSettingsSection.ConnectionStrings.Remove(connectionName);
                connectionStringSettingsSection.ConnectionStrings.Add(
                    new ConnectionStringSettings(connectionName, connectionString, "System.Data.SqlClient"));

                // DPAPI protection ties the encrypted section to the machine it runs on. The file
                // cannot be read on another machine.
                connectionStringSettingsSection.SectionInformation.ProtectSection("DataProtectionConfigurationProvider");

                // Changes, including protection, reach the file only through Save.
                config.Save();
                error = string.Empty;
            }
            catch (Exception ex)
            {
                error = ex.Message;
            }

            return error;
        }

        /// <summary>
        /// protect the connectionStrings section of the exe config file if not yet protected
        /// </summary>
        /// <param name="exeConfigName">exe config file name</param>
        /// <returns> empty string if succeeded error if not</returns>
        public static string EncryptConfig(string exeConfigName)
        {
            try
            {
                var config = ConfigurationManager.OpenExeConfiguration(exeConfigName);

                var connectionStringSettingsSection = config.GetSection("connectionStrings") as ConnectionStringsSection;
                // The check avoids rewriting an already protected file.
                if (!connectionStringSettingsSection.SectionInformation.IsProtected)
                {
                    connectionStringSettingsSection.SectionInformation.ProtectSection("DataProtectionConfigurationProvider");
                    config.Save();
                }

                return string.Empty;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// unprotect and return connection string
        /// </summary>
        /// <param name="exeConfigName">exe config file name, to open with ConfigurationManager.OpenExeConfiguration</param>
        /// <returns>connection string</returns>
        [ComVisible(true)]
        public string GetDecryptedConnectionString(string exeConfigName)
        {
            try
            {
                var config = ConfigurationManager.OpenExeConfiguration(exeConfigName);

                var connectionStringSettingsSection = config.GetSection("connectionStrings") as ConnectionStringsSection;
                // The section is unprotected only in memory, because Save is never called. The
                // file on disk stays encrypted.
                connectionStringSettingsSection.SectionInformation.UnprotectSection();

                foreach (ConnectionStringSettings connectionstring in connectionStringSettingsSection.ConnectionStrings)
                {
                    // This returns the first entry containing the literal, case-sensitive
                    // "password=". Entries written by EncryptConfig always contain it.
                    if (connectionstring.ConnectionString.Contains("password="))
                    {
                        return connectionstring.ConnectionString;
                    }
                }

                // Failure is signalled by returning text, not by an exception. Callers cannot tell
                // it apart from a connection string without inspecting it.
                return "Error: Decripted data was not found";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }
    }
}
