using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using System.Data.SqlClient;
using ConfigureVDC;
using Tests.DBUtils;
using VdcDAL.DbBroker;
using ObvoNor;
using Xunit;

namespace Tests.ConfigureVDC
{
    // The configuration window on the backend service's config (RhevManager.exe.config in the folder its
    // setting VdcServicePath names, with the connection as the service ships it) and the tests' database
    // through the SQL Server stand-in on 127.0.0.1:1433; the password options are encrypted with a
    // certificate of the user's store, named by the option CertificateFingerPrint. The window runs in an
    // application domain of its own with a copy of ConfigureVDC.exe.config pointed at a folder of the
    // test's; its message boxes are closed as a user presses OK. Needs an X display (Xvfb).
    [Collection("WinForms")]
    public class SaveTests
    {
        private const string MacRange = "00:1a:4a:16:84:00-00:1a:4a:16:87:ff";

        [Fact]
        public void OpensWithTheServiceConnectionAndOptionsAndSavesOnlyPastTheDatabaseCheck()
        {
            string dir = Path.Combine(Path.GetTempPath(), "cvdc-" + Guid.NewGuid().ToString("N"));
            string service = Path.Combine(dir, "service");
            Directory.CreateDirectory(service);
            string db = new SqlConnectionStringBuilder(SqlStandIn.ConnectionString).InitialCatalog;
            // The executables only need to exist as empty files; only their .config files are
            // read. The history service gets VdcHistoryDbConnection and the others get
            // VdcDbConnection, all with a plain-text password.
            foreach (string exe in new[] { "RhevManager.exe", "TELVATIXNotificationService.exe", "TELVATIXHistoryService.exe" })
            {
                File.WriteAllText(Path.Combine(service, exe), string.Empty);
                File.WriteAllText(Path.Combine(service, exe + ".config"), "<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration><connectionStrings>" +
                    "<add name=\"" + (exe.StartsWith("TELVATIXHistory") ? "VdcHistoryDbConnection" : "VdcDbConnection") + "\" connectionString=\"Server=127.0.0.1;Database=" + db + ";User ID=vdc;Password=vdc\" providerName=\"Npgsql\" />" +
                    "</connectionStrings></configuration>");
            }
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            var toolConfig = new XmlDocument();
            toolConfig.Load(Path.Combine(bin, "ConfigureVDC.exe.config"));
            ((XmlElement)toolConfig.SelectSingleNode("/configuration/appSettings/add[@key='VdcServicePath']")).SetAttribute("value", service);
            ((XmlElement)toolConfig.SelectSingleNode("/configuration/appSettings/add[@key='FieldsInVdcConfigXmlPath']")).SetAttribute("value", bin);
            // The copied tool config points VdcServicePath at the test's folder and
            // FieldsInVdcConfigXmlPath at the test binaries, where FieldsInVDCConfig.xml lies.
            toolConfig.Save(Path.Combine(dir, "ConfigureVDC.exe.config"));

            // The original values are kept so the finally block can write them back.
            string fingerPrint = (string)SqlStandIn.Run("SELECT option_value FROM vdc_options WHERE option_name = 'CertificateFingerPrint'");
            string macRanges = (string)SqlStandIn.Run("SELECT option_value FROM vdc_options WHERE option_name = 'MacPoolRanges'");
            // MacPoolRanges is emptied so an unwanted write shows up as a non-empty value.
            SqlStandIn.Run("UPDATE vdc_options SET option_value = '' WHERE option_name = 'MacPoolRanges'");
            SqlStandIn.Run("UPDATE vdc_options SET option_value = '" + Tests.ObvoNor.EncryptionTests.AddCertificateToUserStore() + "' WHERE option_name = 'CertificateFingerPrint'");
            // The window's domain reads the copied config file instead of the test's own.
            AppDomain domain = AppDomain.CreateDomain("ConfigureVDC", null, new AppDomainSetup { ApplicationBase = bin, ConfigurationFile = Path.Combine(dir, "ConfigureVDC.exe.config") });
            domain.SetData("VdcDbConnection", System.Configuration.ConfigurationManager.ConnectionStrings["VdcDbConnection"].ConnectionString);
            try
            {
                // RunWindow runs inside the window's domain and returns its results only through
                // SetData. They are read back with GetData.
                domain.DoCallBack(RunWindow);

                // The server, login and password shown are those of the service's config file.
                Assert.Equal("127.0.0.1|vdc|vdc", domain.GetData("shownAtOpen"));
                Assert.Equal(SqlStandIn.Run("SELECT option_value FROM vdc_options WHERE option_name = 'vdsTimeout'"), domain.GetData("hostTimeoutShown"));

                // a wrong password: the check refuses it, nothing is written
                Assert.Contains("Invalid Database connection parameters", (string)domain.GetData("afterWrongPassword"));
                // After the refused save, the service file still holds the plain password exactly
                // as written at setup.
                Assert.Contains("Password=vdc\"", (string)domain.GetData("fileAfterWrongPassword"));
                Assert.Equal(string.Empty, domain.GetData("macAfterWrongPassword"));

                // the right one: the options and the connection are saved
                Assert.Contains("Application settings were saved", (string)domain.GetData("afterSave"));
                Assert.Equal(MacRange, DbFacade.Instance.GetVdcOptionByName("MacPoolRanges", "general").option_value);
                // The saved connection decrypts with a lowercase "password=". This check is
                // case-sensitive, so it shows that form is not stored in the file as plain text.
                Assert.DoesNotContain("password=vdc", File.ReadAllText(Path.Combine(service, "RhevManager.exe.config")));
                Assert.Equal("Data Source=127.0.0.1;Initial Catalog=telvatix;Persist Security Info=True;User ID=vdc;password=vdc;", domain.GetData("decrypted"));
                Assert.Contains("Initial Catalog=telvatix_history;", (string)domain.GetData("historyDecrypted"));
            }
            finally
            {
                // These steps run even when an assertion fails, so the shared vdc_options rows get
                // their values back.
                AppDomain.Unload(domain);
                SqlStandIn.Run("UPDATE vdc_options SET option_value = '" + fingerPrint + "' WHERE option_name = 'CertificateFingerPrint'; UPDATE vdc_options SET option_value = '" + macRanges + "' WHERE option_name = 'MacPoolRanges'");
                Directory.Delete(dir, true);
            }
        }

