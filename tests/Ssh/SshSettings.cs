using System;
using System.IO;

namespace Tests.Ssh
{
    /// <summary>
    /// The test SSH host that stubs/IPWorksSSH/setup-sshd.sh starts: address, user, password and
    /// the test key (PFX), each overridable by an environment variable.
    /// </summary>
    internal static class SshSettings
    {
        internal static readonly string Host = Setting("VDC_SSH_HOST", "127.0.0.1");
        internal static readonly string Dir = Setting("VDC_SSH_DIR", "/etc/ssh/vdc-test");
        internal static readonly string User = Setting("VDC_SSH_USER", "vdctest");
        internal static readonly string Password = Setting("VDC_SSH_PASSWORD", "vdctest-pw");
        internal static readonly string RootPassword = Setting("VDC_SSH_ROOT_PASSWORD", "vdctest-root-pw");
        /// <summary>
        /// The key files sit under Dir, so setting VDC_SSH_DIR moves both the PFX and the public
        /// key with it.
        /// </summary>
        internal static readonly string Pfx = Path.Combine(Dir, "client.pfx");
        internal static readonly string PfxPassword = Setting("VDC_SSH_PFX_PASSWORD", "vdctest-pfx");
        internal static readonly string PublicKey = Path.Combine(Dir, "client_key.pub");

        private static string Setting(string name, string defaultValue)
        {
            // Only an unset variable falls back to the default; a variable set to an empty string
            // is used as it is.
            return Environment.GetEnvironmentVariable(name) ?? defaultValue;
        }

        internal static string TempDir()
        {
            // Each call makes a new directory named by a fresh GUID, so tests never share local
            // files. Nothing here deletes it afterwards.
            string dir = Path.Combine(Path.GetTempPath(), "vdc-ssh-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
