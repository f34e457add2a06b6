// Part of the small replacement of the SSH component in stubs/IPWorksSSH: what Sexec and Sftp share
// to log on through SSH.NET (connection settings from the logon mode, the host key handed to the
// caller's server authentication handler, errors turned into the component's exceptions).
using System;
using System.Text;
using Renci.SshNet;
using Renci.SshNet.Common;

namespace nsoftware.IPWorksSSH
{
    internal static class SshLogon
    {
        internal static ConnectionInfo MakeConnectionInfo(string host, int port, string user, bool publicKey, string password, Certificate cert, int timeout)
        {
            AuthenticationMethod method;
            if (publicKey)
            {
                if (cert == null)
                {
                    throw new IPWorksSSHException(0, "Public key logon needs SSHCert");
                }
                method = new PrivateKeyAuthenticationMethod(user, cert.PrivateKey);
            }
            else
            {
                method = new PasswordAuthenticationMethod(user, password ?? String.Empty);
            }
            ConnectionInfo info = new ConnectionInfo(host, port, user, method);
            if (timeout > 0)
            {
                info.Timeout = TimeSpan.FromSeconds(timeout);
            }
            return info;
        }

        /// <summary>
        /// The MD5 fingerprint of the host key as colon-separated hex, as ssh prints it.
        /// </summary>
        internal static string Fingerprint(HostKeyEventArgs e)
        {
            StringBuilder fingerprint = new StringBuilder();
            foreach (byte b in e.FingerPrint)
            {
                if (fingerprint.Length > 0)
                {
                    fingerprint.Append(':');
                }
                fingerprint.Append(b.ToString("x2"));
            }
            return fingerprint.ToString();
        }

        internal static string Describe(Exception ex, string host, int port, bool hostKeyRefused)
        {
            if (hostKeyRefused)
            {
                return String.Format("The host key of {0} was not accepted", host);
            }
            return String.Format("{0}:{1}: {2}", host, port, ex.Message);
        }
    }
}
