namespace Multi_View
{
    partial class LoadbankAlarmsDialog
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
            this.labIPAddr = new System.Windows.Forms.Label();
            this.txtAlarms = new System.Windows.Forms.TextBox();
            this.butOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labIPAddr
            // 
            this.labIPAddr.AutoSize = true;
            this.labIPAddr.Location = new System.Drawing.Point(12, 9);
            this.labIPAddr.Name = "labIPAddr";
            this.labIPAddr.Size = new System.Drawing.Size(0, 13);
            this.labIPAddr.TabIndex = 0;
            this.labIPAddr.Text = "";
            // 
            // txtAlarms
            // 
            this.txtAlarms.Multiline = true;
            this.txtAlarms.ReadOnly = true;
            this.txtAlarms.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtAlarms.TabStop = false;
            this.txtAlarms.Location = new System.Drawing.Point(12, 30);
            this.txtAlarms.Name = "txtAlarms";
            this.txtAlarms.Size = new System.Drawing.Size(260, 120);
            this.txtAlarms.TabIndex = 1;
            // 
            // butOK
            // 
            this.butOK.Location = new System.Drawing.Point(197, 160);
            this.butOK.Name = "butOK";
            this.butOK.Size = new System.Drawing.Size(75, 23);
            this.butOK.TabIndex = 2;
            this.butOK.Text = "OK";
            this.butOK.UseVisualStyleBackColor = true;
            this.butOK.Click += new System.EventHandler(this.butOK_Click);
            // 
            // LoadbankAlarmsDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 195);
            this.Controls.Add(this.butOK);
            this.Controls.Add(this.txtAlarms);
            this.Controls.Add(this.labIPAddr);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Name = "LoadbankAlarmsDialog";
            this.Text = "Load Bank Alarms";
            this.Load += new System.EventHandler(this.LoadbankAlarmsDialog_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labIPAddr;
        private System.Windows.Forms.TextBox txtAlarms;
        private System.Windows.Forms.Button butOK;
    }
}
