namespace Multi_View
{
    partial class TestScriptEditorDialog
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
            this.labHeading = new System.Windows.Forms.Label();
            this.labTest = new System.Windows.Forms.Label();
            this.labTestPoints = new System.Windows.Forms.Label();
            this.grpParams = new System.Windows.Forms.GroupBox();
            this.grpLoadBank = new System.Windows.Forms.GroupBox();
            this.chkAutoComplete = new System.Windows.Forms.CheckBox();
            this.labTestLoad = new System.Windows.Forms.Label();
            this.labInitialLoad = new System.Windows.Forms.Label();
            this.chkEnableLBControl = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.edTestDuration = new System.Windows.Forms.TextBox();
            this.labTestDuration = new System.Windows.Forms.Label();
            this.labSettleSecs = new System.Windows.Forms.Label();
            this.edSettleTime = new System.Windows.Forms.TextBox();
            this.labSettleTime = new System.Windows.Forms.Label();
            this.cmbTestLoadType = new System.Windows.Forms.ComboBox();
            this.edTestLoad = new System.Windows.Forms.TextBox();
            this.cmbInitialLoadType = new System.Windows.Forms.ComboBox();
            this.edInitialLoad = new System.Windows.Forms.TextBox();
            this.grpWaveform = new System.Windows.Forms.GroupBox();
            this.txtWaveDur = new System.Windows.Forms.TextBox();
            this.labWaveDur = new System.Windows.Forms.Label();
            this.chkWaveform = new System.Windows.Forms.CheckBox();
            this.grpSnapshot = new System.Windows.Forms.GroupBox();
            this.chkSnapComplete = new System.Windows.Forms.CheckBox();
            this.chkSnapStart = new System.Windows.Forms.CheckBox();
            this.butAddTest = new System.Windows.Forms.Button();
            this.butRemoveTest = new System.Windows.Forms.Button();
            this.butRemoveTestPoint = new System.Windows.Forms.Button();
            this.butAddTestPoint = new System.Windows.Forms.Button();
            this.butOK = new System.Windows.Forms.Button();
            this.butRenameTest = new System.Windows.Forms.Button();
            this.butRenameTestPoint = new System.Windows.Forms.Button();
            this.butTestUp = new System.Windows.Forms.Button();
            this.butTestDown = new System.Windows.Forms.Button();
            this.butTestPointDown = new System.Windows.Forms.Button();
            this.butTestPointUp = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.listTestPoints = new System.Windows.Forms.ListView();
            this.listTests = new System.Windows.Forms.ListView();
            this.butCopyTest = new System.Windows.Forms.Button();
            this.grpParams.SuspendLayout();
            this.grpLoadBank.SuspendLayout();
            this.grpWaveform.SuspendLayout();
            this.grpSnapshot.SuspendLayout();
            this.SuspendLayout();
            // 
            // labHeading
            // 
            this.labHeading.AutoSize = true;
            this.labHeading.BackColor = System.Drawing.Color.Red;
            this.labHeading.Font = new System.Drawing.Font("Arial", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labHeading.Location = new System.Drawing.Point(127, 9);
            this.labHeading.Name = "labHeading";
            this.labHeading.Size = new System.Drawing.Size(285, 37);
            this.labHeading.TabIndex = 18;
            this.labHeading.Text = "Test Script Editor";
            // 
            // labTest
            // 
            this.labTest.AutoSize = true;
            this.labTest.Location = new System.Drawing.Point(11, 64);
            this.labTest.Name = "labTest";
            this.labTest.Size = new System.Drawing.Size(33, 13);
            this.labTest.TabIndex = 20;
            this.labTest.Text = "Tests";
            // 
            // labTestPoints
            // 
            this.labTestPoints.AutoSize = true;
            this.labTestPoints.Location = new System.Drawing.Point(194, 64);
            this.labTestPoints.Name = "labTestPoints";
            this.labTestPoints.Size = new System.Drawing.Size(60, 13);
            this.labTestPoints.TabIndex = 22;
            this.labTestPoints.Text = "Test Points";
            // 
            // grpParams
            // 
            this.grpParams.Controls.Add(this.grpLoadBank);
            this.grpParams.Controls.Add(this.grpWaveform);
            this.grpParams.Controls.Add(this.grpSnapshot);
            this.grpParams.Location = new System.Drawing.Point(376, 76);
            this.grpParams.Name = "grpParams";
            this.grpParams.Size = new System.Drawing.Size(204, 293);
            this.grpParams.TabIndex = 23;
            this.grpParams.TabStop = false;
            this.grpParams.Text = "Parameters";
            // 
            // grpLoadBank
            // 
            this.grpLoadBank.Controls.Add(this.chkAutoComplete);
            this.grpLoadBank.Controls.Add(this.labTestLoad);
            this.grpLoadBank.Controls.Add(this.labInitialLoad);
            this.grpLoadBank.Controls.Add(this.chkEnableLBControl);
            this.grpLoadBank.Controls.Add(this.label1);
            this.grpLoadBank.Controls.Add(this.edTestDuration);
            this.grpLoadBank.Controls.Add(this.labTestDuration);
            this.grpLoadBank.Controls.Add(this.labSettleSecs);
            this.grpLoadBank.Controls.Add(this.edSettleTime);
            this.grpLoadBank.Controls.Add(this.labSettleTime);
            this.grpLoadBank.Controls.Add(this.cmbTestLoadType);
            this.grpLoadBank.Controls.Add(this.edTestLoad);
            this.grpLoadBank.Controls.Add(this.cmbInitialLoadType);
            this.grpLoadBank.Controls.Add(this.edInitialLoad);
            this.grpLoadBank.Location = new System.Drawing.Point(6, 123);
            this.grpLoadBank.Name = "grpLoadBank";
            this.grpLoadBank.Size = new System.Drawing.Size(187, 160);
            this.grpLoadBank.TabIndex = 52;
            this.grpLoadBank.TabStop = false;
            this.grpLoadBank.Text = "Load Bank";
            // 
            // chkAutoComplete
            // 
            this.chkAutoComplete.AutoSize = true;
            this.chkAutoComplete.Location = new System.Drawing.Point(80, 20);
            this.chkAutoComplete.Name = "chkAutoComplete";
            this.chkAutoComplete.Size = new System.Drawing.Size(95, 17);
            this.chkAutoComplete.TabIndex = 55;
            this.chkAutoComplete.Text = "Auto Complete";
            this.toolTip1.SetToolTip(this.chkAutoComplete, "Start a Waveform Capture when the Start button is pressed.");
            this.chkAutoComplete.UseVisualStyleBackColor = true;
            this.chkAutoComplete.CheckedChanged += new System.EventHandler(this.chkAutoComplete_CheckedChanged);
            // 
            // labTestLoad
            // 
            this.labTestLoad.AutoSize = true;
            this.labTestLoad.Location = new System.Drawing.Point(10, 102);
            this.labTestLoad.Name = "labTestLoad";
            this.labTestLoad.Size = new System.Drawing.Size(58, 13);
            this.labTestLoad.TabIndex = 54;
            this.labTestLoad.Text = "Test Load:";
            // 
            // labInitialLoad
            // 
            this.labInitialLoad.AutoSize = true;
            this.labInitialLoad.Location = new System.Drawing.Point(7, 45);
            this.labInitialLoad.Name = "labInitialLoad";
            this.labInitialLoad.Size = new System.Drawing.Size(61, 13);
            this.labInitialLoad.TabIndex = 53;
            this.labInitialLoad.Text = "Initial Load:";
            // 
            // chkEnableLBControl
            // 
            this.chkEnableLBControl.AutoSize = true;
            this.chkEnableLBControl.Location = new System.Drawing.Point(10, 20);
            this.chkEnableLBControl.Name = "chkEnableLBControl";
            this.chkEnableLBControl.Size = new System.Drawing.Size(59, 17);
            this.chkEnableLBControl.TabIndex = 52;
            this.chkEnableLBControl.Text = "Enable";
            this.chkEnableLBControl.UseVisualStyleBackColor = true;
            this.chkEnableLBControl.CheckedChanged += new System.EventHandler(this.chkEnableLBControl_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(117, 131);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(29, 13);
            this.label1.TabIndex = 51;
            this.label1.Text = "secs";
            // 
            // edTestDuration
            // 
            this.edTestDuration.Location = new System.Drawing.Point(66, 128);
            this.edTestDuration.Name = "edTestDuration";
            this.edTestDuration.Size = new System.Drawing.Size(47, 20);
            this.edTestDuration.TabIndex = 50;
            this.edTestDuration.Leave += new System.EventHandler(this.edTestDuration_Leave);
            // 
            // labTestDuration
            // 
            this.labTestDuration.AutoSize = true;
            this.labTestDuration.Location = new System.Drawing.Point(17, 132);
            this.labTestDuration.Name = "labTestDuration";
            this.labTestDuration.Size = new System.Drawing.Size(50, 13);
            this.labTestDuration.TabIndex = 49;
            this.labTestDuration.Text = "Duration:";
            // 
            // labSettleSecs
            // 
            this.labSettleSecs.AutoSize = true;
            this.labSettleSecs.Location = new System.Drawing.Point(117, 73);
            this.labSettleSecs.Name = "labSettleSecs";
            this.labSettleSecs.Size = new System.Drawing.Size(29, 13);
            this.labSettleSecs.TabIndex = 48;
            this.labSettleSecs.Text = "secs";
            // 
            // edSettleTime
            // 
            this.edSettleTime.Location = new System.Drawing.Point(66, 70);
            this.edSettleTime.Name = "edSettleTime";
            this.edSettleTime.Size = new System.Drawing.Size(47, 20);
            this.edSettleTime.TabIndex = 47;
            this.edSettleTime.Leave += new System.EventHandler(this.edSettleTime_Leave);
            // 
            // labSettleTime
            // 
            this.labSettleTime.AutoSize = true;
            this.labSettleTime.Location = new System.Drawing.Point(30, 73);
            this.labSettleTime.Name = "labSettleTime";
            this.labSettleTime.Size = new System.Drawing.Size(37, 13);
            this.labSettleTime.TabIndex = 46;
            this.labSettleTime.Text = "Settle:";
            // 
            // cmbTestLoadType
            // 
            this.cmbTestLoadType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTestLoadType.FormattingEnabled = true;
            this.cmbTestLoadType.Items.AddRange(new object[] {
            "KW",
            "%"});
            this.cmbTestLoadType.Location = new System.Drawing.Point(117, 98);
            this.cmbTestLoadType.Name = "cmbTestLoadType";
            this.cmbTestLoadType.Size = new System.Drawing.Size(41, 21);
            this.cmbTestLoadType.TabIndex = 45;
            this.cmbTestLoadType.SelectedIndexChanged += new System.EventHandler(this.cmbTestLoadType_SelectedIndexChanged);
            // 
            // edTestLoad
            // 
            this.edTestLoad.Location = new System.Drawing.Point(66, 98);
            this.edTestLoad.Name = "edTestLoad";
            this.edTestLoad.Size = new System.Drawing.Size(47, 20);
            this.edTestLoad.TabIndex = 44;
            this.edTestLoad.Leave += new System.EventHandler(this.edTestLoad_Leave);
            // 
            // cmbInitialLoadType
            // 
            this.cmbInitialLoadType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbInitialLoadType.FormattingEnabled = true;
            this.cmbInitialLoadType.Items.AddRange(new object[] {
            "KW",
            "%"});
            this.cmbInitialLoadType.Location = new System.Drawing.Point(117, 42);
            this.cmbInitialLoadType.Name = "cmbInitialLoadType";
            this.cmbInitialLoadType.Size = new System.Drawing.Size(41, 21);
            this.cmbInitialLoadType.TabIndex = 42;
            this.cmbInitialLoadType.SelectedIndexChanged += new System.EventHandler(this.cmbInitialLoadType_SelectedIndexChanged);
            // 
            // edInitialLoad
            // 
            this.edInitialLoad.Location = new System.Drawing.Point(66, 42);
            this.edInitialLoad.Name = "edInitialLoad";
            this.edInitialLoad.Size = new System.Drawing.Size(47, 20);
            this.edInitialLoad.TabIndex = 41;
            this.edInitialLoad.Leave += new System.EventHandler(this.edInitialLoad_Leave);
            // 
            // grpWaveform
            // 
            this.grpWaveform.Controls.Add(this.txtWaveDur);
            this.grpWaveform.Controls.Add(this.labWaveDur);
            this.grpWaveform.Controls.Add(this.chkWaveform);
            this.grpWaveform.Location = new System.Drawing.Point(7, 69);
            this.grpWaveform.Name = "grpWaveform";
            this.grpWaveform.Size = new System.Drawing.Size(186, 50);
            this.grpWaveform.TabIndex = 39;
            this.grpWaveform.TabStop = false;
            this.grpWaveform.Text = "Manual Waveform";
            // 
            // txtWaveDur
            // 
            this.txtWaveDur.Location = new System.Drawing.Point(130, 20);
            this.txtWaveDur.Name = "txtWaveDur";
            this.txtWaveDur.Size = new System.Drawing.Size(50, 20);
            this.txtWaveDur.TabIndex = 1;
            this.toolTip1.SetToolTip(this.txtWaveDur, "Maximum number of Waveform Cycles to be recorded.");
            this.txtWaveDur.Leave += new System.EventHandler(this.txtWaveDur_Leave);
            // 
            // labWaveDur
            // 
            this.labWaveDur.AutoSize = true;
            this.labWaveDur.Location = new System.Drawing.Point(67, 23);
            this.labWaveDur.Name = "labWaveDur";
            this.labWaveDur.Size = new System.Drawing.Size(64, 13);
            this.labWaveDur.TabIndex = 2;
            this.labWaveDur.Text = "Max Cycles:";
            // 
            // chkWaveform
            // 
            this.chkWaveform.AutoSize = true;
            this.chkWaveform.Location = new System.Drawing.Point(8, 22);
            this.chkWaveform.Name = "chkWaveform";
            this.chkWaveform.Size = new System.Drawing.Size(59, 17);
            this.chkWaveform.TabIndex = 0;
            this.chkWaveform.Text = "Enable";
            this.toolTip1.SetToolTip(this.chkWaveform, "Start a Waveform Capture when the Start button is pressed.");
            this.chkWaveform.UseVisualStyleBackColor = true;
            this.chkWaveform.CheckedChanged += new System.EventHandler(this.chkWaveform_CheckedChanged);
            // 
            // grpSnapshot
            // 
            this.grpSnapshot.Controls.Add(this.chkSnapComplete);
            this.grpSnapshot.Controls.Add(this.chkSnapStart);
            this.grpSnapshot.Location = new System.Drawing.Point(7, 17);
            this.grpSnapshot.Name = "grpSnapshot";
            this.grpSnapshot.Size = new System.Drawing.Size(186, 46);
            this.grpSnapshot.TabIndex = 0;
            this.grpSnapshot.TabStop = false;
            this.grpSnapshot.Text = "Snapshot";
            // 
            // chkSnapComplete
            // 
            this.chkSnapComplete.AutoSize = true;
            this.chkSnapComplete.Location = new System.Drawing.Point(94, 19);
            this.chkSnapComplete.Name = "chkSnapComplete";
            this.chkSnapComplete.Size = new System.Drawing.Size(70, 17);
            this.chkSnapComplete.TabIndex = 1;
            this.chkSnapComplete.Text = "Complete";
            this.toolTip1.SetToolTip(this.chkSnapComplete, "Record a Snapshot when the Complete button is pressed.");
            this.chkSnapComplete.UseVisualStyleBackColor = true;
            this.chkSnapComplete.CheckedChanged += new System.EventHandler(this.chkSnapComplete_CheckedChanged);
            // 
            // chkSnapStart
            // 
            this.chkSnapStart.AutoSize = true;
            this.chkSnapStart.Location = new System.Drawing.Point(15, 19);
            this.chkSnapStart.Name = "chkSnapStart";
            this.chkSnapStart.Size = new System.Drawing.Size(48, 17);
            this.chkSnapStart.TabIndex = 1;
            this.chkSnapStart.Text = "Start";
            this.toolTip1.SetToolTip(this.chkSnapStart, "Record a Snapshot when the Start button is pressed");
            this.chkSnapStart.UseVisualStyleBackColor = true;
            this.chkSnapStart.CheckedChanged += new System.EventHandler(this.chkSnapStart_CheckedChanged);
            // 
            // butAddTest
            // 
            this.butAddTest.Location = new System.Drawing.Point(46, 290);
            this.butAddTest.Name = "butAddTest";
            this.butAddTest.Size = new System.Drawing.Size(90, 23);
            this.butAddTest.TabIndex = 2;
            this.butAddTest.Text = "Add";
            this.toolTip1.SetToolTip(this.butAddTest, "Add the Test specified in the Text Box.");
            this.butAddTest.UseVisualStyleBackColor = true;
            this.butAddTest.Click += new System.EventHandler(this.butAddTest_Click);
            // 
            // butRemoveTest
            // 
            this.butRemoveTest.Location = new System.Drawing.Point(46, 346);
            this.butRemoveTest.Name = "butRemoveTest";
            this.butRemoveTest.Size = new System.Drawing.Size(90, 23);
            this.butRemoveTest.TabIndex = 4;
            this.butRemoveTest.Text = "Remove";
            this.toolTip1.SetToolTip(this.butRemoveTest, "Remove the currently selected Test.");
            this.butRemoveTest.UseVisualStyleBackColor = true;
            this.butRemoveTest.Click += new System.EventHandler(this.butRemoveTest_Click);
            // 
            // butRemoveTestPoint
            // 
            this.butRemoveTestPoint.Location = new System.Drawing.Point(228, 346);
            this.butRemoveTestPoint.Name = "butRemoveTestPoint";
            this.butRemoveTestPoint.Size = new System.Drawing.Size(90, 23);
            this.butRemoveTestPoint.TabIndex = 11;
            this.butRemoveTestPoint.Text = "Remove";
            this.toolTip1.SetToolTip(this.butRemoveTestPoint, "Remove the currently selected Test Point.");
            this.butRemoveTestPoint.UseVisualStyleBackColor = true;
            this.butRemoveTestPoint.Click += new System.EventHandler(this.butRemoveTestPoint_Click);
            // 
            // butAddTestPoint
            // 
            this.butAddTestPoint.Location = new System.Drawing.Point(228, 290);
            this.butAddTestPoint.Name = "butAddTestPoint";
            this.butAddTestPoint.Size = new System.Drawing.Size(90, 23);
            this.butAddTestPoint.TabIndex = 9;
            this.butAddTestPoint.Text = "Add";
            this.toolTip1.SetToolTip(this.butAddTestPoint, "Add the Test Point specified in the Text Box.");
            this.butAddTestPoint.UseVisualStyleBackColor = true;
            this.butAddTestPoint.Click += new System.EventHandler(this.butAddTestPoint_Click);
            // 
            // butOK
            // 
            this.butOK.Location = new System.Drawing.Point(505, 375);
            this.butOK.Name = "butOK";
            this.butOK.Size = new System.Drawing.Size(75, 23);
            this.butOK.TabIndex = 14;
            this.butOK.Text = "OK";
            this.toolTip1.SetToolTip(this.butOK, "Close this window.");
            this.butOK.UseVisualStyleBackColor = true;
            this.butOK.Click += new System.EventHandler(this.butOK_Click);
            // 
            // butRenameTest
            // 
            this.butRenameTest.Location = new System.Drawing.Point(46, 318);
            this.butRenameTest.Name = "butRenameTest";
            this.butRenameTest.Size = new System.Drawing.Size(90, 23);
            this.butRenameTest.TabIndex = 3;
            this.butRenameTest.Text = "Rename";
            this.toolTip1.SetToolTip(this.butRenameTest, "Rename the Selected Test with the name in the Text Box.");
            this.butRenameTest.UseVisualStyleBackColor = true;
            this.butRenameTest.Click += new System.EventHandler(this.butRenameTest_Click);
            // 
            // butRenameTestPoint
            // 
            this.butRenameTestPoint.Location = new System.Drawing.Point(228, 318);
            this.butRenameTestPoint.Name = "butRenameTestPoint";
            this.butRenameTestPoint.Size = new System.Drawing.Size(90, 23);
            this.butRenameTestPoint.TabIndex = 10;
            this.butRenameTestPoint.Text = "Rename";
            this.toolTip1.SetToolTip(this.butRenameTestPoint, "Rename the Selected Test Point with the name in the Text Box.");
            this.butRenameTestPoint.UseVisualStyleBackColor = true;
            this.butRenameTestPoint.Click += new System.EventHandler(this.butRenameTestPoint_Click);
            // 
            // butTestUp
            // 
            this.butTestUp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butTestUp.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.butTestUp.Location = new System.Drawing.Point(172, 83);
            this.butTestUp.Name = "butTestUp";
            this.butTestUp.Size = new System.Drawing.Size(16, 24);
            this.butTestUp.TabIndex = 5;
            this.toolTip1.SetToolTip(this.butTestUp, "Move the currently selected Test Up in order.");
            this.butTestUp.UseVisualStyleBackColor = true;
            this.butTestUp.Click += new System.EventHandler(this.butTestUp_Click);
            // 
            // butTestDown
            // 
            this.butTestDown.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butTestDown.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.butTestDown.Location = new System.Drawing.Point(172, 106);
            this.butTestDown.Name = "butTestDown";
            this.butTestDown.Size = new System.Drawing.Size(16, 24);
            this.butTestDown.TabIndex = 6;
            this.toolTip1.SetToolTip(this.butTestDown, "Move the currently selected Test Down in order.");
            this.butTestDown.UseVisualStyleBackColor = true;
            this.butTestDown.Click += new System.EventHandler(this.butTestDown_Click);
            // 
            // butTestPointDown
            // 
            this.butTestPointDown.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butTestPointDown.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.butTestPointDown.Location = new System.Drawing.Point(354, 106);
            this.butTestPointDown.Name = "butTestPointDown";
            this.butTestPointDown.Size = new System.Drawing.Size(16, 24);
            this.butTestPointDown.TabIndex = 13;
            this.toolTip1.SetToolTip(this.butTestPointDown, "Move the currently selected Test Point Down in order.");
            this.butTestPointDown.UseVisualStyleBackColor = true;
            this.butTestPointDown.Click += new System.EventHandler(this.butTestPointDown_Click);
            // 
            // butTestPointUp
            // 
            this.butTestPointUp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butTestPointUp.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.butTestPointUp.Location = new System.Drawing.Point(354, 83);
            this.butTestPointUp.Name = "butTestPointUp";
            this.butTestPointUp.Size = new System.Drawing.Size(16, 24);
            this.butTestPointUp.TabIndex = 12;
            this.toolTip1.SetToolTip(this.butTestPointUp, "Move the currently selected Test Point Up in order.");
            this.butTestPointUp.UseVisualStyleBackColor = true;
            this.butTestPointUp.Click += new System.EventHandler(this.butTestPointUp_Click);
            // 
            // listTestPoints
            // 
            this.listTestPoints.AutoArrange = false;
            this.listTestPoints.FullRowSelect = true;
            this.listTestPoints.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listTestPoints.HideSelection = false;
            this.listTestPoints.LabelEdit = true;
            this.listTestPoints.Location = new System.Drawing.Point(193, 83);
            this.listTestPoints.MultiSelect = false;
            this.listTestPoints.Name = "listTestPoints";
            this.listTestPoints.OwnerDraw = true;
            this.listTestPoints.ShowGroups = false;
            this.listTestPoints.Size = new System.Drawing.Size(160, 199);
            this.listTestPoints.TabIndex = 24;
            this.listTestPoints.UseCompatibleStateImageBehavior = false;
            this.listTestPoints.View = System.Windows.Forms.View.List;
            this.listTestPoints.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.listTestPoints_AfterLabelEdit);
            this.listTestPoints.BeforeLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.listTestPoints_BeforeLabelEdit);
            this.listTestPoints.DrawItem += new System.Windows.Forms.DrawListViewItemEventHandler(this.listTestPoints_DrawItem);
            this.listTestPoints.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listTestPoints_KeyDown);
            this.listTestPoints.SelectedIndexChanged += new System.EventHandler(this.listTestPoints_SelectedIndexChanged);
            this.listTestPoints.MouseClick += new System.Windows.Forms.MouseEventHandler(this.listTestPoints_MouseClick);
            this.listTestPoints.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listTestPoints_MouseDoubleClick);
            // 
            // listTests
            // 
            this.listTests.AutoArrange = false;
            this.listTests.FullRowSelect = true;
            this.listTests.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listTests.HideSelection = false;
            this.listTests.LabelEdit = true;
            this.listTests.Location = new System.Drawing.Point(11, 83);
            this.listTests.MultiSelect = false;
            this.listTests.Name = "listTests";
            this.listTests.OwnerDraw = true;
            this.listTests.ShowGroups = false;
            this.listTests.Size = new System.Drawing.Size(160, 199);
            this.listTests.TabIndex = 25;
            this.listTests.UseCompatibleStateImageBehavior = false;
            this.listTests.View = System.Windows.Forms.View.List;
            this.listTests.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.listTests_AfterLabelEdit);
            this.listTests.BeforeLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.listTests_BeforeLabelEdit);
            this.listTests.DrawItem += new System.Windows.Forms.DrawListViewItemEventHandler(this.listTests_DrawItem);
            this.listTests.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listTests_KeyDown);
            this.listTests.SelectedIndexChanged += new System.EventHandler(this.listTests_SelectedIndexChanged);
            this.listTests.MouseClick += new System.Windows.Forms.MouseEventHandler(this.listTests_MouseClick);
            this.listTests.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listTests_MouseDoubleClick);
            // 
            // butCopyTest
            // 
            this.butCopyTest.Location = new System.Drawing.Point(46, 374);
            this.butCopyTest.Name = "butCopyTest";
            this.butCopyTest.Size = new System.Drawing.Size(90, 23);
            this.butCopyTest.TabIndex = 26;
            this.butCopyTest.Text = "Copy";
            this.toolTip1.SetToolTip(this.butCopyTest, "Remove the currently selected Test.");
            this.butCopyTest.UseVisualStyleBackColor = true;
            this.butCopyTest.Click += new System.EventHandler(this.butCopyTest_Click);
            // 
            // TestScriptEditorDialog
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(591, 408);
            this.ControlBox = false;
            this.Controls.Add(this.butCopyTest);
            this.Controls.Add(this.listTests);
            this.Controls.Add(this.listTestPoints);
            this.Controls.Add(this.butTestPointDown);
            this.Controls.Add(this.butTestPointUp);
            this.Controls.Add(this.butTestDown);
            this.Controls.Add(this.butTestUp);
            this.Controls.Add(this.butRenameTestPoint);
            this.Controls.Add(this.butRenameTest);
            this.Controls.Add(this.butOK);
            this.Controls.Add(this.butRemoveTestPoint);
            this.Controls.Add(this.butAddTestPoint);
            this.Controls.Add(this.butRemoveTest);
            this.Controls.Add(this.butAddTest);
            this.Controls.Add(this.grpParams);
            this.Controls.Add(this.labTestPoints);
            this.Controls.Add(this.labTest);
            this.Controls.Add(this.labHeading);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "TestScriptEditorDialog";
            this.Text = "Test Script Editor";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TestScriptEditorDialog_FormClosing);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.TestScriptEditorDialog_Paint);
            this.grpParams.ResumeLayout(false);
            this.grpLoadBank.ResumeLayout(false);
            this.grpLoadBank.PerformLayout();
            this.grpWaveform.ResumeLayout(false);
            this.grpWaveform.PerformLayout();
            this.grpSnapshot.ResumeLayout(false);
            this.grpSnapshot.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labHeading;
        private System.Windows.Forms.Label labTest;
        private System.Windows.Forms.Label labTestPoints;
        private System.Windows.Forms.GroupBox grpParams;
        private System.Windows.Forms.CheckBox chkWaveform;
        private System.Windows.Forms.GroupBox grpSnapshot;
        private System.Windows.Forms.CheckBox chkSnapComplete;
        private System.Windows.Forms.CheckBox chkSnapStart;
        private System.Windows.Forms.Button butAddTest;
        private System.Windows.Forms.Button butRemoveTest;
        private System.Windows.Forms.Button butRemoveTestPoint;
        private System.Windows.Forms.Button butAddTestPoint;
        private System.Windows.Forms.Button butOK;
        private System.Windows.Forms.Button butRenameTest;
        private System.Windows.Forms.Button butRenameTestPoint;
        private System.Windows.Forms.TextBox txtWaveDur;
        private System.Windows.Forms.Label labWaveDur;
        private System.Windows.Forms.Button butTestUp;
        private System.Windows.Forms.Button butTestDown;
        private System.Windows.Forms.Button butTestPointDown;
        private System.Windows.Forms.Button butTestPointUp;
        private System.Windows.Forms.GroupBox grpWaveform;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ListView listTestPoints;
        private System.Windows.Forms.ListView listTests;
        private System.Windows.Forms.ComboBox cmbInitialLoadType;
        private System.Windows.Forms.TextBox edInitialLoad;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox edTestDuration;
        private System.Windows.Forms.Label labTestDuration;
        private System.Windows.Forms.Label labSettleSecs;
        private System.Windows.Forms.TextBox edSettleTime;
        private System.Windows.Forms.Label labSettleTime;
        private System.Windows.Forms.ComboBox cmbTestLoadType;
        private System.Windows.Forms.TextBox edTestLoad;
        private System.Windows.Forms.GroupBox grpLoadBank;
        private System.Windows.Forms.Label labTestLoad;
        private System.Windows.Forms.Label labInitialLoad;
        private System.Windows.Forms.CheckBox chkEnableLBControl;
        private System.Windows.Forms.CheckBox chkAutoComplete;
        private System.Windows.Forms.Button butCopyTest;
    }
}
