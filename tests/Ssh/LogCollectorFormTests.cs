using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using LogCollector;
using Xunit;

namespace Tests.Ssh
{
    // The log collector's window (LogCollectorForm) collects a host's logs through its own code: the
    // host typed in and added, the output folder typed, only the hosts' step chosen, Collect pressed.
    // The window runs in an application domain of its own with LogCollector.exe.config (its
    // CollectorScript packs the host's /var/log); the host is the SSH test host
    // (stubs/IPWorksSSH/setup-sshd.sh). Needs an X display (Xvfb).
    [Collection("WinForms")]
    public class LogCollectorFormTests
    {
        [Fact]
        public void CollectsTheAddedHostIntoTheOutputFolder()
        {
            string dir = Path.Combine(SshSettings.TempDir(), "collected");
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            AppDomain domain = AppDomain.CreateDomain("LogCollector", null, new AppDomainSetup { ApplicationBase = bin, ConfigurationFile = Path.Combine(bin, "LogCollector.exe.config") });
            try
            {
                domain.SetData("dir", dir);
                domain.DoCallBack(RunWindow);
                string output = (string)domain.GetData("output");
                string[] files = Directory.GetFiles(dir, "host1-vdc-logs-*.tar.gz");

                Assert.True(files.Length == 1, output);
                Assert.True(new FileInfo(files[0]).Length > 0);
                Assert.Contains("LogCollector.VDSCollector.host1 INFO: Removed remote file /tmp/" + Path.GetFileName(files[0]).Substring("host1-".Length), output);
                Assert.DoesNotContain("ERROR", output);
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        private static T Get<T>(LogCollectorForm form, string name)
        {
            return (T)typeof(LogCollectorForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        private static void RunWindow()
        {
            using (var form = new LogCollectorForm())
            {
                form.Show();
                Get<TextBox>(form, "txtName").Text = "host1";
                Get<TextBox>(form, "txtHostName").Text = SshSettings.Host;
                Get<TextBox>(form, "txtUser").Text = SshSettings.User;
                Get<TextBox>(form, "txtPassword").Text = SshSettings.Password;
                Get<Button>(form, "btnAddHost").PerformClick();
                Get<TextBox>(form, "txtOutputDir").Text = (string)AppDomain.CurrentDomain.GetData("dir");
                foreach (string step in new[] { "chkDbBackup", "chkDbLocale", "chkFiles", "chkEventLogs", "chkMsInfo" })
                    Get<CheckBox>(form, step).Checked = false;
                var collect = Get<Button>(form, "btnCollect");
                collect.PerformClick();

                var watch = Stopwatch.StartNew();
                while (!collect.Enabled && watch.Elapsed < TimeSpan.FromSeconds(120))
                {
                    Application.DoEvents();
                    Thread.Sleep(20);
                }
                Application.DoEvents();
                AppDomain.CurrentDomain.SetData("output", Get<RichTextBox>(form, "txtOutput").Text);
            }
        }
    }
}
