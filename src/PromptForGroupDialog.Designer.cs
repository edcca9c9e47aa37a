namespace Multi_View
{
    partial class PromptForGroupDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PromptForGroupDialog));
            this.labPromptForGroup = new System.Windows.Forms.Label();
            this.txtNewGroup = new System.Windows.Forms.TextBox();
            this.butNGOK = new System.Windows.Forms.Button();
            this.butNGCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labPromptForGroup
            // 
            this.labPromptForGroup.AutoSize = true;
            this.labPromptForGroup.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labPromptForGroup.Location = new System.Drawing.Point(19, 15);
            this.labPromptForGroup.Name = "labPromptForGroup";
            this.labPromptForGroup.Size = new System.Drawing.Size(170, 17);
            this.labPromptForGroup.TabIndex = 0;
            this.labPromptForGroup.Text = "Enter a New Group Name";
            // 
            // txtNewGroup
            // 
            this.txtNewGroup.Location = new System.Drawing.Point(24, 41);
            this.txtNewGroup.Name = "txtNewGroup";
            this.txtNewGroup.Size = new System.Drawing.Size(166, 20);
            this.txtNewGroup.TabIndex = 1;
            // 
            // butNGOK
            // 
            this.butNGOK.Location = new System.Drawing.Point(24, 77);
            this.butNGOK.Name = "butNGOK";
            this.butNGOK.Size = new System.Drawing.Size(75, 23);
            this.butNGOK.TabIndex = 2;
            this.butNGOK.Text = "OK";
            this.butNGOK.UseVisualStyleBackColor = true;
            this.butNGOK.Click += new System.EventHandler(this.butNGOK_Click);
            // 
            // butNGCancel
            // 
            this.butNGCancel.Location = new System.Drawing.Point(115, 77);
            this.butNGCancel.Name = "butNGCancel";
            this.butNGCancel.Size = new System.Drawing.Size(75, 23);
            this.butNGCancel.TabIndex = 3;
            this.butNGCancel.Text = "Cancel";
            this.butNGCancel.UseVisualStyleBackColor = true;
            this.butNGCancel.Click += new System.EventHandler(this.butNGCancel_Click);
            // 
            // PromptForGroupDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(202, 113);
            this.Controls.Add(this.butNGCancel);
            this.Controls.Add(this.butNGOK);
            this.Controls.Add(this.txtNewGroup);
            this.Controls.Add(this.labPromptForGroup);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "PromptForGroupDialog";
            this.Text = "New Group";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labPromptForGroup;
        private System.Windows.Forms.TextBox txtNewGroup;
        private System.Windows.Forms.Button butNGOK;
        private System.Windows.Forms.Button butNGCancel;
    }
}
