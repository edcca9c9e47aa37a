namespace G3Live
{
	partial class DownloadStatusDialog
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
			this.labHeading = new System.Windows.Forms.TextBox();
			this.prgProgress = new System.Windows.Forms.ProgressBar();
			this.edFName = new System.Windows.Forms.TextBox();
			this.butCancel = new System.Windows.Forms.Button();
			this.butOK = new System.Windows.Forms.Button();
			this.prgFileProgress = new System.Windows.Forms.ProgressBar();
			this.labTitle = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// labHeading
			// 
			this.labHeading.BackColor = System.Drawing.SystemColors.Control;
			this.labHeading.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.labHeading.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labHeading.Location = new System.Drawing.Point(21, 48);
			this.labHeading.Name = "labHeading";
			this.labHeading.ReadOnly = true;
			this.labHeading.Size = new System.Drawing.Size(392, 28);
			this.labHeading.TabIndex = 0;
			this.labHeading.TabStop = false;
			this.labHeading.Text = "Downloading...";
			this.labHeading.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.labHeading.TextChanged += new System.EventHandler(this.labHeading_TextChanged);
			// 
			// prgProgress
			// 
			this.prgProgress.Location = new System.Drawing.Point(24, 87);
			this.prgProgress.Name = "prgProgress";
			this.prgProgress.Size = new System.Drawing.Size(391, 22);
			this.prgProgress.TabIndex = 1;
			// 
			// edFName
			// 
			this.edFName.BackColor = System.Drawing.SystemColors.Control;
			this.edFName.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.edFName.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.edFName.Location = new System.Drawing.Point(24, 153);
			this.edFName.Name = "edFName";
			this.edFName.ReadOnly = true;
			this.edFName.Size = new System.Drawing.Size(365, 16);
			this.edFName.TabIndex = 2;
			this.edFName.TabStop = false;
			// 
			// butCancel
			// 
			this.butCancel.Location = new System.Drawing.Point(220, 187);
			this.butCancel.Name = "butCancel";
			this.butCancel.Size = new System.Drawing.Size(75, 23);
			this.butCancel.TabIndex = 3;
			this.butCancel.Text = "Cancel";
			this.butCancel.UseVisualStyleBackColor = true;
			this.butCancel.Click += new System.EventHandler(this.butCancel_Click);
			// 
			// butOK
			// 
			this.butOK.Location = new System.Drawing.Point(100, 187);
			this.butOK.Name = "butOK";
			this.butOK.Size = new System.Drawing.Size(75, 23);
			this.butOK.TabIndex = 4;
			this.butOK.Text = "OK";
			this.butOK.UseVisualStyleBackColor = true;
			this.butOK.Click += new System.EventHandler(this.butOK_Click);
			// 
			// prgFileProgress
			// 
			this.prgFileProgress.Location = new System.Drawing.Point(24, 125);
			this.prgFileProgress.Name = "prgFileProgress";
			this.prgFileProgress.Size = new System.Drawing.Size(391, 22);
			this.prgFileProgress.TabIndex = 5;
			// 
			// labTitle
			// 
			this.labTitle.AutoSize = true;
			this.labTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labTitle.Location = new System.Drawing.Point(113, 9);
			this.labTitle.Name = "labTitle";
			this.labTitle.Size = new System.Drawing.Size(209, 31);
			this.labTitle.TabIndex = 6;
			this.labTitle.Text = "Downloading...";
			// 
			// DownloadStatusDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(427, 230);
			this.Controls.Add(this.labTitle);
			this.Controls.Add(this.prgFileProgress);
			this.Controls.Add(this.butOK);
			this.Controls.Add(this.butCancel);
			this.Controls.Add(this.edFName);
			this.Controls.Add(this.prgProgress);
			this.Controls.Add(this.labHeading);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DownloadStatusDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Download Status";
			this.Shown += new System.EventHandler(this.DownloadStatusDialog_Shown);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.TextBox labHeading;
		private System.Windows.Forms.ProgressBar prgProgress;
		private System.Windows.Forms.TextBox edFName;
		private System.Windows.Forms.Button butCancel;
		private System.Windows.Forms.Button butOK;
		private System.Windows.Forms.ProgressBar prgFileProgress;
		private System.Windows.Forms.Label labTitle;
	}
}