        private static UCField Box(Form1 form, string name)
        {
            // The controls are private fields of Form1, so these names must match its field names.
            return (UCField)typeof(Form1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        private static string Shown(Form1 form)
        {
            return string.Join("|", new[] { "serverNameBox", "loginBox", "passwordBox" }.Select(b => Box(form, b).FieldData.Value));
        }

        private static void Type(UCField field, string text)
        {
            var input = field.Controls.OfType<TextBox>().Single();
            input.Text = text;
            typeof(Control).GetMethod("OnLeave", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(input, new object[] { EventArgs.Empty });
        }

        private static UCField Option(Form1 form, string key)
        {
            // Option controls are named "UCField_" plus the option key and are searched for in
            // every nested control. Single fails unless exactly one matches.
            return (UCField)form.Controls.Find("UCField_" + key, true).Single();
        }

        // Runs in the window's application domain: opens Form1, changes the MAC range, presses Save with
        // a wrong password (the database check fails), then with the right one.
        private static void RunWindow()
        {
            var messages = new List<string>();
            string service = System.Configuration.ConfigurationManager.AppSettings["VdcServicePath"];
            using (var form = new Form1())
            using (var closer = new Timer { Interval = 100 })
            {
                // Every 100 ms, every form other than the window is closed, as if OK were pressed.
                // Its msgbox_text is recorded, or its title when it has no such field.
                closer.Tick += (s, e) =>
                {
                    foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f != form).ToList())
                    {
                        var text = open.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                        messages.Add(text != null ? (string)text.GetValue(open) : open.Text);
                        open.Close();
                    }
                };
                closer.Start();
                bool opened = false;
                form.Shown += (s, e) => opened = true;
                form.Show();
                // Shown is raised only while messages are pumped, so messages are pumped for up to
                // 60 s until it fires.
                for (DateTime end = DateTime.Now.AddSeconds(60); !opened && DateTime.Now < end; )
                {
                    Application.DoEvents();
                }
                Assert.True(opened);
                AppDomain.CurrentDomain.SetData("shownAtOpen", Shown(form));
                AppDomain.CurrentDomain.SetData("hostTimeoutShown", Option(form, "vdsTimeout").FieldData.Value);
                var save = (Button)typeof(Form1).GetField("btnSave", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);

                Type(Option(form, "MacPoolRanges"), MacRange);
                Type(Box(form, "passwordBox"), "wrong-pw");
                // The list is cleared before each Save, so each result holds only the messages of
                // that press.
                messages.Clear();
                // A message box opened here runs its own message loop, and the timer closes it
                // within that loop.
                save.PerformClick();
                AppDomain.CurrentDomain.SetData("afterWrongPassword", string.Join("\n", messages));
                AppDomain.CurrentDomain.SetData("fileAfterWrongPassword", File.ReadAllText(Path.Combine(service, "RhevManager.exe.config")));
                AppDomain.CurrentDomain.SetData("macAfterWrongPassword", SqlStandIn.Run("SELECT option_value FROM vdc_options WHERE option_name = 'MacPoolRanges'"));

                Type(Box(form, "passwordBox"), "vdc");
                messages.Clear();
                save.PerformClick();
                // Messages are pumped for 5 s more, so boxes shown after the click returns are
                // also closed and recorded.
                for (DateTime end = DateTime.Now.AddSeconds(5); DateTime.Now < end; )
                {
                    Application.DoEvents();
                }
                AppDomain.CurrentDomain.SetData("afterSave", string.Join("\n", messages));
                // This decrypts with the certificate that was added to the user's store and named
                // in CertificateFingerPrint.
                AppDomain.CurrentDomain.SetData("decrypted", new EncryptionUtils().GetDecryptedConnectionString(Path.Combine(service, "RhevManager.exe")));
                AppDomain.CurrentDomain.SetData("historyDecrypted", new EncryptionUtils().GetDecryptedConnectionString(Path.Combine(service, "TELVATIXHistoryService.exe")));
                closer.Stop();
            }
        }
    }
}
