using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Tests.Ssh
{
    public class ExportSSHCertificateTests
    {
        private static int Run(string arguments, out string output)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ExportSSHCertificate.exe");
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + exe + "\" " + arguments);
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            start.RedirectStandardError = true;
            using (Process process = Process.Start(start))
            {
                // Standard output comes first in the combined text, then standard error.
                string stderr = process.StandardError.ReadToEndAsync().Result;
                output = process.StandardOutput.ReadToEnd() + stderr;
                process.WaitForExit();
                return process.ExitCode;
            }
        }

        [Fact]
        public void WritesTheOpenSSHPublicKeyOfThePfx()
        {
            string dst = Path.Combine(SshSettings.TempDir(), "id.pub");
            string output;

            // The arguments are the pfx path, its password and the file to write.
            int exitCode = Run(String.Format("\"{0}\" {1} \"{2}\"", SshSettings.Pfx, SshSettings.PfxPassword, dst), out output);

            Assert.True(exitCode == 0, output);
            // The line that ssh-keygen -y wrote from the same key when the test host was set up.
            Assert.Equal(File.ReadAllText(SshSettings.PublicKey).Trim(), File.ReadAllText(dst).Trim());
        }

        [Fact]
        public void WrongPasswordIsReportedAndNothingWritten()
        {
            string dst = Path.Combine(SshSettings.TempDir(), "id.pub");
            string output;

            int exitCode = Run(String.Format("\"{0}\" wrong-password \"{1}\"", SshSettings.Pfx, dst), out output);

            Assert.NotEqual(0, exitCode);
            Assert.Contains("wrong password", output);
            // A wrong password must leave no file, not even an empty one.
            Assert.False(File.Exists(dst));
        }
    }
}
