using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using IsoUploader;
using Xunit;

namespace Tests.IsoUploader
{
    // The ISO uploader's window uploads the chosen files through its own code (frmMain's Upload
    // button: SSH commands through 025's installer wrapper, the copy through stubs/SharpSsh) to the
    // host 127.0.0.1, set up by stubs/IPWorksSSH/setup-sshd.sh (root logs on with password
    // vdctest-root-pw) and tests/IsoUploader/setup-iso-host.sh (vdsm, kvm, the ISO domain below).
    // The host row stands for the one frmMain reads from SQL Server, which is not here; its message
    // boxes about the database are closed as a user would. Needs an X display (Xvfb).
    [Collection("WinForms")]
    public class UploadTests
    {
        private static readonly Guid PoolId = new Guid("5f0a6c2e-0000-4000-8000-000000000001");
        private static readonly Guid DomainId = new Guid("5f0a6c2e-0000-4000-8000-000000000002");
        private static readonly string DomainImages = "/rhev/data-center/" + PoolId + "/" + DomainId + "/images/11111111-1111-1111-1111-111111111111/";

        private static T Get<T>(object form, string name)
        {
            return (T)typeof(frmMain).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        private static frmMain Upload(string password, params string[] files)
        {
            var closeMessageBoxes = new System.Windows.Forms.Timer { Interval = 100 };
            closeMessageBoxes.Tick += (s, e) =>
            {
                foreach (Form open in Application.OpenForms)
                    if (!(open is frmMain)) { open.Close(); break; }
            };
            closeMessageBoxes.Start();
            var form = new frmMain();
            form.Show();

            var hosts = Get<ComboBox>(form, "cmdIsoList");
            hosts.Items.Add(new StorageItem("Default", DomainImages, DomainId, PoolId, "host1", "127.0.0.1", "root", VDSType.VDS));
            hosts.SelectedIndex = 0;
            var dialog = Get<OpenFileDialog>(form, "openFileDialog1");
            foreach (string file in files)
            {
                dialog.FileName = file;
                typeof(frmMain).GetMethod("openFileDialog1_FileOk", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { dialog, new CancelEventArgs() });
            }
            Get<TextBox>(form, "txtPass").Text = password;
            var upload = Get<Button>(form, "btnUpload");
            upload.PerformClick();

            var watch = Stopwatch.StartNew();
            while (!upload.Enabled && watch.Elapsed < TimeSpan.FromSeconds(120))
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Application.DoEvents();
            closeMessageBoxes.Stop();
            return form;
        }

        private static string[] Statuses(frmMain form)
        {
            var list = Get<ListView>(form, "listView1");
            var statuses = new string[list.Items.Count];
            for (int i = 0; i < statuses.Length; i++)
                statuses[i] = list.Items[i].SubItems[1].Text;
            return statuses;
        }

        private static string MakeIso(string dir, string name, int size)
        {
            var bytes = new byte[size];
            new Random(size).NextBytes(bytes);
            string path = Path.Combine(dir, name);
            File.WriteAllBytes(path, bytes);
            if (File.Exists(DomainImages + name))
                File.Delete(DomainImages + name);
            return path;
        }

        [Fact]
        public void UploadsTwoIsoFilesIntoTheIsoDomain()
        {
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "isouploader-test-" + Guid.NewGuid().ToString("N"))).FullName;
            string first = MakeIso(dir, "test-disc.iso", 200000);
            string tools = MakeIso(dir, "RHEV-toolsSetup_2.2_45.iso", 300000);

            using (frmMain form = Upload("vdctest-root-pw", first, tools))
            {
                Assert.Equal(new[] { "Upload Succeeded.", "Upload Succeeded." }, Statuses(form));
            }
            Assert.Equal(File.ReadAllBytes(first), File.ReadAllBytes(DomainImages + "test-disc.iso"));
            Assert.Equal(File.ReadAllBytes(tools), File.ReadAllBytes(DomainImages + "RHEV-toolsSetup_2.2_45.iso"));
            Assert.False(File.Exists("/var/vdsm/isoUploader/test-disc.iso"));
        }

        [Fact]
        public void WrongHostPasswordUploadsNothing()
        {
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "isouploader-test-" + Guid.NewGuid().ToString("N"))).FullName;
            string file = MakeIso(dir, "refused-disc.iso", 1000);

            using (frmMain form = Upload("not-the-password", file))
            {
                Assert.Equal(new[] { "Failed to Upload." }, Statuses(form));
            }
            Assert.False(File.Exists(DomainImages + "refused-disc.iso"));
        }
    }
}
