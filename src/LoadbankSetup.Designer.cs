namespace Multi_View
{
    partial class LoadbankSetup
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
            this.grpLoadbanks = new System.Windows.Forms.GroupBox();
            this.lvLoadbanks = new System.Windows.Forms.ListView();
            this.colIPAddr = new System.Windows.Forms.ColumnHeader();
            this.colUID = new System.Windows.Forms.ColumnHeader();
            this.labIPAddr = new System.Windows.Forms.Label();
            this.edIPAddr = new System.Windows.Forms.TextBox();
            this.labUID = new System.Windows.Forms.Label();
            this.edUID = new System.Windows.Forms.TextBox();
            this.butReadID = new System.Windows.Forms.Button();
            this.butAdd = new System.Windows.Forms.Button();
            this.butRemove = new System.Windows.Forms.Button();
            this.grpSetup = new System.Windows.Forms.GroupBox();
            this.labOpVolts = new System.Windows.Forms.Label();
            this.edOpVolts = new System.Windows.Forms.TextBox();
            this.labOpFreq = new System.Windows.Forms.Label();
            this.edOpFreq = new System.Windows.Forms.TextBox();
            this.lab100PercPower = new System.Windows.Forms.Label();
            this.ed100PercPower = new System.Windows.Forms.TextBox();
            this.labSafetyMaxKW = new System.Windows.Forms.Label();
            this.edSafetyMaxKW = new System.Windows.Forms.TextBox();
            this.chkConfigLoadbanks = new System.Windows.Forms.CheckBox();
            this.butOK = new System.Windows.Forms.Button();
            this.butCancel = new System.Windows.Forms.Button();
            this.grpLoadbanks.SuspendLayout();
            this.grpSetup.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpLoadbanks
            // 
            this.grpLoadbanks.Controls.Add(this.lvLoadbanks);
            this.grpLoadbanks.Controls.Add(this.labIPAddr);
            this.grpLoadbanks.Controls.Add(this.edIPAddr);
            this.grpLoadbanks.Controls.Add(this.labUID);
            this.grpLoadbanks.Controls.Add(this.edUID);
            this.grpLoadbanks.Controls.Add(this.butReadID);
            this.grpLoadbanks.Controls.Add(this.butAdd);
            this.grpLoadbanks.Controls.Add(this.butRemove);
            this.grpLoadbanks.Location = new System.Drawing.Point(12, 12);
            this.grpLoadbanks.Name = "grpLoadbanks";
            this.grpLoadbanks.Size = new System.Drawing.Size(446, 210);
            this.grpLoadbanks.TabIndex = 0;
            this.grpLoadbanks.TabStop = false;
            this.grpLoadbanks.Text = "Load Banks";
            // 
            // lvLoadbanks
            // 
            this.lvLoadbanks.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colIPAddr,
            this.colUID});
            this.lvLoadbanks.FullRowSelect = true;
            this.lvLoadbanks.HideSelection = false;
            this.lvLoadbanks.MultiSelect = false;
            this.lvLoadbanks.UseCompatibleStateImageBehavior = false;
            this.lvLoadbanks.View = System.Windows.Forms.View.Details;
            this.lvLoadbanks.Location = new System.Drawing.Point(10, 20);
            this.lvLoadbanks.Name = "lvLoadbanks";
            this.lvLoadbanks.Size = new System.Drawing.Size(250, 180);
            this.lvLoadbanks.TabIndex = 1;
            this.lvLoadbanks.SelectedIndexChanged += new System.EventHandler(this.lvLoadbanks_SelectedIndexChanged);
            // 
            // colIPAddr
            // 
            this.colIPAddr.Width = 110;
            this.colIPAddr.Text = "IP Address";
            // 
            // colUID
            // 
            this.colUID.Width = 130;
            this.colUID.Text = "ID";
            // 
            // labIPAddr
            // 
            this.labIPAddr.AutoSize = true;
            this.labIPAddr.Location = new System.Drawing.Point(270, 23);
            this.labIPAddr.Name = "labIPAddr";
            this.labIPAddr.Size = new System.Drawing.Size(61, 13);
            this.labIPAddr.TabIndex = 2;
            this.labIPAddr.Text = "IP Address:";
            // 
            // edIPAddr
            // 
            this.edIPAddr.Location = new System.Drawing.Point(340, 20);
            this.edIPAddr.Name = "edIPAddr";
            this.edIPAddr.Size = new System.Drawing.Size(96, 20);
            this.edIPAddr.TabIndex = 3;
            // 
            // labUID
            // 
            this.labUID.AutoSize = true;
            this.labUID.Location = new System.Drawing.Point(270, 51);
            this.labUID.Name = "labUID";
            this.labUID.Size = new System.Drawing.Size(21, 13);
            this.labUID.TabIndex = 4;
            this.labUID.Text = "ID:";
            // 
            // edUID
            // 
            this.edUID.Location = new System.Drawing.Point(340, 48);
            this.edUID.Name = "edUID";
            this.edUID.Size = new System.Drawing.Size(96, 20);
            this.edUID.TabIndex = 5;
            // 
            // butReadID
            // 
            this.butReadID.Location = new System.Drawing.Point(340, 76);
            this.butReadID.Name = "butReadID";
            this.butReadID.Size = new System.Drawing.Size(96, 23);
            this.butReadID.TabIndex = 6;
            this.butReadID.Text = "Read ID";
            this.butReadID.UseVisualStyleBackColor = true;
            this.butReadID.Click += new System.EventHandler(this.butReadID_Click);
            // 
            // butAdd
            // 
            this.butAdd.Location = new System.Drawing.Point(340, 120);
            this.butAdd.Name = "butAdd";
            this.butAdd.Size = new System.Drawing.Size(96, 23);
            this.butAdd.TabIndex = 7;
            this.butAdd.Text = "Add";
            this.butAdd.UseVisualStyleBackColor = true;
            this.butAdd.Click += new System.EventHandler(this.butAdd_Click);
            // 
            // butRemove
            // 
            this.butRemove.Location = new System.Drawing.Point(340, 150);
            this.butRemove.Name = "butRemove";
            this.butRemove.Size = new System.Drawing.Size(96, 23);
            this.butRemove.TabIndex = 8;
            this.butRemove.Text = "Remove";
            this.butRemove.UseVisualStyleBackColor = true;
            this.butRemove.Click += new System.EventHandler(this.butRemove_Click);
            // 
            // grpSetup
            // 
            this.grpSetup.Controls.Add(this.labOpVolts);
            this.grpSetup.Controls.Add(this.edOpVolts);
            this.grpSetup.Controls.Add(this.labOpFreq);
            this.grpSetup.Controls.Add(this.edOpFreq);
            this.grpSetup.Controls.Add(this.lab100PercPower);
            this.grpSetup.Controls.Add(this.ed100PercPower);
            this.grpSetup.Controls.Add(this.labSafetyMaxKW);
            this.grpSetup.Controls.Add(this.edSafetyMaxKW);
            this.grpSetup.Controls.Add(this.chkConfigLoadbanks);
            this.grpSetup.Location = new System.Drawing.Point(12, 230);
            this.grpSetup.Name = "grpSetup";
            this.grpSetup.Size = new System.Drawing.Size(446, 110);
            this.grpSetup.TabIndex = 9;
            this.grpSetup.TabStop = false;
            this.grpSetup.Text = "Setup";
            // 
            // labOpVolts
            // 
            this.labOpVolts.AutoSize = true;
            this.labOpVolts.Location = new System.Drawing.Point(10, 23);
            this.labOpVolts.Name = "labOpVolts";
            this.labOpVolts.Size = new System.Drawing.Size(84, 13);
            this.labOpVolts.TabIndex = 10;
            this.labOpVolts.Text = "Operating Volts:";
            // 
            // edOpVolts
            // 
            this.edOpVolts.Location = new System.Drawing.Point(120, 20);
            this.edOpVolts.Name = "edOpVolts";
            this.edOpVolts.Size = new System.Drawing.Size(60, 20);
            this.edOpVolts.TabIndex = 11;
            // 
            // labOpFreq
            // 
            this.labOpFreq.AutoSize = true;
            this.labOpFreq.Location = new System.Drawing.Point(10, 51);
            this.labOpFreq.Name = "labOpFreq";
            this.labOpFreq.Size = new System.Drawing.Size(107, 13);
            this.labOpFreq.TabIndex = 12;
            this.labOpFreq.Text = "Operating Freq (Hz):";
            // 
            // edOpFreq
            // 
            this.edOpFreq.Location = new System.Drawing.Point(120, 48);
            this.edOpFreq.Name = "edOpFreq";
            this.edOpFreq.Size = new System.Drawing.Size(60, 20);
            this.edOpFreq.TabIndex = 13;
            // 
            // lab100PercPower
            // 
            this.lab100PercPower.AutoSize = true;
            this.lab100PercPower.Location = new System.Drawing.Point(220, 23);
            this.lab100PercPower.Name = "lab100PercPower";
            this.lab100PercPower.Size = new System.Drawing.Size(95, 13);
            this.lab100PercPower.TabIndex = 14;
            this.lab100PercPower.Text = "100% Power (KW):";
            // 
            // ed100PercPower
            // 
            this.ed100PercPower.Location = new System.Drawing.Point(340, 20);
            this.ed100PercPower.Name = "ed100PercPower";
            this.ed100PercPower.Size = new System.Drawing.Size(60, 20);
            this.ed100PercPower.TabIndex = 15;
            // 
            // labSafetyMaxKW
            // 
            this.labSafetyMaxKW.AutoSize = true;
            this.labSafetyMaxKW.Location = new System.Drawing.Point(220, 51);
            this.labSafetyMaxKW.Name = "labSafetyMaxKW";
            this.labSafetyMaxKW.Size = new System.Drawing.Size(92, 13);
            this.labSafetyMaxKW.TabIndex = 16;
            this.labSafetyMaxKW.Text = "Safety Max (KW):";
            // 
            // edSafetyMaxKW
            // 
            this.edSafetyMaxKW.Location = new System.Drawing.Point(340, 48);
            this.edSafetyMaxKW.Name = "edSafetyMaxKW";
            this.edSafetyMaxKW.Size = new System.Drawing.Size(60, 20);
            this.edSafetyMaxKW.TabIndex = 17;
            // 
            // chkConfigLoadbanks
            // 
            this.chkConfigLoadbanks.AutoSize = true;
            this.chkConfigLoadbanks.Location = new System.Drawing.Point(10, 80);
            this.chkConfigLoadbanks.Name = "chkConfigLoadbanks";
            this.chkConfigLoadbanks.Size = new System.Drawing.Size(175, 17);
            this.chkConfigLoadbanks.TabIndex = 18;
            this.chkConfigLoadbanks.Text = "Configure Load Banks on connect";
            this.chkConfigLoadbanks.UseVisualStyleBackColor = true;
            // 
            // butOK
            // 
            this.butOK.Location = new System.Drawing.Point(302, 352);
            this.butOK.Name = "butOK";
            this.butOK.Size = new System.Drawing.Size(75, 23);
            this.butOK.TabIndex = 19;
            this.butOK.Text = "OK";
            this.butOK.UseVisualStyleBackColor = true;
            this.butOK.Click += new System.EventHandler(this.butOK_Click);
            // 
            // butCancel
            // 
            this.butCancel.Location = new System.Drawing.Point(383, 352);
            this.butCancel.Name = "butCancel";
            this.butCancel.Size = new System.Drawing.Size(75, 23);
            this.butCancel.TabIndex = 20;
            this.butCancel.Text = "Cancel";
            this.butCancel.UseVisualStyleBackColor = true;
            this.butCancel.Click += new System.EventHandler(this.butCancel_Click);
            // 
            // LoadbankSetup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(470, 387);
            this.Controls.Add(this.butCancel);
            this.Controls.Add(this.butOK);
            this.Controls.Add(this.grpSetup);
            this.Controls.Add(this.grpLoadbanks);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Name = "LoadbankSetup";
            this.Text = "Load Bank Setup";
            this.Load += new System.EventHandler(this.LoadbankSetup_Load);
            this.grpLoadbanks.ResumeLayout(false);
            this.grpLoadbanks.PerformLayout();
            this.grpSetup.ResumeLayout(false);
            this.grpSetup.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.GroupBox grpLoadbanks;
        private System.Windows.Forms.ListView lvLoadbanks;
        private System.Windows.Forms.ColumnHeader colIPAddr;
        private System.Windows.Forms.ColumnHeader colUID;
        private System.Windows.Forms.Label labIPAddr;
        private System.Windows.Forms.TextBox edIPAddr;
        private System.Windows.Forms.Label labUID;
        private System.Windows.Forms.TextBox edUID;
        private System.Windows.Forms.Button butReadID;
        private System.Windows.Forms.Button butAdd;
        private System.Windows.Forms.Button butRemove;
        private System.Windows.Forms.GroupBox grpSetup;
        private System.Windows.Forms.Label labOpVolts;
        private System.Windows.Forms.TextBox edOpVolts;
        private System.Windows.Forms.Label labOpFreq;
        private System.Windows.Forms.TextBox edOpFreq;
        private System.Windows.Forms.Label lab100PercPower;
        private System.Windows.Forms.TextBox ed100PercPower;
        private System.Windows.Forms.Label labSafetyMaxKW;
        private System.Windows.Forms.TextBox edSafetyMaxKW;
        private System.Windows.Forms.CheckBox chkConfigLoadbanks;
        private System.Windows.Forms.Button butOK;
        private System.Windows.Forms.Button butCancel;
    }
}
