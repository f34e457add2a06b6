namespace LogCollector
{
    partial class LogCollectorForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lblTitle = new System.Windows.Forms.Label();
            this.grpHosts = new System.Windows.Forms.GroupBox();
            this.lblName = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.lblHostName = new System.Windows.Forms.Label();
            this.txtHostName = new System.Windows.Forms.TextBox();
            this.lblPort = new System.Windows.Forms.Label();
            this.numPort = new System.Windows.Forms.NumericUpDown();
            this.lblAuthMethod = new System.Windows.Forms.Label();
            this.cmbAuthMethod = new System.Windows.Forms.ComboBox();
            this.lblUser = new System.Windows.Forms.Label();
            this.txtUser = new System.Windows.Forms.TextBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.btnAddHost = new System.Windows.Forms.Button();
            this.btnRemoveHost = new System.Windows.Forms.Button();
            this.lstHosts = new System.Windows.Forms.ListView();
            this.hdrName = new System.Windows.Forms.ColumnHeader();
            this.hdrHostName = new System.Windows.Forms.ColumnHeader();
            this.hdrPort = new System.Windows.Forms.ColumnHeader();
            this.hdrUser = new System.Windows.Forms.ColumnHeader();
            this.hdrAuthMethod = new System.Windows.Forms.ColumnHeader();
            this.grpCollect = new System.Windows.Forms.GroupBox();
            this.lblOutputDir = new System.Windows.Forms.Label();
            this.txtOutputDir = new System.Windows.Forms.TextBox();
            this.chkHosts = new System.Windows.Forms.CheckBox();
            this.chkDbBackup = new System.Windows.Forms.CheckBox();
            this.chkDbLocale = new System.Windows.Forms.CheckBox();
            this.chkFiles = new System.Windows.Forms.CheckBox();
            this.chkEventLogs = new System.Windows.Forms.CheckBox();
            this.chkMsInfo = new System.Windows.Forms.CheckBox();
            this.btnCollect = new System.Windows.Forms.Button();
            this.txtOutput = new System.Windows.Forms.RichTextBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.grpHosts.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numPort)).BeginInit();
            this.grpCollect.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::LogCollector.Properties.Resources.logo;
            this.pictureBox1.Location = new System.Drawing.Point(9, 13);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(156, 44);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // lblTitle
            // 
            this.lblTitle.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.Location = new System.Drawing.Point(175, 20);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Padding = new System.Windows.Forms.Padding(3);
            this.lblTitle.Size = new System.Drawing.Size(200, 23);
            this.lblTitle.TabIndex = 1;
            this.lblTitle.Text = "Log Collector";
            // 
            // grpHosts
            // 
            this.grpHosts.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpHosts.Controls.Add(this.lblName);
            this.grpHosts.Controls.Add(this.txtName);
            this.grpHosts.Controls.Add(this.lblHostName);
            this.grpHosts.Controls.Add(this.txtHostName);
            this.grpHosts.Controls.Add(this.lblPort);
            this.grpHosts.Controls.Add(this.numPort);
            this.grpHosts.Controls.Add(this.lblAuthMethod);
            this.grpHosts.Controls.Add(this.cmbAuthMethod);
            this.grpHosts.Controls.Add(this.lblUser);
            this.grpHosts.Controls.Add(this.txtUser);
            this.grpHosts.Controls.Add(this.lblPassword);
            this.grpHosts.Controls.Add(this.txtPassword);
            this.grpHosts.Controls.Add(this.btnAddHost);
            this.grpHosts.Controls.Add(this.btnRemoveHost);
            this.grpHosts.Controls.Add(this.lstHosts);
            this.grpHosts.Location = new System.Drawing.Point(9, 65);
            this.grpHosts.Name = "grpHosts";
            this.grpHosts.Size = new System.Drawing.Size(624, 215);
            this.grpHosts.TabIndex = 2;
            this.grpHosts.TabStop = false;
            this.grpHosts.Text = "Hosts";
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(6, 22);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(38, 13);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "Name:";
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(100, 19);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(110, 20);
            this.txtName.TabIndex = 1;
            // 
            // lblHostName
            // 
            this.lblHostName.AutoSize = true;
            this.lblHostName.Location = new System.Drawing.Point(220, 22);
            this.lblHostName.Name = "lblHostName";
            this.lblHostName.Size = new System.Drawing.Size(61, 13);
            this.lblHostName.TabIndex = 2;
            this.lblHostName.Text = "Host name:";
            // 
            // txtHostName
            // 
            this.txtHostName.Location = new System.Drawing.Point(320, 19);
            this.txtHostName.Name = "txtHostName";
            this.txtHostName.Size = new System.Drawing.Size(140, 20);
            this.txtHostName.TabIndex = 3;
            // 
            // lblPort
            // 
            this.lblPort.AutoSize = true;
            this.lblPort.Location = new System.Drawing.Point(470, 22);
            this.lblPort.Name = "lblPort";
            this.lblPort.Size = new System.Drawing.Size(51, 13);
            this.lblPort.TabIndex = 4;
            this.lblPort.Text = "SSH port:";
            // 
            // numPort
            // 
            this.numPort.Location = new System.Drawing.Point(540, 19);
            this.numPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.numPort.Name = "numPort";
            this.numPort.Size = new System.Drawing.Size(70, 20);
            this.numPort.TabIndex = 5;
            this.numPort.Value = new decimal(new int[] {
            22,
            0,
            0,
            0});
            // 
            // lblAuthMethod
            // 
            this.lblAuthMethod.AutoSize = true;
            this.lblAuthMethod.Location = new System.Drawing.Point(6, 50);
            this.lblAuthMethod.Name = "lblAuthMethod";
            this.lblAuthMethod.Size = new System.Drawing.Size(78, 13);
            this.lblAuthMethod.TabIndex = 6;
            this.lblAuthMethod.Text = "Authentication:";
            // 
            // cmbAuthMethod
            // 
            this.cmbAuthMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbAuthMethod.Location = new System.Drawing.Point(100, 47);
            this.cmbAuthMethod.Name = "cmbAuthMethod";
            this.cmbAuthMethod.Size = new System.Drawing.Size(110, 21);
            this.cmbAuthMethod.TabIndex = 7;
            // 
            // lblUser
            // 
            this.lblUser.AutoSize = true;
            this.lblUser.Location = new System.Drawing.Point(220, 50);
            this.lblUser.Name = "lblUser";
            this.lblUser.Size = new System.Drawing.Size(82, 13);
            this.lblUser.TabIndex = 8;
            this.lblUser.Text = "User / key file:";
            // 
            // txtUser
            // 
            this.txtUser.Location = new System.Drawing.Point(320, 47);
            this.txtUser.Name = "txtUser";
            this.txtUser.Size = new System.Drawing.Size(140, 20);
            this.txtUser.TabIndex = 9;
            // 
            // lblPassword
            // 
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new System.Drawing.Point(470, 50);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(56, 13);
            this.lblPassword.TabIndex = 10;
            this.lblPassword.Text = "Password:";
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(540, 47);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Size = new System.Drawing.Size(70, 20);
            this.txtPassword.TabIndex = 11;
            this.txtPassword.UseSystemPasswordChar = true;
            // 
            // btnAddHost
            // 
            this.btnAddHost.Location = new System.Drawing.Point(9, 76);
            this.btnAddHost.Name = "btnAddHost";
            this.btnAddHost.Size = new System.Drawing.Size(77, 23);
            this.btnAddHost.TabIndex = 12;
            this.btnAddHost.Text = "Add";
            this.btnAddHost.UseVisualStyleBackColor = true;
            this.btnAddHost.Click += new System.EventHandler(this.btnAddHost_Click);
            // 
            // btnRemoveHost
            // 
            this.btnRemoveHost.Location = new System.Drawing.Point(92, 76);
            this.btnRemoveHost.Name = "btnRemoveHost";
            this.btnRemoveHost.Size = new System.Drawing.Size(77, 23);
            this.btnRemoveHost.TabIndex = 13;
            this.btnRemoveHost.Text = "Remove";
            this.btnRemoveHost.UseVisualStyleBackColor = true;
            this.btnRemoveHost.Click += new System.EventHandler(this.btnRemoveHost_Click);
            // 
            // lstHosts
            // 
            this.lstHosts.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lstHosts.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.hdrName,
            this.hdrHostName,
            this.hdrPort,
            this.hdrUser,
            this.hdrAuthMethod});
            this.lstHosts.FullRowSelect = true;
            this.lstHosts.GridLines = true;
            this.lstHosts.HideSelection = false;
            this.lstHosts.Location = new System.Drawing.Point(9, 105);
            this.lstHosts.MultiSelect = false;
            this.lstHosts.Name = "lstHosts";
            this.lstHosts.Size = new System.Drawing.Size(606, 100);
            this.lstHosts.TabIndex = 14;
            this.lstHosts.UseCompatibleStateImageBehavior = false;
            this.lstHosts.View = System.Windows.Forms.View.Details;
            // 
            // hdrName
            // 
            this.hdrName.Text = "Name";
            this.hdrName.Width = 110;
            // 
            // hdrHostName
            // 
            this.hdrHostName.Text = "Host name";
            this.hdrHostName.Width = 140;
            // 
            // hdrPort
            // 
            this.hdrPort.Text = "SSH port";
            this.hdrPort.Width = 60;
            // 
            // hdrUser
            // 
            this.hdrUser.Text = "User / key file";
            this.hdrUser.Width = 190;
            // 
            // hdrAuthMethod
            // 
            this.hdrAuthMethod.Text = "Authentication";
            this.hdrAuthMethod.Width = 90;
            // 
            // grpCollect
            // 
            this.grpCollect.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpCollect.Controls.Add(this.lblOutputDir);
            this.grpCollect.Controls.Add(this.txtOutputDir);
            this.grpCollect.Controls.Add(this.chkHosts);
            this.grpCollect.Controls.Add(this.chkDbBackup);
            this.grpCollect.Controls.Add(this.chkDbLocale);
            this.grpCollect.Controls.Add(this.chkFiles);
            this.grpCollect.Controls.Add(this.chkEventLogs);
            this.grpCollect.Controls.Add(this.chkMsInfo);
            this.grpCollect.Controls.Add(this.btnCollect);
            this.grpCollect.Location = new System.Drawing.Point(9, 286);
            this.grpCollect.Name = "grpCollect";
            this.grpCollect.Size = new System.Drawing.Size(624, 100);
            this.grpCollect.TabIndex = 3;
            this.grpCollect.TabStop = false;
            this.grpCollect.Text = "Collect";
            // 
            // lblOutputDir
            // 
            this.lblOutputDir.AutoSize = true;
            this.lblOutputDir.Location = new System.Drawing.Point(6, 22);
            this.lblOutputDir.Name = "lblOutputDir";
            this.lblOutputDir.Size = new System.Drawing.Size(72, 13);
            this.lblOutputDir.TabIndex = 0;
            this.lblOutputDir.Text = "Output folder:";
            // 
            // txtOutputDir
            // 
            this.txtOutputDir.Location = new System.Drawing.Point(100, 19);
            this.txtOutputDir.Name = "txtOutputDir";
            this.txtOutputDir.Size = new System.Drawing.Size(432, 20);
            this.txtOutputDir.TabIndex = 1;
            // 
            // chkHosts
            // 
            this.chkHosts.AutoSize = true;
            this.chkHosts.Checked = true;
            this.chkHosts.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkHosts.Location = new System.Drawing.Point(9, 47);
            this.chkHosts.Name = "chkHosts";
            this.chkHosts.Size = new System.Drawing.Size(85, 17);
            this.chkHosts.TabIndex = 2;
            this.chkHosts.Text = "Hosts\' logs";
            this.chkHosts.UseVisualStyleBackColor = true;
            // 
            // chkDbBackup
            // 
            this.chkDbBackup.AutoSize = true;
            this.chkDbBackup.Checked = true;
            this.chkDbBackup.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkDbBackup.Location = new System.Drawing.Point(200, 47);
            this.chkDbBackup.Name = "chkDbBackup";
            this.chkDbBackup.Size = new System.Drawing.Size(110, 17);
            this.chkDbBackup.TabIndex = 3;
            this.chkDbBackup.Text = "Database backup";
            this.chkDbBackup.UseVisualStyleBackColor = true;
            // 
            // chkDbLocale
            // 
            this.chkDbLocale.AutoSize = true;
            this.chkDbLocale.Checked = true;
            this.chkDbLocale.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkDbLocale.Location = new System.Drawing.Point(400, 47);
            this.chkDbLocale.Name = "chkDbLocale";
            this.chkDbLocale.Size = new System.Drawing.Size(125, 17);
            this.chkDbLocale.TabIndex = 4;
            this.chkDbLocale.Text = "Database information";
            this.chkDbLocale.UseVisualStyleBackColor = true;
            // 
            // chkFiles
            // 
            this.chkFiles.AutoSize = true;
            this.chkFiles.Checked = true;
            this.chkFiles.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkFiles.Location = new System.Drawing.Point(9, 72);
            this.chkFiles.Name = "chkFiles";
            this.chkFiles.Size = new System.Drawing.Size(160, 17);
            this.chkFiles.TabIndex = 5;
            this.chkFiles.Text = "Manager\'s config and log files";
            this.chkFiles.UseVisualStyleBackColor = true;
            // 
            // chkEventLogs
            // 
            this.chkEventLogs.AutoSize = true;
            this.chkEventLogs.Checked = true;
            this.chkEventLogs.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkEventLogs.Location = new System.Drawing.Point(200, 72);
            this.chkEventLogs.Name = "chkEventLogs";
            this.chkEventLogs.Size = new System.Drawing.Size(80, 17);
            this.chkEventLogs.TabIndex = 6;
            this.chkEventLogs.Text = "Event logs";
            this.chkEventLogs.UseVisualStyleBackColor = true;
            // 
            // chkMsInfo
            // 
            this.chkMsInfo.AutoSize = true;
            this.chkMsInfo.Checked = true;
            this.chkMsInfo.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkMsInfo.Location = new System.Drawing.Point(400, 72);
            this.chkMsInfo.Name = "chkMsInfo";
            this.chkMsInfo.Size = new System.Drawing.Size(170, 17);
            this.chkMsInfo.TabIndex = 7;
            this.chkMsInfo.Text = "System information (msinfo32)";
            this.chkMsInfo.UseVisualStyleBackColor = true;
            // 
            // btnCollect
            // 
            this.btnCollect.Location = new System.Drawing.Point(538, 17);
            this.btnCollect.Name = "btnCollect";
            this.btnCollect.Size = new System.Drawing.Size(77, 23);
            this.btnCollect.TabIndex = 8;
            this.btnCollect.Text = "Collect";
            this.btnCollect.UseVisualStyleBackColor = true;
            this.btnCollect.Click += new System.EventHandler(this.btnCollect_Click);
            // 
            // txtOutput
            // 
            this.txtOutput.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtOutput.DetectUrls = false;
            this.txtOutput.HideSelection = false;
            this.txtOutput.Location = new System.Drawing.Point(9, 392);
            this.txtOutput.Name = "txtOutput";
            this.txtOutput.ReadOnly = true;
            this.txtOutput.Size = new System.Drawing.Size(624, 200);
            this.txtOutput.TabIndex = 4;
            this.txtOutput.Text = "";
            // 
            // LogCollectorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(642, 600);
            this.Controls.Add(this.txtOutput);
            this.Controls.Add(this.grpCollect);
            this.Controls.Add(this.grpHosts);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.pictureBox1);
            this.Name = "LogCollectorForm";
            this.Text = "PririVia Enterprise Virtualization Management Log Collector";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.grpHosts.ResumeLayout(false);
            this.grpHosts.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numPort)).EndInit();
            this.grpCollect.ResumeLayout(false);
            this.grpCollect.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.GroupBox grpHosts;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Label lblHostName;
        private System.Windows.Forms.TextBox txtHostName;
        private System.Windows.Forms.Label lblPort;
        private System.Windows.Forms.NumericUpDown numPort;
        private System.Windows.Forms.Label lblAuthMethod;
        private System.Windows.Forms.ComboBox cmbAuthMethod;
        private System.Windows.Forms.Label lblUser;
        private System.Windows.Forms.TextBox txtUser;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.Button btnAddHost;
        private System.Windows.Forms.Button btnRemoveHost;
        private System.Windows.Forms.ListView lstHosts;
        private System.Windows.Forms.ColumnHeader hdrName;
        private System.Windows.Forms.ColumnHeader hdrHostName;
        private System.Windows.Forms.ColumnHeader hdrPort;
        private System.Windows.Forms.ColumnHeader hdrUser;
        private System.Windows.Forms.ColumnHeader hdrAuthMethod;
        private System.Windows.Forms.GroupBox grpCollect;
        private System.Windows.Forms.Label lblOutputDir;
        private System.Windows.Forms.TextBox txtOutputDir;
        private System.Windows.Forms.CheckBox chkHosts;
        private System.Windows.Forms.CheckBox chkDbBackup;
        private System.Windows.Forms.CheckBox chkDbLocale;
        private System.Windows.Forms.CheckBox chkFiles;
        private System.Windows.Forms.CheckBox chkEventLogs;
        private System.Windows.Forms.CheckBox chkMsInfo;
        private System.Windows.Forms.Button btnCollect;
        private System.Windows.Forms.RichTextBox txtOutput;
    }
}
