// Stand-in for the SSH component's certificate manager (nsoftware.IPWorksSSH.Certmgr), part of the
// small replacement in stubs/IPWorksSSH: holds a Certificate and saves it to a file, as an X.509
// PEM certificate, or, with the setting CertificateOutputFormat=OpenSSHPublicKey, as the OpenSSH
// public key line.
using System;
using System.Collections.Generic;
using System.IO;

namespace nsoftware.IPWorksSSH
{
    public class Certmgr
    {
        private const string OutputFormatSetting = "CertificateOutputFormat";
        private const string OpenSSHPublicKeyFormat = "OpenSSHPublicKey";
        private const string PemFormat = "PEM";

        private readonly Dictionary<string, string> _settings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public Certmgr()
        {
            _settings[OutputFormatSetting] = PemFormat;
        }

        /// <summary>
        /// Kept as given; this replacement checks no runtime licence of its own.
        /// </summary>
        public string RuntimeLicense { get; set; }

        public Certificate Cert { get; set; }

        /// <summary>
        /// "Name=Value" sets a setting and returns ""; "Name" returns its value.
        /// </summary>
        public string Config(string configurationString)
        {
            int equals = configurationString.IndexOf('=');
            string name = (equals < 0 ? configurationString : configurationString.Substring(0, equals)).Trim();
            if (!String.Equals(name, OutputFormatSetting, StringComparison.OrdinalIgnoreCase))
            {
                throw new IPWorksSSHException(0, String.Format("Unknown setting '{0}'", name));
            }
            if (equals < 0)
            {
                return _settings[name];
            }
            string value = configurationString.Substring(equals + 1).Trim();
            if (!String.Equals(value, OpenSSHPublicKeyFormat, StringComparison.OrdinalIgnoreCase)
                && !String.Equals(value, PemFormat, StringComparison.OrdinalIgnoreCase))
            {
                throw new IPWorksSSHException(0, String.Format("Unknown {0} '{1}'", OutputFormatSetting, value));
            }
            _settings[name] = value;
            return String.Empty;
        }

        public void SaveCertificate(string fileName)
        {
            if (Cert == null)
            {
                throw new IPWorksSSHException(0, "No certificate to save");
            }
            if (String.Equals(_settings[OutputFormatSetting], OpenSSHPublicKeyFormat, StringComparison.OrdinalIgnoreCase))
            {
                File.WriteAllText(fileName, Cert.OpenSSHPublicKey + "\n");
                return;
            }
            if (Cert.X509 == null)
            {
                throw new IPWorksSSHException(0, "The certificate store holds a key only, no certificate");
            }
            File.WriteAllText(fileName, "-----BEGIN CERTIFICATE-----\n"
                + Convert.ToBase64String(Cert.X509.RawData, Base64FormattingOptions.InsertLineBreaks).Replace("\r\n", "\n")
                + "\n-----END CERTIFICATE-----\n");
        }
    }
}
