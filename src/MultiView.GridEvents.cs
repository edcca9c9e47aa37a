/*
 * Handles the grid's mouse and menu events and the log pane of the multi-view form. Double-clicks
 * and checkbox changes pass through SetSelectedState, which updates both m_GroupList and every
 * matching row of the backing data table. A right-click stores the hit row in m_RightMouseRow and
 * builds a context menu; its handlers act on all highlighted grid rows and then reset that field
 * to -1. Group changes are written to the table and m_GroupList, then saved with SaveGroups. Log
 * lines are timestamped by AddLogEntry, which moves to the UI thread, and node collapse flags are
 * saved before a sort and reapplied by position after it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using G3Live;
using G3Updater;
using Microsoft.Win32;
using SiteAnalyzer;

namespace Multi_View
{
    public partial class MultiView : Form
    {
        #region ControlEvents
        /// <summary>
        /// Handling the double click event. If the row is a node, expand or contract the node;
        /// otherwise select the group, launch Live-View or change the number of decimals, depending on the column.
        /// </summary>
        private void gridMultiView_DoubleClick(object sender, EventArgs e)
        {
            // The current row can be -1 or equal Rows.Count when the grid is empty or rows were
            // just removed, so indexing would throw; stop here.
            if ((gridMultiView.Row < 0) || (gridMultiView.Row >= gridMultiView.Rows.Count))
                return;
            // Node rows are outline headers, not monitors, so a double-click on them only toggles
            // collapse.
            if (gridMultiView.Rows[gridMultiView.Row].IsNode)
            {
                gridMultiView.Rows[gridMultiView.Row].Node.Collapsed =
                    !gridMultiView.Rows[gridMultiView.Row].Node.Collapsed;
                // Taking a new snapshot after each toggle means RestoreCollapsedState, which runs
                // after a sort, reapplies the user's latest choice rather than an older one.
                SaveCollapsedState();
            }
            else if (gridMultiView.Col == 0)
            {
                // set all monitors of the current group with the state
                bool state = (bool)gridMultiView.Rows[gridMultiView.Row]["Selected"];
                String group = (string)gridMultiView.Rows[gridMultiView.Row]["Group"];
                // BeginUpdate/EndUpdate wrap the loop so the grid redraws once at the end instead
                // of once per changed table row.
                gridMultiView.BeginUpdate();
                // Walks the view's underlying Table rather than the view itself, so rows of the
                // same group that the view filters out are changed too.
                foreach (DataRow dr in m_LocMonDataView.Table.Rows)
                {
                    if ((string)dr["Group"] == group)
                    {
                        string systemid = (string)dr["SystemID"];
                        // SetSelectedState scans the whole table again for this id, so a monitor
                        // listed under several groups gets the same state in all of them.
                        SetSelectedState(systemid, state);
                    }
                }
                gridMultiView.EndUpdate();
            }
                //URL column
            else if (gridMultiView.Col >= COL_SYSTEMID && gridMultiView.Col < COL_L1L2Volts)
            {
                //Launch Live-View
                string ipaddr = "";
                // If the address cell is null or not a long, the cast throws and the double-click
                // only writes to the console.
                try
                {
                    ipaddr = Utils.LongToIP((long)gridMultiView.Rows[gridMultiView.Row][MV_IPADDR]);
                }
                catch (Exception e2)
                {
                    Console.WriteLine(e2);
                    return;
                }

                // Registry.GetValue gives the "" default when the value is missing and null when
                // the key is missing; File.Exists is false for both, so either case shows the
                // install message.
                var exePath = (String)Registry.GetValue(LiveViewKey, "ExePath", "");
                var proc = new Process();
                if (!File.Exists(exePath))
                {
                    MessageBox.Show(@"Live-View is not installed.
Go to http://www.monitor-vendor.example/Live-View.html or
click on Help to download the software.
Then launch Live-View to complete installation.", "Error",
                                    MessageBoxButtons.OK, MessageBoxIcon.Error,
                                    MessageBoxDefaultButton.Button1,
                                    (MessageBoxOptions)0, @"http://www.monitor-vendor.example/Live-View.html");
                    return;
                }

                proc.StartInfo.FileName = exePath;
                // Live-View gets one argument pair, "-ipaddr " followed by the text from
                // Utils.LongToIP and a trailing space.
                proc.StartInfo.Arguments = "-ipaddr " + ipaddr + " ";
                proc.Start();
            }

            //Value columns before the cal exp column
            else if (gridMultiView.Col >= COL_L1L2Volts && gridMultiView.Col < COL_CALEXP)
            {
                // Each double-click on a value column steps its decimal count through 0,1,2,3,4
                // and back to 0; for example a count of 4 becomes 5, is reset to 0, and the column
                // format is rebuilt with GetFormatString(0). m_NumDecs is indexed by grid column,
                // so it must reach at least COL_CALEXP - 1.
                int col = gridMultiView.Col;
                m_NumDecs[col]++;
                if (m_NumDecs[col] > 4)
                {
                    m_NumDecs[col] = 0;
                }
                gridMultiView.Cols[col].Format = GetFormatString(m_NumDecs[col]);
            }

        }
        /// <summary>
        /// Sets the flag in m_GroupList and on every table row with this system id, whatever its
        /// group. It does not wrap its changes in BeginUpdate/EndUpdate; the callers do that.
        /// </summary>
        private void SetSelectedState(string systemid, bool state)
        {
            m_GroupList.SetSelected(systemid, state);
            foreach (DataRow dr in m_LocMonDataView.Table.Rows)
            {
                if ((string)dr["SystemID"] == systemid)
                {
                    dr["Selected"] = state;
                }
            }
        }
        /// <summary>
        /// When a checkbox in column 0 changes, the value of the current row is copied to every
        /// highlighted row, so one click selects or clears a whole multi-row selection.
        /// </summary>
        private void gridMultiView_CellChecked(object sender, RowColEventArgs e)
        {
            if (e.Col == 0)
            {
                gridMultiView.BeginUpdate();
                // The state is read from the grid's current row, not from e.Row.
                bool state = (bool)gridMultiView.Rows[gridMultiView.Row]["Selected"];
                for (int i = 0; i < gridMultiView.Rows.Count; i++)
                {
                    if (gridMultiView.Rows[i].Selected)
                    {
                        string systemid = (string)gridMultiView.Rows[i]["SystemID"];
                        SetSelectedState(systemid, state);
                    }
                }
                gridMultiView.EndUpdate();
            }
        }
        /// <summary>
        /// A static entry point for code outside the form; it forwards to AddLogEntry on the object
        /// that Get() returns.
        /// </summary>
        public static void AddMultiViewLogEntry(string str)
        {
            Get().AddLogEntry(str);
        }
        delegate void AddLogEntryCallback(string logstr);
        /// <summary>
        /// txtLogs may only be touched on the thread that owns it, so calls from other threads are
        /// re-run through Invoke, which blocks the caller until the line has been appended.
        /// </summary>
        private void AddLogEntry(String logstr)
        {
            if (txtLogs.InvokeRequired)
            {
                AddLogEntryCallback cb = AddLogEntry;
                Invoke(cb, logstr);
            }
            else
            {
                // The prefix is the abbreviated month, day, two-digit year and 24-hour time. The
                // same line goes to the text box and to AppendLogFile, so the screen and the file
                // hold identical text.
                String logEntry = DateTime.Now.ToString("MMM dd, yy HH:mm:ss") + " " + logstr + "\r\n";
                txtLogs.AppendText(logEntry);
                AppendLogFile(logEntry);
            }
        }
        private void AddErrorEntry(String errstr)
        {
            // Errors are ordinary log lines that carry a fixed marker prefix, so they also reach
            // the log file.
            AddLogEntry("*** Error *** " + errstr);
        }
        private void butClearLog_Click(object sender, EventArgs e)
        {
            DialogResult dr = MessageBox.Show("Clear Log?",
                "Clear Log?", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
            // Nothing is cleared unless the user confirms; then ClearLogFile clears the file as
            // well as the text box.
            if (dr == DialogResult.Cancel) return;
            txtLogs.Text = "";
            ClearLogFile();
        }

        /// <summary>
        /// Writes the whole log text box to a file the user picks, and that file becomes
        /// m_LogFileFPath for later log-file actions.
        /// </summary>
        private void butSaveLog_Click(object sender, EventArgs e)
        {

            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.InitialDirectory = "";
            // GetDirectoryName can throw when m_LogFileFPath is not a usable path; the dialog then
            // opens with no initial directory.
            try
            {
                saveFileDialog1.InitialDirectory = Path.GetDirectoryName(m_LogFileFPath);
            }
            catch (Exception e2)
            {
                Console.WriteLine(e2);
            }
            saveFileDialog1.Filter = "txt|*.txt";
            saveFileDialog1.CheckFileExists = false;
            saveFileDialog1.FilterIndex = 0;
            saveFileDialog1.FileName = Path.GetFileName(m_LogFileFPath);
            if (saveFileDialog1.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            String logFilePath = saveFileDialog1.FileName;

            // Deleting first means a locked or protected file is reported, and the method returns,
            // before m_LogFileFPath is changed.
            if (File.Exists(logFilePath))
            {
                try
                {
                    File.Delete(logFilePath);
                }
                catch (UnauthorizedAccessException e2)
                {
                    Console.WriteLine(e2);
                    MessageBox.Show(
                        "You do not have access to file: " + logFilePath + "\r\nIt may currently be open. Please check and try again.", "Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                catch (IOException e2)
                {
                    Console.WriteLine(e2);
                    MessageBox.Show("Unable to open file: " + logFilePath + "\r\nIt may currently be open. Please check and try again.", "Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            // The path is updated before the writer is opened, so if opening fails below,
            // m_LogFileFPath still names the chosen file.
            m_LogFileFPath = logFilePath;
            StreamWriter fsLogFile = null;
            try
            {
                fsLogFile = new StreamWriter(logFilePath);
            }
            catch (UnauthorizedAccessException e2)
            {
                Console.WriteLine(e2);
                MessageBox.Show("You do not have write access to file: " + logFilePath, "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (IOException e2)
            {
                Console.WriteLine(e2);
                MessageBox.Show("Unable to open file: " + logFilePath, "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // fsLogFile is null only when one of the catches ran, and that catch has already shown
            // its message.
            if (fsLogFile == null)
            {
                return;
            }
            // Close flushes the StreamWriter's buffer; the text is written in the writer's default
            // UTF-8 encoding.
            fsLogFile.Write(txtLogs.Text);
            fsLogFile.Close();
        }
        private void butViewLogFile_Click(object sender, EventArgs e)
        {
            // Lets the user pick a file, stores it as m_LogFileFPath and opens it with the program
            // Windows associates with its type.
            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            openFileDialog1.InitialDirectory = "";
            try
            {
                openFileDialog1.InitialDirectory = Path.GetDirectoryName(m_LogFileFPath);
            }
            catch (Exception e2)
            {
                Console.WriteLine(e2);
            }
            openFileDialog1.Filter = "txt|*.txt";
            openFileDialog1.CheckFileExists = false;
            openFileDialog1.FilterIndex = 0;
            openFileDialog1.FileName = Path.GetFileName(m_LogFileFPath);
            if (openFileDialog1.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            m_LogFileFPath = openFileDialog1.FileName;
            try
            {
                // Process.Start with a bare file path goes through the shell, so it fails when no
                // program is registered for the extension.
                System.Diagnostics.Process.Start(m_LogFileFPath);
            }
            catch (Exception e2)
            {
                // Finds the no-program-linked case by its Windows error code (1155,
                // ERROR_NO_ASSOCIATION), which does not depend on the display language.
                if ((e2 as System.ComponentModel.Win32Exception)?.NativeErrorCode == 1155)
                {
                    Process.Start("C:\\WINDOWS\\system32\\rundll32.exe",
                        " C:\\WINDOWS\\system32\\shell32.dll, OpenAs_RunDLL " + m_LogFileFPath);
                }
                else if (m_LogFileFPath == "")
                {
                    MessageBox.Show("View opens the last saved log file and you have not saved one yet.", "Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    MessageBox.Show("Unable to open file: " + m_LogFileFPath, "Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Removes every highlighted monitor from the group of the right-clicked row, not from each
        /// highlighted row's own group.
        /// </summary>
        private void RemoveFromGroup_Click(object sender, EventArgs e)
        {
            if (m_RightMouseRow < 0) return;

            List<string> systemids = new List<string>();

            for (int i = 0; i < gridMultiView.Rows.Count; i++)
            {
                if (gridMultiView.Rows[i].Selected)
                {
                    string systemid = (string)gridMultiView.Rows[i]["SystemID"];
                    systemids.Add(systemid);
                }
            }

            string groupname = (string)gridMultiView.Rows[m_RightMouseRow]["Group"];
            for (int i = 0; i < systemids.Count; i++)
            {
                foreach (DataRow dr in m_LocMonDataView.Table.Rows)
                {
                    if ((string)dr["Group"] == groupname && (string)dr["SystemID"] == systemids[i])
                    {
                        // Only the first row matching both group and id is deleted. Delete only
                        // marks the row, and AcceptChanges below removes it from the table.
                        dr.Delete();
                        break;
                    }
                }
                m_LocMonDataView.Table.AcceptChanges();
                m_RightMouseRow = -1;
                m_GroupList.Remove(groupname, systemids[i]);
                // SaveGroups runs once per removed monitor, after m_GroupList has been updated.
                SaveGroups();
            }
            m_RightMouseRow = -1;
        }
        /// <summary>
        /// Adds every highlighted monitor to the group named by the clicked submenu item.
        /// </summary>
        private void AddToGroup_Click(object sender, EventArgs e)
        {
            if (m_RightMouseRow < 0) return;

            List<string> systemids = new List<string>();
            List<long> ipaddrs = new List<long>();
            List<string> siteids = new List<string>();

            for (int i = 0; i < gridMultiView.Rows.Count; i++)
            {
                if (gridMultiView.Rows[i].Selected)
                {
                    string systemid = (string)gridMultiView.Rows[i]["SystemID"];
                    long ipaddr = (long)gridMultiView.Rows[i][MV_IPADDR];
                    string siteid = (string)gridMultiView.Rows[i]["SiteID"];
                    systemids.Add(systemid);
                    ipaddrs.Add(ipaddr);
                    siteids.Add(siteid);
                }
            }

            // sender is one of the dropdown items built in gridMultiView_MouseDown, whose Text is
            // the group name.
            ToolStripItem tsi = sender as ToolStripItem;
            for (int i = 0; i < systemids.Count; i++)
            {
                // A return of -2 means the monitor is already in that group. The message is shown,
                // and m_GroupList.Add and SaveGroups still run for that monitor.
                if (AddLocMonitor(systemids[i], tsi.Text,
                        ipaddrs[i], siteids[i], "") == -2)
                {
                    MessageBox.Show("Monitor " + systemids[i] + " is already in group "
                        + tsi.Text + ".", "Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                m_GroupList.Add(tsi.Text, systemids[i]);
                SaveGroups();
            }
            m_RightMouseRow = -1;
        }
        private void AddToNewGroup_Click(object sender, EventArgs e)
        {
            if (m_RightMouseRow < 0) return;
            // The dialog receives the existing group names and returns the new name in m_newgroup.
            // The highlighted rows are collected only after it closes with OK.
            PromptForGroupDialog pdg = new PromptForGroupDialog();
            pdg.m_grouplist = GetGroupList();
            pdg.StartPosition = FormStartPosition.CenterScreen;
            if (pdg.ShowDialog(this) != DialogResult.OK) return;

            List<string> systemids = new List<string>();
            List<long> ipaddrs = new List<long>();
            List<string> siteids = new List<string>();

            for (int i = 0; i < gridMultiView.Rows.Count; i++)
            {
                if (gridMultiView.Rows[i].Selected)
                {
                    string systemid = (string)gridMultiView.Rows[i]["SystemID"];
                    long ipaddr = (long)gridMultiView.Rows[i][MV_IPADDR];
                    string siteid = (string)gridMultiView.Rows[i]["SiteID"];
                    systemids.Add(systemid);
                    ipaddrs.Add(ipaddr);
                    siteids.Add(siteid);
                }
            }

            for (int i = 0; i < systemids.Count; i++)
            {
                // Unlike AddToGroup_Click, the return value of AddLocMonitor is not checked here.
                AddLocMonitor(systemids[i], pdg.m_newgroup, ipaddrs[i], siteids[i], "");
                m_GroupList.Add(pdg.m_newgroup, systemids[i]);
                SaveGroups();
            }
            m_RightMouseRow = -1;
        }
        /// <summary>
        /// Returns the distinct group names in the full table except DEFAULT_GROUP, sorted; for
        /// example groups "B", "A", "B" and DEFAULT_GROUP give ["A", "B"]. It feeds the "Add to
        /// Group" submenu and the new-group dialog.
        /// </summary>
        private List<string> GetGroupList()
        {
            List<string> groups = new List<string>();
            foreach (DataRow row in m_LocMonDataView.Table.Rows)
            {
                string group = (string)row["Group"];
                if (!groups.Contains(group) && group != DEFAULT_GROUP)
                {
                    groups.Add(group);
                }
            }
            groups.Sort();
            return groups;
        }
        /// <summary>
        /// Sums a column over rows rowstart to rowend, both included. Null cells, node rows and
        /// cells holding float.MaxValue are skipped; for example a node row, 1.5, float.MaxValue
        /// and 2.0 give 3.5. A non-null cell that is not a float makes the cast throw.
        /// </summary>
        private float GetMySum(int rowstart, int rowend, int col)
        {
            float sum = 0;
            for (int j = rowstart; j <= rowend; j++)
            {
                if (gridMultiView.Rows[j][col] != null && !gridMultiView.Rows[j].IsNode)
                {
                    float val = (float) gridMultiView.Rows[j][col];
                    if (val != float.MaxValue)
                    {
                        sum += val;
                    }
                }
            }
            return sum;
        }

        delegate void AddSubtotalsCallback(int level, string colName);
        /// <summary>
        /// Writes into each node row at the given outline level the sum of that node's range in
        /// colName. Calls from other threads are re-run on the UI thread.
        /// </summary>
        private void AddSubtotals(int level, string colName)
        {
            if (gridMultiView.InvokeRequired)
            {
                AddSubtotalsCallback cb = AddSubtotals;
                Invoke(cb, level, colName);
            }
            else
            {

                try
                {
                    int col = gridMultiView.Cols.IndexOf(colName);
                    for (int i = gridMultiView.Rows.Fixed; i < gridMultiView.Rows.Count; i++)
                    {
                        if (gridMultiView.Rows[i].IsNode)
                        {
                            Node node = gridMultiView.Rows[i].Node;
                            if (node.Level == level)
                            {
                                CellRange range = node.GetCellRange();
                                // The node's range starts at its own row, which GetMySum skips as
                                // a node, so an older total in that row is not counted again.
                                float sum = GetMySum(range.r1, range.r2, col);
                                gridMultiView[i, col] = sum;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                }
            }
        }
        /// <summary>
        /// Removes every table row with the right-clicked system id, in all groups. The menu offers
        /// this only for rows whose Status is "N/A".
        /// </summary>
        private void RemoveFromTable_Click(object sender, EventArgs e)
        {
            if (m_RightMouseRow < 0) return;
            string systemid = (string)gridMultiView.Rows[m_RightMouseRow]["SystemID"];
            List<DataRow> drs = new List<DataRow>();
            // Matches are collected first, because removing from Rows while a foreach walks it
            // would throw.
            foreach (DataRow dr in m_LocMonDataView.Table.Rows)
            {
                if ((string)dr["SystemID"] == systemid) drs.Add(dr);
            }
            foreach (DataRow dr in drs)
            {
                m_LocMonDataView.Table.Rows.Remove(dr);
            }
            m_RightMouseRow = -1;
        }
        /// <summary>
        /// Starts one Live-View process for each highlighted row, each given that row's address.
        /// </summary>
        private void LaunchLiveView_Click(object sender, EventArgs e)
        {
            if (m_RightMouseRow < 0) return;
            var exePath = (String)Registry.GetValue(LiveViewKey, "ExePath", "");
            if (!File.Exists(exePath))
            {
                MessageBox.Show(@"Live-View is not installed.
Go to http://www.monitor-vendor.example/Live-View.html or
click on Help to download the software.
Then launch Live-View to complete installation.", "Error",
                                MessageBoxButtons.OK, MessageBoxIcon.Error,
                                MessageBoxDefaultButton.Button1,
                                (MessageBoxOptions)0, @"http://www.monitor-vendor.example/Live-View.html");
                return;
            }
            for (int i = 0; i < gridMultiView.Rows.Count; i++)
            {
                if (gridMultiView.Rows[i].Selected)
                {
                    string ipaddr = "";
                    try
                    {
                        ipaddr = Utils.LongToIP((long)gridMultiView.Rows[i][MV_IPADDR]);
                    }
                    catch (Exception e2)
                    {
                        Console.WriteLine(e2);
                        // break ends the loop, so highlighted rows after one with an unreadable
                        // address get no process.
                        break;
                    }

                    var proc = new Process();
                    proc.StartInfo.FileName = exePath;
                    proc.StartInfo.Arguments = "-ipaddr " + ipaddr + " ";
                    proc.Start();
                }
            }
        }

        private void NewSite_Click(object sender, EventArgs e)
        {
            if (m_RightMouseRow < 0) return;

            // Zero highlighted rows still passes the check; only the right-clicked row's id is
            // used.
            int nselected = 0;
            for (int i = 0; i < gridMultiView.Rows.Count; i++)
            {
                if (gridMultiView.Rows[i].Selected)
                {
                    ++nselected;
                }
            }
            if (nselected > 1)
            {
                MessageBox.Show("For New Site, make sure only one monitor is selected at a time.", 
                    "One Monitor Only", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            string systemid = "";
            try
            {
                systemid = (String)gridMultiView.Rows[m_RightMouseRow]["SystemID"];
            }
            catch(Exception e2)
            {
                Console.WriteLine(e2);
                return;
            }
            List<int> indexes = new List<int>();

            // Only the first table index with this id is passed, so NewSite gets a list of one
            // index, or an empty list if the id is not in m_LocMonTable.
            for (int i = 0; i < m_LocMonTable.Rows.Count; i++)
            {
                string nextSystemid = (string)m_LocMonTable.Rows[i]["SystemID"];
                if(systemid == nextSystemid)
                {
                    indexes.Add(i);
                    break;
                }
            }

            string newsitenum = "";
            // A result of 0 or more counts as success; newsitenum is filled through ref and logged
            // with the id.
            if (NewSite(indexes, ref newsitenum) >= 0)
            {
                string logentry = "New Site " + newsitenum + " " + systemid;
                AddLogEntry(logentry);
            }
        }

        /// <summary>
        /// Downloads a monitor's system log over a G3Client connection into a temp file named after
        /// the system id, then opens it.
        /// </summary>
        private void ViewSysLog(string ipaddr, string systemid)
        {
            // get file path
            string fileNameExt = systemid + "_MonSys.log";
            string fpath = System.IO.Path.GetTempPath();
            // Adds a trailing backslash only if the temp path lacks one, so the file name is not
            // joined onto the folder name.
            if (!fpath.EndsWith(@"\"))
                fpath += @"\";
            fpath += fileNameExt;

            G3Client g3Client = new G3Client();
            g3Client.SetIPAddress(ipaddr);
            // A negative Connect result means failure; it is shown in a dialog and also written to
            // the log as an error.
            if (g3Client.Connect() < 0)
            {
                string cstr = systemid + ": Unable to connect.";
                MessageBox.Show(cstr,
                    "Connect Fail", MessageBoxButtons.OK, MessageBoxIcon.Information);
                AddErrorEntry(cstr);
                return;
            }

            G3Commands g3commands = new G3Commands();
            G3Commands.ReturnCodes retval;
            retval = g3commands.ReadMonSysLog(g3Client, fpath);
            // After a failed read the client is disconnected and the error shown; no file is opened.
            if (retval != G3Commands.ReturnCodes.OK)
            {
                g3Client.Disconnect();
                MessageBox.Show(G3Commands.GetErrString(retval),
                    "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            g3Client.Disconnect();
            try
            {
                System.Diagnostics.Process.Start(fpath);
            }
            catch (Exception e2)
            {
                // If no program is linked to the file type, Windows' Open With dialog is shown;
                // any other failure to open is ignored here.
                if ((e2 as System.ComponentModel.Win32Exception)?.NativeErrorCode == 1155)
                {
                    Process.Start("C:\\WINDOWS\\system32\\rundll32.exe",
                        " C:\\WINDOWS\\system32\\shell32.dll, OpenAs_RunDLL " + fpath);
                }
            }
        }
        /// <summary>
        /// Fetches and opens the system log of each highlighted row in turn. A row whose address or
        /// id cannot be read stops the loop.
        /// </summary>
        private void ViewSysLog_Click(object sender, EventArgs e)
        {
            if (m_RightMouseRow < 0) return;
            for (int i = 0; i < gridMultiView.Rows.Count; i++)
            {
                if (gridMultiView.Rows[i].Selected)
                {
                    string ipaddr = "";
                    try
                    {
                        ipaddr = Utils.LongToIP((long)gridMultiView.Rows[i][MV_IPADDR]);
                    }
                    catch (Exception e2)
                    {
                        Console.WriteLine(e2);
                        break;
                    }
                    string systemid = "";
                    try
                    {
                        systemid = (string)gridMultiView.Rows[i]["SystemID"];
                    }
                    catch (Exception e2)
                    {
                        Console.WriteLine(e2);
                        break;
                    }
                    ViewSysLog(ipaddr, systemid);
                }
            }
        }
        private void gridMultiView_MouseDown(object sender, MouseEventArgs e)
        {
            // The menu is emptied on every button press, so a later right-click on a header or
            // node row shows no leftover items.
            contextMenuStrip1.Items.Clear();
            if (e.Button != MouseButtons.Right) return;
            HitTestInfo hit = gridMultiView.HitTest(e.X, e.Y);

            // m_RightMouseRow is stored before the checks below, so after a miss (hit row -1)
            // every menu handler returns at once.
            m_RightMouseRow = hit.Row;
            // Row 0 and misses get no menu items.
            if (hit.Row < 1) return;
            if (gridMultiView.Rows[hit.Row].IsNode) return;

            contextMenuStrip1.Items.Clear();
            contextMenuStrip1.AutoSize = true;
            contextMenuStrip1.ShowImageMargin = false;
            contextMenuStrip1.ShowCheckMargin = false;
            contextMenuStrip1.BackColor = Color.FromArgb(240, 240, 240);
            contextMenuStrip1.Items.Add("Launch Live-View", null, LaunchLiveView_Click);
            contextMenuStrip1.Items.Add("New Site", null, NewSite_Click);
            string groupname = (string)gridMultiView.Rows[m_RightMouseRow]["Group"];
            // A row whose Status is "N/A" only gets "Remove from Table"; the other rows get the
            // group actions instead.
            if ((string)gridMultiView.Rows[m_RightMouseRow]["Status"] == "N/A")
            {
                contextMenuStrip1.Items.Add("Remove from Table", null, RemoveFromTable_Click);
            }
            else
            {
                if (groupname != DEFAULT_GROUP)
                {
                    contextMenuStrip1.Items.Add("Remove From Group", null, RemoveFromGroup_Click);
                }
                contextMenuStrip1.Items.Add("Add to New Group", null, AddToNewGroup_Click);

                // The "Add to Group" submenu is added only when at least one group other than
                // DEFAULT_GROUP exists; AddToGroup_Click reads each item's text back as the group
                // name.
                ToolStripMenuItem tsmi = new ToolStripMenuItem();
                List<string> groups = GetGroupList();
                if (groups.Count > 0)
                {
                    tsmi.Text = "Add to Group";
                    foreach (string group in groups)
                    {
                        tsmi.DropDownItems.Add(group, null, AddToGroup_Click);
                    }
                    contextMenuStrip1.Items.Add(tsmi);
                }
            }

            if (m_InHouse)
            {
                // "View SysLog" is offered only when m_InHouse is set.
                contextMenuStrip1.Items.Add("View SysLog", null, ViewSysLog_Click);
            }
        }
        private void gridMultiView_AfterResizeColumn(object sender, RowColEventArgs e)
        {
            // Only the SiteID column's width is kept in m_MVSiteIDWidth, but any resize calls
            // DrawForm.
            if (gridMultiView.Cols[e.Col].Name == "SiteID")
            {
                m_MVSiteIDWidth = gridMultiView.Cols[e.Col].Width;
            }
            DrawForm();
        }
        /// <summary>
        /// Records the collapse flag of each node row from top to bottom in a new list; for example
        /// nodes A (collapsed) and B (open) give [true, false]. Only positions are stored, not
        /// which node each flag belongs to.
        /// </summary>
        private void SaveCollapsedState()
        {
            m_CollapsedState = new List<bool>();
            for (int i = gridMultiView.Rows.Fixed; i < gridMultiView.Rows.Count; i++)
            {
                if (gridMultiView.Rows[i].IsNode)
                {
                    Node node = gridMultiView.Rows[i].Node;
                    bool collapsed = false;
                    if (node.Collapsed)
                    {
                        collapsed = true;
                    }
                    m_CollapsedState.Add(collapsed);
                }
            }
        }
        /// <summary>
        /// Reapplies the flags by position. If there are more nodes than saved flags, the extra
        /// nodes keep their current state; extra flags are ignored. If a sort puts B above A, the
        /// [true, false] example collapses B.
        /// </summary>
        private void RestoreCollapsedState()
        {
            int j = 0;
            for (int i = gridMultiView.Rows.Fixed; i < gridMultiView.Rows.Count; i++)
            {
                if (gridMultiView.Rows[i].IsNode)
                {
                    Node node = gridMultiView.Rows[i].Node;
                    if (j < m_CollapsedState.Count)
                    {
                        node.Collapsed = m_CollapsedState[j];
                        j++;
                    }
                }
            }
        }
        /// <summary>
        /// The snapshot must be taken before the sort so that AfterSort can reapply it.
        /// </summary>
        private void gridMultiView_BeforeSort(object sender, SortColEventArgs e)
        {
            SaveCollapsedState();
        }
        private void gridMultiView_AfterSort(object sender, SortColEventArgs e)
        {
            m_MVSortCol = e.Col;
            // Any order other than Ascending is stored as 1, and Ascending as 0.
            if (e.Order == SortFlags.Ascending)
            {
                m_MVSortOrder = 0;
            }
            else
            {
                m_MVSortOrder = 1;
            }
            RestoreCollapsedState();
        }

        /// <summary>
        /// Keeps the load-bank grid's sort column and order in the same 0/1 form; this grid has no
        /// collapse state to restore.
        /// </summary>
        private void gridLoadbanks_AfterSort(object sender, SortColEventArgs e)
        {
            m_MVLBSortCol = e.Col;
            if (e.Order == SortFlags.Ascending)
            {
                m_MVLBSortOrder = 0;
            }
            else
            {
                m_MVLBSortOrder = 1;
            }
        }

        delegate void VersionCheckCallback();
        private void ShowNeedNewVerDialog()
        {
            // Calls from other threads are re-run on the UI thread, because the dialog is shown
            // modally with this form as its owner.
            if(this.InvokeRequired)
            {
                VersionCheckCallback cb = ShowNeedNewVerDialog;
                Invoke(cb);
            }
            else
            {
                UpdateAvailDialog uad = new UpdateAvailDialog();
                uad.ShowDialog(this);
            }
        }
	    #endregion
    }
}
