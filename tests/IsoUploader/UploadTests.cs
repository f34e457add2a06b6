using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using IsoUploader;
using Tests.BllVms;
using Tests.DBUtils;
using Xunit;

namespace Tests.IsoUploader
{
    // The ISO uploader's window lists the ISO domains of the Up data centres from the database named in
    // RHEVManager.exe.config beside it (through the SQL Server stand-in on 127.0.0.1:1433) and uploads
    // the chosen files through its own code (frmMain's Upload button: SSH commands through VdcBackendUtils'
    // installer wrapper, the copy through stubs/SharpSsh) to the domain's SPM host 127.0.0.1, set up by
    // stubs/IPWorksSSH/setup-sshd.sh (root logs on with password vdctest-root-pw) and
    // tests/IsoUploader/setup-iso-host.sh (vdsm, kvm, the ISO domain's folder). Its message boxes are
    // closed as a user would. Needs an X display (Xvfb).
    [Collection("WinForms")]
    public class UploadTests
    {
        /// <summary>
        /// Fixed ids for the hand-built storage item of the wrong-password test. DomainImages is
        /// the folder that item names, so the test can check that nothing arrived there.
        /// </summary>
        private static readonly Guid PoolId = new Guid("5f0a6c2e-0000-4000-8000-000000000001");
        private static readonly Guid DomainId = new Guid("5f0a6c2e-0000-4000-8000-000000000002");
        private static readonly string DomainImages = "/rhev/data-center/" + PoolId + "/" + DomainId + "/images/11111111-1111-1111-1111-111111111111/";

