/*
 * Drives Multi-View's monitor commands end to end. Each test starts monitors through
 * Monitors.Start on 127.0.2.n, opens the main form and refreshes until those monitors report live
 * readings. It then selects their rows and calls the form's private button handlers by reflection.
 * Results are read back from the static m_LocMonTable rows, the log text box, the status labels
 * and the files each monitor keeps in its own folder. Handlers that show a modal box are queued
 * with BeginInvoke so the test can find and close that box. Dispose closes the form, stops every
 * monitor started and deletes the per-test folder.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using G3Live;
using SitePrep;
using StandIn;
using Xunit;
using MainForm = Multi_View.MultiView;

namespace MultiView.Tests
{
    // Multi-View's monitor jobs through its own handlers against stand-in monitors at 127.0.2.x.
    public class MonitorTests : IDisposable
    {
        /// <summary>
        /// Includes Static so the same flags reach both the static m_LocMonTable and the form's
        /// instance controls and handlers.
        /// </summary>
        private const BindingFlags ALL = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        /// <summary>
        /// A fresh GUID gives each test class instance its own folder, so runs do not share monitor
        /// files; each monitor writes under an m&lt;n&gt; subfolder of it.
        /// </summary>
        private readonly string m_Folder = Path.Combine(Path.GetTempPath(), "g3tests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Holds every monitor this test starts, so Dispose can stop them even when an assertion
        /// fails part way through.
        /// </summary>
        private readonly List<IDisposable> m_Monitors = new List<IDisposable>();
        private MainForm m_View;

        public void Dispose()
        {
            // Null when a test failed before OpenAndSelect built the form.
            if (m_View != null)
                Ui.Run(() => m_View.Close());
            foreach (IDisposable m in m_Monitors)
                m.Dispose();
            // Recursive, because each monitor's site folders and logs live under it.
            Directory.Delete(m_Folder, true);
        }

        // Monitor n: G3Tn at 127.0.2.n, site Siten; 277 V, 100 A, PF 0.9, 60 Hz, THD 2 % and 5 %.
        private IDisposable StartMonitor(int n)
        {
            // Comma-separated fields: address, system ID, site ID, data folder, then the readings
            // listed above.
            IDisposable m = Monitors.Start("127.0.2." + n + ",G3T" + n + ",Site" + n + "," + Path.Combine(m_Folder, "m" + n) + ",277,100,0.9,60,2,5");
            m_Monitors.Add(m);
            return m;
        }

        private string MonitorFile(int n, string fname)
        {
            return Path.Combine(m_Folder, "m" + n, fname);
        }

        /// <summary>
        /// Static because m_LocMonTable is a static field, read with a null target. Returns the
        /// first row whose SystemID is G3T&lt;n&gt;, or null until discovery has added it.
        /// </summary>
        private static DataRow Row(int n)
        {
            DataTable table = (DataTable)typeof(MainForm).GetField("m_LocMonTable", ALL).GetValue(null);
            return table.Rows.Cast<DataRow>().FirstOrDefault(r => (string)r["SystemID"] == "G3T" + n);
        }

        private static bool HasStatus(int n, string status)
        {
            // Returns false rather than throwing while the row is missing, so it can be polled
            // repeatedly.
            return (Row(n) != null) && ((string)Row(n)["Status"] == status);
        }

        private static bool HasLiveValues(int n)
        {
            // Freq must hold a boxed float other than float.MaxValue. The stop test shows that
            // float.MaxValue is what a halted monitor's readings hold, so this check tells real
            // readings apart from the empty value.
            return HasStatus(n, "Sampling") && (Row(n)["Freq"] is float) && ((float)Row(n)["Freq"] != float.MaxValue);
        }

        private static void AssertNear(double expected, object actual, double tolerance)
        {
            // The cast needs a boxed float; a double or DBNull in the cell throws instead of
            // failing the range check.
            Assert.InRange((float)actual, expected - tolerance, expected + tolerance);
        }

        // Opens Multi-View, refreshes until the monitors show live values, and selects them.
        private void OpenAndSelect(params int[] monitors)
        {
            // This is a static field, so it is set before the form exists; the refresh then
            // broadcasts on the loopback range where the 127.0.2.x monitors listen.
            MainForm.m_BroadcastAddress = "127.255.255.255";
            m_View = Ui.Run(() => { MainForm v = new MainForm(); v.Show(); return v; });
            Click("butRefresh_Click");
            // Passes only when every listed monitor has a row that is Sampling with a real
            // frequency.
            Assert.True(Ui.WaitFor(() => monitors.All(HasLiveValues)));
            // The handlers under test act on the rows marked Selected.
            Ui.Run(() => { foreach (int n in monitors) Row(n)["Selected"] = true; });
        }

        private object Invoke(string method, params object[] args)
        {
            // Matches by name and parameter count only, so button handlers are found by passing
            // two arguments and ViewSysLog by passing its two strings.
            return typeof(MainForm).GetMethods(ALL).First(m => (m.Name == method) && (m.GetParameters().Length == args.Length)).Invoke(m_View, args);
        }

        private object Call(string method, params object[] args)
        {
            return Ui.Run(() => Invoke(method, args));
        }

        private void Click(string handler)
        {
            // Passes a null sender and EventArgs.Empty.
            Call(handler, null, EventArgs.Empty);
        }

        private T Field<T>(string name)
        {
            // Reads a private control field of the form by name.
            return Ui.Run(() => (T)typeof(MainForm).GetField(name, ALL).GetValue(m_View));
        }

        private void SetText(string textbox, string text)
        {
            TextBox box = Field<TextBox>(textbox);
            Ui.Run(() => box.Text = text);
        }

        private string Text(string control)
        {
            Control c = Field<Control>(control);
            return Ui.Run(() => c.Text);
        }

        private string LogText()
        {
            return Text("txtLogs");
        }

        // Runs the handler, closes the message box it shows with that caption, and waits for the log to tell logged.
        private void ClickThroughMessage(string handler, string caption, string logged)
        {
            // BeginInvoke queues the handler and returns at once. A direct call would block inside
            // the handler's modal message box, and the test could never reach the box to close it.
            Ui.Run(() => m_View.BeginInvoke((Action)(() => Invoke(handler, null, EventArgs.Empty))));
            Form box = Ui.WaitForForm(f => f.Text == caption);
            Ui.Run(() => box.Close());
            // The log text is passed as the failure message, so a mismatch shows what was actually
            // logged.
            Assert.True(Ui.WaitFor(() => LogText().Contains(logged)), LogText());
        }

        private List<FieldNotesLogFile.FieldNote> FieldNotes(int n, string site)
        {
            FileHeader hdr = new FileHeader();
            List<FieldNotesLogFile.FieldNote> notes = new List<FieldNotesLogFile.FieldNote>();
            // ImportFieldNotes returns true on a good read and fills notes. The file lives under
            // the site ID's subfolder of the monitor folder.
            Assert.True(FieldNotesLogFile.ImportFieldNotes(MonitorFile(n, Path.Combine(site, "FieldNotes.lgd")), ref hdr, notes));
            return notes;
        }

        [Fact]
        public void Refresh_ListsMonitorsWithSiteIDsAndLiveValues()
        {
            StartMonitor(1);
            StartMonitor(2);
            OpenAndSelect(1, 2);
            Ui.Run(() =>
            {
                Assert.Equal("Site2", Row(2)["SiteID"]);
                // Worked values: 277 × 100 × 0.9 / 1000 = 24.93 kW. Reactive power uses √(1 −
                // 0.9²) = 0.436, giving 12.07 kVAR. Line-to-line voltage is 277 × √3 ≈ 479.8 V.
                AssertNear(277 * 100 * 0.9 / 1000, Row(1)["L1KW"], 0.1);
                AssertNear(277 * 100 * Math.Sqrt(1 - 0.81) / 1000, Row(1)["L2KVAR"], 0.1);
                AssertNear(277 * Math.Sqrt(3), Row(1)["L1L2Volts"], 1);
                // L3ITHD must carry the 5 given as the last start value.
                AssertNear(5, Row(2)["L3ITHD"], 0.01);
                AssertNear(60, Row(2)["Freq"], 0.01);
            });
        }

        // Monitor 12 stops and starts again at a new address, as after a new DHCP lease.
        [Fact]
        public void Rescan_MovesAKnownMonitorToItsNewAddressWhereStopReachesIt()
        {
            IDisposable monitor = StartMonitor(12);
            OpenAndSelect(12);
            monitor.Dispose();
            // Uses the same system ID G3T12 and the same m12 folder, but at address .13, so
            // Multi-View sees a known monitor at a new address.
            m_Monitors.Add(Monitors.Start("127.0.2.13,G3T12,Site12," + Path.Combine(m_Folder, "m12") + ",277,100,0.9,60,2,5"));
            Click("butRefresh_Click");
            // The existing G3T12 row must take the new address and go live again; the Stop below
            // then proves commands follow the updated address.
            Assert.True(Ui.WaitFor(() => ((string)Row(12)["IPAddrStr"] == "127.0.2.13") && HasLiveValues(12)));
            Click("butStop_Click");
            Assert.True(Ui.WaitFor(() => HasStatus(12, "Halted")));
        }

        [Fact]
        public void StopAndStart_ChangeTheMonitorsSampleState()
        {
            StartMonitor(3);
            OpenAndSelect(3);
            Click("butStop_Click");
            // Halting also sets the readings to float.MaxValue.
            Assert.True(Ui.WaitFor(() => HasStatus(3, "Halted") && ((float)Row(3)["L1KW"] == float.MaxValue)));
            Click("butStart_Click");
            Assert.True(Ui.WaitFor(() => HasLiveValues(3)));
            // Both commands are logged as "<command>, <system ID>".
            Assert.Contains("Stop, G3T3", LogText());
            Assert.Contains("Start, G3T3", LogText());
        }

        [Fact]
        public void StoppedMonitor_ShowsFailedAndStartReportsConnectFail()
        {
            IDisposable monitor = StartMonitor(4);
            OpenAndSelect(4);
            monitor.Dispose();
            // With the monitor gone, polling turns its status to N/A without any click.
            Assert.True(Ui.WaitFor(() => HasStatus(4, "N/A")));
            // Start then fails to connect, shows a Connect Fail box and logs the failure.
            ClickThroughMessage("butStart_Click", "Connect Fail", "Start, G3T4 - Failed");
            Assert.Contains("G3T4: Unable to connect.", LogText());
        }

        [Fact]
        public void Snapshot_StoresEventFileAndItsFieldNote()
        {
            StartMonitor(5);
            OpenAndSelect(5);
            SetText("txtSnapshotFieldNote", "snap note");
            Click("butSnapshot_Click");
            Assert.Equal("Complete - 1 Monitors", Text("labSnapshotStatus"));
            // The stored snapshot ES1.lgd must match the monitor's ESX.lgd byte for byte.
            Assert.Equal(File.ReadAllBytes(MonitorFile(5, "Site5/ESX.lgd")), File.ReadAllBytes(MonitorFile(5, "Site5/ES1.lgd")));
            FieldNotesLogFile.FieldNote note = FieldNotes(5, "Site5").Single();
            // The note carries evid 1, matching the number in the ES1 file name.
            Assert.Equal(1, note.evid);
            Assert.Equal("snap note", note.fieldnote);
        }

        [Fact]
        public void Snapshot_OfHaltedMonitorFails()
        {
            StartMonitor(6);
            OpenAndSelect(6);
            Click("butStop_Click");
            ClickThroughMessage("butSnapshot_Click", "Error", "G3T6: Monitor must be sampling to record snapshot.");
            // A halted monitor is counted as failed in the status label, and no ES1 file is
            // written.
            Assert.Equal("Complete - 1 Monitors 1 Failed", Text("labSnapshotStatus"));
            Assert.False(File.Exists(MonitorFile(6, "Site6/ES1.lgd")));
        }

        [Fact]
        public void WaveformStartAndStop_ShowInStatusWithFieldNote()
        {
            StartMonitor(7);
            OpenAndSelect(7);
            SetText("edWCDuration", "6000");
            SetText("txtWCFieldNote", "wave note");
            Click("butStartWC_Click");
            // Starting sets the status to Waveform and writes the waveform field note straight
            // away.
            Assert.True(Ui.WaitFor(() => HasStatus(7, "Waveform")));
            Assert.Equal("wave note", FieldNotes(7, "Site7").Single().fieldnote);
            Click("butStopWC_Click");
            // Stopping returns the monitor to Sampling.
            Assert.True(Ui.WaitFor(() => HasStatus(7, "Sampling")));
            Assert.Equal("Stop Complete - 1 Monitors", Text("labWaveformStatus"));
        }

        [Fact]
        public void SaveFieldNote_WritesNoteWithMonitorTime()
        {
            StartMonitor(8);
            OpenAndSelect(8);
            SetText("txtFieldNote", "field note");
            Click("butSaveFieldNote_Click");
            FieldNotesLogFile.FieldNote note = FieldNotes(8, "Site8").Single();
            Assert.Equal("field note", note.fieldnote);
            // This note has evid 0, whereas the snapshot note carries 1.
            Assert.Equal(0, note.evid);
            // The note time is compared with UTC and must be 0 to 30 s old, so it cannot lie ahead
            // of the test's clock.
            Assert.InRange((DateTime.UtcNow - note.dt).TotalSeconds, 0, 30);
        }

        [Fact]
        public void NewSite_WritesSiteIDAndSetupFileConfig()
        {
            StartMonitor(9);
            OpenAndSelect(9);
            // The monitor is halted first; the refusal test shows that New Site rejects a sampling
            // monitor.
            Click("butStop_Click");
            string setup = Path.Combine(m_Folder, "test.RxSetup");
            // Setup file of key=value lines. loginterval, overvolts and ntpserver are read back
            // below to prove each one reached the monitor.
            File.WriteAllText(setup, "devtype=1\nloginterval=2\nntpserver=127.0.2.250\novervolts=300\n");
            // Queued with BeginInvoke because the handler shows NewSiteDialog modally and would
            // otherwise block this call.
            Ui.Run(() => m_View.BeginInvoke((Action)(() => Invoke("butNewSite_Click", null, EventArgs.Empty))));
            Multi_View.NewSiteDialog dlg = (Multi_View.NewSiteDialog)Ui.WaitForForm(f => f is Multi_View.NewSiteDialog);
            Ui.Run(() =>
            {
                ((TextBox)typeof(Multi_View.NewSiteDialog).GetField("txtSiteID", ALL).GetValue(dlg)).Text = "NewSite9";
                ((CheckBox)typeof(Multi_View.NewSiteDialog).GetField("chkSetTime", ALL).GetValue(dlg)).Checked = true;
                // The setup path is assigned to the dialog's public field directly instead of
                // through a control.
                dlg.m_SetupFPath = setup;
                typeof(Multi_View.NewSiteDialog).GetMethod("butOK_Click", ALL).Invoke(dlg, new object[] { null, EventArgs.Empty });
            });
            // Checks the log line first, then the row's SiteID, then the new NewSite9 folder in
            // the monitor's data folder.
            Assert.True(Ui.WaitFor(() => LogText().Contains("New Site NewSite9 G3T9")), LogText());
            Assert.True(Ui.WaitFor(() => (string)Row(9)["SiteID"] == "NewSite9"));
            Assert.True(Directory.Exists(MonitorFile(9, "NewSite9")));
            G3Client client = new G3Client("127.0.2.9");
            // A separate client connects straight to the monitor; this assertion treats a Connect
            // result of 0 as success.
            Assert.Equal(0, client.Connect());
            byte[] payload;
            MSG_ALARM_CONFIG_RESP alarms = new MSG_ALARM_CONFIG_RESP();
            Assert.Equal(G3Commands.ReturnCodes.OK, new G3Commands().ReadSysConfig(client, out payload));
            Assert.Equal(G3Commands.ReturnCodes.OK, new G3Commands().GetAlarmConfig(client, ref alarms));
            client.Disconnect();
            // The raw system-config payload becomes MSG_SYS_CONFIG to check loginterval; overvolts
            // comes back in the alarm config instead.
            MSG_SYS_CONFIG config = G3Protocol.FromBytes<MSG_SYS_CONFIG>(payload);
            Assert.Equal(2, config.loginterval);
            Assert.Equal(300, alarms.alarmcfg.overvolts);
            string monlog = File.ReadAllText(MonitorFile(9, "MonSys.log"));
            // The time setting and the NTP server both leave a trace in the monitor's own system
            // log.
            Assert.Contains("Time set", monlog);
            Assert.Contains("NTP started, server 127.0.2.250", monlog);
        }

        [Fact]
        public void NewSite_RefusesSamplingMonitorAndExistingSiteID()
        {
            StartMonitor(10);
            OpenAndSelect(10);
            // The first attempt, made while the monitor is sampling, is refused with an error box
            // and never reaches the dialog.
            ClickThroughMessage("butNewSite_Click", "Error", "G3T10: Monitor is still sampling.");
            Click("butStop_Click");
            // A folder named Used in the monitor's data folder makes that site ID already taken.
            Directory.CreateDirectory(MonitorFile(10, "Used"));
            Ui.Run(() => m_View.BeginInvoke((Action)(() => Invoke("butNewSite_Click", null, EventArgs.Empty))));
            Multi_View.NewSiteDialog dlg = (Multi_View.NewSiteDialog)Ui.WaitForForm(f => f is Multi_View.NewSiteDialog);
            Ui.Run(() =>
            {
                ((TextBox)typeof(Multi_View.NewSiteDialog).GetField("txtSiteID", ALL).GetValue(dlg)).Text = "Used";
                dlg.m_SetupFPath = "";
                typeof(Multi_View.NewSiteDialog).GetMethod("butOK_Click", ALL).Invoke(dlg, new object[] { null, EventArgs.Empty });
            });
            Form box = Ui.WaitForForm(f => f.Text == "Error");
            Ui.Run(() => box.Close());
            Assert.True(Ui.WaitFor(() => LogText().Contains("G3T10: This Site ID already exists.")), LogText());
            // The refused rename leaves the row's SiteID unchanged.
            Assert.Equal("Site10", Row(10)["SiteID"]);
        }

        [Fact]
        public void ViewSysLog_FetchesTheMonitorsSystemLog()
        {
            StartMonitor(11);
            OpenAndSelect(11);
            Click("butStop_Click");
            // Removes copies left in the shared temp folder by earlier runs, so Single below sees
            // only this fetch.
            foreach (string old in Directory.GetFiles(Path.GetTempPath(), "*G3T11_MonSys.log"))
                File.Delete(old);
            // Called directly with the monitor's address and system ID rather than through a
            // button.
            Call("ViewSysLog", "127.0.2.11", "G3T11");
            string fetched = Directory.GetFiles(Path.GetTempPath(), "*G3T11_MonSys.log").Single();
            // The fetched copy must equal the monitor's MonSys.log, including its sample-state
            // line.
            Assert.Equal(File.ReadAllText(MonitorFile(11, "MonSys.log")), File.ReadAllText(fetched));
            Assert.Contains("Sample state 0", File.ReadAllText(fetched));
            File.Delete(fetched);
        }
    }
}
