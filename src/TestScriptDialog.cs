/*
 * Loads, shows and runs test scripts, which are XML-serialized files of named tests, each holding
 * test points. The open script and its path sit in static fields. The script is saved when a run
 * starts and again when it ends. Run starts a background thread that performs one point's steps:
 * monitor, snapshot and capture calls go to the UI thread through Invoke, while load bank commands
 * run on the worker itself. The thread ends by invoking EndTestPoint, which records the result and
 * clears the thread field that UpdateButtons and closing depend on. Complete and closing reach the
 * worker only through two volatile flags.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Multi_View
{
    public partial class TestScriptDialog : Form
    {
        /// <summary>
        /// The open script is held here for TestScriptEditorDialog, which reaches it only through
        /// the static members below.
        /// </summary>
        public static bool m_ReadOnlyMode;
        /// <summary>
        /// Null until a script opens; because the constructor resets it, each new dialog starts
        /// with no script although the field is static.
        /// </summary>
        static TestScriptFile m_TestScriptFile;
        static string m_ScriptFPath = "";
        /// <summary>
        /// Built once and reused for every read and write, since constructing an XmlSerializer for
        /// a type is costly.
        /// </summary>
        static XmlSerializer m_Serializer = new XmlSerializer(typeof(TestScriptFile));
        /// <summary>
        /// Stamped into the ver field of every script written, replacing whatever version was read.
        /// </summary>
        const string TESTSCRIPT_VER = "0";

        /// <summary>
        /// Set while a test point runs; MultiView_FormClosing refuses one close while it is set.
        /// </summary>
        public bool m_CancelClose;
        /// <summary>
        /// Non-null exactly while a point runs; it is set in butRun_Click and cleared only in
        /// EndTestPoint on the UI thread.
        /// </summary>
        private Thread m_TestPointThread;
        /// <summary>
        /// Captured when Run is pressed, so the worker and EndTestPoint keep using the same test
        /// and point even if the list selection changes mid-run.
        /// </summary>
        private Test m_RunTest;
        private TestPoint m_RunTestPoint;
        /// <summary>
        /// Volatile so the worker's polling loops see writes made on the UI thread. Complete ends
        /// any wait and lets the run succeed; stop ends waits and makes the run fail with
        /// "Stopped".
        /// </summary>
        private volatile bool m_CompleteRequested;
        private volatile bool m_StopRequested;

        public TestScriptDialog()
        {
            InitializeComponent();
            // Clearing the statics here drops any script left open by an earlier instance of this
            // dialog.
            m_TestScriptFile = null;
            m_ScriptFPath = "";
            UpdateButtons();
        }

        /// <summary>
        /// When no script is open, testlist keeps the caller's value. Otherwise it becomes the open
        /// script's own list, so edits through it change that script.
        /// </summary>
        public static void GetTestList(ref List<Test> testlist)
        {
            if (m_TestScriptFile != null)
                testlist = m_TestScriptFile.testlist;
        }

        /// <summary>
        /// Leaves testpointlist as passed when no script is open or no test has that name.
        /// </summary>
        public static void GetTestPointList(string testname, ref List<TestPoint> testpointlist)
        {
            Test t = GetTest(testname);
            if (t != null)
                testpointlist = t.testpointlist;
        }

        /// <summary>
        /// Matches by exact name, and the first match wins when names repeat.
        /// </summary>
        static Test GetTest(string testname)
        {
            if (m_TestScriptFile == null)
                return null;
            foreach (Test t in m_TestScriptFile.testlist)
                if (t.name == testname)
                    return t;
            return null;
        }

        /// <summary>
        /// Returns 0 on success, or -1 when no script is open or the write fails, the latter after
        /// showing an error.
        /// </summary>
        public static int SaveScriptFile()
        {
            if (m_TestScriptFile == null)
                return -1;
            if (WriteTestScriptFile(m_ScriptFPath, m_TestScriptFile) < 0)
            {
                MessageBox.Show("Unable to save Test Script file:\r\n" + m_ScriptFPath, "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// On any exception the error is logged and -1 returned; the assignment never happens, so
        /// testscriptfile keeps its prior value.
        /// </summary>
        public static int ReadTestScriptFile(string fpath, ref TestScriptFile testscriptfile)
        {
            try
            {
                using (FileStream reader = new FileStream(fpath, FileMode.Open, FileAccess.Read))
                {
                    testscriptfile = (TestScriptFile)m_Serializer.Deserialize(reader);
                }
            }
            catch (Exception ex)
            {
                LoadBankSetupFile.WriteExceptionInfo(ex);
                return -1;
            }
            return 0;
        }

        public static int WriteTestScriptFile(string fpath, TestScriptFile testscriptfile)
        {
            // The version is set on the passed object itself, so the in-memory script changes as
            // well.
            testscriptfile.ver = TESTSCRIPT_VER;
            try
            {
                // FileMode.Create replaces the contents of any existing file at fpath.
                using (FileStream writer = new FileStream(fpath, FileMode.Create))
                {
                    m_Serializer.Serialize(writer, testscriptfile);
                    // Flush(true) also flushes the operating system's buffers to disk before the
                    // stream closes.
                    writer.Flush(true);
                }
            }
            catch (Exception ex)
            {
                LoadBankSetupFile.WriteExceptionInfo(ex);
                return -1;
            }
            return 0;
        }

        private void OpenScript(string fpath)
        {
            // On a failed read nothing below runs, so the previously open script and its fields
            // stay as they were.
            TestScriptFile testscriptfile = new TestScriptFile();
            if (ReadTestScriptFile(fpath, ref testscriptfile) < 0)
            {
                MessageBox.Show("Unable to open Test Script file:\r\n" + fpath, "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            m_TestScriptFile = testscriptfile;
            m_ScriptFPath = fpath;
            txtScriptPath.Text = fpath;
            txtScriptDesc.Text = testscriptfile.desc;
            txtScriptRev.Text = testscriptfile.rev;
            labRunStatus.Text = "";
            // A saved currtestactive flag means a run started in butRun_Click was never ended by
            // EndTestPoint, so the unfinished point and its start time are reported.
            if (testscriptfile.currtestactive)
                labRunStatus.Text = "Not completed: " + testscriptfile.currtestname + " - " +
                    testscriptfile.currtestpointname + " started " + testscriptfile.currtesttime.ToString();
            RefreshTestsList();
            UpdateButtons();
        }

        /// <summary>
        /// A test shows complete when all of its points are.
        /// </summary>
        private void RefreshTestsList()
        {
            listTests.Items.Clear();
            if (m_TestScriptFile != null)
            {
                foreach (Test t in m_TestScriptFile.testlist)
                {
                    // The Count check is needed because TrueForAll is true for an empty list; a
                    // test with no points would otherwise show complete.
                    bool complete = t.testpointlist.Count > 0 && t.testpointlist.TrueForAll(tp => tp.complete);
                    ListViewItem item = listTests.Items.Add(t.name);
                    item.SubItems.Add(complete ? "Yes" : "");
                    if (t.name == m_TestScriptFile.selectedtest)
                        item.Selected = true;
                }
                // Falls back to the first test when the saved selectedtest matches none.
                if (listTests.SelectedItems.Count == 0 && listTests.Items.Count > 0)
                    listTests.Items[0].Selected = true;
            }
            RefreshTestPointsList();
        }

        private void RefreshTestPointsList()
        {
            // The old index is kept and clamped to the new row count: selidx 5 with 3 rows selects
            // row 2, and no prior selection (-1) selects row 0.
            int selidx = -1;
            if (listTestPoints.SelectedIndices.Count > 0)
                selidx = listTestPoints.SelectedIndices[0];
            listTestPoints.Items.Clear();
            Test t = GetSelectedTest();
            if (t == null)
                return;
            foreach (TestPoint tp in t.testpointlist)
                listTestPoints.Items.Add(tp.name).SubItems.Add(tp.complete ? "Yes" : "");
            if (listTestPoints.Items.Count > 0)
                listTestPoints.Items[Math.Max(0, Math.Min(selidx, listTestPoints.Items.Count - 1))].Selected = true;
        }

        private Test GetSelectedTest()
        {
            if (listTests.SelectedItems.Count == 0)
                return null;
            return GetTest(listTests.SelectedItems[0].Text);
        }

        private TestPoint GetSelectedTestPoint()
        {
            Test t = GetSelectedTest();
            if (t == null || listTestPoints.SelectedIndices.Count == 0)
                return null;
            // Indexing testpointlist by row works because RefreshTestPointsList adds rows in list
            // order.
            return t.testpointlist[listTestPoints.SelectedIndices[0]];
        }

        private void UpdateButtons()
        {
            // Running is judged by the thread field alone.
            bool running = m_TestPointThread != null;
            butOpen.Enabled = !running;
            butNew.Enabled = !running;
            // Edit stays enabled during a run; butEdit_Click then opens the editor in read-only
            // mode.
            butEdit.Enabled = m_TestScriptFile != null;
            butRun.Enabled = !running && GetSelectedTestPoint() != null;
            butComplete.Enabled = running;
        }

        private void butOpen_Click(object sender, EventArgs e)
        {
            OpenFileDialog f = new OpenFileDialog();
            if (m_ScriptFPath != "")
                f.InitialDirectory = Path.GetDirectoryName(m_ScriptFPath);
            f.Filter = "Test Script File (.TestScript ,.TestScript)|*.TestScript;*.TestScript";
            if (f.ShowDialog(this) != DialogResult.OK)
                return;
            OpenScript(f.FileName);
        }

        private void butNew_Click(object sender, EventArgs e)
        {
            NewScriptDialog dlg = new NewScriptDialog();
            // The current script path is passed as the source; on OK the script written to
            // m_DestScriptPath is opened.
            dlg.m_SourceScriptPath = m_ScriptFPath;
            dlg.m_DestScriptPath = "";
            if (dlg.ShowDialog(this) != DialogResult.OK)
                return;
            OpenScript(dlg.m_DestScriptPath);
        }

        private void butEdit_Click(object sender, EventArgs e)
        {
            m_ReadOnlyMode = m_TestPointThread != null;
            TestScriptEditorDialog dlg = new TestScriptEditorDialog();
            dlg.ShowDialog(this);
            // The editor may have changed tests or points, so both lists and buttons are rebuilt.
            RefreshTestsList();
            UpdateButtons();
        }

        private void listTests_SelectedIndexChanged(object sender, EventArgs e)
        {
            Test t = GetSelectedTest();
            // The choice is stored on the script object and written out by the next
            // SaveScriptFile.
            if (t != null)
                m_TestScriptFile.selectedtest = t.name;
            RefreshTestPointsList();
            UpdateButtons();
        }

        private void listTestPoints_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateButtons();
        }

        /// <summary>
        /// Runs the selected point on the monitors selected in Multi-View. The steps run on
        /// TestPointThread, which calls Multi-View on this thread through Invoke.
        /// </summary>
        private void butRun_Click(object sender, EventArgs e)
        {
            if (!MultiView.Get().CheckMonitorsSelected())
                return;
            // UpdateButtons enables Run only when a point is selected, so both of these are
            // non-null here.
            m_RunTest = GetSelectedTest();
            m_RunTestPoint = GetSelectedTestPoint();
            m_CompleteRequested = false;
            m_StopRequested = false;
            // The run is marked active and saved before the thread starts, so the file records it
            // as unfinished if EndTestPoint never runs.
            m_TestScriptFile.currtestactive = true;
            m_TestScriptFile.currtestname = m_RunTest.name;
            m_TestScriptFile.currtestpointname = m_RunTestPoint.name;
            m_TestScriptFile.currtesttime = DateTime.Now;
            SaveScriptFile();
            MultiView.AddMultiViewLogEntry("Test Point Start, " + GetRunNote());
            m_CancelClose = true;
            m_TestPointThread = new Thread(TestPointThread);
            // A background thread does not keep the process alive on exit.
            m_TestPointThread.IsBackground = true;
            m_TestPointThread.Start();
            UpdateButtons();
        }

        private void butComplete_Click(object sender, EventArgs e)
        {
            // Only sets the flag; the worker notices it within its 100 ms polling interval.
            m_CompleteRequested = true;
        }

        private string GetRunNote()
        {
            return m_RunTest.name + " - " + m_RunTestPoint.name;
        }

        private float GetLoadKW(int load, string loadtype)
        {
            // A "%" load scales by hundredpercpower: 50 with 400 gives 200 kW. Any other type is
            // taken as kW.
            if (loadtype == "%")
                return load * (float)MultiView.m_LoadBankSetupFile.m_Setup.hundredpercpower / 100.0f;
            return load;
        }

        private bool InvokeStep(Func<bool> step)
        {
            // Invoke blocks the worker until the step has run on the UI thread, then returns its
            // result.
            return (bool)Invoke(step);
        }

        delegate void SetRunStatusCallback(string str);

        private void SetRunStatus(string str)
        {
            // Called from the worker, it re-enters itself through Invoke; on the UI thread it sets
            // the label directly.
            if (labRunStatus.InvokeRequired)
            {
                SetRunStatusCallback d = new SetRunStatusCallback(SetRunStatus);
                this.Invoke(d, new object[] { str });
            }
            else
            {
                labRunStatus.Text = str;
            }
        }

        /// <summary>
        /// Waits the given seconds, or until Complete is pressed or the window closes.
        /// </summary>
        private void WaitSeconds(string str, int secs)
        {
            // The deadline is set by the clock and polled every 100 ms. The remaining time is
            // rounded up, so 2.3 s left shows "3 secs". Zero or negative secs return at once.
            DateTime endtime = DateTime.Now.AddSeconds(secs);
            while (DateTime.Now < endtime && !m_CompleteRequested && !m_StopRequested)
            {
                SetRunStatus(str + " - " + Math.Ceiling(endtime.Subtract(DateTime.Now).TotalSeconds).ToString("0") + " secs");
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Returns null when every step up to completion succeeded, else the failed step.
        /// </summary>
        private string RunTestPoint(ref bool loadapplied, ref bool waveformstarted)
        {
            MultiView mv = MultiView.Get();
            TestPoint tp = m_RunTestPoint;
            string note = GetRunNote();

            SetRunStatus("Checking Monitors");
            // Each failing step returns its message at once, skipping every later step.
            if (!InvokeStep(() => mv.CheckSampleState(1)))
                return "Monitors not Sampling";
            // A waveform file takes precedence; otherwise the simulator changes state only when
            // start and end differ.
            if (tp.simfname != "")
            {
                if (!InvokeStep(() => mv.LoadSimWaveforms(tp.simfname, tp.simnewstate) >= 0))
                    return "Unable to load Simulator Waveform file " + tp.simfname;
            }
            else if (tp.simstartstate != tp.simendstate)
            {
                if (!InvokeStep(() => mv.LoadSimWaveforms(tp.simstartstate, tp.simendstate) >= 0))
                    return "Unable to change Simulator state";
            }
            if (tp.snapstart && !InvokeStep(() => mv.TakeSnapshot(note + " - Start") >= 0))
                return "Start Snapshot failed";
            if (tp.waveform)
            {
                // The flag is set before the start call, so TestPointThread still stops the
                // capture even when start reports failure.
                waveformstarted = true;
                if (!InvokeStep(() => mv.WaveformStart(note, tp.wavedur) >= 0))
                    return "Waveform Capture Start failed";
            }
            if (tp.enableLoadBank)
            {
                float initialkw = GetLoadKW(tp.initialload, tp.initialloadtype);
                float testkw = GetLoadKW(tp.testload, tp.testloadtype);
                // Status is checked against the larger of the two loads, since both will be
                // applied.
                if (!InvokeStep(() => MultiView.VerifyLoadBankStatus(Math.Max(initialkw, testkw))))
                    return "Load Bank Status check failed";
                if (!InvokeStep(() => MultiView.VerifyLoadBankAlarms()))
                    return "Load Bank Alarms active";
                SetRunStatus("Turning Blowers on");
                // Blowers and loads are commanded directly from the worker, not through Invoke.
                if (MultiView.TurnBlowersOn() < 0)
                    return "Unable to turn Load Bank Blowers on";
                // The flag is set once the blowers are on and before any load is applied, so
                // cleanup calls ApplyLoad(0) even when the initial load fails.
                loadapplied = true;
                if (MultiView.ApplyLoad(initialkw) < 0)
                    return "Unable to apply Initial Load";
                MultiView.AddMultiViewLogEntry("Test Point Load, " + note + ", " + initialkw.ToString("0") + " KW");
                WaitSeconds("Initial Load " + initialkw.ToString("0") + " KW", tp.initialloaddur);
                // Complete or stop during the initial load skips the test load step entirely.
                if (!m_CompleteRequested && !m_StopRequested)
                {
                    if (MultiView.ApplyLoad(testkw) < 0)
                        return "Unable to apply Test Load";
                    MultiView.AddMultiViewLogEntry("Test Point Load, " + note + ", " + testkw.ToString("0") + " KW");
                    WaitSeconds("Test Load " + testkw.ToString("0") + " KW", tp.testloaddur);
                }
            }
            // Unless the load bank is enabled with autocomplete, the run waits for Complete; with
            // both set, it ends after the test load duration.
            if (!(tp.enableLoadBank && tp.autocomplete))
            {
                SetRunStatus("Running - press Complete when done");
                while (!m_CompleteRequested && !m_StopRequested)
                    Thread.Sleep(100);
            }
            // A stop fails the run even when every step succeeded.
            if (m_StopRequested)
                return "Stopped";
            return null;
        }

        /// <summary>
        /// On success or failure alike the load is removed and a started capture stopped; only a
        /// run whose every step succeeded takes the end snapshot and is marked complete.
        /// </summary>
        private void TestPointThread()
        {
            MultiView mv = MultiView.Get();
            TestPoint tp = m_RunTestPoint;
            string note = GetRunNote();
            bool loadapplied = false;
            bool waveformstarted = false;

            string err = RunTestPoint(ref loadapplied, ref waveformstarted);
            SetRunStatus("Completing");
            // Load is removed whether the run succeeded, failed or stopped. A cleanup failure only
            // replaces err when no earlier error exists, so the first failure is the one reported.
            if (loadapplied && MultiView.ApplyLoad(0) < 0 && err == null)
                err = "Unable to remove the Load";
            if (waveformstarted && !InvokeStep(() => mv.WaveformStop(note) >= 0) && err == null)
                err = "Waveform Capture Stop failed";
            // The end snapshot is taken only when no step or cleanup failed.
            if (err == null && tp.snapend && !InvokeStep(() => mv.TakeSnapshot(note + " - Complete") >= 0))
                err = "Complete Snapshot failed";
            // Invoke waits until EndTestPoint finishes on the UI thread before this thread exits.
            Invoke(new EndTestPointCallback(EndTestPoint), new object[] { err });
        }

        delegate void EndTestPointCallback(string err);

        private void EndTestPoint(string err)
        {
            string note = GetRunNote();
            if (err == null)
            {
                m_RunTestPoint.complete = true;
                labRunStatus.Text = "Complete: " + note;
                MultiView.AddMultiViewLogEntry("Test Point Complete, " + note);
            }
            else
            {
                labRunStatus.Text = "Stopped: " + note + " - " + err;
                MultiView.AddMultiViewLogEntry("*** Error *** Test Point Stopped, " + note + ", " + err);
                // No message box appears for a stop requested by closing the window.
                if (!m_StopRequested)
                    MessageBox.Show(this, note + "\r\n" + err, "Test Point Stopped",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // The active flag is cleared and saved whatever the result, so reopening reports no
            // unfinished run.
            m_TestScriptFile.currtestactive = false;
            SaveScriptFile();
            m_CancelClose = false;
            // Clearing the field ends the wait loop in TestScriptDialog_FormClosed and re-enables
            // Open, New and Run.
            m_TestPointThread = null;
            RefreshTestsList();
            UpdateButtons();
        }

        private void butClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Closing the window stops a running point, with its load removed.
        /// </summary>
        private void TestScriptDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The loop spins until EndTestPoint clears the thread field. DoEvents lets the
            // worker's Invoke calls run on this thread meanwhile; without it they would block
            // forever. When no run is active, the loop exits at once.
            m_StopRequested = true;
            while (m_TestPointThread != null)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }
    }
}
