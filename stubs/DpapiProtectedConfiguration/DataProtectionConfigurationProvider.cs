// Stand-in for the .NET Framework's DPAPI protected-configuration provider (Windows only; Mono 6.8 throws
// NotSupportedException): Encrypt turns a config section into <EncryptedData> holding the section's XML
// protected by ProtectedData (useMachineProtection: machine key store, else the user's; keyEntropy: extra
// entropy); Decrypt turns it back. Registered in a .config under configProtectedData/providers.
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace DpapiProtectedConfiguration
{
    public class DataProtectionConfigurationProvider : ProtectedConfigurationProvider
    {
        private DataProtectionScope scope = DataProtectionScope.LocalMachine;
        private byte[] entropy;

        public override void Initialize(string name, NameValueCollection config)
        {
            base.Initialize(name, config);
            string useMachineProtection = config["useMachineProtection"];
            if (!string.IsNullOrEmpty(useMachineProtection) && !bool.Parse(useMachineProtection))
            {
                scope = DataProtectionScope.CurrentUser;
            }
            string keyEntropy = config["keyEntropy"];
            if (!string.IsNullOrEmpty(keyEntropy))
            {
                entropy = Encoding.Unicode.GetBytes(keyEntropy);
            }
        }

        public override XmlNode Encrypt(XmlNode node)
        {
            byte[] cipher = ProtectedData.Protect(Encoding.Unicode.GetBytes(node.OuterXml), entropy, scope);
            var doc = new XmlDocument();
            doc.LoadXml("<EncryptedData><CipherData><CipherValue>" + Convert.ToBase64String(cipher) + "</CipherValue></CipherData></EncryptedData>");
            return doc.DocumentElement;
        }

        public override XmlNode Decrypt(XmlNode encryptedNode)
        {
            // Mono hands on the section's content as a document of its own.
            XmlNode encryptedData = encryptedNode is XmlDocument ? ((XmlDocument)encryptedNode).DocumentElement : encryptedNode;
            XmlNode cipherValue = encryptedData.SelectSingleNode("CipherData/CipherValue");
            if (encryptedData.Name != "EncryptedData" || cipherValue == null)
            {
                throw new ConfigurationErrorsException("The protected section holds no EncryptedData/CipherData/CipherValue.", encryptedNode);
            }
            byte[] clear = ProtectedData.Unprotect(Convert.FromBase64String(cipherValue.InnerText), entropy, scope);
            var doc = new XmlDocument { PreserveWhitespace = true };
            doc.LoadXml(Encoding.Unicode.GetString(clear));
            return doc.DocumentElement;
        }
    }
}
