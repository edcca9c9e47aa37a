namespace Multi_View
{
    partial class DownloadDialog
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button butDownload;
        private System.Windows.Forms.TextBox edDestination;
        private System.Windows.Forms.Button butBrowse;
        private System.Windows.Forms.Label labDownload;
        private System.Windows.Forms.Button butOK;
        private System.Windows.Forms.Button butUView;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox txtInstructions;
        private System.Windows.Forms.CheckBox chkZipSite;
        private System.Windows.Forms.ToolTip toolTip1;
        private C1.Win.C1List.C1List lstDownloadList;
        private System.Windows.Forms.Label LabAvail;

        /// <summary>
        /// Disposes resources used by the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DownloadDialog));
            this.butDownload = new System.Windows.Forms.Button();
            this.edDestination = new System.Windows.Forms.TextBox();
            this.butBrowse = new System.Windows.Forms.Button();
            this.labDownload = new System.Windows.Forms.Label();
            this.butOK = new System.Windows.Forms.Button();
            this.butUView = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.LabAvail = new System.Windows.Forms.Label();
            this.chkZipSite = new System.Windows.Forms.CheckBox();
            this.txtInstructions = new System.Windows.Forms.TextBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.lstDownloadList = new C1.Win.C1List.C1List();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lstDownloadList)).BeginInit();
            this.SuspendLayout();
            // 
            // butDownload
            // 
            this.butDownload.Location = new System.Drawing.Point(236, 93);
            this.butDownload.Name = "butDownload";
            this.butDownload.Size = new System.Drawing.Size(75, 38);
            this.butDownload.TabIndex = 2;
            this.butDownload.Text = "Download";
            this.toolTip1.SetToolTip(this.butDownload, "Download the data.");
            this.butDownload.UseVisualStyleBackColor = true;
            this.butDownload.Click += new System.EventHandler(this.butDownload_Click);
            // 
            // edDestination
            // 
            this.edDestination.Location = new System.Drawing.Point(8, 48);
            this.edDestination.Multiline = true;
            this.edDestination.Name = "edDestination";
            this.edDestination.Size = new System.Drawing.Size(309, 39);
            this.edDestination.TabIndex = 4;
            this.toolTip1.SetToolTip(this.edDestination, "Root download folder.");
            this.edDestination.Leave += new System.EventHandler(this.EdDestinationLeave);
            // 
            // butBrowse
            // 
            this.butBrowse.Location = new System.Drawing.Point(10, 17);
            this.butBrowse.Name = "butBrowse";
            this.butBrowse.Size = new System.Drawing.Size(75, 23);
            this.butBrowse.TabIndex = 6;
            this.butBrowse.Text = "Browse...";
            this.toolTip1.SetToolTip(this.butBrowse, "Browse the filesystem to change where to download the data.");
            this.butBrowse.UseVisualStyleBackColor = true;
            this.butBrowse.Click += new System.EventHandler(this.butBrowse_Click);
            // 
            // labDownload
            // 
            this.labDownload.AutoSize = true;
            this.labDownload.Font = new System.Drawing.Font("Microsoft Sans Serif", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labDownload.Location = new System.Drawing.Point(97, 9);
            this.labDownload.Name = "labDownload";
            this.labDownload.Size = new System.Drawing.Size(143, 31);
            this.labDownload.TabIndex = 8;
            this.labDownload.Text = "Download";
            // 
            // butOK
            // 
            this.butOK.Location = new System.Drawing.Point(243, 340);
            this.butOK.Name = "butOK";
            this.butOK.Size = new System.Drawing.Size(75, 38);
            this.butOK.TabIndex = 9;
            this.butOK.Text = "OK";
            this.toolTip1.SetToolTip(this.butOK, "Close the window.");
            this.butOK.UseVisualStyleBackColor = true;
            this.butOK.Click += new System.EventHandler(this.butOK_Click);
            // 
            // butUView
            // 
            this.butUView.Location = new System.Drawing.Point(10, 93);
            this.butUView.Name = "butUView";
            this.butUView.Size = new System.Drawing.Size(75, 38);
            this.butUView.TabIndex = 11;
            this.butUView.Text = "UView...";
            this.toolTip1.SetToolTip(this.butUView, "Launch U-View to analyze the downloaded data.");
            this.butUView.UseVisualStyleBackColor = true;
            this.butUView.Click += new System.EventHandler(this.butUView_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.LabAvail);
            this.groupBox1.Controls.Add(this.chkZipSite);
            this.groupBox1.Controls.Add(this.butUView);
            this.groupBox1.Controls.Add(this.butBrowse);
            this.groupBox1.Controls.Add(this.edDestination);
            this.groupBox1.Controls.Add(this.butDownload);
            this.groupBox1.Location = new System.Drawing.Point(7, 192);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(323, 142);
            this.groupBox1.TabIndex = 13;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Destination";
            // 
            // LabAvail
            // 
            this.LabAvail.AutoSize = true;
            this.LabAvail.Location = new System.Drawing.Point(98, 96);
            this.LabAvail.Name = "LabAvail";
            this.LabAvail.Size = new System.Drawing.Size(35, 13);
            this.LabAvail.TabIndex = 13;
            this.LabAvail.Text = "label1";
            this.toolTip1.SetToolTip(this.LabAvail, "Available Space on the download drive specified.");
            // 
            // chkZipSite
            // 
            this.chkZipSite.AutoSize = true;
            this.chkZipSite.Location = new System.Drawing.Point(174, 24);
            this.chkZipSite.Name = "chkZipSite";
            this.chkZipSite.Size = new System.Drawing.Size(94, 17);
            this.chkZipSite.TabIndex = 12;
            this.chkZipSite.Text = "Zip Site Folder";
            this.toolTip1.SetToolTip(this.chkZipSite, "After downloading, Zip the Site Data.");
            this.chkZipSite.UseVisualStyleBackColor = true;
            // 
            // txtInstructions
            // 
            this.txtInstructions.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtInstructions.Enabled = false;
            this.txtInstructions.Location = new System.Drawing.Point(32, 45);
            this.txtInstructions.Multiline = true;
            this.txtInstructions.Name = "txtInstructions";
            this.txtInstructions.Size = new System.Drawing.Size(272, 36);
            this.txtInstructions.TabIndex = 15;
            this.txtInstructions.Text = "Download the data from the Current Site for each of the selected monitors.";
            // 
            // lstDownloadList
            // 
            this.lstDownloadList.DeadAreaBackColor = System.Drawing.SystemColors.ControlDark;
            this.lstDownloadList.Images.Add(((System.Drawing.Image)(resources.GetObject("lstDownloadList.Images"))));
            this.lstDownloadList.ItemHeight = 15;
            this.lstDownloadList.Location = new System.Drawing.Point(15, 76);
            this.lstDownloadList.MatchEntryTimeout = ((long)(2000));
            this.lstDownloadList.Name = "lstDownloadList";
            this.lstDownloadList.PreviewInfo.Location = new System.Drawing.Point(0, 0);
            this.lstDownloadList.PreviewInfo.Size = new System.Drawing.Size(0, 0);
            this.lstDownloadList.PreviewInfo.ZoomFactor = 75D;
            this.lstDownloadList.RowSubDividerColor = System.Drawing.Color.DarkGray;
            this.lstDownloadList.SelectionMode = C1.Win.C1List.SelectionModeEnum.None;
            this.lstDownloadList.Size = new System.Drawing.Size(315, 110);
            this.lstDownloadList.TabIndex = 16;
            this.lstDownloadList.Text = "c1List1";
            this.lstDownloadList.PropBag = resources.GetString("lstDownloadList.PropBag");
            // 
            // DownloadDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(342, 386);
            this.Controls.Add(this.lstDownloadList);
            this.Controls.Add(this.txtInstructions);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.butOK);
            this.Controls.Add(this.labDownload);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DownloadDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Download...";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lstDownloadList)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
