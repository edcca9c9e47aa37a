namespace G3Live
{
    partial class FieldNotesExistsDialog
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
            this.chkAlways = new System.Windows.Forms.CheckBox();
            this.butMerge = new System.Windows.Forms.Button();
            this.butReplace = new System.Windows.Forms.Button();
            this.butCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labMessage
            // 
            this.labMessage.Location = new System.Drawing.Point(12, 15);
            this.labMessage.Name = "labMessage";
            this.labMessage.Size = new System.Drawing.Size(300, 45);
            this.labMessage.TabIndex = 0;
            this.labMessage.Text = "The field notes on the monitor differ from the ones already downloaded.\r\nMerge them or replace the local ones?";
            // 
            // chkAlways
            // 
            this.chkAlways.AutoSize = true;
            this.chkAlways.Location = new System.Drawing.Point(15, 64);
            this.chkAlways.Name = "chkAlways";
            this.chkAlways.Size = new System.Drawing.Size(214, 17);
            this.chkAlways.TabIndex = 1;
            this.chkAlways.Text = "Do the same for the rest of this session";
            this.chkAlways.UseVisualStyleBackColor = true;
            // 
            // butMerge
            // 
            this.butMerge.Location = new System.Drawing.Point(15, 92);
            this.butMerge.Name = "butMerge";
            this.butMerge.Size = new System.Drawing.Size(90, 23);
            this.butMerge.TabIndex = 2;
            this.butMerge.Text = "Merge";
            this.butMerge.UseVisualStyleBackColor = true;
            this.butMerge.Click += new System.EventHandler(this.butMerge_Click);
            // 
            // butReplace
            // 
            this.butReplace.Location = new System.Drawing.Point(117, 92);
            this.butReplace.Name = "butReplace";
            this.butReplace.Size = new System.Drawing.Size(90, 23);
            this.butReplace.TabIndex = 3;
            this.butReplace.Text = "Replace";
            this.butReplace.UseVisualStyleBackColor = true;
            this.butReplace.Click += new System.EventHandler(this.butReplace_Click);
            // 
            // butCancel
            // 
            this.butCancel.Location = new System.Drawing.Point(219, 92);
            this.butCancel.Name = "butCancel";
            this.butCancel.Size = new System.Drawing.Size(90, 23);
            this.butCancel.TabIndex = 4;
            this.butCancel.Text = "Cancel";
            this.butCancel.UseVisualStyleBackColor = true;
            this.butCancel.Click += new System.EventHandler(this.butCancel_Click);
            // 
            // FieldNotesExistsDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(324, 128);
            this.Controls.Add(this.butCancel);
            this.Controls.Add(this.butReplace);
            this.Controls.Add(this.butMerge);
            this.Controls.Add(this.chkAlways);
            this.Controls.Add(this.labMessage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FieldNotesExistsDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Field Notes Exist";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label labMessage;
        private System.Windows.Forms.CheckBox chkAlways;
        private System.Windows.Forms.Button butMerge;
        private System.Windows.Forms.Button butReplace;
        private System.Windows.Forms.Button butCancel;
    }
}
