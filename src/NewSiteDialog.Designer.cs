namespace Multi_View
{
    partial class NewSiteDialog
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.butCancel = new System.Windows.Forms.Button();
            this.butOK = new System.Windows.Forms.Button();
            this.txtSiteID = new System.Windows.Forms.TextBox();
            this.labTitle = new System.Windows.Forms.Label();
            this.txtSetupFPath = new System.Windows.Forms.TextBox();
            this.butBrowseSetupFPath = new System.Windows.Forms.Button();
            this.grpSetupFPath = new System.Windows.Forms.GroupBox();
            this.chkSetTime = new System.Windows.Forms.CheckBox();
            this.labSiteID = new System.Windows.Forms.Label();
            this.grpSetupFPath.SuspendLayout();
            this.SuspendLayout();
            // 
            // butCancel
            // 
            this.butCancel.Location = new System.Drawing.Point(20, 215);
            this.butCancel.Name = "butCancel";
            this.butCancel.Size = new System.Drawing.Size(75, 23);
            this.butCancel.TabIndex = 18;
            this.butCancel.Text = "Cancel";
            this.butCancel.UseVisualStyleBackColor = true;
            this.butCancel.Click += new System.EventHandler(this.butCancel_Click);
            // 
            // butOK
            // 
            this.butOK.Location = new System.Drawing.Point(186, 215);
            this.butOK.Name = "butOK";
            this.butOK.Size = new System.Drawing.Size(75, 23);
            this.butOK.TabIndex = 17;
            this.butOK.Text = "Create";
            this.butOK.UseVisualStyleBackColor = true;
            this.butOK.Click += new System.EventHandler(this.butOK_Click);
            // 
            // txtSiteID
            // 
            this.txtSiteID.Location = new System.Drawing.Point(18, 61);
            this.txtSiteID.Name = "txtSiteID";
            this.txtSiteID.Size = new System.Drawing.Size(203, 20);
            this.txtSiteID.TabIndex = 16;
            // 
            // labTitle
            // 
            this.labTitle.AutoSize = true;
            this.labTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labTitle.Location = new System.Drawing.Point(54, 9);
            this.labTitle.Name = "labTitle";
            this.labTitle.Size = new System.Drawing.Size(131, 31);
            this.labTitle.TabIndex = 15;
            this.labTitle.Text = "New Site";
            // 
            // txtSetupFPath
            // 
            this.txtSetupFPath.Location = new System.Drawing.Point(5, 45);
            this.txtSetupFPath.Name = "txtSetupFPath";
            this.txtSetupFPath.Size = new System.Drawing.Size(243, 20);
            this.txtSetupFPath.TabIndex = 19;
            this.txtSetupFPath.Leave += new System.EventHandler(this.txtSetupFPath_Leave);
            // 
            // butBrowseSetupFPath
            // 
            this.butBrowseSetupFPath.Location = new System.Drawing.Point(7, 18);
            this.butBrowseSetupFPath.Name = "butBrowseSetupFPath";
            this.butBrowseSetupFPath.Size = new System.Drawing.Size(75, 23);
            this.butBrowseSetupFPath.TabIndex = 21;
            this.butBrowseSetupFPath.Text = "Browse...";
            this.butBrowseSetupFPath.UseVisualStyleBackColor = true;
            this.butBrowseSetupFPath.Click += new System.EventHandler(this.butBrowseSetupFPath_Click);
            // 
            // grpSetupFPath
            // 
            this.grpSetupFPath.Controls.Add(this.butBrowseSetupFPath);
            this.grpSetupFPath.Controls.Add(this.txtSetupFPath);
            this.grpSetupFPath.Location = new System.Drawing.Point(13, 93);
            this.grpSetupFPath.Name = "grpSetupFPath";
            this.grpSetupFPath.Size = new System.Drawing.Size(254, 75);
            this.grpSetupFPath.TabIndex = 22;
            this.grpSetupFPath.TabStop = false;
            this.grpSetupFPath.Text = "Setup File";
            // 
            // chkSetTime
            // 
            this.chkSetTime.AutoSize = true;
            this.chkSetTime.Location = new System.Drawing.Point(18, 181);
            this.chkSetTime.Name = "chkSetTime";
            this.chkSetTime.Size = new System.Drawing.Size(68, 17);
            this.chkSetTime.TabIndex = 23;
            this.chkSetTime.Text = "Set Time";
            this.chkSetTime.UseVisualStyleBackColor = true;
            // 
            // labSiteID
            // 
            this.labSiteID.AutoSize = true;
            this.labSiteID.Location = new System.Drawing.Point(21, 46);
            this.labSiteID.Name = "labSiteID";
            this.labSiteID.Size = new System.Drawing.Size(36, 13);
            this.labSiteID.TabIndex = 24;
            this.labSiteID.Text = "SiteID";
            // 
            // NewSiteDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(279, 246);
            this.Controls.Add(this.labSiteID);
            this.Controls.Add(this.chkSetTime);
            this.Controls.Add(this.grpSetupFPath);
            this.Controls.Add(this.butCancel);
            this.Controls.Add(this.butOK);
            this.Controls.Add(this.txtSiteID);
            this.Controls.Add(this.labTitle);
            this.Name = "NewSiteDialog";
            this.Text = "NewSiteDialog";
            this.grpSetupFPath.ResumeLayout(false);
            this.grpSetupFPath.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button butCancel;
        private System.Windows.Forms.Button butOK;
        private System.Windows.Forms.TextBox txtSiteID;
        private System.Windows.Forms.Label labTitle;
        private System.Windows.Forms.TextBox txtSetupFPath;
        private System.Windows.Forms.Button butBrowseSetupFPath;
        private System.Windows.Forms.GroupBox grpSetupFPath;
        private System.Windows.Forms.CheckBox chkSetTime;
        private System.Windows.Forms.Label labSiteID;
    }
}
