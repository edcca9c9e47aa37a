namespace Multi_View
{
    partial class LoadBankControlDialog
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
            this.components = new System.ComponentModel.Container();
            this.grpSetup = new System.Windows.Forms.GroupBox();
            this.labSetup = new System.Windows.Forms.Label();
            this.labSetupVal = new System.Windows.Forms.Label();
            this.lab100Perc = new System.Windows.Forms.Label();
            this.lab100PercVal = new System.Windows.Forms.Label();
            this.labSafetyMax = new System.Windows.Forms.Label();
            this.labSafetyMaxVal = new System.Windows.Forms.Label();
            this.grpLoad = new System.Windows.Forms.GroupBox();
            this.edLoad = new System.Windows.Forms.TextBox();
            this.radKW = new System.Windows.Forms.RadioButton();
            this.radPerc = new System.Windows.Forms.RadioButton();
            this.butApply = new System.Windows.Forms.Button();
            this.butRemove = new System.Windows.Forms.Button();
            this.grpTotals = new System.Windows.Forms.GroupBox();
            this.labApplied = new System.Windows.Forms.Label();
            this.labAppliedVal = new System.Windows.Forms.Label();
            this.labAvailable = new System.Windows.Forms.Label();
            this.labAvailableVal = new System.Windows.Forms.Label();
            this.butClose = new System.Windows.Forms.Button();
            this.timerRefresh = new System.Windows.Forms.Timer(this.components);
            this.grpSetup.SuspendLayout();
            this.grpLoad.SuspendLayout();
            this.grpTotals.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpSetup
            // 
            this.grpSetup.Controls.Add(this.labSetup);
            this.grpSetup.Controls.Add(this.labSetupVal);
            this.grpSetup.Controls.Add(this.lab100Perc);
            this.grpSetup.Controls.Add(this.lab100PercVal);
            this.grpSetup.Controls.Add(this.labSafetyMax);
            this.grpSetup.Controls.Add(this.labSafetyMaxVal);
            this.grpSetup.Location = new System.Drawing.Point(12, 12);
            this.grpSetup.Name = "grpSetup";
            this.grpSetup.Size = new System.Drawing.Size(306, 85);
            this.grpSetup.TabIndex = 0;
            this.grpSetup.TabStop = false;
            this.grpSetup.Text = "Setup";
            // 
            // labSetup
            // 
            this.labSetup.AutoSize = true;
            this.labSetup.Location = new System.Drawing.Point(10, 20);
            this.labSetup.Name = "labSetup";
            this.labSetup.Size = new System.Drawing.Size(38, 13);
            this.labSetup.TabIndex = 1;
            this.labSetup.Text = "Setup:";
            // 
            // labSetupVal
            // 
            this.labSetupVal.AutoSize = true;
            this.labSetupVal.Location = new System.Drawing.Point(130, 20);
            this.labSetupVal.Name = "labSetupVal";
            this.labSetupVal.Size = new System.Drawing.Size(0, 13);
            this.labSetupVal.TabIndex = 2;
            this.labSetupVal.Text = "";
            // 
            // lab100Perc
            // 
            this.lab100Perc.AutoSize = true;
            this.lab100Perc.Location = new System.Drawing.Point(10, 40);
            this.lab100Perc.Name = "lab100Perc";
            this.lab100Perc.Size = new System.Drawing.Size(95, 13);
            this.lab100Perc.TabIndex = 3;
            this.lab100Perc.Text = "100% Power (KW):";
            // 
            // lab100PercVal
            // 
            this.lab100PercVal.AutoSize = true;
            this.lab100PercVal.Location = new System.Drawing.Point(130, 40);
            this.lab100PercVal.Name = "lab100PercVal";
            this.lab100PercVal.Size = new System.Drawing.Size(0, 13);
            this.lab100PercVal.TabIndex = 4;
            this.lab100PercVal.Text = "";
            // 
            // labSafetyMax
            // 
            this.labSafetyMax.AutoSize = true;
            this.labSafetyMax.Location = new System.Drawing.Point(10, 60);
            this.labSafetyMax.Name = "labSafetyMax";
            this.labSafetyMax.Size = new System.Drawing.Size(92, 13);
            this.labSafetyMax.TabIndex = 5;
            this.labSafetyMax.Text = "Safety Max (KW):";
            // 
            // labSafetyMaxVal
            // 
            this.labSafetyMaxVal.AutoSize = true;
            this.labSafetyMaxVal.Location = new System.Drawing.Point(130, 60);
            this.labSafetyMaxVal.Name = "labSafetyMaxVal";
            this.labSafetyMaxVal.Size = new System.Drawing.Size(0, 13);
            this.labSafetyMaxVal.TabIndex = 6;
            this.labSafetyMaxVal.Text = "";
            // 
            // grpLoad
            // 
            this.grpLoad.Controls.Add(this.edLoad);
            this.grpLoad.Controls.Add(this.radKW);
            this.grpLoad.Controls.Add(this.radPerc);
            this.grpLoad.Controls.Add(this.butApply);
            this.grpLoad.Controls.Add(this.butRemove);
            this.grpLoad.Location = new System.Drawing.Point(12, 105);
            this.grpLoad.Name = "grpLoad";
            this.grpLoad.Size = new System.Drawing.Size(306, 85);
            this.grpLoad.TabIndex = 7;
            this.grpLoad.TabStop = false;
            this.grpLoad.Text = "Load";
            // 
            // edLoad
            // 
            this.edLoad.Location = new System.Drawing.Point(10, 20);
            this.edLoad.Name = "edLoad";
            this.edLoad.Size = new System.Drawing.Size(80, 20);
            this.edLoad.TabIndex = 8;
            // 
            // radKW
            // 
            this.radKW.AutoSize = true;
            this.radKW.Checked = true;
            this.radKW.TabStop = true;
            this.radKW.Location = new System.Drawing.Point(100, 21);
            this.radKW.Name = "radKW";
            this.radKW.Size = new System.Drawing.Size(40, 17);
            this.radKW.TabIndex = 9;
            this.radKW.Text = "KW";
            this.radKW.UseVisualStyleBackColor = true;
            // 
            // radPerc
            // 
            this.radPerc.AutoSize = true;
            this.radPerc.Location = new System.Drawing.Point(150, 21);
            this.radPerc.Name = "radPerc";
            this.radPerc.Size = new System.Drawing.Size(103, 17);
            this.radPerc.TabIndex = 10;
            this.radPerc.Text = "% of 100% Power";
            this.radPerc.UseVisualStyleBackColor = true;
            // 
            // butApply
            // 
            this.butApply.Location = new System.Drawing.Point(10, 50);
            this.butApply.Name = "butApply";
            this.butApply.Size = new System.Drawing.Size(90, 23);
            this.butApply.TabIndex = 11;
            this.butApply.Text = "Apply";
            this.butApply.UseVisualStyleBackColor = true;
            this.butApply.Click += new System.EventHandler(this.butApply_Click);
            // 
            // butRemove
            // 
            this.butRemove.Location = new System.Drawing.Point(110, 50);
            this.butRemove.Name = "butRemove";
            this.butRemove.Size = new System.Drawing.Size(90, 23);
            this.butRemove.TabIndex = 12;
            this.butRemove.Text = "Remove Load";
            this.butRemove.UseVisualStyleBackColor = true;
            this.butRemove.Click += new System.EventHandler(this.butRemove_Click);
            // 
            // grpTotals
            // 
            this.grpTotals.Controls.Add(this.labApplied);
            this.grpTotals.Controls.Add(this.labAppliedVal);
            this.grpTotals.Controls.Add(this.labAvailable);
            this.grpTotals.Controls.Add(this.labAvailableVal);
            this.grpTotals.Location = new System.Drawing.Point(12, 198);
            this.grpTotals.Name = "grpTotals";
            this.grpTotals.Size = new System.Drawing.Size(306, 50);
            this.grpTotals.TabIndex = 13;
            this.grpTotals.TabStop = false;
            this.grpTotals.Text = "Totals";
            // 
            // labApplied
            // 
            this.labApplied.AutoSize = true;
            this.labApplied.Location = new System.Drawing.Point(10, 22);
            this.labApplied.Name = "labApplied";
            this.labApplied.Size = new System.Drawing.Size(71, 13);
            this.labApplied.TabIndex = 14;
            this.labApplied.Text = "Applied (KW):";
            // 
            // labAppliedVal
            // 
            this.labAppliedVal.AutoSize = true;
            this.labAppliedVal.Location = new System.Drawing.Point(90, 22);
            this.labAppliedVal.Name = "labAppliedVal";
            this.labAppliedVal.Size = new System.Drawing.Size(13, 13);
            this.labAppliedVal.TabIndex = 15;
            this.labAppliedVal.Text = "0";
            // 
            // labAvailable
            // 
            this.labAvailable.AutoSize = true;
            this.labAvailable.Location = new System.Drawing.Point(150, 22);
            this.labAvailable.Name = "labAvailable";
            this.labAvailable.Size = new System.Drawing.Size(80, 13);
            this.labAvailable.TabIndex = 16;
            this.labAvailable.Text = "Available (KW):";
            // 
            // labAvailableVal
            // 
            this.labAvailableVal.AutoSize = true;
            this.labAvailableVal.Location = new System.Drawing.Point(240, 22);
            this.labAvailableVal.Name = "labAvailableVal";
            this.labAvailableVal.Size = new System.Drawing.Size(13, 13);
            this.labAvailableVal.TabIndex = 17;
            this.labAvailableVal.Text = "0";
            // 
            // butClose
            // 
            this.butClose.Location = new System.Drawing.Point(243, 256);
            this.butClose.Name = "butClose";
            this.butClose.Size = new System.Drawing.Size(75, 23);
            this.butClose.TabIndex = 18;
            this.butClose.Text = "Close";
            this.butClose.UseVisualStyleBackColor = true;
            this.butClose.Click += new System.EventHandler(this.butClose_Click);
            // 
            // timerRefresh
            // 
            this.timerRefresh.Interval = 500;
            this.timerRefresh.Tick += new System.EventHandler(this.timerRefresh_Tick);
            // 
            // LoadBankControlDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(330, 291);
            this.Controls.Add(this.butClose);
            this.Controls.Add(this.grpTotals);
            this.Controls.Add(this.grpLoad);
            this.Controls.Add(this.grpSetup);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LoadBankControlDialog";
            this.Text = "Load Bank Control";
            this.Load += new System.EventHandler(this.LoadBankControlDialog_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.LoadBankControlDialog_FormClosed);
            this.grpSetup.ResumeLayout(false);
            this.grpSetup.PerformLayout();
            this.grpLoad.ResumeLayout(false);
            this.grpLoad.PerformLayout();
            this.grpTotals.ResumeLayout(false);
            this.grpTotals.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.GroupBox grpSetup;
        private System.Windows.Forms.Label labSetup;
        private System.Windows.Forms.Label labSetupVal;
        private System.Windows.Forms.Label lab100Perc;
        private System.Windows.Forms.Label lab100PercVal;
        private System.Windows.Forms.Label labSafetyMax;
        private System.Windows.Forms.Label labSafetyMaxVal;
        private System.Windows.Forms.GroupBox grpLoad;
        private System.Windows.Forms.TextBox edLoad;
        private System.Windows.Forms.RadioButton radKW;
        private System.Windows.Forms.RadioButton radPerc;
        private System.Windows.Forms.Button butApply;
        private System.Windows.Forms.Button butRemove;
        private System.Windows.Forms.GroupBox grpTotals;
        private System.Windows.Forms.Label labApplied;
        private System.Windows.Forms.Label labAppliedVal;
        private System.Windows.Forms.Label labAvailable;
        private System.Windows.Forms.Label labAvailableVal;
        private System.Windows.Forms.Button butClose;
        private System.Windows.Forms.Timer timerRefresh;
    }
}
