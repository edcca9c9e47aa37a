using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using RxMSFunctions;
using C1.Win.C1FlexGrid;

namespace Multi_View
{
    public partial class MultiView : Form
    {
		#region Form Members

		/// <summary>
		/// Builds all controls; layout is suspended until every property is set, then resumed.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(MultiView));
			this.labVersion = new Label();
			this.labHeading = new Label();
			this.tabMultiView = new TabControl();
			this.tabFieldNotes = new TabPage();
			this.label1 = new Label();
			this.txtFieldNote = new TextBox();
			this.butSaveFieldNote = new Button();
			this.tabPage2 = new TabPage();
			this.labSnapshotStatus = new Label();
			this.label5 = new Label();
			this.txtSnapshotFieldNote = new TextBox();
			this.butSnapshot = new Button();
			this.tabPage3 = new TabPage();
			this.labWaveformStatus = new Label();
			this.label6 = new Label();
			this.txtWCFieldNote = new TextBox();
			this.labCycles = new Label();
			this.edWCDuration = new TextBox();
			this.labDuration = new Label();
			this.butStopWC = new Button();
			this.butStartWC = new Button();
			this.tabPage4 = new TabPage();
			this.butViewLogFile = new Button();
			this.butClearLog = new Button();
			this.butSaveLog = new Button();
			this.txtLogs = new TextBox();
			this.tabPage1 = new TabPage();
			this.gbColumns = new GroupBox();
			this.chkPhasePF = new CheckBox();
			this.chkITHD = new CheckBox();
			this.chkVTHD = new CheckBox();
			this.edTotSize = new TextBox();
			this.labSize = new Label();
			this.chkTotalKWPerc = new CheckBox();
			this.chkTotalKVAPerc = new CheckBox();
			this.chkCalExp = new CheckBox();
			this.chkIPAddr = new CheckBox();
			this.chkPhaseKVAR = new CheckBox();
			this.chkFreq = new CheckBox();
			this.chkPhaseKW = new CheckBox();
			this.chkTotalKVAR = new CheckBox();
			this.chkPhaseKVA = new CheckBox();
			this.chkCurrent = new CheckBox();
			this.chkTotalKW = new CheckBox();
			this.chkTotalKVA = new CheckBox();
			this.chkPGVolts = new CheckBox();
			this.chkPPVolts = new CheckBox();
			this.tabPageLoadbank = new TabPage();
			this.grpLoadbankCols = new GroupBox();
			this.chkLBMeasKVA = new CheckBox();
			this.chkLBMeasKVAR = new CheckBox();
			this.chkLBMeasKW = new CheckBox();
			this.chkLBPPVolts = new CheckBox();
			this.chkLBAlarmStatus = new CheckBox();
			this.chkLBCurrent = new CheckBox();
			this.chkLBAppKVAR = new CheckBox();
			this.chkLBId = new CheckBox();
			this.chkLBAppKWPerc = new CheckBox();
			this.chkLBAppKW = new CheckBox();
			this.chkLBIPAddr = new CheckBox();
			this.butLoadbankControl = new Button();
			this.butLoadbankConfig = new Button();
			this.butRefresh = new Button();
			this.butStart = new Button();
			this.butStop = new Button();
			this.gridMultiView = new C1FlexGrid();
			this.contextMenuStrip1 = new ContextMenuStrip(this.components);
			this.toolTip1 = new ToolTip(this.components);
			this.butExport = new Button();
			this.butTestScript = new Button();
			this.butDownload = new Button();
			this.grpSampleState = new GroupBox();
			this.butNewSite = new Button();
			this.gridLoadbanks = new C1FlexGrid();
			this.picLogo = new PictureBox();
			this.grpLoadBankButts = new GroupBox();
			this.grpLBTotApplied = new GroupBox();
			this.labSetupVal = new Label();
			this.labSetup = new Label();
			this.labApplied = new Label();
			this.labSafetyMaxVal = new Label();
			this.labCapacityVal = new Label();
			this.lab100PercVal = new Label();
			this.labSafetyMax = new Label();
			this.labCapacity = new Label();
			this.lab100perc = new Label();
			this.labTotKWPercVal = new Label();
			this.labTotAmpsVal = new Label();
			this.labTotKVARVal = new Label();
			this.labTotKWVal = new Label();
			this.labTotKWPerc = new Label();
			this.labTotAmps = new Label();
			this.labTotKVAR = new Label();
			this.labTotKW = new Label();
			this.butCapture = new PictureButton();
			this.grpMenu = new GroupBox();
			this.tabMultiView.SuspendLayout();
			this.tabFieldNotes.SuspendLayout();
			this.tabPage2.SuspendLayout();
			this.tabPage3.SuspendLayout();
			this.tabPage4.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.gbColumns.SuspendLayout();
			this.tabPageLoadbank.SuspendLayout();
			this.grpLoadbankCols.SuspendLayout();
			((ISupportInitialize)(this.gridMultiView)).BeginInit();
			this.grpSampleState.SuspendLayout();
			((ISupportInitialize)(this.gridLoadbanks)).BeginInit();
			((ISupportInitialize)(this.picLogo)).BeginInit();
			this.grpLoadBankButts.SuspendLayout();
			this.grpLBTotApplied.SuspendLayout();
			this.grpMenu.SuspendLayout();
			this.SuspendLayout();
			// 
			// labVersion
			// 
			this.labVersion.AutoSize = true;
			this.labVersion.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.labVersion.Location = new Point(426, 47);
			this.labVersion.Name = "labVersion";
			this.labVersion.Size = new Size(53, 15);
			this.labVersion.TabIndex = 2;
			this.labVersion.Text = "version";
			// 
			// labHeading
			// 
			this.labHeading.AutoSize = true;
			this.labHeading.Font = new Font("Arial", 24F, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.labHeading.Location = new Point(370, 10);
			this.labHeading.Name = "labHeading";
			this.labHeading.Size = new Size(178, 37);
			this.labHeading.TabIndex = 16;
			this.labHeading.Text = "Multi-View";
			// 
			// tabMultiView
			// 
			this.tabMultiView.Controls.Add(this.tabFieldNotes);
			this.tabMultiView.Controls.Add(this.tabPage2);
			this.tabMultiView.Controls.Add(this.tabPage3);
			this.tabMultiView.Controls.Add(this.tabPage4);
			this.tabMultiView.Controls.Add(this.tabPage1);
			this.tabMultiView.Controls.Add(this.tabPageLoadbank);
			this.tabMultiView.Location = new Point(105, 417);
			this.tabMultiView.Name = "tabMultiView";
			this.tabMultiView.SelectedIndex = 0;
			this.tabMultiView.Size = new Size(362, 167);
			this.tabMultiView.TabIndex = 18;
			// 
			// tabFieldNotes
			// 
			this.tabFieldNotes.Controls.Add(this.label1);
			this.tabFieldNotes.Controls.Add(this.txtFieldNote);
			this.tabFieldNotes.Controls.Add(this.butSaveFieldNote);
			this.tabFieldNotes.Location = new Point(4, 22);
			this.tabFieldNotes.Name = "tabFieldNotes";
			this.tabFieldNotes.Padding = new Padding(3);
			this.tabFieldNotes.Size = new Size(354, 141);
			this.tabFieldNotes.TabIndex = 5;
			this.tabFieldNotes.Text = "Field Notes";
			this.tabFieldNotes.UseVisualStyleBackColor = true;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new Point(15, 7);
			this.label1.Name = "label1";
			this.label1.Size = new Size(58, 13);
			this.label1.TabIndex = 38;
			this.label1.Text = "Field Note:";
			// 
			// txtFieldNote
			// 
			this.txtFieldNote.Location = new Point(11, 24);
			this.txtFieldNote.Multiline = true;
			this.txtFieldNote.Name = "txtFieldNote";
			this.txtFieldNote.ScrollBars = ScrollBars.Vertical;
			this.txtFieldNote.Size = new Size(318, 79);
			this.txtFieldNote.TabIndex = 37;
			this.toolTip1.SetToolTip(this.txtFieldNote, "The Field Note to be added to each of the selected monitors.");
			// 
			// butSaveFieldNote
			// 
			this.butSaveFieldNote.Location = new Point(133, 109);
			this.butSaveFieldNote.Name = "butSaveFieldNote";
			this.butSaveFieldNote.Size = new Size(75, 23);
			this.butSaveFieldNote.TabIndex = 36;
			this.butSaveFieldNote.Text = "Save";
			this.toolTip1.SetToolTip(this.butSaveFieldNote, "Record a Field Note on each of the selected monitors.");
			this.butSaveFieldNote.UseVisualStyleBackColor = true;
			this.butSaveFieldNote.Click += new EventHandler(this.butSaveFieldNote_Click);
			// 
			// tabPage2
			// 
			this.tabPage2.Controls.Add(this.labSnapshotStatus);
			this.tabPage2.Controls.Add(this.label5);
			this.tabPage2.Controls.Add(this.txtSnapshotFieldNote);
			this.tabPage2.Controls.Add(this.butSnapshot);
			this.tabPage2.Location = new Point(4, 22);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Padding = new Padding(3);
			this.tabPage2.Size = new Size(354, 141);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "Snapshot";
			this.tabPage2.UseVisualStyleBackColor = true;
			// 
			// labSnapshotStatus
			// 
			this.labSnapshotStatus.AutoSize = true;
			this.labSnapshotStatus.Location = new Point(91, 15);
			this.labSnapshotStatus.Name = "labSnapshotStatus";
			this.labSnapshotStatus.Size = new Size(37, 13);
			this.labSnapshotStatus.TabIndex = 36;
			this.labSnapshotStatus.Text = "Status";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new Point(14, 39);
			this.label5.Name = "label5";
			this.label5.Size = new Size(58, 13);
			this.label5.TabIndex = 35;
			this.label5.Text = "Field Note:";
			// 
			// txtSnapshotFieldNote
			// 
			this.txtSnapshotFieldNote.Location = new Point(10, 56);
			this.txtSnapshotFieldNote.Multiline = true;
			this.txtSnapshotFieldNote.Name = "txtSnapshotFieldNote";
			this.txtSnapshotFieldNote.ScrollBars = ScrollBars.Vertical;
			this.txtSnapshotFieldNote.Size = new Size(255, 79);
			this.txtSnapshotFieldNote.TabIndex = 34;
			this.toolTip1.SetToolTip(this.txtSnapshotFieldNote, "The Field Note to be recorded with the Snapshot.");
			// 
			// butSnapshot
			// 
			this.butSnapshot.Location = new Point(10, 10);
			this.butSnapshot.Name = "butSnapshot";
			this.butSnapshot.Size = new Size(75, 23);
			this.butSnapshot.TabIndex = 33;
			this.butSnapshot.Text = "Get";
			this.toolTip1.SetToolTip(this.butSnapshot, "Record a Snapshot for all selected monitors.");
			this.butSnapshot.UseVisualStyleBackColor = true;
			this.butSnapshot.Click += new EventHandler(this.butSnapshot_Click);
			// 
			// tabPage3
			// 
			this.tabPage3.Controls.Add(this.labWaveformStatus);
			this.tabPage3.Controls.Add(this.label6);
			this.tabPage3.Controls.Add(this.txtWCFieldNote);
			this.tabPage3.Controls.Add(this.labCycles);
			this.tabPage3.Controls.Add(this.edWCDuration);
			this.tabPage3.Controls.Add(this.labDuration);
			this.tabPage3.Controls.Add(this.butStopWC);
			this.tabPage3.Controls.Add(this.butStartWC);
			this.tabPage3.Location = new Point(4, 22);
			this.tabPage3.Name = "tabPage3";
			this.tabPage3.Padding = new Padding(3);
			this.tabPage3.Size = new Size(354, 141);
			this.tabPage3.TabIndex = 2;
			this.tabPage3.Text = "Waveforms";
			this.tabPage3.UseVisualStyleBackColor = true;
			// 
			// labWaveformStatus
			// 
			this.labWaveformStatus.AutoSize = true;
			this.labWaveformStatus.Location = new Point(139, 15);
			this.labWaveformStatus.Name = "labWaveformStatus";
			this.labWaveformStatus.Size = new Size(37, 13);
			this.labWaveformStatus.TabIndex = 44;
			this.labWaveformStatus.Text = "Status";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new Point(10, 44);
			this.label6.Name = "label6";
			this.label6.Size = new Size(58, 13);
			this.label6.TabIndex = 43;
			this.label6.Text = "Field Note:";
			// 
			// txtWCFieldNote
			// 
			this.txtWCFieldNote.Location = new Point(10, 61);
			this.txtWCFieldNote.Multiline = true;
			this.txtWCFieldNote.Name = "txtWCFieldNote";
			this.txtWCFieldNote.ScrollBars = ScrollBars.Vertical;
			this.txtWCFieldNote.Size = new Size(255, 74);
			this.txtWCFieldNote.TabIndex = 42;
			this.toolTip1.SetToolTip(this.txtWCFieldNote, "The Field Note recorded with the Waveform.");
			// 
			// labCycles
			// 
			this.labCycles.AutoSize = true;
			this.labCycles.Location = new Point(176, 42);
			this.labCycles.Name = "labCycles";
			this.labCycles.Size = new Size(37, 13);
			this.labCycles.TabIndex = 41;
			this.labCycles.Text = "cycles";
			// 
			// edWCDuration
			// 
			this.edWCDuration.Location = new Point(132, 39);
			this.edWCDuration.Name = "edWCDuration";
			this.edWCDuration.Size = new Size(44, 20);
			this.edWCDuration.TabIndex = 40;
			this.toolTip1.SetToolTip(this.edWCDuration, "Number of Waveform Cycles to record.");
			// 
			// labDuration
			// 
			this.labDuration.AutoSize = true;
			this.labDuration.Location = new Point(84, 43);
			this.labDuration.Name = "labDuration";
			this.labDuration.Size = new Size(50, 13);
			this.labDuration.TabIndex = 39;
			this.labDuration.Text = "Duration:";
			// 
			// butStopWC
			// 
			this.butStopWC.Location = new Point(77, 10);
			this.butStopWC.Name = "butStopWC";
			this.butStopWC.Size = new Size(NUM_WIDTH, 23);
			this.butStopWC.TabIndex = 38;
			this.butStopWC.Text = "Stop";
			this.toolTip1.SetToolTip(this.butStopWC, "Stop recording a waveform for all selected monitors.");
			this.butStopWC.UseVisualStyleBackColor = true;
			this.butStopWC.Click += new EventHandler(this.butStopWC_Click);
			// 
			// butStartWC
			// 
			this.butStartWC.Location = new Point(10, 10);
			this.butStartWC.Name = "butStartWC";
			this.butStartWC.Size = new Size(NUM_WIDTH, 23);
			this.butStartWC.TabIndex = 37;
			this.butStartWC.Text = "Start";
			this.toolTip1.SetToolTip(this.butStartWC, "Start recording a Waveform for all selected monitors");
			this.butStartWC.UseVisualStyleBackColor = true;
			this.butStartWC.Click += new EventHandler(this.butStartWC_Click);
			// 
			// tabPage4
			// 
			this.tabPage4.Controls.Add(this.butViewLogFile);
			this.tabPage4.Controls.Add(this.butClearLog);
			this.tabPage4.Controls.Add(this.butSaveLog);
			this.tabPage4.Controls.Add(this.txtLogs);
			this.tabPage4.Location = new Point(4, 22);
			this.tabPage4.Name = "tabPage4";
			this.tabPage4.Padding = new Padding(3);
			this.tabPage4.Size = new Size(354, 141);
			this.tabPage4.TabIndex = 3;
			this.tabPage4.Text = "Log";
			this.tabPage4.UseVisualStyleBackColor = true;
			// 
			// butViewLogFile
			// 
			this.butViewLogFile.Location = new Point(10, 39);
			this.butViewLogFile.Name = "butViewLogFile";
			this.butViewLogFile.Size = new Size(NUM_WIDTH, 23);
			this.butViewLogFile.TabIndex = 46;
			this.butViewLogFile.Text = "View";
			this.toolTip1.SetToolTip(this.butViewLogFile, "View a previously saved log file.");
			this.butViewLogFile.UseVisualStyleBackColor = true;
			this.butViewLogFile.Click += new EventHandler(this.butViewLogFile_Click);
			// 
			// butClearLog
			// 
			this.butClearLog.Location = new Point(10, 68);
			this.butClearLog.Name = "butClearLog";
			this.butClearLog.Size = new Size(NUM_WIDTH, 23);
			this.butClearLog.TabIndex = 45;
			this.butClearLog.Text = "Clear";
			this.toolTip1.SetToolTip(this.butClearLog, "Clear all the log entries displayed.");
			this.butClearLog.UseVisualStyleBackColor = true;
			this.butClearLog.Click += new EventHandler(this.butClearLog_Click);
			// 
			// butSaveLog
			// 
			this.butSaveLog.Location = new Point(10, 10);
			this.butSaveLog.Name = "butSaveLog";
			this.butSaveLog.Size = new Size(NUM_WIDTH, 23);
			this.butSaveLog.TabIndex = 44;
			this.butSaveLog.Text = "Save";
			this.toolTip1.SetToolTip(this.butSaveLog, "Save the current log entries to a file.");
			this.butSaveLog.UseVisualStyleBackColor = true;
			this.butSaveLog.Click += new EventHandler(this.butSaveLog_Click);
			// 
			// txtLogs
			// 
			this.txtLogs.Location = new Point(71, 3);
			this.txtLogs.Multiline = true;
			this.txtLogs.Name = "txtLogs";
			this.txtLogs.ReadOnly = true;
			this.txtLogs.ScrollBars = ScrollBars.Both;
			this.txtLogs.Size = new Size(277, 132);
			this.txtLogs.TabIndex = 43;
			this.txtLogs.WordWrap = false;
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.Add(this.gbColumns);
			this.tabPage1.Location = new Point(4, 22);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Padding = new Padding(3);
			this.tabPage1.Size = new Size(354, 141);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "Monitors";
			this.tabPage1.UseVisualStyleBackColor = true;
			// 
			// gbColumns
			// 
			this.gbColumns.Controls.Add(this.chkPhasePF);
			this.gbColumns.Controls.Add(this.chkITHD);
			this.gbColumns.Controls.Add(this.chkVTHD);
			this.gbColumns.Controls.Add(this.edTotSize);
			this.gbColumns.Controls.Add(this.labSize);
			this.gbColumns.Controls.Add(this.chkTotalKWPerc);
			this.gbColumns.Controls.Add(this.chkTotalKVAPerc);
			this.gbColumns.Controls.Add(this.chkCalExp);
			this.gbColumns.Controls.Add(this.chkIPAddr);
			this.gbColumns.Controls.Add(this.chkPhaseKVAR);
			this.gbColumns.Controls.Add(this.chkFreq);
			this.gbColumns.Controls.Add(this.chkPhaseKW);
			this.gbColumns.Controls.Add(this.chkTotalKVAR);
			this.gbColumns.Controls.Add(this.chkPhaseKVA);
			this.gbColumns.Controls.Add(this.chkCurrent);
			this.gbColumns.Controls.Add(this.chkTotalKW);
			this.gbColumns.Controls.Add(this.chkTotalKVA);
			this.gbColumns.Controls.Add(this.chkPGVolts);
			this.gbColumns.Controls.Add(this.chkPPVolts);
			this.gbColumns.Location = new Point(10, 8);
			this.gbColumns.Name = "gbColumns";
			this.gbColumns.Size = new Size(338, 125);
			this.gbColumns.TabIndex = 7;
			this.gbColumns.TabStop = false;
			this.gbColumns.Text = "Columns";
			// 
			// chkPhasePF
			// 
			this.chkPhasePF.AutoSize = true;
			this.chkPhasePF.Location = new Point(79, 79);
			this.chkPhasePF.Name = "chkPhasePF";
			this.chkPhasePF.Size = new Size(72, 17);
			this.chkPhasePF.TabIndex = 18;
			this.chkPhasePF.Text = "Phase PF";
			this.toolTip1.SetToolTip(this.chkPhasePF, "Voltage AC Frequency");
			this.chkPhasePF.UseVisualStyleBackColor = true;
			this.chkPhasePF.Click += new EventHandler(this.UpdateColumns);
			// 
			// chkITHD
			// 
			this.chkITHD.AutoSize = true;
			this.chkITHD.Location = new Point(79, 99);
			this.chkITHD.Name = "chkITHD";
			this.chkITHD.Size = new Size(63, 17);
			this.chkITHD.TabIndex = 17;
			this.chkITHD.Text = "I THD%";
			this.toolTip1.SetToolTip(this.chkITHD, "Current THD Percent");
			this.chkITHD.UseVisualStyleBackColor = true;
			this.chkITHD.Click += new EventHandler(this.UpdateColumns);
			// 
			// chkVTHD
			// 
			this.chkVTHD.AutoSize = true;
			this.chkVTHD.Location = new Point(9, 99);
			this.chkVTHD.Name = "chkVTHD";
			this.chkVTHD.Size = new Size(67, 17);
			this.chkVTHD.TabIndex = 16;
			this.chkVTHD.Text = "V THD%";
			this.toolTip1.SetToolTip(this.chkVTHD, "Voltage THD Percent");
			this.chkVTHD.UseVisualStyleBackColor = true;
			this.chkVTHD.Click += new EventHandler(this.UpdateColumns);
			// 
			// edTotSize
			// 
			this.edTotSize.Location = new Point(275, 58);
			this.edTotSize.Name = "edTotSize";
			this.edTotSize.Size = new Size(58, 20);
			this.edTotSize.TabIndex = 15;
			this.toolTip1.SetToolTip(this.edTotSize, "100% Power Rating");
			this.edTotSize.Leave += new EventHandler(this.edTotSize_Leave);
			// 
			// labSize
			// 
			this.labSize.AutoSize = true;
			this.labSize.Location = new Point(245, 61);
			this.labSize.Name = "labSize";
			this.labSize.Size = new Size(30, 13);
			this.labSize.TabIndex = 14;
			this.labSize.Text = "Size:";
			// 
			// chkTotalKWPerc
			// 
			this.chkTotalKWPerc.AutoSize = true;
			this.chkTotalKWPerc.Location = new Point(248, 39);
			this.chkTotalKWPerc.Name = "chkTotalKWPerc";
			this.chkTotalKWPerc.Size = new Size(82, 17);
			this.chkTotalKWPerc.TabIndex = 13;
			this.chkTotalKWPerc.Text = "Total KW %";
			this.toolTip1.SetToolTip(this.chkTotalKWPerc, "Total Watt Percent of the specified size");
			this.chkTotalKWPerc.UseVisualStyleBackColor = true;
			this.chkTotalKWPerc.Click += new EventHandler(this.UpdateColumns);
			// 
			// chkTotalKVAPerc
			// 
			this.chkTotalKVAPerc.AutoSize = true;
			this.chkTotalKVAPerc.Location = new Point(248, 19);
			this.chkTotalKVAPerc.Name = "chkTotalKVAPerc";
			this.chkTotalKVAPerc.Size = new Size(85, 17);
			this.chkTotalKVAPerc.TabIndex = 12;
			this.chkTotalKVAPerc.Text = "Total KVA %";
			this.toolTip1.SetToolTip(this.chkTotalKVAPerc, "Total Power Percent of the specified Size");
			this.chkTotalKVAPerc.UseVisualStyleBackColor = true;
			this.chkTotalKVAPerc.Click += new EventHandler(this.UpdateColumns);
			// 
			// chkCalExp
			// 
			this.chkCalExp.AutoSize = true;
			this.chkCalExp.Location = new Point(167, 99);
			this.chkCalExp.Name = "chkCalExp";
			this.chkCalExp.Size = new Size(62, 17);
			this.chkCalExp.TabIndex = 11;
			this.chkCalExp.Text = "Cal Exp";
			this.toolTip1.SetToolTip(this.chkCalExp, "Calibration Expiration Date");
			this.chkCalExp.UseVisualStyleBackColor = true;
			this.chkCalExp.Click += new EventHandler(this.UpdateColumns);
			// 
			// chkIPAddr
			// 
			this.chkIPAddr.AutoSize = true;
			this.chkIPAddr.Location = new Point(9, 19);
			this.chkIPAddr.Name = "chkIPAddr";
			this.chkIPAddr.Size = new Size(61, 17);
			this.chkIPAddr.TabIndex = 10;
			this.chkIPAddr.Text = "IP Addr";
			this.toolTip1.SetToolTip(this.chkIPAddr, "Network TCP/IP address of the monitor");
			this.chkIPAddr.UseVisualStyleBackColor = true;
			this.chkIPAddr.Click += new EventHandler(this.UpdateColumns);
			// 
			// chkPhaseKVAR
			// 
			this.chkPhaseKVAR.AutoSize = true;
			this.chkPhaseKVAR.Location = new Point(79, 59);
			this.chkPhaseKVAR.Name = "chkPhaseKVAR";
			this.chkPhaseKVAR.Size = new Size(88, 17);
			this.chkPhaseKVAR.TabIndex = 9;
			this.chkPhaseKVAR.Text = "Phase KVAR";
			this.toolTip1.SetToolTip(this.chkPhaseKVAR, "Phase KVAR");
			this.chkPhaseKVAR.UseVisualStyleBackColor = true;
			this.chkPhaseKVAR.Click += new EventHandler(this.UpdateColumns);
			// 
			// chkFreq
			// 
			this.chkFreq.AutoSize = true;
			this.chkFreq.Location = new Point(167, 79);
			this.chkFreq.Name = "chkFreq";
			this.chkFreq.Size = new Size(64, 17);
			this.chkFreq.TabIndex = 6;
			this.chkFreq.Text = "AC Freq";
			this.toolTip1.SetToolTip(this.chkFreq, "Voltage AC Frequency");
			this.chkFreq.UseVisualStyleBackColor = true;
			this.chkFreq.Click += new EventHandler(this.UpdateColumns);
			// 
			// chkPhaseKW
			// 
			this.chkPhaseKW.AutoSize = true;
			this.chkPhaseKW.Location = new Point(79, 39);
			this.chkPhaseKW.Name = "chkPhaseKW";
			this.chkPhaseKW.Size = new Size(77, 17);
			this.chkPhaseKW.TabIndex = 8;
			this.chkPhaseKW.Text = "Phase KW";
			this.toolTip1.SetToolTip(this.chkPhaseKW, "Phase Watts");
			this.chkPhaseKW.UseVisualStyleBackColor = true;
			this.chkPhaseKW.Click += new EventHandler(this.UpdateColumns);
			// 
			// chkTotalKVAR
			// 
			this.chkTotalKVAR.AutoSize = true;
			this.chkTotalKVAR.Location = new Point(167, 59);
			this.chkTotalKVAR.Name = "chkTotalKVAR";
			this.chkTotalKVAR.Size = new Size(82, 17);
			this.chkTotalKVAR.TabIndex = 5;
			this.chkTotalKVAR.Text = "Total KVAR";
			this.toolTip1.SetToolTip(this.chkTotalKVAR, "Total KVAR");
			this.chkTotalKVAR.UseVisualStyleBackColor = true;
			this.chkTotalKVAR.Click += new EventHandler(this.UpdateColumns);
			// 
			// chkPhaseKVA
			// 
			this.chkPhaseKVA.AutoSize = true;
			this.chkPhaseKVA.Location = new Point(79, 19);
			this.chkPhaseKVA.Name = "chkPhaseKVA";
			this.chkPhaseKVA.Size = new Size(80, 17);
			this.chkPhaseKVA.TabIndex = 7;
			this.chkPhaseKVA.Text = "Phase KVA";
			this.toolTip1.SetToolTip(this.chkPhaseKVA, "Phase Power");
			this.chkPhaseKVA.UseVisualStyleBackColor = true;
			this.chkPhaseKVA.Click += new EventHandler(this.UpdateColumns);
			// 
			// chkCurrent
			// 
			this.chkCurrent.AutoSize = true;
			this.chkCurrent.Location = new Point(9, 79);
			this.chkCurrent.Name = "chkCurrent";
			this.chkCurrent.Size = new Size(60, 17);
			this.chkCurrent.TabIndex = 4;
			this.chkCurrent.Text = "Current";
			this.toolTip1.SetToolTip(this.chkCurrent, "Phase Current channels.");
			this.chkCurrent.UseVisualStyleBackColor = true;
			this.chkCurrent.Click += new EventHandler(this.UpdateColumns);
			// 
			// chkTotalKW
			// 
			this.chkTotalKW.AutoSize = true;
			this.chkTotalKW.Location = new Point(167, 39);
			this.chkTotalKW.Name = "chkTotalKW";
			this.chkTotalKW.Size = new Size(71, 17);
			this.chkTotalKW.TabIndex = 3;
			this.chkTotalKW.Text = "Total KW";
			this.toolTip1.SetToolTip(this.chkTotalKW, "Total Watts");
			this.chkTotalKW.UseVisualStyleBackColor = true;
			this.chkTotalKW.Click += new EventHandler(this.UpdateColumns);
			// 
			// chkTotalKVA
			// 
			this.chkTotalKVA.AutoSize = true;
			this.chkTotalKVA.Location = new Point(167, 19);
			this.chkTotalKVA.Name = "chkTotalKVA";
			this.chkTotalKVA.Size = new Size(74, 17);
			this.chkTotalKVA.TabIndex = 2;
			this.chkTotalKVA.Text = "Total KVA";
			this.toolTip1.SetToolTip(this.chkTotalKVA, "Total Power");
			this.chkTotalKVA.UseVisualStyleBackColor = true;
			this.chkTotalKVA.Click += new EventHandler(this.UpdateColumns);
			// 
			// chkPGVolts
			// 
			this.chkPGVolts.AutoSize = true;
			this.chkPGVolts.Location = new Point(9, 59);
			this.chkPGVolts.Name = "chkPGVolts";
			this.chkPGVolts.Size = new Size(70, 17);
			this.chkPGVolts.TabIndex = 1;
			this.chkPGVolts.Text = "P-G Volts";
			this.toolTip1.SetToolTip(this.chkPGVolts, "Phase-Ground Voltage channels.");
			this.chkPGVolts.UseVisualStyleBackColor = true;
			this.chkPGVolts.Click += new EventHandler(this.UpdateColumns);
			// 
			// chkPPVolts
			// 
			this.chkPPVolts.AutoSize = true;
			this.chkPPVolts.Location = new Point(9, 39);
			this.chkPPVolts.Name = "chkPPVolts";
			this.chkPPVolts.Size = new Size(69, 17);
			this.chkPPVolts.TabIndex = 0;
			this.chkPPVolts.Text = "P-P Volts";
			this.toolTip1.SetToolTip(this.chkPPVolts, "Phase-Phase Voltage channels");
			this.chkPPVolts.UseVisualStyleBackColor = true;
			this.chkPPVolts.Click += new EventHandler(this.UpdateColumns);
			// 
			// tabPageLoadbank
			// 
			this.tabPageLoadbank.Controls.Add(this.grpLoadbankCols);
			this.tabPageLoadbank.Location = new Point(4, 22);
			this.tabPageLoadbank.Name = "tabPageLoadbank";
			this.tabPageLoadbank.Padding = new Padding(3);
			this.tabPageLoadbank.Size = new Size(354, 141);
			this.tabPageLoadbank.TabIndex = 4;
			this.tabPageLoadbank.Text = "Load Banks";
			this.tabPageLoadbank.UseVisualStyleBackColor = true;
			// 
			// grpLoadbankCols
			// 
			this.grpLoadbankCols.Controls.Add(this.chkLBMeasKVA);
			this.grpLoadbankCols.Controls.Add(this.chkLBMeasKVAR);
			this.grpLoadbankCols.Controls.Add(this.chkLBMeasKW);
			this.grpLoadbankCols.Controls.Add(this.chkLBPPVolts);
			this.grpLoadbankCols.Controls.Add(this.chkLBAlarmStatus);
			this.grpLoadbankCols.Controls.Add(this.chkLBCurrent);
			this.grpLoadbankCols.Controls.Add(this.chkLBAppKVAR);
			this.grpLoadbankCols.Controls.Add(this.chkLBId);
			this.grpLoadbankCols.Controls.Add(this.chkLBAppKWPerc);
			this.grpLoadbankCols.Controls.Add(this.chkLBAppKW);
			this.grpLoadbankCols.Controls.Add(this.chkLBIPAddr);
			this.grpLoadbankCols.Location = new Point(8, 9);
			this.grpLoadbankCols.Name = "grpLoadbankCols";
			this.grpLoadbankCols.Size = new Size(340, 125);
			this.grpLoadbankCols.TabIndex = 1;
			this.grpLoadbankCols.TabStop = false;
			this.grpLoadbankCols.Text = "Columns";
			// 
			// chkLBMeasKVA
			// 
			this.chkLBMeasKVA.AutoSize = true;
			this.chkLBMeasKVA.Location = new Point(11, 80);
			this.chkLBMeasKVA.Name = "chkLBMeasKVA";
			this.chkLBMeasKVA.Size = new Size(76, 17);
			this.chkLBMeasKVA.TabIndex = 28;
			this.chkLBMeasKVA.Text = "Meas KVA";
			this.toolTip1.SetToolTip(this.chkLBMeasKVA, "Phase-Ground Voltage channels.");
			this.chkLBMeasKVA.UseVisualStyleBackColor = true;
			this.chkLBMeasKVA.Click += new EventHandler(this.UpdateLBColumns);
			// 
			// chkLBMeasKVAR
			// 
			this.chkLBMeasKVAR.AutoSize = true;
			this.chkLBMeasKVAR.Location = new Point(11, 100);
			this.chkLBMeasKVAR.Name = "chkLBMeasKVAR";
			this.chkLBMeasKVAR.Size = new Size(84, 17);
			this.chkLBMeasKVAR.TabIndex = 27;
			this.chkLBMeasKVAR.Text = "Meas KVAR";
			this.toolTip1.SetToolTip(this.chkLBMeasKVAR, "Phase-Ground Voltage channels.");
			this.chkLBMeasKVAR.UseVisualStyleBackColor = true;
			this.chkLBMeasKVAR.Click += new EventHandler(this.UpdateLBColumns);
			// 
			// chkLBMeasKW
			// 
			this.chkLBMeasKW.AutoSize = true;
			this.chkLBMeasKW.Location = new Point(11, 60);
			this.chkLBMeasKW.Name = "chkLBMeasKW";
			this.chkLBMeasKW.Size = new Size(73, 17);
			this.chkLBMeasKW.TabIndex = 26;
			this.chkLBMeasKW.Text = "Meas KW";
			this.toolTip1.SetToolTip(this.chkLBMeasKW, "Phase-Ground Voltage channels.");
			this.chkLBMeasKW.UseVisualStyleBackColor = true;
			this.chkLBMeasKW.Click += new EventHandler(this.UpdateLBColumns);
			// 
			// chkLBPPVolts
			// 
			this.chkLBPPVolts.AutoSize = true;
			this.chkLBPPVolts.Location = new Point(100, 60);
			this.chkLBPPVolts.Name = "chkLBPPVolts";
			this.chkLBPPVolts.Size = new Size(69, 17);
			this.chkLBPPVolts.TabIndex = 25;
			this.chkLBPPVolts.Text = "P-P Volts";
			this.toolTip1.SetToolTip(this.chkLBPPVolts, "Network TCP/IP address of the monitor");
			this.chkLBPPVolts.UseVisualStyleBackColor = true;
			this.chkLBPPVolts.Click += new EventHandler(this.UpdateLBColumns);
			// 
			// chkLBAlarmStatus
			// 
			this.chkLBAlarmStatus.AutoSize = true;
			this.chkLBAlarmStatus.Location = new Point(100, 100);
			this.chkLBAlarmStatus.Name = "chkLBAlarmStatus";
			this.chkLBAlarmStatus.Size = new Size(57, 17);
			this.chkLBAlarmStatus.TabIndex = 23;
			this.chkLBAlarmStatus.Text = "Alarms";
			this.toolTip1.SetToolTip(this.chkLBAlarmStatus, "Phase-Ground Voltage channels.");
			this.chkLBAlarmStatus.UseVisualStyleBackColor = true;
			this.chkLBAlarmStatus.Click += new EventHandler(this.UpdateLBColumns);
			// 
			// chkLBCurrent
			// 
			this.chkLBCurrent.AutoSize = true;
			this.chkLBCurrent.Location = new Point(100, 80);
			this.chkLBCurrent.Name = "chkLBCurrent";
			this.chkLBCurrent.Size = new Size(60, 17);
			this.chkLBCurrent.TabIndex = 22;
			this.chkLBCurrent.Text = "Current";
			this.toolTip1.SetToolTip(this.chkLBCurrent, "Phase-Phase Voltage channels");
			this.chkLBCurrent.UseVisualStyleBackColor = true;
			this.chkLBCurrent.Click += new EventHandler(this.UpdateLBColumns);
			// 
			// chkLBAppKVAR
			// 
			this.chkLBAppKVAR.AutoSize = true;
			this.chkLBAppKVAR.Location = new Point(100, 40);
			this.chkLBAppKVAR.Name = "chkLBAppKVAR";
			this.chkLBAppKVAR.Size = new Size(77, 17);
			this.chkLBAppKVAR.TabIndex = 21;
			this.chkLBAppKVAR.Text = "App KVAR";
			this.toolTip1.SetToolTip(this.chkLBAppKVAR, "Voltage THD Percent");
			this.chkLBAppKVAR.UseVisualStyleBackColor = true;
			this.chkLBAppKVAR.Click += new EventHandler(this.UpdateLBColumns);
			// 
			// chkLBId
			// 
			this.chkLBId.AutoSize = true;
			this.chkLBId.Location = new Point(11, 20);
			this.chkLBId.Name = "chkLBId";
			this.chkLBId.Size = new Size(37, 17);
			this.chkLBId.TabIndex = 20;
			this.chkLBId.Text = "ID";
			this.toolTip1.SetToolTip(this.chkLBId, "Network TCP/IP address of the monitor");
			this.chkLBId.UseVisualStyleBackColor = true;
			this.chkLBId.Click += new EventHandler(this.UpdateLBColumns);
			// 
			// chkLBAppKWPerc
			// 
			this.chkLBAppKWPerc.AutoSize = true;
			this.chkLBAppKWPerc.Location = new Point(223, 19);
			this.chkLBAppKWPerc.Name = "chkLBAppKWPerc";
			this.chkLBAppKWPerc.Size = new Size(77, 17);
			this.chkLBAppKWPerc.TabIndex = 19;
			this.chkLBAppKWPerc.Text = "App KW %";
			this.toolTip1.SetToolTip(this.chkLBAppKWPerc, "Phase Current channels.");
			this.chkLBAppKWPerc.UseVisualStyleBackColor = true;
			this.chkLBAppKWPerc.Visible = false;
			this.chkLBAppKWPerc.Click += new EventHandler(this.UpdateLBColumns);
			// 
			// chkLBAppKW
			// 
			this.chkLBAppKW.AutoSize = true;
			this.chkLBAppKW.Location = new Point(100, 20);
			this.chkLBAppKW.Name = "chkLBAppKW";
			this.chkLBAppKW.Size = new Size(66, 17);
			this.chkLBAppKW.TabIndex = 18;
			this.chkLBAppKW.Text = "App KW";
			this.toolTip1.SetToolTip(this.chkLBAppKW, "Phase-Ground Voltage channels.");
			this.chkLBAppKW.UseVisualStyleBackColor = true;
			this.chkLBAppKW.Click += new EventHandler(this.UpdateLBColumns);
			// 
			// chkLBIPAddr
			// 
			this.chkLBIPAddr.AutoSize = true;
			this.chkLBIPAddr.Location = new Point(11, 40);
			this.chkLBIPAddr.Name = "chkLBIPAddr";
			this.chkLBIPAddr.Size = new Size(61, 17);
			this.chkLBIPAddr.TabIndex = 17;
			this.chkLBIPAddr.Text = "IP Addr";
			this.toolTip1.SetToolTip(this.chkLBIPAddr, "Phase-Phase Voltage channels");
			this.chkLBIPAddr.UseVisualStyleBackColor = true;
			this.chkLBIPAddr.Click += new EventHandler(this.UpdateLBColumns);
			// 
			// butLoadbankControl
			// 
			this.butLoadbankControl.Location = new Point(6, 21);
			this.butLoadbankControl.Name = "butLoadbankControl";
			this.butLoadbankControl.Size = new Size(75, 23);
			this.butLoadbankControl.TabIndex = 2;
			this.butLoadbankControl.Text = "Control";
			this.butLoadbankControl.UseVisualStyleBackColor = true;
			this.butLoadbankControl.Click += new EventHandler(this.butLoadbankControl_Click);
			// 
			// butLoadbankConfig
			// 
			this.butLoadbankConfig.Location = new Point(6, 50);
			this.butLoadbankConfig.Name = "butLoadbankConfig";
			this.butLoadbankConfig.Size = new Size(75, 23);
			this.butLoadbankConfig.TabIndex = 0;
			this.butLoadbankConfig.Text = "Setup";
			this.butLoadbankConfig.UseVisualStyleBackColor = true;
			this.butLoadbankConfig.Click += new EventHandler(this.butLoadbankConfig_Click);
			// 
			// butRefresh
			// 
			this.butRefresh.Location = new Point(12, 530);
			this.butRefresh.Name = "butRefresh";
			this.butRefresh.Size = new Size(75, 38);
			this.butRefresh.TabIndex = 8;
			this.butRefresh.Text = "Rescan\r\nNetwork";
			this.toolTip1.SetToolTip(this.butRefresh, "Rescan the network to find any new monitors.");
			this.butRefresh.UseVisualStyleBackColor = true;
			this.butRefresh.Click += new EventHandler(this.butRefresh_Click);
			// 
			// butStart
			// 
			this.butStart.Location = new Point(9, 18);
			this.butStart.Name = "butStart";
			this.butStart.Size = new Size(75, 23);
			this.butStart.TabIndex = 19;
			this.butStart.Text = "Start";
			this.toolTip1.SetToolTip(this.butStart, "Start Sampling for all selected monitors");
			this.butStart.UseVisualStyleBackColor = true;
			this.butStart.Click += new EventHandler(this.butStart_Click);
			// 
			// butStop
			// 
			this.butStop.Location = new Point(9, 46);
			this.butStop.Name = "butStop";
			this.butStop.Size = new Size(75, 23);
			this.butStop.TabIndex = 20;
			this.butStop.Text = "Stop";
			this.toolTip1.SetToolTip(this.butStop, "Stop Sampling for all selected monitors.");
			this.butStop.UseVisualStyleBackColor = true;
			this.butStop.Click += new EventHandler(this.butStop_Click);
			// 
			// gridMultiView
			// 
			this.gridMultiView.ColumnInfo = "10,1,0,0,0,-1,Columns:";
			this.gridMultiView.ContextMenuStrip = this.contextMenuStrip1;
			this.gridMultiView.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
			this.gridMultiView.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.gridMultiView.Location = new Point(12, 96);
			this.gridMultiView.Name = "gridMultiView";
			this.gridMultiView.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
			this.gridMultiView.Size = new Size(601, 197);
			this.gridMultiView.TabIndex = 21;
			this.gridMultiView.BeforeSort += new C1.Win.C1FlexGrid.SortColEventHandler(this.gridMultiView_BeforeSort);
			this.gridMultiView.AfterSort += new C1.Win.C1FlexGrid.SortColEventHandler(this.gridMultiView_AfterSort);
			this.gridMultiView.AfterResizeColumn += new C1.Win.C1FlexGrid.RowColEventHandler(this.gridMultiView_AfterResizeColumn);
			this.gridMultiView.CellChecked += new C1.Win.C1FlexGrid.RowColEventHandler(this.gridMultiView_CellChecked);
			this.gridMultiView.OwnerDrawCell += new C1.Win.C1FlexGrid.OwnerDrawCellEventHandler(this.gridMultiView_OwnerDrawCell);
			this.gridMultiView.DoubleClick += new EventHandler(this.gridMultiView_DoubleClick);
			this.gridMultiView.MouseDown += new MouseEventHandler(this.gridMultiView_MouseDown);
			// 
			// contextMenuStrip1
			// 
			this.contextMenuStrip1.Font = new Font("Segoe UI", 9F);
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			this.contextMenuStrip1.Size = new Size(61, 4);
			// 
			// butExport
			// 
			this.butExport.Location = new Point(7, 70);
			this.butExport.Name = "butExport";
			this.butExport.Size = new Size(75, 23);
			this.butExport.TabIndex = 42;
			this.butExport.Text = "Export...";
			this.toolTip1.SetToolTip(this.butExport, "Export the Values from the table for the selected monitors.");
			this.butExport.UseVisualStyleBackColor = true;
			this.butExport.Click += new EventHandler(this.butExport_Click);
			// 
			// butTestScript
			// 
			this.butTestScript.Location = new Point(7, 14);
			this.butTestScript.Name = "butTestScript";
			this.butTestScript.Size = new Size(75, 23);
			this.butTestScript.TabIndex = 44;
			this.butTestScript.Text = "Test Script";
			this.toolTip1.SetToolTip(this.butTestScript, "Open the Test Script Dialog");
			this.butTestScript.UseVisualStyleBackColor = true;
			this.butTestScript.Click += new EventHandler(this.butTestScript_Click);
			// 
			// butDownload
			// 
			this.butDownload.Location = new Point(7, 42);
			this.butDownload.Name = "butDownload";
			this.butDownload.Size = new Size(75, 23);
			this.butDownload.TabIndex = 45;
			this.butDownload.Text = "Download...";
			this.toolTip1.SetToolTip(this.butDownload, "Download the Current Site Data from the selected monitors.");
			this.butDownload.UseVisualStyleBackColor = true;
			this.butDownload.Click += new EventHandler(this.butDownload_Click);
			// 
			// grpSampleState
			// 
			this.grpSampleState.Controls.Add(this.butStop);
			this.grpSampleState.Controls.Add(this.butStart);
			this.grpSampleState.Location = new Point(8, 430);
			this.grpSampleState.Name = "grpSampleState";
			this.grpSampleState.Size = new Size(93, 79);
			this.grpSampleState.TabIndex = 22;
			this.grpSampleState.TabStop = false;
			this.grpSampleState.Text = "Sample State";
			// 
			// butNewSite
			// 
			this.butNewSite.Location = new Point(11, 131);
			this.butNewSite.Name = "butNewSite";
			this.butNewSite.Size = new Size(75, 23);
			this.butNewSite.TabIndex = 43;
			this.butNewSite.Text = "New Site";
			this.butNewSite.UseVisualStyleBackColor = true;
			this.butNewSite.Click += new EventHandler(this.butNewSite_Click);
			// 
			// gridLoadbanks
			// 
			this.gridLoadbanks.ColumnInfo = "10,1,0,0,0,-1,Columns:";
			this.gridLoadbanks.ContextMenuStrip = this.contextMenuStrip1;
			this.gridLoadbanks.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
			this.gridLoadbanks.Location = new Point(12, 299);
			this.gridLoadbanks.Name = "gridLoadbanks";
			this.gridLoadbanks.Size = new Size(418, 112);
			this.gridLoadbanks.TabIndex = 47;
			this.gridLoadbanks.AfterSort += new C1.Win.C1FlexGrid.SortColEventHandler(this.gridLoadbanks_AfterSort);
			this.gridLoadbanks.AfterResizeColumn += new C1.Win.C1FlexGrid.RowColEventHandler(this.gridLoadbanks_AfterResizeColumn);
			this.gridLoadbanks.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.gridLoadbanks_AfterEdit);
			this.gridLoadbanks.OwnerDrawCell += new C1.Win.C1FlexGrid.OwnerDrawCellEventHandler(this.gridLoadbanks_OwnerDrawCell);
			this.gridLoadbanks.Click += new EventHandler(this.gridLoadbanks_Click);
			this.gridLoadbanks.MouseDown += new MouseEventHandler(this.gridLoadbanks_MouseDown);
			// 
			// picLogo
			// 
			this.picLogo.BackgroundImageLayout = ImageLayout.Stretch;
			this.picLogo.Image = global::Multi_View.Properties.Resources.RxOnly1_Large;
			this.picLogo.InitialImage = global::Multi_View.Properties.Resources.RxOnly1_Large;
			this.picLogo.Location = new Point(12, 12);
			this.picLogo.Name = "picLogo";
			this.picLogo.Size = new Size(90, 78);
			this.picLogo.SizeMode = PictureBoxSizeMode.StretchImage;
			this.picLogo.TabIndex = 0;
			this.picLogo.TabStop = false;
			// 
			// grpLoadBankButts
			// 
			this.grpLoadBankButts.Controls.Add(this.butLoadbankControl);
			this.grpLoadBankButts.Controls.Add(this.grpLBTotApplied);
			this.grpLoadBankButts.Controls.Add(this.butLoadbankConfig);
			this.grpLoadBankButts.Location = new Point(582, 454);
			this.grpLoadBankButts.Name = "grpLoadBankButts";
			this.grpLoadBankButts.Size = new Size(275, 130);
			this.grpLoadBankButts.TabIndex = 48;
			this.grpLoadBankButts.TabStop = false;
			this.grpLoadBankButts.Text = "Load Bank";
			// 
			// grpLBTotApplied
			// 
			this.grpLBTotApplied.Controls.Add(this.labSetupVal);
			this.grpLBTotApplied.Controls.Add(this.labSetup);
			this.grpLBTotApplied.Controls.Add(this.labApplied);
			this.grpLBTotApplied.Controls.Add(this.labSafetyMaxVal);
			this.grpLBTotApplied.Controls.Add(this.labCapacityVal);
			this.grpLBTotApplied.Controls.Add(this.lab100PercVal);
			this.grpLBTotApplied.Controls.Add(this.labSafetyMax);
			this.grpLBTotApplied.Controls.Add(this.labCapacity);
			this.grpLBTotApplied.Controls.Add(this.lab100perc);
			this.grpLBTotApplied.Controls.Add(this.labTotKWPercVal);
			this.grpLBTotApplied.Controls.Add(this.labTotAmpsVal);
			this.grpLBTotApplied.Controls.Add(this.labTotKVARVal);
			this.grpLBTotApplied.Controls.Add(this.labTotKWVal);
			this.grpLBTotApplied.Controls.Add(this.labTotKWPerc);
			this.grpLBTotApplied.Controls.Add(this.labTotAmps);
			this.grpLBTotApplied.Controls.Add(this.labTotKVAR);
			this.grpLBTotApplied.Controls.Add(this.labTotKW);
			this.grpLBTotApplied.Location = new Point(90, 9);
			this.grpLBTotApplied.Name = "grpLBTotApplied";
			this.grpLBTotApplied.Size = new Size(176, 112);
			this.grpLBTotApplied.TabIndex = 49;
			this.grpLBTotApplied.TabStop = false;
			// 
			// labSetupVal
			// 
			this.labSetupVal.AutoSize = true;
			this.labSetupVal.Location = new Point(89, 35);
			this.labSetupVal.Name = "labSetupVal";
			this.labSetupVal.Size = new Size(53, 13);
			this.labSetupVal.TabIndex = 16;
			this.labSetupVal.Text = "Setup Val";
			// 
			// labSetup
			// 
			this.labSetup.AutoSize = true;
			this.labSetup.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.labSetup.Location = new Point(105, 17);
			this.labSetup.Name = "labSetup";
			this.labSetup.Size = new Size(40, 13);
			this.labSetup.TabIndex = 15;
			this.labSetup.Text = "Setup";
			// 
			// labApplied
			// 
			this.labApplied.AutoSize = true;
			this.labApplied.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.labApplied.Location = new Point(18, 17);
			this.labApplied.Name = "labApplied";
			this.labApplied.Size = new Size(49, 13);
			this.labApplied.TabIndex = 14;
			this.labApplied.Text = "Applied";
			// 
			// labSafetyMaxVal
			// 
			this.labSafetyMaxVal.AutoSize = true;
			this.labSafetyMaxVal.Location = new Point(134, 86);
			this.labSafetyMaxVal.Name = "labSafetyMaxVal";
			this.labSafetyMaxVal.Size = new Size(45, 13);
			this.labSafetyMaxVal.TabIndex = 13;
			this.labSafetyMaxVal.Text = "Max Val";
			// 
			// labCapacityVal
			// 
			this.labCapacityVal.AutoSize = true;
			this.labCapacityVal.Location = new Point(134, 69);
			this.labCapacityVal.Name = "labCapacityVal";
			this.labCapacityVal.Size = new Size(44, 13);
			this.labCapacityVal.TabIndex = 12;
			this.labCapacityVal.Text = "Cap Val";
			// 
			// lab100PercVal
			// 
			this.lab100PercVal.AutoSize = true;
			this.lab100PercVal.Location = new Point(134, 52);
			this.lab100PercVal.Name = "lab100PercVal";
			this.lab100PercVal.Size = new Size(43, 13);
			this.lab100PercVal.TabIndex = 11;
			this.lab100PercVal.Text = "KW Val";
			// 
			// labSafetyMax
			// 
			this.labSafetyMax.AutoSize = true;
			this.labSafetyMax.Location = new Point(103, 86);
			this.labSafetyMax.Name = "labSafetyMax";
			this.labSafetyMax.Size = new Size(30, 13);
			this.labSafetyMax.TabIndex = 10;
			this.labSafetyMax.Text = "Max:";
			// 
			// labCapacity
			// 
			this.labCapacity.AutoSize = true;
			this.labCapacity.Location = new Point(82, 69);
			this.labCapacity.Name = "labCapacity";
			this.labCapacity.Size = new Size(51, 13);
			this.labCapacity.TabIndex = 9;
			this.labCapacity.Text = "Capacity:";
			// 
			// lab100perc
			// 
			this.lab100perc.AutoSize = true;
			this.lab100perc.Location = new Point(97, 52);
			this.lab100perc.Name = "lab100perc";
			this.lab100perc.Size = new Size(36, 13);
			this.lab100perc.TabIndex = 8;
			this.lab100perc.Text = "100%:";
			// 
			// labTotKWPercVal
			// 
			this.labTotKWPercVal.AutoSize = true;
			this.labTotKWPercVal.Location = new Point(45, 86);
			this.labTotKWPercVal.Name = "labTotKWPercVal";
			this.labTotKWPercVal.Size = new Size(47, 13);
			this.labTotKWPercVal.TabIndex = 7;
			this.labTotKWPercVal.Text = "Perc Val";
			// 
			// labTotAmpsVal
			// 
			this.labTotAmpsVal.AutoSize = true;
			this.labTotAmpsVal.Location = new Point(45, 69);
			this.labTotAmpsVal.Name = "labTotAmpsVal";
			this.labTotAmpsVal.Size = new Size(51, 13);
			this.labTotAmpsVal.TabIndex = 6;
			this.labTotAmpsVal.Text = "Amps Val";
			// 
			// labTotKVARVal
			// 
			this.labTotKVARVal.AutoSize = true;
			this.labTotKVARVal.Location = new Point(45, 52);
			this.labTotKVARVal.Name = "labTotKVARVal";
			this.labTotKVARVal.Size = new Size(54, 13);
			this.labTotKVARVal.TabIndex = 5;
			this.labTotKVARVal.Text = "KVAR Val";
			// 
			// labTotKWVal
			// 
			this.labTotKWVal.AutoSize = true;
			this.labTotKWVal.Location = new Point(45, 35);
			this.labTotKWVal.Name = "labTotKWVal";
			this.labTotKWVal.Size = new Size(43, 13);
			this.labTotKWVal.TabIndex = 4;
			this.labTotKWVal.Text = "KW Val";
			// 
			// labTotKWPerc
			// 
			this.labTotKWPerc.AutoSize = true;
			this.labTotKWPerc.Location = new Point(7, 86);
			this.labTotKWPerc.Name = "labTotKWPerc";
			this.labTotKWPerc.Size = new Size(37, 13);
			this.labTotKWPerc.TabIndex = 3;
			this.labTotKWPerc.Text = "Tot %:";
			// 
			// labTotAmps
			// 
			this.labTotAmps.AutoSize = true;
			this.labTotAmps.Location = new Point(8, 69);
			this.labTotAmps.Name = "labTotAmps";
			this.labTotAmps.Size = new Size(36, 13);
			this.labTotAmps.TabIndex = 2;
			this.labTotAmps.Text = "Amps:";
			// 
			// labTotKVAR
			// 
			this.labTotKVAR.AutoSize = true;
			this.labTotKVAR.Location = new Point(5, 52);
			this.labTotKVAR.Name = "labTotKVAR";
			this.labTotKVAR.Size = new Size(39, 13);
			this.labTotKVAR.TabIndex = 1;
			this.labTotKVAR.Text = "KVAR:";
			// 
			// labTotKW
			// 
			this.labTotKW.AutoSize = true;
			this.labTotKW.Location = new Point(16, 35);
			this.labTotKW.Name = "labTotKW";
			this.labTotKW.Size = new Size(28, 13);
			this.labTotKW.TabIndex = 0;
			this.labTotKW.Text = "KW:";
			// 
			// butCapture
			// 
			this.butCapture.AutoSizeMode = AutoSizeMode.GrowOnly;
			this.butCapture.ButtonDisplayStyle = ToolStripItemDisplayStyle.Image;
			this.butCapture.ButtonImage = global::Multi_View.Properties.Resources.j0441489;
			this.butCapture.ButtonScalling = new Size(24, 24);
			this.butCapture.ButtonText = "";
			this.butCapture.Dock = DockStyle.None;
			this.butCapture.GripStyle = ToolStripGripStyle.Hidden;
			this.butCapture.ImageScalingSize = new Size(24, 24);
			this.butCapture.LastFileName = "";
			this.butCapture.Location = new Point(27, 98);
			this.butCapture.Name = "butCapture";
			this.butCapture.SavingType = PictureButton.SaveType.SaveToClipBoard;
			this.butCapture.Size = new Size(43, 31);
			this.butCapture.Stretch = true;
			this.butCapture.TabIndex = 23;
			this.butCapture.Text = "Save To Clipboard";
			this.butCapture.Click += new EventHandler<PictureButton.PictureButtonEventArgs>(this.butCapture_Click);
			this.butCapture.SaveTypeChanged += new EventHandler<PictureButton.PictureButtonEventArgs>(this.butCapture_SaveTypeChanged);
			// 
			// grpMenu
			// 
			this.grpMenu.Controls.Add(this.butTestScript);
			this.grpMenu.Controls.Add(this.butDownload);
			this.grpMenu.Controls.Add(this.butExport);
			this.grpMenu.Controls.Add(this.butCapture);
			this.grpMenu.Controls.Add(this.butNewSite);
			this.grpMenu.Location = new Point(473, 416);
			this.grpMenu.Name = "grpMenu";
			this.grpMenu.Size = new Size(88, 167);
			this.grpMenu.TabIndex = 49;
			this.grpMenu.TabStop = false;
			// 
			// MultiView
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(1032, 621);
			this.Controls.Add(this.grpMenu);
			this.Controls.Add(this.grpLoadBankButts);
			this.Controls.Add(this.gridLoadbanks);
			this.Controls.Add(this.grpSampleState);
			this.Controls.Add(this.butRefresh);
			this.Controls.Add(this.gridMultiView);
			this.Controls.Add(this.tabMultiView);
			this.Controls.Add(this.labHeading);
			this.Controls.Add(this.labVersion);
			this.Controls.Add(this.picLogo);
			this.DoubleBuffered = true;
			this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
			this.Name = "MultiView";
			this.Text = "Multi-View";
			this.FormClosing += new FormClosingEventHandler(this.MultiView_FormClosing);
			this.Load += new EventHandler(this.MultiView_Load);
			this.Shown += new EventHandler(this.MultiView_Shown);
			this.ResizeEnd += new EventHandler(this.MultiView_ResizeEnd);
			this.SizeChanged += new EventHandler(this.MultiView_SizeChanged);
			this.Paint += new PaintEventHandler(this.MultiView_Paint);
			this.Resize += new EventHandler(this.MultiView_Resize);
			this.tabMultiView.ResumeLayout(false);
			this.tabFieldNotes.ResumeLayout(false);
			this.tabFieldNotes.PerformLayout();
			this.tabPage2.ResumeLayout(false);
			this.tabPage2.PerformLayout();
			this.tabPage3.ResumeLayout(false);
			this.tabPage3.PerformLayout();
			this.tabPage4.ResumeLayout(false);
			this.tabPage4.PerformLayout();
			this.tabPage1.ResumeLayout(false);
			this.gbColumns.ResumeLayout(false);
			this.gbColumns.PerformLayout();
			this.tabPageLoadbank.ResumeLayout(false);
			this.grpLoadbankCols.ResumeLayout(false);
			this.grpLoadbankCols.PerformLayout();
			((ISupportInitialize)(this.gridMultiView)).EndInit();
			this.grpSampleState.ResumeLayout(false);
			((ISupportInitialize)(this.gridLoadbanks)).EndInit();
			((ISupportInitialize)(this.picLogo)).EndInit();
			this.grpLoadBankButts.ResumeLayout(false);
			this.grpLBTotApplied.ResumeLayout(false);
			this.grpLBTotApplied.PerformLayout();
			this.grpMenu.ResumeLayout(false);
			this.grpMenu.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
    }
}
