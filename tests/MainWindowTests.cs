/*
 * Tests the main window's jobs end to end against monitors started with StandIn.Monitors at
 * 127.0.3.n, each with a data folder under a per-instance temporary directory. The constructor and
 * Dispose both clear the window's registry key, group file and log, so saved column choices,
 * groups and log lines never carry over between tests. Each test opens a real window with Open,
 * then calls its private handlers and reads its private fields on the UI thread through Call and
 * Field. Monitor rows are read straight from the static m_LocMonTable.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Microsoft.Win32;
using StandIn;
using Xunit;
using MainForm = Multi_View.MultiView;

namespace MultiView.Tests
{
    // The main window's own jobs (discovery, subtotals, column choice, groups, log, closing) through
    // MultiView's handlers, against stand-in monitors at 127.0.3.x.
    public class MainWindowTests : IDisposable
    {
        /// <summary>
        /// Includes Static so the same flags also find static members such as m_LocMonTable.
        /// </summary>
        private const BindingFlags ALL = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        /// <summary>
        /// A fresh directory for each test instance, so monitor data folders never collide; Dispose
        /// deletes it.
        /// </summary>
        private readonly string m_Folder = Path.Combine(Path.GetTempPath(), "mainwin-" + Guid.NewGuid().ToString("N"));
        private readonly List<IDisposable> m_Monitors = new List<IDisposable>();
        private MainForm m_View;

        public MainWindowTests()
        {
            // Discovery broadcasts go to the loopback broadcast address.
            MainForm.m_BroadcastAddress = "127.255.255.255";
            ForgetSettings();
        }

        public void Dispose()
        {
            // The window closes before the monitors are stopped.
            if (m_View != null)
                Ui.Run(() => m_View.Close());
            foreach (IDisposable m in m_Monitors)
                m.Dispose();
            if (Directory.Exists(m_Folder))
                Directory.Delete(m_Folder, true);
            ForgetSettings();
        }

        // The window's saved settings, groups and log, which each test starts and leaves without.
        private static void ForgetSettings()
        {
            // Passing false means a missing key is not an error.
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\Rx Monitoring Svc.\MultiView", false);
            File.Delete(MainForm.GetMyAppDataFPath("GroupDefs.xml"));
            File.Delete(MainForm.GetMyAppDataFPath("MultiView.log"));
        }

        // Monitor n: MW3Tn at 127.0.3.n, site Siten; 120 V, 10 A, PF 0.9, so 3.24 kW in all.
        private void StartMonitor(int n)
        {
            // The 3.24 kW is 3 × 120 V × 10 A × 0.9, that is 3 × 1080 W.
            m_Monitors.Add(Monitors.Start("127.0.3." + n + ",MW3T" + n + ",Site" + n + "," + Path.Combine(m_Folder, "m" + n) + ",120,10,0.9,60,2,5"));
        }

        private void Open()
        {
            m_View = Ui.Run(() => { MainForm v = new MainForm(); v.Show(); return v; });
        }

        private object Call(string method, params object[] args)
        {
            // Methods are found on MultiView by name with ALL, so private and static ones work
            // too; each call runs on the UI thread.
            return Ui.Run(() => typeof(MainForm).GetMethod(method, ALL).Invoke(m_View, args));
        }

        private T Field<T>(string name)
        {
            return Ui.Run(() => (T)typeof(MainForm).GetField(name, ALL).GetValue(m_View));
        }

        private static IEnumerable<DataRow> Rows(int n)
        {
            // Read with a null instance because the field is static; a monitor has one row for
            // each group it belongs to.
            DataTable table = (DataTable)typeof(MainForm).GetField("m_LocMonTable", ALL).GetValue(null);
            return table.Rows.Cast<DataRow>().Where(r => (string)r["SystemID"] == "MW3T" + n);
        }

        private static int NodeRow(C1FlexGrid grid, string group)
        {
            // FirstOrDefault gives 0 when no node row matches. Row 0 is the header, so callers
            // test for a value above 0.
            return Enumerable.Range(1, grid.Rows.Count - 1).FirstOrDefault(r => grid.Rows[r].IsNode && (string)grid.Rows[r]["Group"] == group);
        }

        [Fact]
        public void Refresh_ListsEachMonitorWithItsAddressAndSite()
        {
            StartMonitor(1);
            Open();
            // The first monitor is found by the window's own discovery, with no click.
            Assert.True(Ui.WaitFor(() => Rows(1).Any()));
            StartMonitor(2);
            // The refresh button finds the monitor started after the window opened.
            Call("butRefresh_Click", null, EventArgs.Empty);
            Assert.True(Ui.WaitFor(() => Rows(2).Any()));
            Ui.Run(() =>
            {
                Assert.Equal("127.0.3.2", Rows(2).Single()["IPAddrStr"]);
                Assert.Equal("Site2", Rows(2).Single()["SiteID"]);
                Assert.Equal("127.0.3.1", Rows(1).Single()["IPAddrStr"]);
            });
        }

        [Fact]
        public void Values_RefreshWithASubtotalRowPerGroup()
        {
            MainForm.MonitorGroupList groups = new MainForm.MonitorGroupList();
            // The saved group file puts monitors 3 and 4 in group Bay before the window opens.
            groups.Add("Bay", "MW3T3");
            groups.Add("Bay", "MW3T4");
            MainForm.MVGroupDefFile.Save(MainForm.GetMyAppDataFPath("GroupDefs.xml"), groups);
            StartMonitor(3);
            StartMonitor(4);
            Open();
            C1FlexGrid grid = Field<C1FlexGrid>("gridMultiView");
            Func<float> bayKW = () =>
            {
                int node = NodeRow(grid, "Bay");
                // Sums the TotalKW of Bay's data rows only, leaving out the monitors' other rows.
                float sum = Rows(3).Concat(Rows(4)).Where(r => (string)r["Group"] == "Bay").Sum(r => (float)r["TotalKW"]);
                // Yields 0 unless the node row exists and shows exactly that sum.
                return ((node > 0) && ((float)grid.Rows[node]["TotalKW"] == sum)) ? sum : 0;
            };
            // Two monitors of 3.24 kW each give 6.48 kW, within 0.05.
            Assert.True(Ui.WaitFor(() => Math.Abs(bayKW() - 6.48f) < 0.05f));
            float first = Ui.Run(bayKW);
            // The readings keep refreshing, so a later subtotal must differ from the first and
            // stay positive.
            Assert.True(Ui.WaitFor(() => (bayKW() != first) && (bayKW() > 0)));
        }

        [Fact]
        public void ColumnBox_HidesItsColumnAndTheChoiceIsBackInANewWindow()
        {
            Open();
            // Control.OnClick on a CheckBox toggles it as a click would and fires the window's
            // handler.
            Ui.Run(() => typeof(Control).GetMethod("OnClick", ALL).Invoke(Field<CheckBox>("chkPPVolts"), new object[] { EventArgs.Empty }));
            Ui.Run(() => typeof(Control).GetMethod("OnClick", ALL).Invoke(Field<CheckBox>("chkLBIPAddr"), new object[] { EventArgs.Empty }));
            Assert.False(Ui.Run(() => Field<C1FlexGrid>("gridMultiView").Cols["L1L2Volts"].Visible));
            Assert.False(Ui.Run(() => Field<C1FlexGrid>("gridLoadbanks").Cols["IPAddrStr"].Visible));
            Ui.Run(() => m_View.Close());

            Open();
            // The phase-to-phase volts box hides L3L1Volts too, and the new window starts with
            // that column hidden.
            Assert.True(Ui.WaitFor(() => !Field<C1FlexGrid>("gridMultiView").Cols["L3L1Volts"].Visible));
            Ui.Run(() =>
            {
                Assert.False(Field<CheckBox>("chkPPVolts").Checked);
                Assert.False(Field<C1FlexGrid>("gridLoadbanks").Cols["IPAddrStr"].Visible);
                // L1Current is not under that box, so it stays visible.
                Assert.True(Field<C1FlexGrid>("gridMultiView").Cols["L1Current"].Visible);
            });
        }

        [Fact]
        public void Resize_KeepsTheGridsAndControlsInTheWindow()
        {
            Open();
            Ui.Run(() => m_View.Size = new System.Drawing.Size(1300, 900));
            Ui.Run(() =>
            {
                Control tabs = Field<Control>("tabMultiView");
                Control monitors = Field<Control>("gridMultiView");
                Control loadbanks = Field<Control>("gridLoadbanks");
                // From the bottom up: the tab control ends VERT_SPACING above the client area's
                // bottom, the load bank grid sits above the tabs, and the monitor grid ends
                // VERT_SPACING above the load bank grid.
                Assert.Equal(m_View.ClientSize.Height - MainForm.VERT_SPACING, tabs.Bottom);
                Assert.True(loadbanks.Bottom < tabs.Top);
                Assert.Equal(loadbanks.Top - MainForm.VERT_SPACING, monitors.Bottom);
                Assert.True(monitors.Right < m_View.ClientSize.Width);
            });
        }

        [Fact]
        public void AddToNewGroup_PutsTheMonitorInTheSavedGroupThatCollapses()
        {
            StartMonitor(5);
            Open();
            C1FlexGrid grid = Field<C1FlexGrid>("gridMultiView");
            Assert.True(Ui.WaitFor(() => Rows(5).Any()));
            Ui.Run(() =>
            {
                int row = Enumerable.Range(1, grid.Rows.Count - 1).First(r => !grid.Rows[r].IsNode && (string)grid.Rows[r]["SystemID"] == "MW3T5");
                grid.Rows[row].Selected = true;
                // m_RightMouseRow is set as a right-click on the row would leave it.
                typeof(MainForm).GetField("m_RightMouseRow", ALL).SetValue(m_View, row);
                // Queued because the handler shows the modal PromptForGroupDialog.
                m_View.BeginInvoke((Action)(() => typeof(MainForm).GetMethod("AddToNewGroup_Click", ALL).Invoke(m_View, new object[] { null, EventArgs.Empty })));
            });
            Form prompt = Ui.WaitForForm(f => f is Multi_View.PromptForGroupDialog);
            Ui.Run(() =>
            {
                prompt.Controls.Find("txtNewGroup", true)[0].Text = "Bay 5";
                ((Button)prompt.Controls.Find("butNGOK", true)[0]).PerformClick();
            });
            Assert.True(Ui.WaitFor(() => NodeRow(grid, "Bay 5") > 0));

            MainForm.MonitorGroupList saved = new MainForm.MonitorGroupList();
            MainForm.MVGroupDefFile.Load(MainForm.GetMyAppDataFPath("GroupDefs.xml"), ref saved);
            // The saved group file lists only MW3T5 under Bay 5.
            Assert.Equal(new[] { "MW3T5" }, saved.m_MonitorGroupList.Single(g => g.groupid == "Bay 5").monitors);
            Ui.Run(() =>
            {
                // The monitor keeps its row in the single-space group and gains a second row in
                // Bay 5; ordering puts " " first.
                Assert.Equal(new[] { " ", "Bay 5" }, Rows(5).Select(r => (string)r["Group"]).OrderBy(g => g));
                grid.Row = NodeRow(grid, "Bay 5");
                // The window's double-click handler, called while the node row is current,
                // collapses the group.
                typeof(MainForm).GetMethod("gridMultiView_DoubleClick", ALL).Invoke(m_View, new object[] { grid, EventArgs.Empty });
                Assert.True(grid.Rows[NodeRow(grid, "Bay 5")].Node.Collapsed);
            });
        }

        [Fact]
        public void Log_LinesGoToTheTabAndTheFileAndClearEmptiesBoth()
        {
            Open();
            string logfile = MainForm.GetMyAppDataFPath("MultiView.log");
            TextBox logs = Field<TextBox>("txtLogs");
            // AddErrorEntry marks its line in the file with "*** Error ***".
            Call("AddLogEntry", "first line");
            Call("AddErrorEntry", "second line");
            Assert.Contains("first line", Ui.Run(() => logs.Text));
            // The file holds one line per entry, in call order.
            string[] lines = File.ReadAllLines(logfile);
            Assert.Equal(2, lines.Length);
            Assert.EndsWith(" first line", lines[0]);
            Assert.EndsWith(" *** Error *** second line", lines[1]);

            // Queued because the handler asks for confirmation in a modal box captioned "Clear
            // Log?".
            Ui.Run(() => m_View.BeginInvoke((Action)(() => typeof(MainForm).GetMethod("butClearLog_Click", ALL).Invoke(m_View, new object[] { null, EventArgs.Empty }))));
            Form box = Ui.WaitForForm(f => f.Text == "Clear Log?");
            // Setting DialogResult on a modal form closes it with that result.
            Ui.Run(() => box.DialogResult = DialogResult.OK);
            Assert.True(Ui.WaitFor(() => logs.Text == ""));
            Assert.Equal("", File.ReadAllText(logfile));
        }

        [Fact]
        public void Closing_EndsBothThreads()
        {
            Open();
            // The two worker threads exist only after the window has started them.
            Assert.True(Ui.WaitFor(() => (Field<Thread>("m_MonitorListThread") != null) && (Field<Thread>("m_DispValsThread") != null)));
            Thread monitorList = Field<Thread>("m_MonitorListThread");
            Thread dispVals = Field<Thread>("m_DispValsThread");
            Ui.Run(() => m_View.Close());
            // Checked right after Close returns, with no wait, so closing must end both threads
            // before it returns.
            Assert.False(monitorList.IsAlive);
            Assert.False(dispVals.IsAlive);
        }

        [Fact]
        public void ConvertMonStatus_NamesTheSampleStates()
        {
            Open();
            // Codes 0 to 3 and 100 have names; 4 and 99 fall back to "N/A".
            Assert.Equal(new[] { "Halted", "Sampling", "Logs Full", "Syncing", "Waveform", "N/A", "N/A" },
                new[] { 0, 1, 2, 3, 100, 4, 99 }.Select(s => (string)Call("ConvertMonStatus", s)));
        }

        [Fact]
        public void AddLocMonitor_AddsOneRowPerGroupAndUpdatesAKnownRow()
        {
            Open();
            // The selection is set for MW3T9 before any row exists, and it must show on the row
            // added later.
            Ui.Run(() => ((MainForm.MonitorGroupList)typeof(MainForm).GetField("m_GroupList", ALL).GetValue(m_View)).SetSelected("MW3T9", true));
            // Returns 0 for a new row, and -2 when a row with the same id and group already exists
            // and is updated in place.
            Assert.Equal(0, Call("AddLocMonitor", "MW3T9", " ", 0x7F000309L, "Old", "Halted"));
            Assert.Equal(-2, Call("AddLocMonitor", "MW3T9", " ", 0x7F000309L, "New", "Sampling"));
            // A different group adds a second row for the same monitor.
            Assert.Equal(0, Call("AddLocMonitor", "MW3T9", "Bay", 0x7F000309L, "New", ""));
            Ui.Run(() =>
            {
                DataRow row = Rows(9).Single(r => (string)r["Group"] == " ");
                Assert.Equal("New", row["SiteID"]);
                Assert.Equal("Sampling", row["Status"]);
                // The dotted address is formatted from the numeric IPAddr.
                Assert.Equal("127.0.3.9", row["IPAddrStr"]);
                Assert.Equal(0x7F000309L, row["IPAddr"]);
                Assert.Equal(true, row["Selected"]);
                // A new row starts with "N/A" calibration and float.MaxValue kW, the not-available
                // marker.
                Assert.Equal("N/A", row["CalExp"]);
                Assert.Equal(float.MaxValue, row["TotalKW"]);
                Assert.Equal(2, Rows(9).Count());
            });
        }

        [Fact]
        public void CorruptGroupFile_FailsToLoadAndCanThenBeSaved()
        {
            string groupfile = MainForm.GetMyAppDataFPath("GroupDefs.xml");
            // An unfinished element makes the XML unreadable.
            File.WriteAllText(groupfile, "<MonitorGroupList><broken");
            MainForm.MonitorGroupList groups = new MainForm.MonitorGroupList();
            Assert.Equal(-1, MainForm.MVGroupDefFile.Load(groupfile, ref groups));
            // Save writes over the bad file, after which Load succeeds.
            Assert.Equal(0, MainForm.MVGroupDefFile.Save(groupfile, groups));
            Assert.Equal(0, MainForm.MVGroupDefFile.Load(groupfile, ref groups));
        }
    }
}
