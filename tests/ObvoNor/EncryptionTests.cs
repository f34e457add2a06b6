using System;
using System.Security.Cryptography.X509Certificates;
using ObvoNor;
using Xunit;

namespace Tests.ObvoNor
{
    public class EncryptionTests
    {
        static void Run(string file, string arguments)
        {
            var process = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(file, arguments) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
            // Standard error is drained before WaitForExit, so a full pipe cannot keep the child
            // from exiting.
            process.StandardError.ReadToEnd();
            process.WaitForExit();
            Assert.Equal(0, process.ExitCode);
        }

        internal static string AddCertificateToUserStore()
        {
            // Mono misses the imported private key of some generated keys: a new key is tried then.
            for (int attempt = 0; ; attempt++)
            {
                string dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString());
                System.IO.Directory.CreateDirectory(dir);
                // A new subject each time, so certificates from earlier runs in the same store
                // cannot be matched by mistake.
                Run("openssl", string.Format("req -x509 -newkey rsa:2048 -nodes -subj /CN=vdc-{1} -days 2 -keyout {0}/k.pem -out {0}/c.pem", dir, Guid.NewGuid()));
                // The SHA1/3DES PKCS#12 algorithms are asked for explicitly instead of openssl's
                // defaults.
                Run("openssl", string.Format("pkcs12 -export -certpbe PBE-SHA1-3DES -keypbe PBE-SHA1-3DES -macalg sha1 -inkey {0}/k.pem -in {0}/c.pem -out {0}/c.pfx -passout pass:pw", dir));
                // Mono keeps the private key of a store certificate apart: certmgr puts both in place.
                Run("certmgr", string.Format("-add -c -p pw My {0}/c.pfx", dir));
                Run("certmgr", string.Format("-importKey -c -p pw My {0}/c.pfx", dir));
                string thumbprint = new X509Certificate2(dir + "/c.pfx", "pw").Thumbprint;
                var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
                store.Open(OpenFlags.ReadOnly);
                // Indexing [0] throws if certmgr did not put the certificate in the store.
                bool hasKey = store.Certificates.Find(X509FindType.FindByThumbprint, thumbprint, false)[0].HasPrivateKey;
                store.Close();
                if (hasKey || attempt == 4)
                {
                    return thumbprint;
                }
            }
        }

        [Fact]
        public void PasswordEncryptedByThumbprintDecryptsBack()
        {
            string thumbprint = AddCertificateToUserStore();
            string error;

            // The leading and trailing spaces check that the round trip keeps the text exactly,
            // with no trimming.
            string encrypted = EncryptionUtils.Encrypt("  s3cret ", thumbprint, out error);
            Assert.Equal(string.Empty, error);
            Assert.NotEqual("s3cret", encrypted);

            Assert.Equal("  s3cret ", EncryptionUtils.Decrypt(encrypted, thumbprint, out error));
            Assert.Equal(string.Empty, error);
        }

        [Fact]
        public void UnknownThumbprintIsReportedAndNothingEncrypted()
        {
            string error;
            // A well-formed 40-digit thumbprint that is in no store: the result is empty and an
            // error is given.
            string encrypted = EncryptionUtils.Encrypt("s3cret", "00112233445566778899AABBCCDDEEFF00112233", out error);
            Assert.Equal(string.Empty, encrypted);
            Assert.NotEqual(string.Empty, error);
        }
    }
}
