namespace ConfigureVDC
{
    partial class UCField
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lblFieldDisplayName = new System.Windows.Forms.Label();
            this.lblError = new System.Windows.Forms.Label();
            this.lblRevert = new System.Windows.Forms.LinkLabel();
            this.revertToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.keyToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // lblFieldDisplayName
            // 
            this.lblFieldDisplayName.AutoSize = true;
            this.lblFieldDisplayName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.lblFieldDisplayName.Location = new System.Drawing.Point(0, 6);
            this.lblFieldDisplayName.Name = "lblFieldDisplayName";
            this.lblFieldDisplayName.Size = new System.Drawing.Size(0, 13);
            this.lblFieldDisplayName.TabIndex = 0;
            // 
            // lblError
            // 
            this.lblError.AutoSize = true;
            this.lblError.ForeColor = System.Drawing.Color.Red;
            this.lblError.Location = new System.Drawing.Point(606, 6);
            this.lblError.Name = "lblError";
            this.lblError.Size = new System.Drawing.Size(0, 13);
            this.lblError.TabIndex = 2;
            // 
            // lblRevert
            // 
            this.lblRevert.AutoSize = true;
            this.lblRevert.DisabledLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblRevert.Enabled = false;
            this.lblRevert.Location = new System.Drawing.Point(279, 13);
            this.lblRevert.Name = "lblRevert";
            this.lblRevert.Size = new System.Drawing.Size(34, 13);
            this.lblRevert.TabIndex = 3;
            this.lblRevert.TabStop = true;
            this.lblRevert.Text = "revert";
            this.lblRevert.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblRevert_LinkClicked);
            // 
            // revertToolTip
            // 
            this.revertToolTip.Active = false;
            // 
            // UCField
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblRevert);
            this.Controls.Add(this.lblError);
            this.Controls.Add(this.lblFieldDisplayName);
            this.Name = "UCField";
            this.Size = new System.Drawing.Size(700, 29);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblFieldDisplayName;
        private System.Windows.Forms.Label lblError;
        private System.Windows.Forms.LinkLabel lblRevert;
        private System.Windows.Forms.ToolTip revertToolTip;
        private System.Windows.Forms.ToolTip keyToolTip;
    }
}
