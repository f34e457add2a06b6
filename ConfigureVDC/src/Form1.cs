/*
 * A Windows Forms editor for a service's settings. Field definitions come from an XML file for the
 * selected version, and each field group gets its own tab beside a fixed database connection tab.
 * Field values come from rows of the vdc_options table, read once per version into a static cache
 * that VdcAppSettings exposes. isNeedSaving copies changed field values into that cache, so it
 * must run before a save. Saving passes the connection details to EncryptionUtils.EncryptConfig
 * for three service executables, writes the cached values back to their rows, copies the
 * certificate fingerprint into the main service config and rebinds the fields. Saving, closing and
 * switching version first validate the fields and test the connection, and closing and switching
 * version offer to save unsaved changes.
 */
namespace ConfigureVDC
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.ComponentModel;
    using System.Data.Linq;
    using System.Data.Linq.Mapping;
    using System.Data.SqlClient;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using System.Xml;

    using VdcUtils;

    using ObvoNor;

    /// <summary>
    /// Holds the state of one editing session: the field groups parsed from XML and the
    /// advanced-mode flag, plus, through static members, the selected version and the cached
    /// settings collection shared with the nested DBConfigSettings class.
    /// </summary>
    public class Form1 : System.Windows.Forms.Form
    {
        /// <summary>
        /// Each generated UCField is named with this prefix followed by its field key. FillTabInfo
        /// strips the prefix back off and FindField builds the name again, so both depend on
        /// exactly this form; for example, a key Foo gives the control name UCField_Foo.
        /// </summary>
        private const string UCFIELD_ID_PREFIX = "UCField_";

        /// <summary>
        /// Executable name of the main service, found in the folder named by the VdcServicePath app
        /// setting. Its .config file, named by the next constant, is where the database connection
        /// string is read and where the certificate settings are written.
        /// </summary>
        private const string TELVATIX_SERVICE = "RhevManager.exe";
        private const string TELVATIX_SERVICE_CONFIG = TELVATIX_SERVICE + ".config";
        /// <summary>
        /// These two and the main service name are the three executables that
        /// SaveDbConnectionString passes the database credentials for.
        /// </summary>
        private const string TELVATIX_NOTIFICATION_SERVICE = "TELVATIXNotificationService.exe";
        private const string TELVATIX_HISTORY_SERVICE = "TELVATIXHistoryService.exe";

        private readonly System.ComponentModel.IContainer components;

        public Form1()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-style layout of the fixed controls: logo, titles, version list, mode link, Save
        /// and Validate buttons, and a tab control whose only page is the database connection tab
        /// with its three UCFields. Group tabs are added later by BuildTab, and the handlers wired
        /// here drive every user action.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnValidate = new System.Windows.Forms.Button();
            this.linkAdvancedMode = new System.Windows.Forms.LinkLabel();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.comboboxVersion = new System.Windows.Forms.ComboBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.passwordBox = new UCField();
            this.loginBox = new UCField();
            this.serverNameBox = new UCField();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Location = new System.Drawing.Point(12, 62);
            this.tabControl1.MinimumSize = new System.Drawing.Size(855, 385);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(855, 385);
            this.tabControl1.TabIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.passwordBox);
            this.tabPage1.Controls.Add(this.loginBox);
            this.tabPage1.Controls.Add(this.serverNameBox);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new System.Drawing.Size(847, 359);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Database Connection";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Location = new System.Drawing.Point(711, 453);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 1;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnValidate
            // 
            this.btnValidate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnValidate.Location = new System.Drawing.Point(792, 453);
            this.btnValidate.Name = "btnValidate";
            this.btnValidate.Size = new System.Drawing.Size(75, 23);
            this.btnValidate.TabIndex = 2;
            this.btnValidate.Text = "Validate";
            this.btnValidate.UseVisualStyleBackColor = true;
            this.btnValidate.Click += new System.EventHandler(this.btnValidate_Click);
            // 
            // linkAdvancedMode
            // 
            this.linkAdvancedMode.AutoSize = true;
            this.linkAdvancedMode.Location = new System.Drawing.Point(734, 12);
            this.linkAdvancedMode.Name = "linkAdvancedMode";
            this.linkAdvancedMode.Size = new System.Drawing.Size(133, 13);
            this.linkAdvancedMode.TabIndex = 3;
            this.linkAdvancedMode.TabStop = true;
            this.linkAdvancedMode.Text = "Switch to Advanced Mode";
            this.linkAdvancedMode.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkAdvancedMode_LinkClicked);
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Location = new System.Drawing.Point(155, 18);
            this.label1.Name = "label1";
            this.label1.Padding = new System.Windows.Forms.Padding(3);
            this.label1.Size = new System.Drawing.Size(179, 26);
            this.label1.TabIndex = 6;
            this.label1.Text = "Configuration";
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.Black;
            this.label2.Location = new System.Drawing.Point(350, 18);
            this.label2.Name = "label2";
            this.label2.Padding = new System.Windows.Forms.Padding(3);
            this.label2.Size = new System.Drawing.Size(75, 26);
            this.label2.TabIndex = 6;
            this.label2.Text = "Version";
            // 
            // comboboxVersion
            // 
            this.comboboxVersion.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.comboboxVersion.ForeColor = System.Drawing.Color.Black;
            this.comboboxVersion.Location = new System.Drawing.Point(425, 18);
            this.comboboxVersion.Name = "comboboxVersion";
            this.comboboxVersion.Padding = new System.Windows.Forms.Padding(3);
            this.comboboxVersion.Size = new System.Drawing.Size(100, 26);
            this.comboboxVersion.TabIndex = 6;
            this.comboboxVersion.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboboxVersion.SelectionChangeCommitted += new System.EventHandler(this.comboboxVersion_SelectionChangeCommitted);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::ConfigureVDC.Properties.Resources.logo;
            this.pictureBox1.Location = new System.Drawing.Point(15, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(156, 44);
            this.pictureBox1.TabIndex = 5;
            this.pictureBox1.TabStop = false;
            // 
            // passwordBox
            // 
            this.passwordBox.FieldData = null;
            this.passwordBox.Location = new System.Drawing.Point(6, 81);
            this.passwordBox.Name = "passwordBox";
            this.passwordBox.Size = new System.Drawing.Size(700, 29);
            this.passwordBox.TabIndex = 12;
            // 
            // loginBox
            // 
            this.loginBox.FieldData = null;
            this.loginBox.Location = new System.Drawing.Point(6, 48);
            this.loginBox.Name = "loginBox";
            this.loginBox.Size = new System.Drawing.Size(700, 29);
            this.loginBox.TabIndex = 11;
            // 
            // serverNameBox
            // 
            this.serverNameBox.FieldData = null;
            this.serverNameBox.Location = new System.Drawing.Point(6, 15);
            this.serverNameBox.Name = "serverNameBox";
            this.serverNameBox.Size = new System.Drawing.Size(700, 29);
            this.serverNameBox.TabIndex = 10;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(882, 487);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.comboboxVersion);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.linkAdvancedMode);
            this.Controls.Add(this.btnValidate);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.tabControl1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximumSize = new System.Drawing.Size(890, 1024);
            this.MinimumSize = new System.Drawing.Size(890, 520);
            this.Name = "Form1";
            this.Text = "PririVia Enterprise Virtualization Management Configuration";
            this.Shown += new System.EventHandler(this.Form1_Shown);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Startup order matters here. BuildTabs sets the connection fields' FieldData and fills
        /// the version list, and the version handler needs both. The handler then rebuilds the tabs
        /// for the version FillVersions selected, because the first build used the default
        /// "general".
        /// </summary>
        private void Form1_Shown(object sender, EventArgs e)
        {
            BuildTabs();
            comboboxVersion_SelectionChangeCommitted(this, EventArgs.Empty);
        }
        /// <summary>
        /// Rebuilds the group tabs for the current version. When ValidateDB fails, because the
        /// connection fails or the options table is empty, only the database connection tab is
        /// shown. SetAdvancedMode runs after the fields exist, so the new tabs follow the current
        /// mode.
        /// </summary>
        private void BuildTabs()
        {
            //Init Server Connection Tab
            System.Windows.Forms.TabPage tmpTabPage = tabControl1.TabPages[0];
            // Only the first page, the database connection tab, is kept, so rebuilding does not
            // duplicate the group tabs.
            // Mono moves the focus off a removed page through the tab control's selected index,
            // which may be past the pages left: the first page, which stays, is selected first.
            tabControl1.SelectedIndex = 0;
            tabControl1.TabPages.Clear();
            tabControl1.TabPages.Add(tmpTabPage);

            if (DBConfigSettings.ValidateDB())
            {
                BuildFieldsFromXML();
                BuildGuiFromFields();
                FillInfoFromVDCConfig();
                SetAdvancedMode();
            }
            // this should come after  FillInfoFromVDCConfig, as this override some field
            InitDbConnectionTab();
        }

        /// <summary>
        /// Closing is held back only when the configuration validates, something changed and the
        /// user answers Cancel; an invalid configuration closes without a prompt. isNeedSaving also
        /// copies changed field values into VdcAppSettings, and a Yes answer then saves those
        /// values.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            if (ValidateVDCConfiguration())
            {
                if (isNeedSaving())
                {
                    e.Cancel = ConfirmClosing();
                }
            }
        }

        /// <summary>
        /// Creates new connection field objects on each build, so edits to them do not survive a
        /// rebuild, then seeds them from the main service's VdcDbConnection string.
        /// SqlConnectionStringBuilder throws ArgumentException for a keyword it does not support.
        /// </summary>
        private void InitDbConnectionTab()
        {
            serverNameBox.FieldData = new StringField("serverName", "Server Name", "The Database Server Name", false, false, false);
            loginBox.FieldData = new StringField("login", "Login", "The Database Login Name", false, false, false);
            passwordBox.FieldData = new PasswordField("password", "Password", "The Database connection Password", false, false, false);
            string applicationConnectionString = DBConfigSettings.GetApplicationConnectionString();
            // Parts are matched by these exact, case-sensitive prefixes, the same ones
            // validateConnectionToDB writes. For example, "Data Source=db1;Initial
            // Catalog=telvatix;User ID=sa;password=pw;" fills server "db1", login "sa" and password
            // "pw".
            // The service's config may name the parts with other keywords SQL Server's client
            // reads (Server=, Password=, which Npgsql reads too): they are put in this form first.
            var builder = new SqlConnectionStringBuilder(applicationConnectionString);
            string[] splittedConnectionString = { "Data Source=" + builder.DataSource, "User ID=" + builder.UserID, "password=" + builder.Password };
            string dataSourcePart = splittedConnectionString.FirstOrDefault(a => a.StartsWith("Data Source="));
            if (dataSourcePart != null)
            {
                dataSourcePart = dataSourcePart.Substring("Data Source=".Length);
                serverNameBox.SetInitialValue(dataSourcePart);
            }
            string loginPart = splittedConnectionString.FirstOrDefault(a => a.StartsWith("User ID="));
            if (loginPart != null)
            {
                loginPart = loginPart.Substring("User ID=".Length);
                loginBox.SetInitialValue(loginPart);
            }
            string passwordPart = splittedConnectionString.FirstOrDefault(a => a.StartsWith("password="));
            if (passwordPart != null)
            {
                passwordPart = passwordPart.Substring("password=".Length);
                passwordBox.SetInitialValue(passwordPart);
            }
        }
      
        /// <summary>
        /// Reads the service folder from the VdcServicePath app setting. It hands each service
        /// executable's path, together with the entered server, login and password, to
        /// EncryptionUtils.EncryptConfig. SaveConfiguration calls it before ValidateDB.
        /// </summary>
        private void SaveDbConnectionString()
        {
            string TelvatixConfigFile_path = ConfigurationManager.AppSettings["VdcServicePath"];
            string TelvatixConfigFile = Path.Combine(TelvatixConfigFile_path, TELVATIX_SERVICE);
            string TelvatixNotificationConfigFile = Path.Combine(TelvatixConfigFile_path, TELVATIX_NOTIFICATION_SERVICE);
            string TelvatixHistoryNotificationConfigFile = Path.Combine(TelvatixConfigFile_path, TELVATIX_HISTORY_SERVICE);
            var eu = new EncryptionUtils();
            // The same server and credentials go to all three services. The history service gets
            // its own connection name and the telvatix_history catalog.
            eu.EncryptConfig(TelvatixConfigFile, "VdcDbConnection", serverNameBox.FieldData.Value, "telvatix", loginBox.FieldData.Value, passwordBox.FieldData.Value);
            eu.EncryptConfig(TelvatixNotificationConfigFile, "VdcDbConnection", serverNameBox.FieldData.Value, "telvatix", loginBox.FieldData.Value, passwordBox.FieldData.Value);
            eu.EncryptConfig(TelvatixHistoryNotificationConfigFile, "VdcHistoryDbConnection", serverNameBox.FieldData.Value, "telvatix_history", loginBox.FieldData.Value, passwordBox.FieldData.Value);
        }

        /// <summary>
        /// Fills each group tab from VdcAppSettings. The first access to that property after the
        /// cache is cleared loads the settings of the current version from the database.
        /// </summary>
        private void FillInfoFromVDCConfig()
        {
            if ((fieldGroups != null) && (fieldGroups.Count > 0))
            {
                foreach (string fieldGroupID in fieldGroups.Keys)
                {
                    FillTabInfo(fieldGroupID);
                }
            }
        }

        /// <summary>
        /// Gets the setting key by removing UCFIELD_ID_PREFIX from the control name and looks it up
        /// in VdcAppSettings. A missing key and an empty value both load an empty string, so an
        /// absent row and a blank one look the same. Only direct children of the tab are visited,
        /// and the type check passes over the advanced label.
        /// </summary>
        private void FillTabInfo(string FieldGroupID)
        {
            System.Windows.Forms.TabPage currTab = FindTab(FieldGroupID);
            if (currTab != null)
            {
                foreach (var control in currTab.Controls)
                {
                    if (control is UCField)
                    {
                        UCField ucField = control as UCField;
                        string ucFieldKey = ucField.Name.Substring(UCFIELD_ID_PREFIX.Length);
                        System.Configuration.KeyValueConfigurationElement appSetting = VdcAppSettings[ucFieldKey];
                        if ((appSetting != null) && (!string.IsNullOrEmpty(appSetting.Value)))
                        {
                            ucField.SetInitialValue(appSetting.Value);
                        }
                        else
                        {
                            ucField.SetInitialValue(string.Empty);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates one tab per group, in the dictionary's enumeration order, after the database tab
        /// that BuildTabs keeps.
        /// </summary>
        private void BuildGuiFromFields()
        {
            
            if ((fieldGroups != null) && (fieldGroups.Count > 0))
            {
                foreach (var fieldGroup in fieldGroups.Values)
                    FillTabGui(fieldGroup);
            }
        }

        /// <summary>
        /// Lays fields out from top to bottom at x 6: the visible normal fields first, then an
        /// "Advanced Fields:" label and the advanced fields. Hidden fields get no control at all,
        /// so later passes over a tab's controls never see them. For example, two normal fields and
        /// one advanced field sit at y 15 and 47, the label at 89 and the advanced field at 112.
        /// </summary>
        private void FillTabGui(FieldGroup fieldGroup)
        {
            System.Windows.Forms.TabPage tmpTabPage = BuildTab(fieldGroup);
            
            if ((fieldGroup != null) && (fieldGroup.Fields != null) && (fieldGroup.Fields.Count > 0))
            {
                System.Drawing.Point UCFieldLocation = new System.Drawing.Point(6, 15);
                System.Drawing.Size UCFieldSize = new System.Drawing.Size(820, 29);
                System.Collections.Generic.List<BaseField> advancedFields = new System.Collections.Generic.List<BaseField>();
                foreach (BaseField field in fieldGroup.Fields.Values)
                {
                    if (field.Hidden)
                        continue;

                    if (field.Advanced)
                    {
                        advancedFields.Add(field);
                        continue;
                    }
                    UCField ucField = CreateField(UCFieldLocation, UCFieldSize, 0, field);
                    ucField.AutoSize = true;
                    UCFieldLocation = new System.Drawing.Point(UCFieldLocation.X, UCFieldLocation.Y + UCFieldSize.Height + 3);
                    tmpTabPage.Controls.Add(ucField);
                }
                {
                    if (advancedFields.Count > 0)
                    {
                        // A 10-pixel gap separates the last normal field from the label. The
                        // label's 20-pixel height plus 3 pixels comes before the first advanced
                        // field, and each row then advances by 29 plus 3.
                        UCFieldLocation = new System.Drawing.Point(UCFieldLocation.X, UCFieldLocation.Y + 10);
                        System.Windows.Forms.Label advancedLabel = BuildAdvancedLabel(tmpTabPage, UCFieldLocation);
                        tmpTabPage.Controls.Add(advancedLabel);
                        UCFieldLocation = new System.Drawing.Point(UCFieldLocation.X, UCFieldLocation.Y + 20 + 3);

                        foreach (var field in advancedFields)
                        {
                            UCField ucField = CreateField(UCFieldLocation, UCFieldSize, 0, field);

                            tmpTabPage.Controls.Add(ucField);
                            UCFieldLocation = new System.Drawing.Point(UCFieldLocation.X, UCFieldLocation.Y + UCFieldSize.Height + 3);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The label's name embeds the tab name so SetAdvancedMode can find it with Controls.Find
        /// and toggle it. Its visibility is set there, not here.
        /// </summary>
        private static System.Windows.Forms.Label BuildAdvancedLabel(System.Windows.Forms.Control tabPage, System.Drawing.Point UCFieldLocation)
        {
            var label = new System.Windows.Forms.Label
            {
                Location = UCFieldLocation,
                Name = string.Format("lblAdvanced_{0}", tabPage.Name),
                Size = new System.Drawing.Size(250, 20),
                Text = "Advanced Fields:",
                ForeColor = System.Drawing.Color.DarkGray,
                Font = new System.Drawing.Font(
                    "Microsoft Sans Serif",
                    8.25F,
                    System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline,
                    System.Drawing.GraphicsUnit.Point,
                    ((byte)(177))),
            };

            return label;
        }

        /// <summary>
        /// The name from GetUcFieldIDByFieldKey ties the control to its setting key. Both callers
        /// pass TabIndex 0, so every generated field gets the same tab index.
        /// </summary>
        private static UCField CreateField(System.Drawing.Point UCFieldLocation, System.Drawing.Size UCFieldSize, int UCFieldTabIndex, BaseField field)
        {
            var ucField = new UCField
                              {
                                  Name = GetUcFieldIDByFieldKey(field.Key),
                                  FieldData = field,
                                  Location = UCFieldLocation,
                                  MinimumSize = UCFieldSize,
                                  TabIndex = UCFieldTabIndex
                              };
            return ucField;
        }

        /// <summary>
        /// Names the page "tp" plus the group ID, the name FindTab searches for. The page is added
        /// to the tab control at once, so it appears after the pages already present.
        /// </summary>
        private System.Windows.Forms.TabPage BuildTab(FieldGroup fieldGroup)
        {
            var tmpTabPage = new System.Windows.Forms.TabPage
                                 {
                                     AutoScroll = true,
                                     Location = new System.Drawing.Point(4, 22),
                                     Name = String.Format("tp{0}", fieldGroup.ID),
                                     Padding = new System.Windows.Forms.Padding(3),
                                     Size = new System.Drawing.Size(825, 393),
                                     TabIndex = 0,
                                     Text = fieldGroup.DisplayName,
                                     UseVisualStyleBackColor = true
                                 };

            tabControl1.Controls.Add(tmpTabPage);
            return tmpTabPage;
        }

        /// <summary>
        /// Loads FieldsInVDCConfig.xml from the folder in the FieldsInVdcConfigXmlPath app setting,
        /// with XmlResolver cleared so external entities and DTDs are not resolved. The root must
        /// be a Versions element with a current attribute. The "general" groups are loaded first
        /// and the selected version's groups are merged into them, so a group that exists only in a
        /// specific version is ignored.
        /// </summary>
        private void BuildFieldsFromXML()
        {
            string filename = ConfigurationManager.AppSettings["FieldsInVdcConfigXmlPath"];
            
            string filepath = System.IO.Path.Combine(filename, "FieldsInVDCConfig.xml");
            System.Xml.XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;

            if (filepath != null)
            {
                doc.Load(filepath);
            }

            // A new dictionary is made on each call, so ReloadConfiguration and every rebuild
            // replace all FieldGroup and field objects.
            fieldGroups = new System.Collections.Generic.Dictionary<string, FieldGroup>();

            XmlNode xmlVersions = doc.SelectSingleNode("/Versions");
            
            string strCurrentVersion = xmlVersions.Attributes["current"].Value;
            

            if (doc.DocumentElement != null)
            {
                // FillVersions fills the list only on the first call. Which Version element gets
                // merged below is chosen by the static version value, not by the list.
                FillVersions(doc.DocumentElement, strCurrentVersion);
                // use general version
                string exp = "Version[@name=\"general\"]/Fields/FieldGroup";
                XmlNodeList nodes = doc.DocumentElement.SelectNodes(exp);
                AddGroupFields(nodes);

                if (version != "general")
                {
                    // use the given version
                    exp = "Version[@name=\"" + version + "\"]/Fields/FieldGroup";
                    XmlNodeList nodes1 = doc.DocumentElement.SelectNodes(exp);
                    UpdateGroupFields(nodes1);
                }
            }
        }

        /// <summary>
        /// A group is kept when its hidden attribute is missing or equals "false" in any letter
        /// case: "False" keeps it, while "true" or "yes" drops it. A later group with the same ID
        /// replaces an earlier one.
        /// </summary>
        private void AddGroupFields(XmlNodeList groups)
        {
            if ((groups != null) && (groups.Count > 0))
            {
                foreach (System.Xml.XmlNode groupNode in groups)
                {
                    if ((groupNode.Attributes["hidden"] == null) || 
                        (groupNode.Attributes["hidden"].Value.ToLower() == "false"))
                    {
                        var fieldGroup = new FieldGroup(groupNode);
                        fieldGroups[fieldGroup.ID] = fieldGroup;
                    }
                }
            }
        }

        /// <summary>
        /// Matches groups by their ID attribute, which every node here must carry.
        /// FieldGroup.AddGroupFields then merges the version's field definitions into the general
        /// group with that ID.
        /// </summary>
        private void UpdateGroupFields(XmlNodeList groups)
        {
            if ((groups != null) && (groups.Count > 0))
            {

                foreach (XmlNode groupNode in groups)
                {
                    string groupNodeID = groupNode.Attributes["ID"].Value;
                    if (fieldGroups.ContainsKey(groupNodeID))
                    {
                        FieldGroup fieldGroup = fieldGroups[groupNodeID];
                        fieldGroup.AddGroupFields(groupNode);

                    }
                }
            }
        }

        /// <summary>
        /// Runs only while the list is empty, so later rebuilds keep the user's choice. Version
        /// names are lowercased before being compared, case-sensitively, with the current
        /// attribute. For example, current "3.1" with Version elements general, 3.0 and 3.1 selects
        /// index 2; when nothing matches, the first item is selected.
        /// </summary>
        private void FillVersions(System.Xml.XmlNode element, string current)
        {
            int tmpVersion = 0;
            string strVersion = "general";

            if (comboboxVersion.Items.Count == 0)
            {
                XmlNodeList nodes = element.SelectNodes("Version");
                if (nodes != null)
                {
                    foreach (XmlNode versionNode in nodes)
                    {
                        if (versionNode.Attributes["name"] != null)
                        {
                            comboboxVersion.Items.Add(versionNode.Attributes["name"].Value.ToLower());
                        }
                    }
                }

                for (int i = 0; i < comboboxVersion.Items.Count; i++)
                {
                    if (comboboxVersion.Items[i].ToString() == current)
                    {
                        tmpVersion = i;
                        strVersion = current;
                        break;
                    }
                }
                comboboxVersion.SelectedItem = comboboxVersion.Items[tmpVersion];
                comboboxVersion.SelectedValue = strVersion;
            }
        }

        /// <summary>
        /// Shows a message only on success; each failing check shows its own message.
        /// </summary>
        private void btnValidate_Click(object sender, EventArgs e)
        {
            if (ValidateVDCConfiguration())
                MessageBox.Show("Configuration is valid");
        }

        /// <summary>
        /// Checks tabs in dictionary order and stops at the first one with a field error. Then it
        /// tests the entered connection details against the database, which takes a round trip and
        /// may show its own error box. With no groups loaded, only the connection test runs.
        /// </summary>
        private bool ValidateVDCConfiguration()
        {
            if ((fieldGroups != null) && (fieldGroups.Count > 0))
            {
                foreach (string fieldGroupID in fieldGroups.Keys)
                {
                    if (ValidateTab(fieldGroupID) == false)
                        return false;
                }
            }
            return DBConfigSettings.validateConnectionToDB(serverNameBox.FieldData.Value, loginBox.FieldData.Value, passwordBox.FieldData.Value);
        }

        /// <summary>
        /// Reports only the first field in the tab that has an error. For an advanced field,
        /// advanced mode is switched on first, so the control is visible before it is scrolled to
        /// and focused.
        /// </summary>
        private bool ValidateTab(string FieldGroupID)
        {
            System.Windows.Forms.TabPage currTab = FindTab(FieldGroupID);
            if (currTab != null)
            {
                foreach (var control in currTab.Controls)
                {
                    if (control is UCField)
                    {
                        UCField ucField = control as UCField;
                        if (ucField.HasError)
                        {
                            if (ucField.FieldData.Advanced)
                                if (!advancedMode)
                                    advancedMode = true;    // Set to "Advanced Mode" and show all advanced fields
                            tabControl1.SelectedTab = currTab;
                            currTab.ScrollControlIntoView(ucField);
                            ucField.SetFocus();
                            MessageBox.Show(string.Format("Invalid configuration field: \"{0}\"", ucField.FieldData.DisplayName));
                            return false;
                        }
                    }
                }    
            }
            return true;
        }

        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnValidate;
        private System.Windows.Forms.LinkLabel linkAdvancedMode;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox comboboxVersion;
        private System.Windows.Forms.TabPage tabPage1;
        UCField serverNameBox;
        UCField loginBox;
        UCField passwordBox;

        /// <summary>
        /// Keyed by group ID. It is null until BuildFieldsFromXML first runs, which is why callers
        /// check it.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, FieldGroup> fieldGroups;
        
        /// <summary>
        /// False, meaning simple mode, at start. Change it through advancedMode so that controls
        /// are shown or hidden.
        /// </summary>
        private bool b_advancedMode;

        /// <summary>
        /// LINQ to SQL mapping of the options table; with no names given, the table and columns
        /// take the class and property names. The primary key lets SubmitChanges update rows loaded
        /// through it, and version holds "general" or a version name.
        /// </summary>
        [Table]
        class vdc_options
        {
            [Column(IsPrimaryKey = true, IsDbGenerated = true)]
            public int option_id { get; private set; }

            [Column(CanBeNull = false)]
            public string option_name { get; set; }

            [Column]
            public string option_value { get; set; }

            [Column]
            public string version { get; set; }
        }

        /// <summary>
        /// Static database and service-config helpers. connectionStr is read from the main service
        /// config once, when the class is first used. validateConnectionToDB is the only method
        /// here that builds a connection string from entered values.
        /// </summary>
        private class DBConfigSettings
        {
            private static readonly string connectionStr = GetApplicationConnectionString();

            /// <summary>
            /// Opens the main service's config file through LoadAppConfigFile and returns its
            /// VdcDbConnection connection string.
            /// </summary>
            public static string GetApplicationConnectionString()
            {
                Configuration config = LoadAppConfigFile();
                string connectionString = config.ConnectionStrings.ConnectionStrings["VdcDbConnection"].ConnectionString;
                return connectionString;
            }

            /// <summary>
            /// A missing VdcServicePath, a load exception or a null result each shows a message and
            /// calls Application.Exit.
            /// </summary>
            private static Configuration LoadAppConfigFile()
            {
                string configPath = ConfigurationManager.AppSettings["VdcServicePath"];

                if (string.IsNullOrEmpty(configPath))
                {
                    MessageBox.Show("There is no 'VdcServicePath' in application app-settings!");
                    Application.Exit();
                }

                string configFileName = Path.Combine(configPath, TELVATIX_SERVICE_CONFIG);
                Configuration config = null;
                try
                {
                    ExeConfigurationFileMap map = new ExeConfigurationFileMap { ExeConfigFilename = configFileName };
                    config = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Cannot load TELVATIX configuration.\nError: " + ex.Message);
                    Application.Exit();
                }
                if (config == null)
                {
                    MessageBox.Show("Unknown error occurred while trying to load TELVATIX configuration");
                    Application.Exit();
                }
                return config;
            }

            /// <summary>
            /// Reads the whole options table as a probe. Any exception, not only a SQL error,
            /// counts as invalid and is shown to the user, and the context is disposed in finally
            /// on both paths.
            /// </summary>
            public static bool validateConnectionToDB(string server, string login, string password)
            {
                bool valid = true;

                // The catalog is fixed to telvatix. The key spelling matches what InitDbConnectionTab
                // parses back.
                string connectionStr = string.Format("Data Source={0};Initial Catalog={1};Persist Security Info=True;User ID={2};password={3};", server, "telvatix", login, password);
 
                DataContext adoDatabase = new DataContext(connectionStr);
                try
                {
                    adoDatabase.GetTable<vdc_options>().ToList();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(string.Format("Invalid Database connection parameters.\n\nDetails:\n {0}", ex.Message));
                    return false;
                }
                finally
                {
                    if (adoDatabase != null)
                        adoDatabase.Dispose();
                }

                return valid;
            }

            private static bool noConfigurationFoundInDB = false;

            /// <summary>
            /// Returns true only if the options table can be read and has at least one row. An
            /// empty table returns false without a message, while a connection error shows one.
            /// </summary>
            public static bool ValidateDB()
            {
                using (DataContext adoDatabase = new DataContext(connectionStr))
                {
                    try
                    {
                        var picTable = adoDatabase.GetTable<vdc_options>();
                        return picTable.ToList().Count > 0;

                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(string.Format("Cannot Connect to Database.\nCheck that the database service is running and that the connection string in the service configuration file is correct.\n\nDetails:\n {0}", ex.Message));
                        return false;
                    }
                }
            }

            /// <summary>
            /// Loads every option row and filters them in memory by the exact, case-sensitive name
            /// CertificateFingerPrint. The value is returned only when exactly one such row exists;
            /// no row or several rows give an empty string. Exceptions reach the caller.
            /// </summary>
            public static string GetCertificateFingerPrint()
            {
                string certificateFingerPrint = string.Empty;
                using (DataContext adoDatabase = new DataContext(connectionStr))
                {
                    List<vdc_options> allOptions = adoDatabase.GetTable<vdc_options>().ToList();

                    var fingerPrints = allOptions.Where(o => o.option_name.Equals("CertificateFingerPrint"));

                    if (fingerPrints != null && fingerPrints.Count() == 1)
                    {
                        certificateFingerPrint = fingerPrints.ElementAt(0).option_value;
                    }
                }
                return certificateFingerPrint;
            }

            /// <summary>
            /// Returns an empty collection when the fingerprint is missing or a SqlException
            /// occurs, and Read then reports that no settings were found.
            /// </summary>
            private static KeyValueConfigurationCollection GetApplicationSettingsFromDB(string version)
            {
                KeyValueConfigurationCollection appSettings = new KeyValueConfigurationCollection();

                string certificateFingerPrint;
                using (DataContext adoDatabase = new DataContext(connectionStr))
                {
                    try
                    {
                        certificateFingerPrint = GetCertificateFingerPrint();
                        if (!string.IsNullOrEmpty(certificateFingerPrint))
                        {
                            // Rows tagged "general" are taken together with the rows of the chosen
                            // version.
                            var options = adoDatabase.GetTable<vdc_options>().Where(x => (x.version == "general" || x.version == version));

                            string decryptedValue;
                            foreach (var x in options.ToList())
                            {
                                // An option whose name EncryptionUtils.IsPassword accepts is
                                // decrypted with the fingerprint. A non-empty out value marks a
                                // failed decryption: that option gets a message and is left out of
                                // the collection.
                                if (EncryptionUtils.IsPassword(x.option_name))
                                {
                                    x.option_value = EncryptionUtils.Decrypt(x.option_value, certificateFingerPrint, out decryptedValue);
                                    if (decryptedValue != string.Empty)
                                    {
                                        MessageBox.Show(string.Format("Failed to decrypt {0}", x.option_name));
                                        continue;
                                    }
                                }

                                appSettings.Add(new KeyValueConfigurationElement(x.option_name, x.option_value));
                            }
                        }
                    }
                    catch (SqlException)
                    {
                        // DB does not exists
                        // Validation is done in another function !!
                    }
                    finally
                    {
                        if (adoDatabase != null)
                            adoDatabase.Dispose();
                    }
                }
                return appSettings;
            }

            /// <summary>
            /// Writes cached values back to existing rows of "general" and of the chosen version; a
            /// setting that has no row is not inserted. LINQ to SQL updates only the rows whose
            /// value actually changed. Returns null on success, or a message for a change conflict
            /// or a SqlException; other exceptions reach the caller.
            /// </summary>
            public static string SaveApplicationSettingsToDB(string version)
            {
                string error = null;
                using (DataContext adoDatabase = new DataContext(connectionStr))
                {
                    try
                    {
                        string certificateFingerPrint = GetCertificateFingerPrint();
                        if (!string.IsNullOrEmpty(certificateFingerPrint))
                        {
                            var options = adoDatabase.GetTable<vdc_options>().Where(x => (x.version == "general" || x.version == version));

                            string appSettingValue;
                            string encryptedValue;
                            foreach (var x in options)
                            {
                                if (Form1.VdcAppSettings[x.option_name] != null)
                                {
                                    appSettingValue = Form1.VdcAppSettings[x.option_name].Value;
                                    if (EncryptionUtils.IsPassword(x.option_name))
                                    {
                                        // Password options are encrypted with the same fingerprint
                                        // that GetApplicationSettingsFromDB uses to decrypt them.
                                        x.option_value = EncryptionUtils.Encrypt(appSettingValue, certificateFingerPrint, out encryptedValue);
                                    }
                                    else
                                    {
                                        x.option_value = appSettingValue;
                                    }
                                }
                            }

                            try
                            {
                                adoDatabase.SubmitChanges();
                            }
                            catch (ChangeConflictException ex)
                            {
                                error = string.Format("Failed to save changes {0}", ex.Message);
                            }
                        }
                    }
                    catch (SqlException ex)
                    {
                        // DB does not exists
                        error = string.Format("Cannot Connect to Database.\nCheck that the database service is running and that the connection string in the service configuration file is correct.\n\nDetails:\n {0}", ex.Message);
                    }
                    finally
                    {
                        if (adoDatabase != null)
                            adoDatabase.Dispose();
                    }
                }
                return error;
            }

            /// <summary>
            /// Loads the settings of the current version once and keeps them in
            /// _dbKeyValueConfigurationCollection until ReBuild clears the cache. The empty-result
            /// warning appears at most once per run, because noConfigurationFoundInDB is never
            /// reset.
            /// </summary>
            public static KeyValueConfigurationCollection Read()
            {
                if (_dbKeyValueConfigurationCollection == null)
                {
                    _dbKeyValueConfigurationCollection = GetApplicationSettingsFromDB(Form1.version);
                }

                if (!noConfigurationFoundInDB)
                {
                    if (_dbKeyValueConfigurationCollection.Count == 0)
                    {
                        MessageBox.Show("No application settings were found in the database.\nPlease run configuration synchronization script.");
                        noConfigurationFoundInDB = true;
                    }
                }

                return _dbKeyValueConfigurationCollection;
            }
        }

        /// <summary>
        /// Applies b_advancedMode to the advanced label and to each advanced UCField on every group
        /// tab; normal fields are left as they are. FindTab expects every group in fieldGroups to
        /// have a tab.
        /// </summary>
        private void SetAdvancedMode()
        {
            foreach (string fieldGroupKey in fieldGroups.Keys)
            {
                System.Windows.Forms.TabPage currTab = FindTab(fieldGroupKey);
                if (currTab != null)
                {
                    System.Windows.Forms.Control[] lblAdvancedControls = currTab.Controls.Find(string.Format("lblAdvanced_{0}", currTab.Name), true);
                    if (lblAdvancedControls.Length > 0)
                    {
                        System.Windows.Forms.Label lblAdvanced = (System.Windows.Forms.Label)lblAdvancedControls[0];
                        lblAdvanced.Visible = b_advancedMode;
                    }

                    foreach (System.Windows.Forms.Control c in  currTab.Controls)
                    {
                        if (c is UCField)
                        {
                            var UCFieldControl = c as UCField;
                            if (UCFieldControl.FieldData.Advanced)
                            {
                                UCFieldControl.Visible = b_advancedMode;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Setting this applies visibility at once, so assign here rather than to b_advancedMode.
        /// </summary>
        private bool advancedMode
        {
            get { return b_advancedMode; }
            set
            {
                b_advancedMode = value;
                SetAdvancedMode();
            }
        }

        /// <summary>
        /// Validation runs before isNeedSaving, which copies changed field values into
        /// VdcAppSettings; SaveConfiguration then writes those values.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            if (ValidateVDCConfiguration() == false)
                return;

            if (isNeedSaving() == false)
            {
                MessageBox.Show("No changes were made to TELVATIX Configuration.");
                return;
            }

            SaveConfiguration();
        }

        /// <summary>
        /// The connection strings are written to the service configs first, then the database is
        /// checked. Settings are saved and the fields reloaded only if the database holds options.
        /// </summary>
        private void SaveConfiguration()
        {
            SaveDbConnectionString();

            if (DBConfigSettings.ValidateDB())
            {
                ProcessSave();
                ReloadConfiguration();
            }
        }

        //for form closing prompt
        private bool ConfirmClosing()
        {
            // Returns true only for Cancel, which both callers treat as "stay". Yes saves before
            // false is returned, and No leaves the changes unsaved.
            bool cancel = false;
            DialogResult dr = MessageBox.Show("There are unsaved changes in the configuration.\r\n\r\nDo you want to save these changes?", Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
            switch (dr)
            {
                case DialogResult.Cancel:
                    cancel = true;
                    break;

                case DialogResult.Yes:
                    SaveConfiguration();
                    break;

                case DialogResult.No:
                    break;
            }
            return cancel;
        }

        //for save button
        private bool isNeedSaving()
        {
            // Visits every group instead of stopping at the first change, because
            // SetAppSettingsFromFieldGroup copies each changed value into VdcAppSettings as it
            // goes. Only then are the three connection fields checked.
            bool bNeedSaveChanges = false;

            //check all other changes that were made on tabs (except Server Connection)
            if ((fieldGroups != null) && (fieldGroups.Count > 0))
            {
                foreach (string fieldGroupID in fieldGroups.Keys)
                {
                    if (SetAppSettingsFromFieldGroup(fieldGroupID))
                        bNeedSaveChanges = true;
                }
            }

            //check Server Connection Tab
            bNeedSaveChanges = bNeedSaveChanges || ((serverNameBox.FieldData.IsChanged) || (loginBox.FieldData.IsChanged) || (passwordBox.FieldData.IsChanged));

            return bNeedSaveChanges;
        }

        /// <summary>
        /// Re-reads the XML to get new field objects and binds them to the existing controls. It
        /// then refills their values from the cached settings, which now hold the saved values; the
        /// tabs themselves are not rebuilt.
        /// </summary>
        private void ReloadConfiguration()
        {
            BuildFieldsFromXML();
            UpdateGuiFields();
            FillInfoFromVDCConfig();
        }

        private void UpdateGuiFields()
        {
            if ((fieldGroups != null) && (fieldGroups.Count > 0))
            {
                foreach (var fieldGroup in fieldGroups.Values)
                    UpdateTabGui(fieldGroup);
            }
        }

        /// <summary>
        /// Relies on every non-hidden field already having a control on its tab from the last
        /// build; FindField takes the first match.
        /// </summary>
        private void UpdateTabGui(FieldGroup fieldGroup)
        {
            if ((fieldGroup != null) && (fieldGroup.Fields != null) && (fieldGroup.Fields.Count > 0))
            {
                System.Windows.Forms.TabPage tmpTabPage = FindTab(fieldGroup.ID);
                if (tmpTabPage != null)
                {

                    foreach (BaseField field in fieldGroup.Fields.Values)
                    {
                        if (field.Hidden)
                            continue; 
                        
                        UCField ucField = FindField(tmpTabPage, field.Key);
                        ucField.FieldData = field;
                    }
                }
            }
        }

        /// <summary>
        /// Searches all pages recursively for the one named "tp" plus the group ID. The page must
        /// exist, because the Find result is indexed directly.
        /// </summary>
        private System.Windows.Forms.TabPage FindTab(string fieldGroupID)
        {
            System.Windows.Forms.TabPage currTab = null;
            if (tabControl1.TabPages.Count > 0)
            {
                currTab = (System.Windows.Forms.TabPage)tabControl1.Controls.Find(String.Format("tp{0}", fieldGroupID), true)[0];
            }
            return currTab;
        }

        private static UCField FindField(System.Windows.Forms.Control tabPage, string fieldKey)
        {
            return (UCField)tabPage.Controls.Find(GetUcFieldIDByFieldKey(fieldKey), true)[0];
        }

        private static string GetUcFieldIDByFieldKey(string fieldKey)
        {
            return string.Format("{0}{1}", UCFIELD_ID_PREFIX, fieldKey);
        }

        /// <summary>
        /// Copies the database's certificate fingerprint into the findValue attribute at two WCF
        /// config paths in the main service config, stopping at the first error XmlUtils reports.
        /// The document is saved even when an error ended the loop, and the error text is returned.
        /// </summary>
        private static string UpdateCertificateFingerPrint()
        {
            string error;
            string telvatixConfigFilePath = ConfigurationManager.AppSettings["VdcServicePath"] + "\\" + TELVATIX_SERVICE_CONFIG;
            string certificateFingerPrint = DBConfigSettings.GetCertificateFingerPrint();     
            error = string.Empty;

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(telvatixConfigFilePath);

            string[] paths = { "configuration/system.serviceModel/behaviors/serviceBehaviors/behavior/serviceCredentials/serviceCertificate", "configuration/system.serviceModel/services/service/endpoint/identity/certificateReference" };
           
            foreach (var path in paths)
            {
                XmlUtils.SetNodeAttributeValue(doc, path, "findValue", certificateFingerPrint, out error);
                if (error != string.Empty)
                {
                    break;
                }
            }

            doc.Save(telvatixConfigFilePath);
            return error;
        }

        /// <summary>
        /// The config file is touched only after the database save succeeds. Each failure shows its
        /// message and ends the save.
        /// </summary>
        private static void ProcessSave()
        {
            string error = DBConfigSettings.SaveApplicationSettingsToDB(version);
            if (!string.IsNullOrEmpty(error))
            {
                MessageBox.Show(error);
                return;
            }

            error = UpdateCertificateFingerPrint();
            if (!string.IsNullOrEmpty(error))
            {
                MessageBox.Show(error);
                return;
            }
            
            MessageBox.Show("Application settings were saved and will be effective after service restart.");
        }

        /// <summary>
        /// Returns true if any field in the group changed, writing each changed value into
        /// VdcAppSettings and adding the key when it is not there yet. For example, a changed field
        /// with key K and value 5 sets K to 5 in the cache, and SaveApplicationSettingsToDB later
        /// writes that value.
        /// </summary>
        private bool SetAppSettingsFromFieldGroup(string FieldGroupID)
        {
            bool bNeedSaveChanges = false;

            FieldGroup fieldGroup = fieldGroups[FieldGroupID];
            if ((fieldGroup != null) && (fieldGroup.Fields != null) && (fieldGroup.Fields.Count > 0))
            {
                foreach (BaseField field in fieldGroup.Fields.Values)
                {
                    if (field.IsChanged)
                    {
                        bNeedSaveChanges = true;
                        if (VdcAppSettings[field.Key] == null)
                        {
                            VdcAppSettings.Add(new System.Configuration.KeyValueConfigurationElement(field.Key, field.Value));
                        }
                        else
                        {
                            VdcAppSettings[field.Key].Value = field.Value;
                        }
                    }
                }
            }
            return bNeedSaveChanges;
        }

        /// <summary>
        /// Per-version cache filled by DBConfigSettings.Read. It is static so the nested class and
        /// Form1 share it, and ReBuild sets it to null to force a reload.
        /// </summary>
        private static KeyValueConfigurationCollection _dbKeyValueConfigurationCollection = null;

        /// <summary>
        /// Every get goes through DBConfigSettings.Read and returns the cached collection, so edits
        /// made through this property are what SaveApplicationSettingsToDB reads back.
        /// </summary>
        private static KeyValueConfigurationCollection VdcAppSettings
        {
            get
            {
                _vdcAppSettings = DBConfigSettings.Read();
                return _vdcAppSettings;
            }
            set
            {
                _vdcAppSettings = value;
            }
        }
        private static KeyValueConfigurationCollection _vdcAppSettings;

        /// <summary>
        /// The link text names the mode that a click would switch to, so it is set to the opposite
        /// of the new mode.
        /// </summary>
        private void linkAdvancedMode_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (advancedMode)
            {
                linkAdvancedMode.Text = "Switch to Advanced Mode";
                advancedMode = false;
                return;
            }
            linkAdvancedMode.Text = "Switch to Simple Mode";
            advancedMode = true;
        }

        /// <summary>
        /// Form1_Shown also calls this at startup. If the user cancels the save prompt, the list
        /// goes back to the stored version, which ReBuild has not replaced yet. Otherwise the tabs
        /// are rebuilt and the same tab index is selected again if it still exists: a user on index
        /// 3 whose new version has two groups, so three pages, falls back to index 0.
        /// </summary>
        private void comboboxVersion_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (ValidateVDCConfiguration())
            {
                if (isNeedSaving())
                {
                    if (ConfirmClosing())
                    {
                        comboboxVersion.SelectedItem = version;
                        return;
                    }
                }
            }
            int current = tabControl1.SelectedIndex;
            ReBuild();

            if (tabControl1.TabCount > current)
            {
                tabControl1.SelectTab(current);
            }
            else
            {
                tabControl1.SelectTab(0);
            }
        }

        /// <summary>
        /// The version is taken first and the cache cleared, so Read loads that version's rows.
        /// Only then are the tabs rebuilt from those rows.
        /// </summary>
        private void ReBuild()
        {
            version = comboboxVersion.Text;
            _dbKeyValueConfigurationCollection = null;
            VdcAppSettings = DBConfigSettings.Read();
            BuildTabs();
        }
        /// <summary>
        /// The current version, shared by BuildFieldsFromXML, Read and ProcessSave. It stays
        /// "general" until the version list is first committed.
        /// </summary>
        private static string version = "general";
    }
}
