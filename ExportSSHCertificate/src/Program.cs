/*
 * Reads a PFX certificate file with its password and writes its public key in OpenSSH public key
 * format to a destination file, using the IPWorks SSH Certmgr component. Main checks the argument
 * count and that the certificate file exists, printing usage and returning early if either check
 * fails.
 */
using System;
using System.IO;
using nsoftware.IPWorksSSH;

namespace ExportSSHCertificate
{
    class export
    {

        public static void usage()
        {
            Console.WriteLine("ExportSSHCertificate - creates a SSH key from certificate");
            Console.WriteLine("Usage: ExportSSHCertificate [cert] [pass] [dst]");
            Console.WriteLine("       cert - certificate file name.");
            Console.WriteLine("       pass - certificate password.");
            Console.WriteLine("       dst - destination ssh key file");
        }

        static void Main(string[] args)
        {
            string cert = String.Empty;
            string password = String.Empty;
            string dst = String.Empty;


            string lic = "<RUNTIME_LICENSE>";

            // Fewer than three arguments prints usage and exits; any arguments past the third are
            // ignored.
            if (args.Length < 3)
            {
                usage();
                return;
            }

            cert = args[0];
            password = args[1];
            dst = args[2];

            if (! File.Exists(cert))
            {
                Console.WriteLine(String.Format("ERROR: cert '{0}' does not exist", cert));
                usage();
                return;
            }

            Certmgr c = new Certmgr();

            c.RuntimeLicense = lic;

            // Opens the PFX file at cert with the given password, passing an empty string as the
            // last argument.
            c.Cert = new Certificate(CertStoreTypes.cstPFXFile, cert, password, "");
            // The output format is set before SaveCertificate so the file written to dst uses the
            // OpenSSH public key format.
            c.Config("CertificateOutputFormat=OpenSSHPublicKey");
            c.SaveCertificate(dst);

            
        }
    }
}
