/*
 * Tests the Test Script window: writing and reading .TestScript files, creating a script from a
 * template, editing through the editor dialog, and running test points. Runs use a monitor and a
 * load bank started through Monitors.Start and LoadBanks.Start on 127.0.6.x. Private fields,
 * handlers and controls are reached by reflection or Controls.Find. Buttons whose handlers show
 * modal dialogs or message boxes are clicked through BeginInvoke, so the test can act on the box.
 * Run tests poll the requested and reported load, the point's Complete column, message boxes and
 * the script file, which is marked active when a run starts and inactive when it ends.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Multi_View;
using SitePrep;
using Xunit;
using MainForm = Multi_View.MultiView;

namespace MultiView.Tests
{
    public class TestScriptTests : IDisposable
    {
        /// <summary>
        /// The bank's address and UID appear both in its start string and in the saved setup, so
        /// Multi-View's configured bank is the running one.
        /// </summary>
        private const string BANK_IP = "127.0.6.11";
        private const string BANK_UID = "00:20:4A:00:06:11";
        /// <summary>
        /// Per-instance scratch folder for scripts and monitor data; the constructor creates it
        /// because WriteScript writes straight into it.
        /// </summary>
        private readonly string m_Dir = Path.Combine(Path.GetTempPath(), "ts-" + Guid.NewGuid().ToString("N"));
        private readonly List<IDisposable> m_Devices = new List<IDisposable>();
        private TestScriptDialog m_Dialog;
        private MainForm m_Main;

        public TestScriptTests()
        {
            Directory.CreateDirectory(m_Dir);
        }

        public void Dispose()
        {
            Ui.Run(() =>
            {
                // ToList copies the open forms first, because closing one changes
                // Application.OpenForms while it is being walked.
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                    if (f is TestScriptDialog || f is TestScriptEditorDialog || f is NewScriptDialog)
                        f.Close();
                if (m_Main != null)
                    m_Main.Close();
            });
            foreach (IDisposable device in m_Devices)
                device.Dispose();
            Directory.Delete(m_Dir, true);
            // The load bank setup file in the app data folder outlives m_Dir, so it is deleted
            // separately.
            File.Delete(MainForm.GetMyAppDataFPath("LoadBankSetup.xml"));
        }

        private static T Get<T>(object obj, string name)
        {
            // Reads non-public instance fields only.
            return (T)obj.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
        }

        private static object Call(object obj, string name, params object[] args)
        {
            return obj.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(obj, args);
        }

        private static T Ctl<T>(Form f, string name) where T : Control
        {
            // Searches child controls recursively and takes the first match; a missing name throws
            // rather than returning null.
            return (T)f.Controls.Find(name, true)[0];
        }

        private string WriteScript(string name, TestScriptFile tsf)
        {
            string fpath = Path.Combine(m_Dir, name + ".TestScript");
            // WriteTestScriptFile returns 0 on success.
            Assert.Equal(0, TestScriptDialog.WriteTestScriptFile(fpath, tsf));
            return fpath;
        }

        private void OpenDialog(string fpath)
        {
            Ui.Run(() =>
            {
                m_Dialog = new TestScriptDialog();
                m_Dialog.Show();
                Call(m_Dialog, "OpenScript", fpath);
            });
        }

        // Presses a button whose handler shows a modal dialog, and returns that dialog once open.
        private T OpenModal<T>(string button) where T : Form
        {
            // BeginInvoke queues the click, so this call returns while the handler sits in its
            // modal dialog; a direct PerformClick would block until the dialog closed.
            Ui.Run(() => m_Dialog.BeginInvoke((Action)(() => Ctl<Button>(m_Dialog, button).PerformClick())));
            T dlg = null;
            // Polls until a form of type T is open and visible; the assignment inside the lambda
            // hands that form out.
            Assert.True(Ui.WaitFor(() => (dlg = Application.OpenForms.OfType<T>().FirstOrDefault()) != null && dlg.Visible));
            return dlg;
        }

        private static DataRow Row(string systemid)
        {
            // The same static monitor table as the main form's, read with a null target.
            DataTable table = (DataTable)typeof(MainForm).GetField("m_LocMonTable", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            return table.Rows.Cast<DataRow>().FirstOrDefault(r => (string)r["SystemID"] == systemid);
        }

        // Monitor G3S1 at 127.0.6.1 and a 100 kW bank at 127.0.6.11 (100 % = 100 kW); Multi-View
        // open with the monitor selected, and its Test Script window on the script.
        private void OpenMainAndScript(string fpath)
        {
            m_Devices.Add(StandIn.Monitors.Start("127.0.6.1,G3S1,Site1," + Path.Combine(m_Dir, "m1") + ",277,100,0.9,60,2,5"));
            // A 100 kW bank whose address and UID match the setup saved below.
            m_Devices.Add(StandIn.LoadBanks.Start("ip=" + BANK_IP + ",kw=100,step=5,uid=" + BANK_UID + ",volts=480,hz=60"));
            LoadBankSetupFile setup = new LoadBankSetupFile();
            setup.m_Setup.loadbanklist.Add(BANK_IP);
            setup.m_Setup.loadbankuidlist.Add(BANK_UID);
            setup.m_Setup.opvolts = 480;
            // With hundredpercpower set to 100, a percentage load equals kilowatts: LoadPoint's 20
            // % becomes 20 × 100 / 100 = 20 kW.
            setup.m_Setup.hundredpercpower = 100;
            setup.m_Setup.safetymaxkw = 120;
            // Save returns 0 on success.
            Assert.Equal(0, setup.Save());
            MainForm.m_BroadcastAddress = "127.255.255.255";
            m_Main = Ui.Run(() => { MainForm mv = new MainForm(); mv.Show(); return mv; });
            Ui.Run(() => Call(m_Main, "butRefresh_Click", null, EventArgs.Empty));
            // Waits for both discovery results, so a run can start at once: the monitor row must
            // be Sampling, and exactly one load bank must have valid Modbus readings.
            Assert.True(Ui.WaitFor(() => Row("G3S1") != null && (string)Row("G3S1")["Status"] == "Sampling"
                && MainForm.m_LoadbankList.Count == 1 && MainForm.m_LoadbankList[0].ModbusValsValid()));
            Ui.Run(() =>
            {
                Row("G3S1")["Selected"] = true;
                Call(m_Main, "butTestScript_Click", null, EventArgs.Empty);
                // The handler stores the window it opens in the form's private m_TestScriptDialog
                // field; the test then points that window at the script.
                m_Dialog = Get<TestScriptDialog>(m_Main, "m_TestScriptDialog");
                Call(m_Dialog, "OpenScript", fpath);
            });
        }

        private string WritePoint(TestPoint tp)
        {
            TestScriptFile tsf = new TestScriptFile();
            Test t = new Test();
            t.name = "Test 1";
            // Overwrites any name on the point, so every run script holds Test 1 / Point A, as the
            // field notes and log checks expect.
            tp.name = "Point A";
            t.testpointlist.Add(tp);
            tsf.testlist.Add(t);
            return WriteScript("run", tsf);
        }

        private static TestPoint LoadPoint()
        {
            // Takes snapshots at start and end, turns the load bank on and completes
            // automatically: 20 % for 2, then 40 kW for 2, which the run test times at about two
            // seconds each.
            return new TestPoint { snapstart = true, snapend = true, enableLoadBank = true, autocomplete = true,
                initialload = 20, initialloadtype = "%", initialloaddur = 2, testload = 40, testloadtype = "KW", testloaddur = 2 };
        }

        private bool PointShowsComplete()
        {
            // Column 1 of the first point row reads Yes once the point completes.
            return Ctl<ListView>(m_Dialog, "listTestPoints").Items[0].SubItems[1].Text == "Yes";
        }

        private string LogText()
        {
            return Ui.Run(() => Get<TextBox>(m_Main, "txtLogs").Text);
        }

        private static float AppliedKW()
        {
            // The load the bank reports applying over Modbus, as opposed to m_AppliedResLoad, the
            // load Multi-View requested.
            return MainForm.m_LoadbankList[0].GetModbusVals().appkw;
        }

        // Closes the message box with that caption (the runtime's own window) and returns its text.
        private static string TakeMessageBox(string caption)
        {
            Form box = null;
            // Matched by caption among the visible open forms.
            Assert.True(Ui.WaitFor(() => (box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.Text == caption)) != null));
            return Ui.Run(() =>
            {
                string text = Get<string>(box, "msgbox_text");
                box.Close();
                return text;
            });
        }

        private static TestScriptFile Read(string fpath)
        {
            TestScriptFile tsf = new TestScriptFile();
            // ReadTestScriptFile returns 0 on success and fills tsf by ref.
            Assert.Equal(0, TestScriptDialog.ReadTestScriptFile(fpath, ref tsf));
            return tsf;
        }

        [Fact]
        public void NewFromTemplateMakesScriptWithNewDescriptionAndRevision()
        {
            TestScriptFile template = new TestScriptFile();
            template.desc = "Template";
            template.rev = "1";
            Test t = new Test();
            t.name = "Transfer";
            t.testpointlist.Add(new TestPoint { name = "Open" });
            template.testlist.Add(t);
            string source = WriteScript("template", template);
            string dest = Path.Combine(m_Dir, "new.TestScript");
            OpenDialog(source);

            // The new-script dialog starts with the open script as its source.
            NewScriptDialog dlg = OpenModal<NewScriptDialog>("butNew");
            Ui.Run(() =>
            {
                Assert.Equal(source, dlg.m_SourceScriptPath);
                // The template content and the destination are set on the dialog's public fields
                // directly.
                dlg.m_TestScriptFile = Read(source);
                dlg.m_DestScriptPath = dest;
                Ctl<TextBox>(dlg, "txtScriptDesc").Text = "Site B";
                Ctl<TextBox>(dlg, "txtScriptRev").Text = "2";
                Ctl<Button>(dlg, "butCreate").PerformClick();
            });

            // After creating, the main dialog switches to the new file and shows its description
            // and tests.
            Assert.True(Ui.WaitFor(() => Ctl<TextBox>(m_Dialog, "txtScriptPath").Text == dest));
            TestScriptFile made = Read(dest);
            Assert.Equal("Site B", made.desc);
            Assert.Equal("2", made.rev);
            // The template's tests and points carry over; only desc and rev change.
            Assert.Equal("Open", made.testlist.Single().testpointlist.Single().name);
            Ui.Run(() =>
            {
                Assert.Equal("Site B", Ctl<TextBox>(m_Dialog, "txtScriptDesc").Text);
                Assert.Equal("Transfer", Ctl<ListView>(m_Dialog, "listTests").Items[0].Text);
            });
        }

        [Fact]
        public void EditsAreSavedWhenTheEditorClosesAndReadBack()
        {
            string fpath = WriteScript("edit", new TestScriptFile());
            OpenDialog(fpath);

            TestScriptEditorDialog editor = OpenModal<TestScriptEditorDialog>("butEdit");
            Ui.Run(() =>
            {
                List<Test> testlist = new List<Test>();
                // GetTestList hands back the list the editor works on; the saved file below shows
                // that tests added to it were kept.
                TestScriptDialog.GetTestList(ref testlist);
                foreach (string name in new[] { "Test 1", "Test 2" })
                {
                    Test t = new Test();
                    t.name = name;
                    t.testpointlist.Add(new TestPoint { name = "Point A", snapstart = true, snapend = true, enableLoadBank = true,
                        autocomplete = true, initialload = 20, initialloadtype = "%", initialloaddur = 5, testload = 40,
                        testloadtype = "KW", testloaddur = 10 });
                    testlist.Add(t);
                }
                // OK closes the editor, and the script file is saved as it closes.
                Ctl<Button>(editor, "butOK").PerformClick();
            });
            Assert.True(Ui.WaitFor(() => !editor.Visible && Ctl<ListView>(m_Dialog, "listTests").Items.Count == 2));

            TestScriptFile saved = Read(fpath);
            Assert.Equal(new[] { "Test 1", "Test 2" }, saved.testlist.Select(t => t.name));
            TestPoint tp = saved.testlist[1].testpointlist.Single();
            Assert.True(tp.snapstart && tp.snapend && tp.enableLoadBank && tp.autocomplete);
            // Loads and durations are compared together with their units, so a swapped unit or
            // field shows up.
            Assert.Equal(new object[] { 20, "%", 5, 40, "KW", 10 },
                new object[] { tp.initialload, tp.initialloadtype, tp.initialloaddur, tp.testload, tp.testloadtype, tp.testloaddur });

            Ui.Run(() => m_Dialog.Close());
            // Reopening in a fresh dialog proves the saved points are read back from the file.
            OpenDialog(fpath);
            Ui.Run(() => Assert.Equal("Point A", Ctl<ListView>(m_Dialog, "listTestPoints").Items[0].Text));
        }
    
        [Fact]
        public void RunAppliesTheLoadsTakesSnapshotsAndMarksThePointComplete()
        {
            string fpath = WritePoint(LoadPoint());
            OpenMainAndScript(fpath);

            Ui.Run(() => Ctl<Button>(m_Dialog, "butRun").PerformClick());
            // The script file is marked active as soon as Run is pressed.
            Assert.True(Read(fpath).currtestactive);
            List<float> requested = new List<float>();
            List<float> applied = new List<float>();
            Stopwatch watch = Stopwatch.StartNew();
            long initialloadms = 0, testloadms = 0;
            // Every 20 ms, until the point reads Complete or 15 s pass, records each change in the
            // requested load and in the bank's reported load. It also records when 20 and 40 kW
            // were requested.
            while (!Ui.Run(() => PointShowsComplete()) && watch.ElapsedMilliseconds < 15000)
            {
                float kw = MainForm.m_LoadbankList[0].m_AppliedResLoad;
                if (requested.Count == 0 || requested.Last() != kw)
                {
                    requested.Add(kw);
                    if (kw == 20)
                        initialloadms = watch.ElapsedMilliseconds;
                    if (kw == 40)
                        testloadms = watch.ElapsedMilliseconds;
                }
                if (applied.Count == 0 || applied.Last() != AppliedKW())
                    applied.Add(AppliedKW());
                System.Threading.Thread.Sleep(20);
            }
            long endms = watch.ElapsedMilliseconds;
            // The loop can stop on Complete before it sees the request drop, so the final value is
            // sampled once more.
            if (requested.Last() != 0)
                requested.Add(MainForm.m_LoadbankList[0].m_AppliedResLoad);

            // Expected path: idle 0, then 20 % of 100 kW = 20, then the 40 kW test load, then 0
            // after completion.
            Assert.Equal(new float[] { 0, 20, 40, 0 }, requested);
            // Each stage must last about its 2 s duration, with some slack.
            Assert.InRange(testloadms - initialloadms, 1800, 3000);
            Assert.InRange(endms - testloadms, 1800, 3500);
            // The bank must have reported each load at some sample, not only been asked for it.
            Assert.Contains(20f, applied);
            Assert.Contains(40f, applied);
            Assert.True(Ui.WaitFor(() => AppliedKW() == 0));
            TestScriptFile saved = Read(fpath);
            Assert.True(saved.testlist[0].testpointlist[0].complete);
            Assert.False(saved.currtestactive);
            // The saved script keeps the name of the point just run after the run ends.
            Assert.Equal("Point A", saved.currtestpointname);
            FileHeader hdr = new FileHeader();
            List<FieldNotesLogFile.FieldNote> notes = new List<FieldNotesLogFile.FieldNote>();
            Assert.True(FieldNotesLogFile.ImportFieldNotes(Path.Combine(m_Dir, "m1", "Site1", "FieldNotes.lgd"), ref hdr, notes));
            // The start and end snapshots each add a field note named after the test and point.
            Assert.Equal(new[] { "Test 1 - Point A - Start", "Test 1 - Point A - Complete" }, notes.Select(n => n.fieldnote));
            Assert.Contains("Test Point Complete, Test 1 - Point A", LogText());
        }

        [Fact]
        public void CloseOfMultiViewIsRefusedOnceWhileAPointRuns()
        {
            // A default point has no load and no auto-completion, so it stays Running until
            // Complete is pressed.
            OpenMainAndScript(WritePoint(new TestPoint()));
            Ui.Run(() => Ctl<Button>(m_Dialog, "butRun").PerformClick());
            Assert.True(Ui.WaitFor(() => Ctl<Label>(m_Dialog, "labRunStatus").Text.StartsWith("Running")));
            // m_CancelClose is set while a point runs.
            Assert.True(m_Dialog.m_CancelClose);

            Ui.Run(() => m_Main.Close());
            Ui.Run(() =>
            {
                // The first close of the main window is refused and clears the flag, so both
                // windows stay open.
                Assert.True(m_Main.Visible && m_Dialog.Visible);
                Assert.False(m_Dialog.m_CancelClose);
                Assert.True(Ctl<Button>(m_Dialog, "butComplete").Enabled);
                // Completing by hand ends the run, and the flag stays clear afterwards.
                Ctl<Button>(m_Dialog, "butComplete").PerformClick();
            });
            Assert.True(Ui.WaitFor(() => PointShowsComplete()));
            Assert.False(m_Dialog.m_CancelClose);
        }

        [Fact]
        public void FailingStepStopsTheRunWithTheLoadRemoved()
        {
            TestPoint tp = LoadPoint();
            // A 1 s initial load and a 30 s test load keep the point at 40 kW long enough to halt
            // the monitor before auto-completion.
            tp.initialloaddur = 1;
            tp.testloaddur = 30;
            string fpath = WritePoint(tp);
            OpenMainAndScript(fpath);

            // The monitors stop sampling under the test load: the end snapshot fails.
            Ui.Run(() => Ctl<Button>(m_Dialog, "butRun").PerformClick());
            Assert.True(Ui.WaitFor(() => AppliedKW() == 40));
            // Halting the monitor under load and then pressing Complete makes the end snapshot
            // fail.
            Ui.Run(() => Call(m_Main, "butStop_Click", null, EventArgs.Empty));
            Ui.Run(() => Ctl<Button>(m_Dialog, "butComplete").PerformClick());
            // Two boxes appear in order: the snapshot error, then the stop reason under the test
            // and point name.
            Assert.Equal("G3S1: Monitor must be sampling to record snapshot.", TakeMessageBox("Error"));
            Assert.Equal("Test 1 - Point A\r\nComplete Snapshot failed", TakeMessageBox("Test Point Stopped"));
            // The requested load is already 0 once the boxes are gone, and the bank's reported
            // load follows it down.
            Assert.Equal(0f, MainForm.m_LoadbankList[0].m_AppliedResLoad);
            Assert.True(Ui.WaitFor(() => AppliedKW() == 0));
            // The failed point is not marked complete, and the script is no longer active.
            Assert.False(Read(fpath).testlist[0].testpointlist[0].complete);
            Assert.False(Read(fpath).currtestactive);

            // Not sampling at the start: nothing is loaded.
            Ui.Run(() => Ctl<Button>(m_Dialog, "butRun").PerformClick());
            // The monitor is still halted, so the second run is refused before any load is
            // applied.
            Assert.Equal("G3S1: All selected monitors need to be in a Sampling state.", TakeMessageBox("Error"));
            Assert.Equal("Test 1 - Point A\r\nMonitors not Sampling", TakeMessageBox("Test Point Stopped"));
            Assert.Equal(0f, MainForm.m_LoadbankList[0].m_AppliedResLoad);
            Assert.Contains("*** Error *** Test Point Stopped, Test 1 - Point A, Monitors not Sampling", LogText());
            // After the refusal the Run button is enabled again and the close guard is cleared.
            Assert.True(Ui.WaitFor(() => Ctl<Button>(m_Dialog, "butRun").Enabled && !m_Dialog.m_CancelClose));
        }

        [Fact]
        public void RunLoadsTheSimulatorWaveformNamedOrConfiguredForTheStateChange()
        {
            // simfname names a waveform for simulator state 3; simstartstate 1 and simendstate 2
            // are used once simfname is empty.
            string fpath = WritePoint(new TestPoint { simfname = "named.csv", simnewstate = 3, simstartstate = 1, simendstate = 2 });
            OpenMainAndScript(fpath);
            string monsys = Path.Combine(m_Dir, "m1", "MonSys.log");
            File.WriteAllText(Path.Combine(m_Dir, "m1", "named.csv"), "230,50,1,50");
            // Placed in the monitor folder m1; SimConfig.csv pairs the change from state 1 to
            // state 2 with swell.csv.
            File.WriteAllText(Path.Combine(m_Dir, "m1", "SimConfig.csv"), "1,2,swell.csv\n");
            File.WriteAllText(Path.Combine(m_Dir, "m1", "swell.csv"), "300,80,0.95,60");

            // The first pass uses the named file; the second, with simfname cleared, uses the 1 →
            // 2 row of SimConfig.csv.
            foreach (string expected in new[] { "Simulator state 3, waveform named.csv", "Simulator state 2, waveform swell.csv" })
            {
                Ui.Run(() => Ctl<Button>(m_Dialog, "butRun").PerformClick());
                Assert.True(Ui.WaitFor(() => Ctl<Label>(m_Dialog, "labRunStatus").Text.StartsWith("Running")));
                // Each waveform load is confirmed in the monitor's MonSys.log while the point
                // runs.
                Assert.Contains(expected, File.ReadAllText(monsys));
                Ui.Run(() => Ctl<Button>(m_Dialog, "butComplete").PerformClick());
                Assert.True(Ui.WaitFor(() => PointShowsComplete()));
                Ui.Run(() =>
                {
                    List<TestPoint> testpointlist = new List<TestPoint>();
                    TestScriptDialog.GetTestPointList("Test 1", ref testpointlist);
                    // Clears simfname on the dialog's in-memory point, so the next run falls back
                    // to SimConfig.csv.
                    testpointlist[0].simfname = "";
                });
            }
            // swell.csv's 300 V shows on the monitor row as a line-to-line voltage of 300 × √3 ≈
            // 519.6 V.
            Assert.True(Ui.WaitFor(() => Math.Abs((float)Row("G3S1")["L1L2Volts"] - 300 * Math.Sqrt(3)) < 1));
            // No Error box may be left open along the way.
            Assert.DoesNotContain(Ui.Run(() => Application.OpenForms.Cast<Form>().Select(f => f.Text).ToList()), t => t == "Error");
        }

        [Fact]
        public void CreateWithoutDestinationAsksForOneAndKeepsTheDialogOpen()
        {
            OpenDialog(WriteScript("current", new TestScriptFile()));
            NewScriptDialog dlg = OpenModal<NewScriptDialog>("butNew");
            // Queued, because the missing destination makes the handler show a modal message box.
            Ui.Run(() => dlg.BeginInvoke((Action)(() => Ctl<Button>(dlg, "butCreate").PerformClick())));
            Assert.Equal("Please choose a Destination file.", TakeMessageBox("Error"));
            // The new-script dialog stays open so a destination can still be chosen.
            Assert.True(Ui.Run(() => dlg.Visible));
        }

        [Fact]
        public void CopyingATestTwiceGivesEachCopyItsOwnName()
        {
            TestScriptFile tsf = new TestScriptFile();
            Test t = new Test();
            t.name = "Transfer";
            t.testpointlist.Add(new TestPoint { name = "Open" });
            tsf.testlist.Add(t);
            string fpath = WriteScript("copy", tsf);
            OpenDialog(fpath);

            TestScriptEditorDialog editor = OpenModal<TestScriptEditorDialog>("butEdit");
            for (int i = 0; i < 2; i++)
            {
                // Selects the original first test, which is the one copied on each pass.
                Ui.Run(() => Ctl<ListView>(editor, "listTests").Items[0].Selected = true);
                Ui.Run(() => editor.BeginInvoke((Action)(() => Ctl<Button>(editor, "butCopyTest").PerformClick())));
                Form box = Ui.WaitForForm(f => f.Text == "Copy Test?");
                // Setting DialogResult on the modal confirmation box closes it with OK.
                Ui.Run(() => box.DialogResult = DialogResult.OK);
                // Each confirmed copy adds one test: 2 after the first pass, 3 after the second.
                Assert.True(Ui.WaitFor(() => Ctl<ListView>(editor, "listTests").Items.Count == i + 2));
            }
            Ui.Run(() => Ctl<Button>(editor, "butOK").PerformClick());
            Assert.True(Ui.WaitFor(() => !editor.Visible));
            List<string> names = Read(fpath).testlist.Select(x => x.name).ToList();
            // All three names must differ, so the second copy cannot reuse the first copy's name.
            Assert.Equal(3, names.Distinct().Count());
        }
    }
}