        /// <summary>
        /// Reads a private instance field of frmMain by name. A renamed field is only caught at run
        /// time: GetField returns null and GetValue then throws.
        /// </summary>
        private static T Get<T>(object form, string name)
        {
            return (T)typeof(frmMain).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        /// <summary>
        /// Static, so it is shared by every Upload call and cleared at the start of each. Tests in
        /// the "WinForms" collection run one at a time, so runs don't mix their entries.
        /// </summary>
        private static readonly List<string> MessageBoxes = new List<string>();

        private static frmMain Upload(string password, Func<ComboBox, int> choose, params string[] files)
        {
            MessageBoxes.Clear();
            // A WinForms timer ticks on the UI thread and only while messages are pumped. That
            // happens in the wait loop below or inside the modal loop of a message box the form
            // shows.
            var closeMessageBoxes = new System.Windows.Forms.Timer { Interval = 100 };
            closeMessageBoxes.Tick += (s, e) =>
            {
                foreach (Form open in Application.OpenForms)
                    if (!(open is frmMain)) { MessageBoxes.Add(open.Text + ": " + open.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(open)); open.Close(); break; }
            };
            closeMessageBoxes.Start();
            var form = new frmMain();
            // Shown first, so the form's Load handlers have run before its controls are read.
            form.Show();

            var hosts = Get<ComboBox>(form, "cmdIsoList");
            // choose returns the index to select. The wrong-password test adds its own item here,
            // since Items.Add returns the new index.
            hosts.SelectedIndex = choose(hosts);
            var dialog = Get<OpenFileDialog>(form, "openFileDialog1");
            foreach (string file in files)
            {
                dialog.FileName = file;
                // Calls the dialog's FileOk handler directly, once per file, as if the user had
                // picked each file. No dialog is opened.
                typeof(frmMain).GetMethod("openFileDialog1_FileOk", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { dialog, new CancelEventArgs() });
            }
            Get<TextBox>(form, "txtPass").Text = password;
            var upload = Get<Button>(form, "btnUpload");
            upload.PerformClick();

            // Pumps messages while the button stays disabled, so the form's work and the timer
            // keep going. After 120 s it stops waiting and the status asserts show what had
            // finished.
            var watch = Stopwatch.StartNew();
            while (!upload.Enabled && watch.Elapsed < TimeSpan.FromSeconds(120))
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            // One more pass handles whatever was posted as the button came back on.
            Application.DoEvents();
            closeMessageBoxes.Stop();
            return form;
        }

        /// <summary>
        /// Column 1 of each row in listView1 holds the upload status, e.g. "Upload Succeeded.".
        /// </summary>
        private static string[] Statuses(frmMain form)
        {
            var list = Get<ListView>(form, "listView1");
            var statuses = new string[list.Items.Count];
            for (int i = 0; i < statuses.Length; i++)
                statuses[i] = list.Items[i].SubItems[1].Text;
            return statuses;
        }

        /// <summary>
        /// The bytes are random but seeded by size, so a given size always gives the same content.
        /// A copy left under DomainImages by an earlier run is removed, so a missing file means
        /// this run left none.
        /// </summary>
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
        public void ListsTheIsoDomainOfAnUpDataCentreAndUploadsTwoIsoFilesAndTheToolsVersion()
        {
            using (var stand = new VmStand())
            {
                // the host as installed hosts are (the installer can't run here: the host agent stand-in
                // was approved as a node), with the ISO domain's folder
                SqlStandIn.Run("UPDATE vds_static SET vds_type = 0 WHERE vds_id = " + stand.Host);
                // The stand's own data-centre and ISO-domain ids go to the script, so the folder
                // it makes matches the path built below.
                var setup = Process.Start(new ProcessStartInfo("bash", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../IsoUploader/setup-iso-host.sh")) { UseShellExecute = false, EnvironmentVariables = { { "ISO_TEST_POOL_ID", stand.DataCentre.ToString() }, { "ISO_TEST_DOMAIN_ID", stand.IsoDomain.ToString() } } });
                // The folder must exist before the upload starts. The script's exit code is not
                // checked.
                setup.WaitForExit();
                string images = "/rhev/data-center/" + stand.DataCentre + "/" + stand.IsoDomain + "/images/11111111-1111-1111-1111-111111111111/";
                string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "isouploader-test-" + Guid.NewGuid().ToString("N"))).FullName;
                string first = MakeIso(dir, "test-disc.iso", 200000);
                // The name carries the cluster version and tools version:
                // "RHEV-toolsSetup_2.2_45.iso" is expected to give tools_version 45 for
                // cluster_version '2.2', as asserted below.
                string tools = MakeIso(dir, "RHEV-toolsSetup_2.2_45.iso", 300000);
                try
                {
                    // Single throws unless exactly one listed item belongs to the stand's ISO
                    // domain.
                    using (frmMain form = Upload("vdctest-root-pw", hosts => hosts.Items.IndexOf(hosts.Items.Cast<StorageItem>().Single(i => i.StorageDomainId == stand.IsoDomain)), first, tools))
                    {
                        Assert.Empty(MessageBoxes);
                        Assert.Equal(new[] { "Upload Succeeded.", "Upload Succeeded." }, Statuses(form));
                    }
                    Assert.Equal(File.ReadAllBytes(first), File.ReadAllBytes(images + "test-disc.iso"));
                    Assert.Equal(File.ReadAllBytes(tools), File.ReadAllBytes(images + "RHEV-toolsSetup_2.2_45.iso"));
                    // The file is expected to be gone from the host's staging folder once it is
                    // copied into the domain.
                    Assert.False(File.Exists("/var/vdsm/isoUploader/test-disc.iso"));
                    Assert.Equal(45, SqlStandIn.Run("SELECT tools_version FROM vds_tools_version_map WHERE storage_domain_id = '" + stand.IsoDomain + "' AND cluster_version = '2.2'"));
                }
                finally
                {
                    // The map row and the whole data-centre folder are removed so the next run
                    // starts from nothing.
                    SqlStandIn.Run("DELETE FROM vds_tools_version_map WHERE storage_domain_id = '" + stand.IsoDomain + "'");
                    Directory.Delete("/rhev/data-center/" + stand.DataCentre, true);
                }
            }
        }

        [Fact]
        public void WrongHostPasswordUploadsNothing()
        {
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "isouploader-test-" + Guid.NewGuid().ToString("N"))).FullName;
            string file = MakeIso(dir, "refused-disc.iso", 1000);

            using (frmMain form = Upload("not-the-password", hosts => hosts.Items.Add(new StorageItem("Default", DomainImages, DomainId, PoolId, "host1", "127.0.0.1", "root", VDSType.VDS)), file))
            {
                Assert.Equal(new[] { "Failed to Upload." }, Statuses(form));
            }
            // A refused logon must leave no file, not even a partial one.
            Assert.False(File.Exists(DomainImages + "refused-disc.iso"));
        }
    }
}
