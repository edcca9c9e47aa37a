namespace Multi_View
{
    partial class NewScriptDialog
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
            this.labHeading = new System.Windows.Forms.Label();
            this.butSource = new System.Windows.Forms.Button();
            this.txtSourcePath = new System.Windows.Forms.TextBox();
            this.butDestination = new System.Windows.Forms.Button();
            this.tstDestPath = new System.Windows.Forms.TextBox();
            this.labScriptRev = new System.Windows.Forms.Label();
            this.labScriptDesc = new System.Windows.Forms.Label();
            this.txtScriptDesc = new System.Windows.Forms.TextBox();
            this.txtScriptRev = new System.Windows.Forms.TextBox();
            this.butCreate = new System.Windows.Forms.Button();
            this.butCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labHeading
            // 
            this.labHeading.AutoSize = true;
            this.labHeading.Font = new System.Drawing.Font("Arial", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labHeading.Location = new System.Drawing.Point(111, 9);
            this.labHeading.Name = "labHeading";
            this.labHeading.Size = new System.Drawing.Size(183, 37);
            this.labHeading.TabIndex = 18;
            this.labHeading.Text = "New Script";
            // 
            // butSource
            // 
            this.butSource.Location = new System.Drawing.Point(8, 58);
            this.butSource.Name = "butSource";
            this.butSource.Size = new System.Drawing.Size(75, 23);
            this.butSource.TabIndex = 33;
            this.butSource.Text = "Source...";
            this.butSource.UseVisualStyleBackColor = true;
            this.butSource.Click += new System.EventHandler(this.butSource_Click);
            // 
            // txtSourcePath
            // 
            this.txtSourcePath.Enabled = false;
            this.txtSourcePath.Location = new System.Drawing.Point(89, 58);
            this.txtSourcePath.Multiline = true;
            this.txtSourcePath.Name = "txtSourcePath";
            this.txtSourcePath.Size = new System.Drawing.Size(325, 49);
            this.txtSourcePath.TabIndex = 32;
            // 
            // butDestination
            // 
            this.butDestination.Location = new System.Drawing.Point(8, 125);
            this.butDestination.Name = "butDestination";
            this.butDestination.Size = new System.Drawing.Size(75, 23);
            this.butDestination.TabIndex = 35;
            this.butDestination.Text = "Destination...";
            this.butDestination.UseVisualStyleBackColor = true;
            this.butDestination.Click += new System.EventHandler(this.butDestination_Click);
            // 
            // tstDestPath
            // 
            this.tstDestPath.Enabled = false;
            this.tstDestPath.Location = new System.Drawing.Point(89, 125);
            this.tstDestPath.Multiline = true;
            this.tstDestPath.Name = "tstDestPath";
            this.tstDestPath.Size = new System.Drawing.Size(325, 49);
            this.tstDestPath.TabIndex = 34;
            // 
            // labScriptRev
            // 
            this.labScriptRev.AutoSize = true;
            this.labScriptRev.Location = new System.Drawing.Point(37, 233);
            this.labScriptRev.Name = "labScriptRev";
            this.labScriptRev.Size = new System.Drawing.Size(51, 13);
            this.labScriptRev.TabIndex = 39;
            this.labScriptRev.Text = "Revision:";
            // 
            // labScriptDesc
            // 
            this.labScriptDesc.AutoSize = true;
            this.labScriptDesc.Location = new System.Drawing.Point(25, 196);
            this.labScriptDesc.Name = "labScriptDesc";
            this.labScriptDesc.Size = new System.Drawing.Size(63, 13);
            this.labScriptDesc.TabIndex = 38;
            this.labScriptDesc.Text = "Description:";
            // 
            // txtScriptDesc
            // 
            this.txtScriptDesc.Location = new System.Drawing.Point(89, 191);
            this.txtScriptDesc.Multiline = true;
            this.txtScriptDesc.Name = "txtScriptDesc";
            this.txtScriptDesc.Size = new System.Drawing.Size(324, 32);
            this.txtScriptDesc.TabIndex = 37;
            this.txtScriptDesc.Leave += new System.EventHandler(this.txtScriptDesc_Leave);
            // 
            // txtScriptRev
            // 
            this.txtScriptRev.Location = new System.Drawing.Point(89, 229);
            this.txtScriptRev.Name = "txtScriptRev";
            this.txtScriptRev.Size = new System.Drawing.Size(101, 20);
            this.txtScriptRev.TabIndex = 36;
            this.txtScriptRev.Leave += new System.EventHandler(this.txtScriptRev_Leave);
            // 
            // butCreate
            // 
            this.butCreate.Location = new System.Drawing.Point(177, 266);
            this.butCreate.Name = "butCreate";
            this.butCreate.Size = new System.Drawing.Size(75, 23);
            this.butCreate.TabIndex = 40;
            this.butCreate.Text = "Create";
            this.butCreate.UseVisualStyleBackColor = true;
            this.butCreate.Click += new System.EventHandler(this.butCreate_Click);
            // 
            // butCancel
            // 
            this.butCancel.Location = new System.Drawing.Point(338, 266);
            this.butCancel.Name = "butCancel";
            this.butCancel.Size = new System.Drawing.Size(75, 23);
            this.butCancel.TabIndex = 41;
            this.butCancel.Text = "Cancel";
            this.butCancel.UseVisualStyleBackColor = true;
            this.butCancel.Click += new System.EventHandler(this.butCancel_Click);
            // 
            // NewScriptDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(429, 304);
            this.ControlBox = false;
            this.Controls.Add(this.butCancel);
            this.Controls.Add(this.butCreate);
            this.Controls.Add(this.labScriptRev);
            this.Controls.Add(this.labScriptDesc);
            this.Controls.Add(this.txtScriptDesc);
            this.Controls.Add(this.txtScriptRev);
            this.Controls.Add(this.butDestination);
            this.Controls.Add(this.tstDestPath);
            this.Controls.Add(this.butSource);
            this.Controls.Add(this.txtSourcePath);
            this.Controls.Add(this.labHeading);
            this.Name = "NewScriptDialog";
            this.Text = "NewScriptDialog";
            this.Load += new System.EventHandler(this.NewScriptDialog_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labHeading;
        private System.Windows.Forms.Button butSource;
        private System.Windows.Forms.TextBox txtSourcePath;
        private System.Windows.Forms.Button butDestination;
        private System.Windows.Forms.TextBox tstDestPath;
        private System.Windows.Forms.Label labScriptRev;
        private System.Windows.Forms.Label labScriptDesc;
        private System.Windows.Forms.TextBox txtScriptDesc;
        private System.Windows.Forms.TextBox txtScriptRev;
        private System.Windows.Forms.Button butCreate;
        private System.Windows.Forms.Button butCancel;
    }
}
