namespace IsoUploader
{
	partial class frmMain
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
			this.lblTitle = new System.Windows.Forms.Label();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.txtHost = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.txtAddr = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.cmdIsoList = new System.Windows.Forms.ComboBox();
			this.btnUpload = new System.Windows.Forms.Button();
			this.lblPass = new System.Windows.Forms.Label();
			this.txtPass = new System.Windows.Forms.TextBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.btnRefresh = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.btnReset = new System.Windows.Forms.Button();
			this.btnRemove = new System.Windows.Forms.Button();
			this.listView1 = new System.Windows.Forms.ListView();
			this.hdrFile = new System.Windows.Forms.ColumnHeader();
			this.hdrStatus = new System.Windows.Forms.ColumnHeader();
			this.btnChooseLicense = new System.Windows.Forms.Button();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.richTextBox1 = new System.Windows.Forms.RichTextBox();
			this.progress = new System.Windows.Forms.ProgressBar();
			this.groupBox2.SuspendLayout();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblTitle.ForeColor = System.Drawing.Color.Black;
			this.lblTitle.Location = new System.Drawing.Point(135, 20);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Padding = new System.Windows.Forms.Padding(3);
			this.lblTitle.Size = new System.Drawing.Size(179, 23);
			this.lblTitle.TabIndex = 7;
			this.lblTitle.Text = "ISO Uploader";
			// 
			// openFileDialog1
			// 
			this.openFileDialog1.Filter = "ISO Files (*.iso)|*.iso|Virtual Floppy Disk Files (*.vfd)|*.vfd";
			this.openFileDialog1.Multiselect = true;
			this.openFileDialog1.FileOk += new System.ComponentModel.CancelEventHandler(this.openFileDialog1_FileOk);
			// 
			// groupBox2
			// 
			this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox2.Controls.Add(this.txtHost);
			this.groupBox2.Controls.Add(this.label3);
			this.groupBox2.Controls.Add(this.txtAddr);
			this.groupBox2.Controls.Add(this.label2);
			this.groupBox2.Controls.Add(this.label1);
			this.groupBox2.Controls.Add(this.cmdIsoList);
			this.groupBox2.Controls.Add(this.btnUpload);
			this.groupBox2.Controls.Add(this.lblPass);
			this.groupBox2.Controls.Add(this.txtPass);
			this.groupBox2.Location = new System.Drawing.Point(9, 240);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(504, 72);
			this.groupBox2.TabIndex = 27;
			this.groupBox2.TabStop = false;
			// 
			// txtHost
			// 
			this.txtHost.Location = new System.Drawing.Point(337, 43);
			this.txtHost.Name = "txtHost";
			this.txtHost.ReadOnly = true;
			this.txtHost.Size = new System.Drawing.Size(77, 20);
			this.txtHost.TabIndex = 26;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
			this.label3.Location = new System.Drawing.Point(231, 45);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(79, 16);
			this.label3.TabIndex = 25;
			this.label3.Text = "Host Name:";
			// 
			// txtAddr
			// 
			this.txtAddr.Location = new System.Drawing.Point(102, 43);
			this.txtAddr.Name = "txtAddr";
			this.txtAddr.ReadOnly = true;
			this.txtAddr.Size = new System.Drawing.Size(120, 20);
			this.txtAddr.TabIndex = 24;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
			this.label2.Location = new System.Drawing.Point(6, 45);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(93, 16);
			this.label2.TabIndex = 23;
			this.label2.Text = "Host Address:";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
			this.label1.Location = new System.Drawing.Point(6, 18);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(82, 16);
			this.label1.TabIndex = 22;
			this.label1.Text = "Data Center:";
			// 
			// cmdIsoList
			// 
			this.cmdIsoList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmdIsoList.FormattingEnabled = true;
			this.cmdIsoList.Location = new System.Drawing.Point(102, 16);
			this.cmdIsoList.Name = "cmdIsoList";
			this.cmdIsoList.Size = new System.Drawing.Size(121, 21);
			this.cmdIsoList.TabIndex = 21;
			this.cmdIsoList.SelectedIndexChanged += new System.EventHandler(this.cmdIsoList_SelectedIndexChanged);
			// 
			// btnUpload
			// 
			this.btnUpload.Location = new System.Drawing.Point(420, 40);
			this.btnUpload.Name = "btnUpload";
			this.btnUpload.Size = new System.Drawing.Size(77, 23);
			this.btnUpload.TabIndex = 19;
			this.btnUpload.Text = "Upload";
			this.btnUpload.UseVisualStyleBackColor = true;
			this.btnUpload.Click += new System.EventHandler(this.btnUpload_Click);
			// 
			// lblPass
			// 
			this.lblPass.AutoSize = true;
			this.lblPass.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
			this.lblPass.Location = new System.Drawing.Point(231, 18);
			this.lblPass.Name = "lblPass";
			this.lblPass.Size = new System.Drawing.Size(102, 16);
			this.lblPass.TabIndex = 20;
			this.lblPass.Text = "Host Password:";
			// 
			// txtPass
			// 
			this.txtPass.Location = new System.Drawing.Point(337, 16);
			this.txtPass.Name = "txtPass";
			this.txtPass.Size = new System.Drawing.Size(160, 20);
			this.txtPass.TabIndex = 18;
			this.txtPass.UseSystemPasswordChar = true;
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.Controls.Add(this.btnRefresh);
			this.groupBox1.Controls.Add(this.btnCancel);
			this.groupBox1.Controls.Add(this.groupBox3);
			this.groupBox1.Controls.Add(this.btnReset);
			this.groupBox1.Controls.Add(this.btnRemove);
			this.groupBox1.Controls.Add(this.listView1);
			this.groupBox1.Controls.Add(this.btnChooseLicense);
			this.groupBox1.Location = new System.Drawing.Point(9, 67);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(504, 177);
			this.groupBox1.TabIndex = 28;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "ISO File List";
			// 
			// btnRefresh
			// 
			this.btnRefresh.Location = new System.Drawing.Point(340, 16);
			this.btnRefresh.Name = "btnRefresh";
			this.btnRefresh.Size = new System.Drawing.Size(74, 23);
			this.btnRefresh.TabIndex = 35;
			this.btnRefresh.Text = "Refresh";
			this.btnRefresh.UseVisualStyleBackColor = true;
			this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Enabled = false;
			this.btnCancel.Location = new System.Drawing.Point(420, 16);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(74, 23);
			this.btnCancel.TabIndex = 34;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// groupBox3
			// 
			this.groupBox3.Location = new System.Drawing.Point(182, 16);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(2, 25);
			this.groupBox3.TabIndex = 33;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "groupBox3";
			// 
			// btnReset
			// 
			this.btnReset.Location = new System.Drawing.Point(193, 18);
			this.btnReset.Name = "btnReset";
			this.btnReset.Size = new System.Drawing.Size(74, 23);
			this.btnReset.TabIndex = 32;
			this.btnReset.Text = "Clear Fields";
			this.btnReset.UseVisualStyleBackColor = true;
			this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
			// 
			// btnRemove
			// 
			this.btnRemove.Location = new System.Drawing.Point(97, 18);
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.Size = new System.Drawing.Size(77, 23);
			this.btnRemove.TabIndex = 31;
			this.btnRemove.Text = "Remove";
			this.btnRemove.UseVisualStyleBackColor = true;
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			// 
			// listView1
			// 
			this.listView1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.hdrFile,
            this.hdrStatus});
			this.listView1.GridLines = true;
			this.listView1.Location = new System.Drawing.Point(15, 47);
			this.listView1.Name = "listView1";
			this.listView1.Size = new System.Drawing.Size(483, 120);
			this.listView1.TabIndex = 30;
			this.listView1.UseCompatibleStateImageBehavior = false;
			this.listView1.View = System.Windows.Forms.View.Details;
			// 
			// hdrFile
			// 
			this.hdrFile.Text = "File";
			this.hdrFile.Width = 315;
			// 
			// hdrStatus
			// 
			this.hdrStatus.Text = "Status";
			this.hdrStatus.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.hdrStatus.Width = 109;
			// 
			// btnChooseLicense
			// 
			this.btnChooseLicense.Location = new System.Drawing.Point(15, 18);
			this.btnChooseLicense.Name = "btnChooseLicense";
			this.btnChooseLicense.Size = new System.Drawing.Size(77, 23);
			this.btnChooseLicense.TabIndex = 29;
			this.btnChooseLicense.Text = "Add";
			this.btnChooseLicense.UseVisualStyleBackColor = true;
			this.btnChooseLicense.Click += new System.EventHandler(this.btnChooseLicense_Click);
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = global::IsoUploader.Properties.Resources.logo;
			this.pictureBox1.Location = new System.Drawing.Point(9, 13);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(156, 44);
			this.pictureBox1.TabIndex = 6;
			this.pictureBox1.TabStop = false;
			// 
			// richTextBox1
			// 
			this.richTextBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.richTextBox1.DetectUrls = false;
			this.richTextBox1.HideSelection = false;
			this.richTextBox1.Location = new System.Drawing.Point(9, 318);
			this.richTextBox1.Name = "richTextBox1";
			this.richTextBox1.ReadOnly = true;
			this.richTextBox1.Size = new System.Drawing.Size(504, 112);
			this.richTextBox1.TabIndex = 29;
			this.richTextBox1.Text = "";
			// 
			// progress
			// 
			this.progress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.progress.Location = new System.Drawing.Point(9, 439);
			this.progress.Name = "progress";
			this.progress.Size = new System.Drawing.Size(503, 17);
			this.progress.TabIndex = 30;
			// 
			// frmMain
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(525, 461);
			this.Controls.Add(this.progress);
			this.Controls.Add(this.richTextBox1);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.lblTitle);
			this.Controls.Add(this.pictureBox1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.Name = "frmMain";
			this.Text = "Northwind Enterprise Virtualization ISO Uploader";
			this.Load += new System.EventHandler(this.frmMain_Load);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmMain_FormClosed);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmMain_KeyDown);
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion
		

		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Button btnUpload;
		private System.Windows.Forms.Label lblPass;
		private System.Windows.Forms.TextBox txtPass;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Button btnReset;
		private System.Windows.Forms.Button btnRemove;
		private System.Windows.Forms.ListView listView1;
		private System.Windows.Forms.ColumnHeader hdrFile;
		private System.Windows.Forms.ColumnHeader hdrStatus;
		private System.Windows.Forms.Button btnChooseLicense;
		private System.Windows.Forms.RichTextBox richTextBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox cmdIsoList;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtHost;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox txtAddr;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnRefresh;
		private System.Windows.Forms.ProgressBar progress;
	}
}
