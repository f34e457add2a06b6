using System;
using System.Collections.Generic;
using System.IO;
using VdcBackendUtils;
using Xunit;
using Xunit.Abstractions;

namespace Tests.Ssh
{
    public class VdsInstallerWrapperTests
    {
        private readonly ITestOutputHelper _output;

        public VdsInstallerWrapperTests(ITestOutputHelper output)
        {
            _output = output;
        }

        private class CallBack : IVdsInstallCallBack
        {
            internal readonly List<string> Messages = new List<string>();
            internal readonly List<string> Errors = new List<string>();
            internal readonly List<string> Failures = new List<string>();
            internal int Connections;
            internal int Transfers;

            public void AddMessage(string message) { Messages.Add(message); }
            public void Connected() { Connections++; }
            public void EndTransfer() { Transfers++; }
            public void AddError(string error) { Errors.Add(error); }
            public void Failed(string error) { Failures.Add(error); }
        }

        /// <summary>
        /// The installer's steps against the test host: connect as root by password, upload the
        /// install script, run it, download the certificate request it made, upload the signed
        /// certificate, run the finish command.
        /// </summary>
        [Fact]
        public void InstallStepsRunAgainstTheHost()
        {
            string local = SshSettings.TempDir();
            string id = Guid.NewGuid().ToString("N");
            string script = Path.Combine(local, "vds_installer.sh");
            // Run with "False", the script writes the request file and a line to stderr, then
            // falls through to the OK line. Run otherwise, it prints FAIL and exits 1 unless the
            // signed certificate is already in /tmp, so the second run depends on the upload
            // before it.
            File.WriteAllText(script,
                "if [ \"$1\" = False ]; then echo request-$2 > /tmp/cert_$2.req; echo warning >&2;\n" +
                "elif ! [ -f /tmp/cert_$2.pem ]; then echo \"<BSTRAP component='RHEV_INSTALL' status='FAIL'/>\"; exit 1; fi\n" +
                "echo \"<BSTRAP component='RHEV_INSTALL' status='OK'/>\"\n");
            File.WriteAllText(Path.Combine(local, "cert.pem"), "signed-" + id);
            CallBack callBack = new CallBack();
            IVdsInstallWrapper wrapper = VdsInstallerFactory.CreateVdsInstallWrapper();
            wrapper.InitCallback(callBack);
            string remoteScript = "/tmp/vds_installer_" + id + ".sh";
            string request = Path.Combine(local, "cert.req");

            // The initializer calls the steps left to right and always calls all six, even after
            // one returns false. The last command also removes this run's script, request and
            // certificate from /tmp.
            bool[] steps =
            {
                wrapper.ConnectToServer(SshSettings.Host, SshSettings.RootPassword),
                wrapper.UploadFile(script, remoteScript),
                wrapper.RunSSHCommand("sh " + remoteScript + " False " + id),
                wrapper.DownloadFile("/tmp/cert_" + id + ".req", request),
                wrapper.UploadFile(Path.Combine(local, "cert.pem"), "/tmp/cert_" + id + ".pem"),
                wrapper.RunSSHCommand("sh " + remoteScript + " True " + id + "; rm -f /tmp/*_" + id + ".*"),
            };
            for (int i = 0; i < steps.Length; i++)
            {
                _output.WriteLine("step {0}: {1}", i + 1, steps[i]);
            }
            callBack.Messages.ForEach(_output.WriteLine);

            // Each position is one step in the order above, so a false shows which step failed.
            Assert.Equal(new[] { true, true, true, true, true, true }, steps);
            Assert.Empty(callBack.Failures);
            Assert.Equal(1, callBack.Connections);
            // The connect message is the first one the callback receives.
            Assert.Contains("Connected to Host " + SshSettings.Host + " with SSH Key Fingerprint: ", callBack.Messages[0]);
            // Both script runs print the OK line, the first by falling through after writing the
            // request.
            Assert.Equal(2, callBack.Messages.FindAll(m => m.Contains("<BSTRAP component='RHEV_INSTALL' status='OK'/>")).Count);
            // The first run's stderr line reaches AddError with its trailing newline.
            Assert.Contains("warning\n", callBack.Errors);
            // Two uploads and one download, each ending with EndTransfer.
            Assert.Equal(3, callBack.Transfers);
            // The downloaded file holds exactly what the first script run wrote, newline included.
            Assert.Equal("request-" + id + "\n", File.ReadAllText(request));
        }

        [Fact]
        public void WrongRootPasswordFailsTheConnection()
        {
            CallBack callBack = new CallBack();
            IVdsInstallWrapper wrapper = VdsInstallerFactory.CreateVdsInstallWrapper();
            wrapper.InitCallback(callBack);

            Assert.False(wrapper.ConnectToServer(SshSettings.Host, "wrong-password"));
            // A wrong password gives exactly one failure and no other entry.
            Assert.Equal(new[] { "Password authentication failed" }, callBack.Failures);
        }

        /// <summary>
        /// Connects as root with the key file (the PFX), then asks for a file the host lacks.
        /// </summary>
        [Fact]
        public void DownloadOfAMissingFileFails()
        {
            CallBack callBack = new CallBack();
            IVdsInstallWrapper wrapper = VdsInstallerFactory.CreateVdsInstallWrapper();
            wrapper.InitCallback(callBack);
            Assert.True(wrapper.ConnectToServer(SshSettings.Host, SshSettings.Pfx, SshSettings.PfxPassword));
            string missing = "/tmp/missing-" + Guid.NewGuid().ToString("N");

            // The return value is not checked; the failure is read from the callback instead.
            wrapper.DownloadFile(missing, Path.Combine(SshSettings.TempDir(), "x"));

            Assert.Equal(new[] { String.Format("Download failed. File: {0} not exist", missing) }, callBack.Failures);
        }
    }
}
