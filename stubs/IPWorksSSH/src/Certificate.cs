// Stand-in for the SSH component's certificate (nsoftware.IPWorksSSH.Certificate), part of the small
// replacement in stubs/IPWorksSSH: opens the key store a caller names (a PFX file with its password,
// or a PEM key file) and holds its private key for SSH.NET's public key logon, its OpenSSH public
// key, and, for a PFX file, the X.509 certificate.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Renci.SshNet;

namespace nsoftware.IPWorksSSH
{
    public enum CertStoreTypes
    {
        cstPFXFile,
        cstPEMKeyFile
    }

    public class Certificate
    {
        private readonly PrivateKeyFile _privateKey;
        private readonly X509Certificate2 _x509;

        /// <summary>
        /// Opens store (a file) of storeType with storePassword. subject names the certificate to
        /// take from a PFX file: empty or "*" takes the first one that holds a private key.
        /// </summary>
        public Certificate(CertStoreTypes storeType, string store, string storePassword, string subject)
        {
            if (!File.Exists(store))
            {
                throw new IPWorksSSHException(0, String.Format("Certificate store '{0}' not found", store));
            }
            if (storeType == CertStoreTypes.cstPEMKeyFile)
            {
                try
                {
                    _privateKey = String.IsNullOrEmpty(storePassword)
                        ? new PrivateKeyFile(store)
                        : new PrivateKeyFile(store, storePassword);
                }
                catch (Exception ex)
                {
                    throw new IPWorksSSHException(0, String.Format("Cannot read the key in '{0}': {1}", store, ex.Message), ex);
                }
                return;
            }

            X509Certificate2Collection certificates = new X509Certificate2Collection();
            try
            {
                certificates.Import(store, storePassword, X509KeyStorageFlags.Exportable);
            }
            catch (CryptographicException ex)
            {
                throw new IPWorksSSHException(0, String.Format("Cannot open certificate store '{0}': wrong password or not a PFX file ({1})", store, ex.Message), ex);
            }
            foreach (X509Certificate2 certificate in certificates)
            {
                if (certificate.HasPrivateKey && (String.IsNullOrEmpty(subject) || subject == "*"
                    || certificate.Subject.IndexOf(subject, StringComparison.OrdinalIgnoreCase) >= 0))
                {
                    _x509 = certificate;
                    break;
                }
            }
            if (_x509 == null)
            {
                throw new IPWorksSSHException(0, String.Format("No certificate with a private key matching '{0}' in '{1}'", subject, store));
            }
            RSA rsa = _x509.PrivateKey as RSA;
            if (rsa == null)
            {
                throw new IPWorksSSHException(0, String.Format("The key of '{0}' is not an RSA key", _x509.Subject));
            }
            using (MemoryStream pem = new MemoryStream(Encoding.ASCII.GetBytes(ToPem(rsa.ExportParameters(true)))))
            {
                _privateKey = new PrivateKeyFile(pem);
            }
        }

        internal PrivateKeyFile PrivateKey
        {
            get { return _privateKey; }
        }

        internal X509Certificate2 X509
        {
            get { return _x509; }
        }

        /// <summary>
        /// The public key as one line of an OpenSSH authorized_keys file.
        /// </summary>
        internal string OpenSSHPublicKey
        {
            get { return _privateKey.HostKey.Name + " " + Convert.ToBase64String(_privateKey.HostKey.Data); }
        }

        /// <summary>
        /// The RSA private key as a PEM "RSA PRIVATE KEY" (PKCS#1), the form SSH.NET reads.
        /// </summary>
        private static string ToPem(RSAParameters key)
        {
            MemoryStream body = new MemoryStream();
            foreach (byte[] value in new byte[][] { new byte[] { 0 }, key.Modulus, key.Exponent, key.D, key.P, key.Q, key.DP, key.DQ, key.InverseQ })
            {
                WriteInteger(body, value);
            }
            MemoryStream sequence = new MemoryStream();
            sequence.WriteByte(0x30);
            WriteLength(sequence, (int)body.Length);
            body.WriteTo(sequence);
            string base64 = Convert.ToBase64String(sequence.ToArray(), Base64FormattingOptions.InsertLineBreaks);
            return "-----BEGIN RSA PRIVATE KEY-----\n" + base64.Replace("\r\n", "\n") + "\n-----END RSA PRIVATE KEY-----\n";
        }

        private static void WriteInteger(Stream stream, byte[] value)
        {
            int start = 0;
            while (start < value.Length - 1 && value[start] == 0)
            {
                start++;
            }
            bool pad = (value[start] & 0x80) != 0;
            stream.WriteByte(0x02);
            WriteLength(stream, value.Length - start + (pad ? 1 : 0));
            if (pad)
            {
                stream.WriteByte(0);
            }
            stream.Write(value, start, value.Length - start);
        }

        private static void WriteLength(Stream stream, int length)
        {
            if (length < 0x80)
            {
                stream.WriteByte((byte)length);
                return;
            }
            int bytes = length > 0xFFFF ? 3 : length > 0xFF ? 2 : 1;
            stream.WriteByte((byte)(0x80 | bytes));
            for (int i = bytes - 1; i >= 0; i--)
            {
                stream.WriteByte((byte)(length >> (8 * i)));
            }
        }
    }
}
