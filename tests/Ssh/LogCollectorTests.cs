using System;
using System.Collections.Generic;
using System.IO;
using LogCollector;
using Xunit;

namespace Tests.Ssh
{
    public class LogCollectorTests
    {
        /// <summary>
        /// Runs a host collector in an application domain of its own, whose configuration file
        /// holds the collector's settings (CollectorScript, CollectorOutputFile) as
        /// LogCollector.exe.config would.
        /// </summary>
        public class CollectorRun : MarshalByRefObject, IOutputCallBack
        {
            /// <summary>
            /// MarshalByRefObject, so calls from the collector's domain come back to this object
            /// and the lines gather here.
            /// </summary>
            private readonly List<string> _output = new List<string>();

            public void output(string message)
            {
                _output.Add(message);
            }

            public string[] Collect(string outputDir, string host, string user, string keyPass, bool byKey)
            {
                ServerInfo server = new ServerInfo();
                // The collector names its local copy with this prefix: "host1-" is looked for
                // after the run.
                server.server_name = "host1";
                server.server_host_name = host;
                server.user_name = user;
                server.key_pass = keyPass;
                server.auth_method = byKey ? ServerInfo.AuthMethod.KEY : ServerInfo.AuthMethod.PASSWORD;
                new VDSCollector(this, outputDir, server).collect();
                return _output.ToArray();
            }
        }

        /// <summary>
        /// A new application domain per run, so the collector reads this run's configuration file.
        /// The domain is always unloaded afterwards.
        /// </summary>
        private static string[] Collect(string outputDir, string user, string keyPass, bool byKey, out string remoteFile)
        {
            string id = Guid.NewGuid().ToString("N");
            string script = Path.Combine(outputDir, "collect.sh");
            // The host's collector script: packs its logs into the file named by the guid argument.
            File.WriteAllText(script, "echo \"log of $1\" > /tmp/vdc-log-$1.txt; tar -cf /tmp/vdc-logs-$1.tar -C /tmp vdc-log-$1.txt; rm /tmp/vdc-log-$1.txt\n");
            string config = Path.Combine(outputDir, "LogCollector.config");
            File.WriteAllText(config, String.Format(
                "<?xml version=\"1.0\"?><configuration><appSettings>" +
                "<add key=\"CollectorScript\" value=\"sh {0}\"/>" +
                "<add key=\"CollectorOutputFile\" value=\"/tmp/vdc-logs-{{0}}.tar\"/>" +
                "<add key=\"SSHTimeout\" value=\"60\"/>" +
                "</appSettings></configuration>", script));
            AppDomainSetup setup = new AppDomainSetup();
            // Same base directory, so the domain loads the same assemblies, LogCollector among
            // them.
            setup.ApplicationBase = AppDomain.CurrentDomain.BaseDirectory;
            setup.ConfigurationFile = config;
            AppDomain domain = AppDomain.CreateDomain("LogCollector-" + id, null, setup);
            try
            {
                CollectorRun run = (CollectorRun)domain.CreateInstanceAndUnwrap(typeof(CollectorRun).Assembly.FullName, typeof(CollectorRun).FullName);
                string[] output = run.Collect(outputDir, SshSettings.Host, user, keyPass, byKey);
                string[] files = Directory.GetFiles(outputDir, "host1-vdc-logs-*.tar");
                // The local "host1-vdc-logs-<id>.tar" maps back to the remote
                // "/tmp/vdc-logs-<id>.tar". It is null unless exactly one such file was fetched.
                remoteFile = files.Length == 1 ? "/tmp/" + Path.GetFileName(files[0]).Substring("host1-".Length) : null;
                return output;
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        [Fact]
        public void CollectsTheHostLogsByPassword()
        {
            string outputDir = SshSettings.TempDir();
            string remoteFile;

            string[] output = Collect(outputDir, SshSettings.User, SshSettings.Password, false, out remoteFile);

            Assert.True(remoteFile != null, String.Join("\n", output));
            Assert.DoesNotContain(output, line => line.Contains("ERROR"));
            Assert.Contains(output, line => line.EndsWith("INFO: Removed remote file " + remoteFile));
            Assert.False(File.Exists(remoteFile));
            Assert.True(new FileInfo(Path.Combine(outputDir, "host1-" + Path.GetFileName(remoteFile))).Length > 0);
        }

        [Fact]
        public void CollectsAsRootByKey()
        {
            string outputDir = SshSettings.TempDir();
            string remoteFile;

            // For a key logon the collector takes the key file from user_name and logs on as root.
            string[] output = Collect(outputDir, SshSettings.Pfx, SshSettings.PfxPassword, true, out remoteFile);

            Assert.True(remoteFile != null, String.Join("\n", output));
            Assert.DoesNotContain(output, line => line.Contains("ERROR"));
        }

        [Fact]
        public void WrongPasswordFailsTheHost()
        {
            string remoteFile;

            string[] output = Collect(SshSettings.TempDir(), SshSettings.User, "wrong-password", false, out remoteFile);

            Assert.Null(remoteFile);
            Assert.Contains(output, line => line.Contains("ERROR: Failed connecting " + SshSettings.Host));
            Assert.Contains(output, line => line.EndsWith("ERROR: Failed collecting from host host1"));
        }

        [Fact]
        public void DatabaseStepsWriteTheBackupAndTheInformationFile()
        {
            string dir = Path.Combine(Path.GetTempPath(), "logdb-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string cs = Tests.DBUtils.SqlStandIn.ConnectionString;
            // Used in this domain only as the output callback of the database collectors.
            var run = new CollectorRun();
            new TelvatixDbCollector(run, dir, cs).collect();
            new TelvatixDbLocaleCollector(run, dir, cs).collect();

            // the backup file is a dump of the database; the information file holds its collation, version and level
            string database = new System.Data.SqlClient.SqlConnectionStringBuilder(cs).InitialCatalog;
            Assert.Contains("PostgreSQL database dump", File.ReadAllText(Path.Combine(dir, database + ".bak")));
            string info = File.ReadAllText(dir + "\\Telvatix_db.info");
            Assert.Matches("collation = '.+'", info);
            Assert.Matches("version = '[1-9][0-9]*'", info);
            Assert.Matches("CompatibilityLevel = '[1-9][0-9]*'", info);
            Directory.Delete(dir, true);
        }
}
}
