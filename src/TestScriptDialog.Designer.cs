namespace Multi_View
{
    partial class TestScriptDialog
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
            this.butOpen = new System.Windows.Forms.Button();
            this.butNew = new System.Windows.Forms.Button();
            this.butEdit = new System.Windows.Forms.Button();
            this.labScriptPath = new System.Windows.Forms.Label();
            this.txtScriptPath = new System.Windows.Forms.TextBox();
            this.labScriptDesc = new System.Windows.Forms.Label();
            this.txtScriptDesc = new System.Windows.Forms.TextBox();
            this.labScriptRev = new System.Windows.Forms.Label();
            this.txtScriptRev = new System.Windows.Forms.TextBox();
            this.labTests = new System.Windows.Forms.Label();
            this.listTests = new System.Windows.Forms.ListView();
            this.colTestName = new System.Windows.Forms.ColumnHeader();
            this.colTestComplete = new System.Windows.Forms.ColumnHeader();
            this.labTestPoints = new System.Windows.Forms.Label();
            this.listTestPoints = new System.Windows.Forms.ListView();
            this.colTestPointName = new System.Windows.Forms.ColumnHeader();
            this.colTestPointComplete = new System.Windows.Forms.ColumnHeader();
            this.butRun = new System.Windows.Forms.Button();
            this.butComplete = new System.Windows.Forms.Button();
            this.labRunStatus = new System.Windows.Forms.Label();
            this.butClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labHeading
            // 
            this.labHeading.AutoSize = true;
            this.labHeading.Font = new System.Drawing.Font("Arial", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labHeading.Location = new System.Drawing.Point(12, 9);
            this.labHeading.Name = "labHeading";
            this.labHeading.Size = new System.Drawing.Size(183, 37);
            this.labHeading.TabIndex = 0;
            this.labHeading.Text = "Test Script";
            // 
            // butOpen
            // 
            this.butOpen.Location = new System.Drawing.Point(12, 60);
            this.butOpen.Name = "butOpen";
            this.butOpen.Size = new System.Drawing.Size(75, 23);
            this.butOpen.TabIndex = 1;
            this.butOpen.Text = "Open...";
            this.butOpen.UseVisualStyleBackColor = true;
            this.butOpen.Click += new System.EventHandler(this.butOpen_Click);
            // 
            // butNew
            // 
            this.butNew.Location = new System.Drawing.Point(93, 60);
            this.butNew.Name = "butNew";
            this.butNew.Size = new System.Drawing.Size(75, 23);
            this.butNew.TabIndex = 2;
            this.butNew.Text = "New...";
            this.butNew.UseVisualStyleBackColor = true;
            this.butNew.Click += new System.EventHandler(this.butNew_Click);
            // 
            // butEdit
            // 
            this.butEdit.Location = new System.Drawing.Point(174, 60);
            this.butEdit.Name = "butEdit";
            this.butEdit.Size = new System.Drawing.Size(75, 23);
            this.butEdit.TabIndex = 3;
            this.butEdit.Text = "Edit...";
            this.butEdit.UseVisualStyleBackColor = true;
            this.butEdit.Click += new System.EventHandler(this.butEdit_Click);
            // 
            // labScriptPath
            // 
            this.labScriptPath.AutoSize = true;
            this.labScriptPath.Location = new System.Drawing.Point(12, 97);
            this.labScriptPath.Name = "labScriptPath";
            this.labScriptPath.Size = new System.Drawing.Size(26, 13);
            this.labScriptPath.TabIndex = 4;
            this.labScriptPath.Text = "File:";
            // 
            // txtScriptPath
            // 
            this.txtScriptPath.Location = new System.Drawing.Point(90, 94);
            this.txtScriptPath.Name = "txtScriptPath";
            this.txtScriptPath.ReadOnly = true;
            this.txtScriptPath.Size = new System.Drawing.Size(458, 20);
            this.txtScriptPath.TabIndex = 5;
            // 
            // labScriptDesc
            // 
            this.labScriptDesc.AutoSize = true;
            this.labScriptDesc.Location = new System.Drawing.Point(12, 123);
            this.labScriptDesc.Name = "labScriptDesc";
            this.labScriptDesc.Size = new System.Drawing.Size(63, 13);
            this.labScriptDesc.TabIndex = 6;
            this.labScriptDesc.Text = "Description:";
            // 
            // txtScriptDesc
            // 
            this.txtScriptDesc.Location = new System.Drawing.Point(90, 120);
            this.txtScriptDesc.Name = "txtScriptDesc";
            this.txtScriptDesc.ReadOnly = true;
            this.txtScriptDesc.Size = new System.Drawing.Size(458, 20);
            this.txtScriptDesc.TabIndex = 7;
            // 
            // labScriptRev
            // 
            this.labScriptRev.AutoSize = true;
            this.labScriptRev.Location = new System.Drawing.Point(12, 149);
            this.labScriptRev.Name = "labScriptRev";
            this.labScriptRev.Size = new System.Drawing.Size(51, 13);
            this.labScriptRev.TabIndex = 8;
            this.labScriptRev.Text = "Revision:";
            // 
            // txtScriptRev
            // 
            this.txtScriptRev.Location = new System.Drawing.Point(90, 146);
            this.txtScriptRev.Name = "txtScriptRev";
            this.txtScriptRev.ReadOnly = true;
            this.txtScriptRev.Size = new System.Drawing.Size(100, 20);
            this.txtScriptRev.TabIndex = 9;
            // 
            // labTests
            // 
            this.labTests.AutoSize = true;
            this.labTests.Location = new System.Drawing.Point(12, 178);
            this.labTests.Name = "labTests";
            this.labTests.Size = new System.Drawing.Size(33, 13);
            this.labTests.TabIndex = 10;
            this.labTests.Text = "Tests";
            // 
            // listTests
            // 
            this.listTests.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colTestName,
            this.colTestComplete});
            this.listTests.FullRowSelect = true;
            this.listTests.HideSelection = false;
            this.listTests.Location = new System.Drawing.Point(12, 196);
            this.listTests.MultiSelect = false;
            this.listTests.Name = "listTests";
            this.listTests.Size = new System.Drawing.Size(260, 180);
            this.listTests.TabIndex = 11;
            this.listTests.UseCompatibleStateImageBehavior = false;
            this.listTests.View = System.Windows.Forms.View.Details;
            this.listTests.SelectedIndexChanged += new System.EventHandler(this.listTests_SelectedIndexChanged);
            // 
            // colTestName
            // 
            this.colTestName.Text = "Test";
            this.colTestName.Width = 180;
            // 
            // colTestComplete
            // 
            this.colTestComplete.Text = "Complete";
            this.colTestComplete.Width = 70;
            // 
            // labTestPoints
            // 
            this.labTestPoints.AutoSize = true;
            this.labTestPoints.Location = new System.Drawing.Point(288, 178);
            this.labTestPoints.Name = "labTestPoints";
            this.labTestPoints.Size = new System.Drawing.Size(61, 13);
            this.labTestPoints.TabIndex = 12;
            this.labTestPoints.Text = "Test Points";
            // 
            // listTestPoints
            // 
            this.listTestPoints.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colTestPointName,
            this.colTestPointComplete});
            this.listTestPoints.FullRowSelect = true;
            this.listTestPoints.HideSelection = false;
            this.listTestPoints.Location = new System.Drawing.Point(288, 196);
            this.listTestPoints.MultiSelect = false;
            this.listTestPoints.Name = "listTestPoints";
            this.listTestPoints.Size = new System.Drawing.Size(260, 180);
            this.listTestPoints.TabIndex = 13;
            this.listTestPoints.UseCompatibleStateImageBehavior = false;
            this.listTestPoints.View = System.Windows.Forms.View.Details;
            this.listTestPoints.SelectedIndexChanged += new System.EventHandler(this.listTestPoints_SelectedIndexChanged);
            // 
            // colTestPointName
            // 
            this.colTestPointName.Text = "Test Point";
            this.colTestPointName.Width = 180;
            // 
            // colTestPointComplete
            // 
            this.colTestPointComplete.Text = "Complete";
            this.colTestPointComplete.Width = 70;
            // 
            // butRun
            // 
            this.butRun.Location = new System.Drawing.Point(12, 385);
            this.butRun.Name = "butRun";
            this.butRun.Size = new System.Drawing.Size(75, 23);
            this.butRun.TabIndex = 14;
            this.butRun.Text = "Run";
            this.butRun.UseVisualStyleBackColor = true;
            this.butRun.Click += new System.EventHandler(this.butRun_Click);
            // 
            // butComplete
            // 
            this.butComplete.Location = new System.Drawing.Point(93, 385);
            this.butComplete.Name = "butComplete";
            this.butComplete.Size = new System.Drawing.Size(75, 23);
            this.butComplete.TabIndex = 15;
            this.butComplete.Text = "Complete";
            this.butComplete.UseVisualStyleBackColor = true;
            this.butComplete.Click += new System.EventHandler(this.butComplete_Click);
            // 
            // labRunStatus
            // 
            this.labRunStatus.Location = new System.Drawing.Point(174, 390);
            this.labRunStatus.Name = "labRunStatus";
            this.labRunStatus.Size = new System.Drawing.Size(374, 13);
            this.labRunStatus.TabIndex = 16;
            // 
            // butClose
            // 
            this.butClose.Location = new System.Drawing.Point(473, 414);
            this.butClose.Name = "butClose";
            this.butClose.Size = new System.Drawing.Size(75, 23);
            this.butClose.TabIndex = 17;
            this.butClose.Text = "Close";
            this.butClose.UseVisualStyleBackColor = true;
            this.butClose.Click += new System.EventHandler(this.butClose_Click);
            // 
            // TestScriptDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(560, 449);
            this.Controls.Add(this.labHeading);
            this.Controls.Add(this.butOpen);
            this.Controls.Add(this.butNew);
            this.Controls.Add(this.butEdit);
            this.Controls.Add(this.labScriptPath);
            this.Controls.Add(this.txtScriptPath);
            this.Controls.Add(this.labScriptDesc);
            this.Controls.Add(this.txtScriptDesc);
            this.Controls.Add(this.labScriptRev);
            this.Controls.Add(this.txtScriptRev);
            this.Controls.Add(this.labTests);
            this.Controls.Add(this.listTests);
            this.Controls.Add(this.labTestPoints);
            this.Controls.Add(this.listTestPoints);
            this.Controls.Add(this.butRun);
            this.Controls.Add(this.butComplete);
            this.Controls.Add(this.labRunStatus);
            this.Controls.Add(this.butClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TestScriptDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Test Script";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.TestScriptDialog_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labHeading;
        private System.Windows.Forms.Button butOpen;
        private System.Windows.Forms.Button butNew;
        private System.Windows.Forms.Button butEdit;
        private System.Windows.Forms.Label labScriptPath;
        private System.Windows.Forms.TextBox txtScriptPath;
        private System.Windows.Forms.Label labScriptDesc;
        private System.Windows.Forms.TextBox txtScriptDesc;
        private System.Windows.Forms.Label labScriptRev;
        private System.Windows.Forms.TextBox txtScriptRev;
        private System.Windows.Forms.Label labTests;
        private System.Windows.Forms.ListView listTests;
        private System.Windows.Forms.ColumnHeader colTestName;
        private System.Windows.Forms.ColumnHeader colTestComplete;
        private System.Windows.Forms.Label labTestPoints;
        private System.Windows.Forms.ListView listTestPoints;
        private System.Windows.Forms.ColumnHeader colTestPointName;
        private System.Windows.Forms.ColumnHeader colTestPointComplete;
        private System.Windows.Forms.Button butRun;
        private System.Windows.Forms.Button butComplete;
        private System.Windows.Forms.Label labRunStatus;
        private System.Windows.Forms.Button butClose;
    }
}
