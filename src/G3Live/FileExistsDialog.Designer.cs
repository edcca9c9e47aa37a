namespace G3Live
{
    partial class FileExistsDialog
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.labMessage = new System.Windows.Forms.Label();
            this.edFilePath = new System.Windows.Forms.TextBox();
            this.butOverwriteAll = new System.Windows.Forms.Button();
            this.butOverwrite = new System.Windows.Forms.Button();
            this.butSync = new System.Windows.Forms.Button();
            this.butCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labMessage
            // 
            this.labMessage.AutoSize = true;
            this.labMessage.Location = new System.Drawing.Point(12, 15);
            this.labMessage.Name = "labMessage";
            this.labMessage.Size = new System.Drawing.Size(262, 13);
            this.labMessage.TabIndex = 0;
            this.labMessage.Text = "The files being downloaded already exist in the folder:";
            // 
            // edFilePath
            // 
            this.edFilePath.BackColor = System.Drawing.SystemColors.Control;
            this.edFilePath.Location = new System.Drawing.Point(15, 36);
            this.edFilePath.Name = "edFilePath";
            this.edFilePath.ReadOnly = true;
            this.edFilePath.Size = new System.Drawing.Size(381, 20);
            this.edFilePath.TabIndex = 1;
            this.edFilePath.TabStop = false;
            // 
            // butOverwriteAll
            // 
            this.butOverwriteAll.Location = new System.Drawing.Point(15, 70);
            this.butOverwriteAll.Name = "butOverwriteAll";
            this.butOverwriteAll.Size = new System.Drawing.Size(90, 23);
            this.butOverwriteAll.TabIndex = 2;
            this.butOverwriteAll.Text = "Overwrite All";
            this.butOverwriteAll.UseVisualStyleBackColor = true;
            this.butOverwriteAll.Click += new System.EventHandler(this.butOverwriteAll_Click);
            // 
            // butOverwrite
            // 
            this.butOverwrite.Location = new System.Drawing.Point(111, 70);
            this.butOverwrite.Name = "butOverwrite";
            this.butOverwrite.Size = new System.Drawing.Size(90, 23);
            this.butOverwrite.TabIndex = 3;
            this.butOverwrite.Text = "Overwrite";
            this.butOverwrite.UseVisualStyleBackColor = true;
            this.butOverwrite.Click += new System.EventHandler(this.butOverwrite_Click);
            // 
            // butSync
            // 
            this.butSync.Location = new System.Drawing.Point(207, 70);
            this.butSync.Name = "butSync";
            this.butSync.Size = new System.Drawing.Size(90, 23);
            this.butSync.TabIndex = 4;
            this.butSync.Text = "Sync";
            this.butSync.UseVisualStyleBackColor = true;
            this.butSync.Click += new System.EventHandler(this.butSync_Click);
            // 
            // butCancel
            // 
            this.butCancel.Location = new System.Drawing.Point(303, 70);
            this.butCancel.Name = "butCancel";
            this.butCancel.Size = new System.Drawing.Size(90, 23);
            this.butCancel.TabIndex = 5;
            this.butCancel.Text = "Cancel";
            this.butCancel.UseVisualStyleBackColor = true;
            this.butCancel.Click += new System.EventHandler(this.butCancel_Click);
            // 
            // FileExistsDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(410, 108);
            this.Controls.Add(this.butCancel);
            this.Controls.Add(this.butSync);
            this.Controls.Add(this.butOverwrite);
            this.Controls.Add(this.butOverwriteAll);
            this.Controls.Add(this.edFilePath);
            this.Controls.Add(this.labMessage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FileExistsDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "File Exists";
            this.Load += new System.EventHandler(this.FileExistsDialog_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label labMessage;
        private System.Windows.Forms.TextBox edFilePath;
        private System.Windows.Forms.Button butOverwriteAll;
        private System.Windows.Forms.Button butOverwrite;
        private System.Windows.Forms.Button butSync;
        private System.Windows.Forms.Button butCancel;
    }
}
