namespace Multi_View
{
    partial class ExportStatusDialog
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
            this.labStatus = new System.Windows.Forms.Label();
            this.edFile = new System.Windows.Forms.TextBox();
            this.butOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labStatus
            // 
            this.labStatus.Location = new System.Drawing.Point(12, 12);
            this.labStatus.Name = "labStatus";
            this.labStatus.Size = new System.Drawing.Size(380, 30);
            this.labStatus.TabIndex = 0;
            this.labStatus.Text = "Exporting...";
            // 
            // edFile
            // 
            this.edFile.BackColor = System.Drawing.SystemColors.Control;
            this.edFile.Location = new System.Drawing.Point(15, 45);
            this.edFile.Name = "edFile";
            this.edFile.ReadOnly = true;
            this.edFile.Size = new System.Drawing.Size(377, 20);
            this.edFile.TabIndex = 1;
            this.edFile.TabStop = false;
            // 
            // butOK
            // 
            this.butOK.Location = new System.Drawing.Point(166, 78);
            this.butOK.Name = "butOK";
            this.butOK.Size = new System.Drawing.Size(75, 23);
            this.butOK.TabIndex = 2;
            this.butOK.Text = "OK";
            this.butOK.UseVisualStyleBackColor = true;
            this.butOK.Click += new System.EventHandler(this.butOK_Click);
            // 
            // ExportStatusDialog
            // 
            this.AcceptButton = this.butOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(406, 113);
            this.Controls.Add(this.butOK);
            this.Controls.Add(this.edFile);
            this.Controls.Add(this.labStatus);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExportStatusDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Export";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labStatus;
        private System.Windows.Forms.TextBox edFile;
        private System.Windows.Forms.Button butOK;
    }
}
