using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using ConfigureVDC;
using ObvoNor;
using Xunit;

namespace Tests.ConfigureVDC
{
    // The configuration window's save of the database connection into the backend service's config
    // (RhevManager.exe.config in the folder its setting VdcServicePath names), the connection section
    // protected under the provider name DataProtectionConfigurationProvider. The window runs in an
    // application domain of its own with a copy of ConfigureVDC.exe.config pointed at a folder of the
    // test's. No SQL Server answers here: the window's message boxes are closed as a user presses OK.
    // Needs an X display (Xvfb).
    [Collection("WinForms")]
    public class SaveTests
    {
        private const string OldConnection = "Data Source=127.0.0.1;Initial Catalog=telvatix;Persist Security Info=True;User ID=sa;password=old-pw;";

        [Fact]
        public void SaveWritesTypedConnectionWithThePasswordEncryptedAndFailedDbCheckStopsTheButton()
        {
            string dir = Path.Combine(Path.GetTempPath(), "cvdc-" + Guid.NewGuid().ToString("N"));
            string service = Path.Combine(dir, "service");
            Directory.CreateDirectory(service);
            foreach (string exe in new[] { "RhevManager.exe", "TELVATIXNotificationService.exe", "TELVATIXHistoryService.exe" })
            {
                File.WriteAllText(Path.Combine(service, exe), string.Empty);
                File.WriteAllText(Path.Combine(service, exe + ".config"), "<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration><connectionStrings>" +
                    "<add name=\"" + (exe.StartsWith("TELVATIXHistory") ? "VdcHistoryDbConnection" : "VdcDbConnection") + "\" connectionString=\"" + OldConnection + "\" providerName=\"System.Data.SqlClient\" />" +
                    "</connectionStrings><appSettings><add key=\"DBEngine\" value=\"SQLServer\" /></appSettings></configuration>");
            }
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            var toolConfig = new XmlDocument();
            toolConfig.Load(Path.Combine(bin, "ConfigureVDC.exe.config"));
            ((XmlElement)toolConfig.SelectSingleNode("/configuration/appSettings/add[@key='VdcServicePath']")).SetAttribute("value", service);
            ((XmlElement)toolConfig.SelectSingleNode("/configuration/appSettings/add[@key='FieldsInVdcConfigXmlPath']")).SetAttribute("value", bin);
            toolConfig.Save(Path.Combine(dir, "ConfigureVDC.exe.config"));

            AppDomain domain = AppDomain.CreateDomain("ConfigureVDC", null, new AppDomainSetup { ApplicationBase = bin, ConfigurationFile = Path.Combine(dir, "ConfigureVDC.exe.config") });
            try
            {
                domain.DoCallBack(RunWindow);
                string rhevConfig = File.ReadAllText(Path.Combine(service, "RhevManager.exe.config"));

                Assert.Contains("Invalid Database connection parameters", (string)domain.GetData("afterSaveButton"));
                Assert.Contains("password=old-pw;", (string)domain.GetData("fileAfterSaveButton"));

                Assert.Equal("127.0.0.1|sa|old-pw", domain.GetData("shownAtOpen"));
                Assert.DoesNotContain("S3cret-pw", rhevConfig);
                Assert.Contains("configProtectionProvider=\"DataProtectionConfigurationProvider\"", rhevConfig);
                Assert.Contains("<add key=\"DBEngine\" value=\"SQLServer\" />", rhevConfig);
                Assert.Equal("Data Source=localhost;Initial Catalog=telvatix;Persist Security Info=True;User ID=vdcadmin;password=S3cret-pw;", domain.GetData("decrypted"));
                Assert.Equal("localhost|vdcadmin|S3cret-pw", domain.GetData("shownAfterSave"));
                Assert.Contains("Initial Catalog=telvatix_history;", (string)domain.GetData("historyDecrypted"));
            }
            finally
            {
                AppDomain.Unload(domain);
                Directory.Delete(dir, true);
            }
        }

        private static UCField Box(Form1 form, string name)
        {
            return (UCField)typeof(Form1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        private static void Type(Form1 form, string box, string text)
        {
            var input = Box(form, box).Controls.OfType<TextBox>().Single();
            input.Text = text;
            typeof(Control).GetMethod("OnLeave", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(input, new object[] { EventArgs.Empty });
        }

        private static string Shown(Form1 form)
        {
            return string.Join("|", new[] { "serverNameBox", "loginBox", "passwordBox" }.Select(b => Box(form, b).FieldData.Value));
        }

        // Runs in the window's application domain: opens Form1, types the connection, presses Save
        // (its database check fails here), then runs the save the button runs once that check passes.
        private static void RunWindow()
        {
            var messages = new List<string>();
            string service = System.Configuration.ConfigurationManager.AppSettings["VdcServicePath"];
            using (var form = new Form1())
            using (var closer = new Timer { Interval = 100 })
            {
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
                for (DateTime end = DateTime.Now.AddSeconds(60); !opened && DateTime.Now < end; )
                {
                    Application.DoEvents();
                }
                Assert.True(opened);
                AppDomain.CurrentDomain.SetData("shownAtOpen", Shown(form));

                Type(form, "serverNameBox", "localhost");
                Type(form, "loginBox", "vdcadmin");
                Type(form, "passwordBox", "S3cret-pw");
                messages.Clear();
                ((Button)typeof(Form1).GetField("btnSave", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form)).PerformClick();
                AppDomain.CurrentDomain.SetData("afterSaveButton", string.Join("\n", messages));
                AppDomain.CurrentDomain.SetData("fileAfterSaveButton", File.ReadAllText(Path.Combine(service, "RhevManager.exe.config")));

                typeof(Form1).GetMethod("SaveConfiguration", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, null);

                AppDomain.CurrentDomain.SetData("decrypted", new EncryptionUtils().GetDecryptedConnectionString(Path.Combine(service, "RhevManager.exe")));
                AppDomain.CurrentDomain.SetData("historyDecrypted", new EncryptionUtils().GetDecryptedConnectionString(Path.Combine(service, "TELVATIXHistoryService.exe")));
                typeof(Form1).GetMethod("InitDbConnectionTab", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, null);
                AppDomain.CurrentDomain.SetData("shownAfterSave", Shown(form));
                closer.Stop();
            }
        }
    }
}
