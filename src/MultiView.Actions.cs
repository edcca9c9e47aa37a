/*
 * Adds the main form's button, grid and dialog handlers, a background check that compares the
 * running version against a version line read from a web page, and the steps that push a new site
 * setup to the selected monitors and drive the selected load banks. Monitor work goes through
 * G3Client and G3Commands: each monitor in the selection list gets its own
 * connect/command/disconnect cycle. Load bank work uses the static m_LoadbankList and
 * m_LoadBankSetupFile, so the static helpers can run without a form instance. Every monitor
 * failure shows a message box, writes the same text through AddErrorEntry and stops the whole
 * operation.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Data.OleDb;
using System.Data.SqlClient;

using System.IO;
using RxMSFunctions;
using SiteAnalyzer;
using C1.Win.C1FlexGrid;

using G3Live;

namespace Multi_View
{
    public partial class MultiView : Form
    {
        #region VersionCheckThread
        /// <summary>
        /// Runs on the background thread started from MultiView_Shown. It downloads a text page,
        /// parses the current and latest versions, sets m_NeedNewVer when this build is older and
        /// then shows the update dialog. A failed download or any parse error is written to the
        /// console and ends the check quietly.
        /// </summary>
        void VersionCheckThread()
        {
            string urlAddress = "http://filemanager.example/downloads/software/multiview/Info.txt";
            string page = "";
            try// To read from the Web page
            {
                using (System.Net.WebClient client = new System.Net.WebClient())
                using (System.IO.Stream data = client.OpenRead(urlAddress))
                using (System.IO.StreamReader reader = new System.IO.StreamReader(data))
                {
                    page = reader.ReadToEnd();
                }
            }
            catch (System.Net.WebException expt)
            {
                System.Console.WriteLine(expt);
                return;
            }

            // -1 marks a version part that was never parsed. Any parse failure returns through the
            // catch below before these values are compared.
            int curmaj = -1; int curmin = -1;
            int latestmaj = -1; int latestmin = -1;
            bool bBeta = false;
            try
            {
                // Skips the first four characters of m_Version. The text after them must hold the
                // major number, a '.', the minor part, and then a space. For a value such as "Ver
                // 3.12b (x)" this leaves "3.12b (x)", so the major number is 3 and the minor text
                // is "12b".
                string sVersion = m_Version.Substring(4);

                curmaj = System.Convert.ToInt32(sVersion.Substring(0, sVersion.IndexOf('.')));
                sVersion = sVersion.Substring(sVersion.IndexOf('.') + 1);
                sVersion = sVersion.Substring(0, sVersion.IndexOf(' '));
                // Removes every non-digit from the minor text and marks the build as a beta. "12b"
                // becomes 12 with bBeta set. ii is stepped back after each removal so that the
                // character shifted into that position is checked too.
                for (int ii = 0; ii < sVersion.Length; ii++)
                {
                    if (!char.IsDigit(sVersion, ii))
                    {
                        bBeta = true;
                        sVersion = sVersion.Remove(ii, 1);
                        ii--;
                    }
                }
                curmin = System.Convert.ToInt32(sVersion);

                // The page must contain "Ver, " followed by major.minor, ending at a CRLF or at
                // the end of the page. For example, "Ver, 3.13\r\n" gives 3 and 13. If the marker
                // is missing, the check ends with no prompt.
                int nIdx = page.IndexOf("Ver, ");
                if (nIdx < 0) { return; }
                sVersion = page.Substring(nIdx + 5);
                latestmaj = System.Convert.ToInt32(sVersion.Substring(0, sVersion.IndexOf('.')));
                sVersion = sVersion.Substring(sVersion.IndexOf('.') + 1);
                nIdx = sVersion.IndexOf("\r\n");
                if (nIdx < 0) { nIdx = sVersion.Length; }
                sVersion = sVersion.Substring(0, nIdx);
                latestmin = System.Convert.ToInt32(sVersion);
            }
            catch (System.Exception expt)
            {
                System.Console.WriteLine(expt);
                return;
            }
            // Compares major, then minor. When both match, a beta build still counts as older than
            // the published release, so 3.12b against 3.12 asks for an update.
            if (curmaj < latestmaj)
            {
                m_NeedNewVer = true;
            }
            else if (curmaj == latestmaj)
            {
                if (curmin < latestmin)
                {
                    m_NeedNewVer = true;
                }
                else if (curmin == latestmin)
                {
                    if (bBeta == true)
                    {
                        m_NeedNewVer = true;
                    }
                }
            }

            if (m_NeedNewVer)
            {
                ShowNeedNewVerDialog();
            }       
        }
        #endregion


        #region MultiView_Shown()
        private void MultiView_Shown(object sender, EventArgs e)
        {
            // A background thread keeps the network read off the UI thread and does not keep the
            // process alive on exit.
            Thread verthr = new Thread(VersionCheckThread);
            verthr.IsBackground = true;
            verthr.Start();
        }
        #endregion.

        #region butCapture_Click()
        private void butCapture_Click(object sender, PictureButton.PictureButtonEventArgs e)
        {
            // The grid image is disposed by the using block. SaveBitmap receives a separate Bitmap
            // copy, in the format chosen on the picture button.
            using (Image image = gridMultiView.CreateImage())
            {
                Bitmap bitmap = new Bitmap(image);
                butCapture.SaveBitmap(bitmap, e.SavingType);
            }
        }
        #endregion.

        #region butCapture_SaveTypeChanged()
        private void butCapture_SaveTypeChanged(object sender, PictureButton.PictureButtonEventArgs e)
        {
        }
        #endregion.

        #region butTestScript_Click()
        private void butTestScript_Click(object sender, EventArgs e)
        {
            // Allows only one test script dialog at a time. A new one is created only after the
            // previous one has been disposed.
            if ((m_TestScriptDialog != null) && (!m_TestScriptDialog.IsDisposed)) { return; }
            m_TestScriptDialog = new Multi_View.TestScriptDialog();
            m_TestScriptDialog.Show(this);
        }
        #endregion

        #region ExportData()
        /// <summary>
        /// Export runs inside ExportStatusDialog, which gets the destination path and the grid
        /// before it is shown modally. The return value is always 0.
        /// </summary>
        int ExportData()
        {
            ExportStatusDialog statdlg = new ExportStatusDialog();
            statdlg.ExportFile(m_DestFile, gridMultiView);
            statdlg.ShowDialog();
            return 0;
        }
        #endregion

        #region butExport_Click()
        private void butExport_Click(object sender, EventArgs e)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            // Keeps asking until the user picks a non-.xls name or cancels. Cancel leaves
            // m_DestFile unchanged and exports nothing.
            while (true)
            {
                sfd.InitialDirectory = "";

                // Path.GetDirectoryName throws on a malformed path. In that case the dialog opens
                // with no initial directory.
                try
                {
                    sfd.InitialDirectory = Path.GetDirectoryName(m_DestFile);
                }
                catch (System.Exception expt)
                {
                    System.Console.WriteLine(expt);
                }
                sfd.Filter = "csv|*.csv";
                sfd.FilterIndex = 0;
                sfd.CheckFileExists = false;

                string defFilename = Path.GetFileName(m_DestFile);
                // A remembered .xls name is not offered as the default, so the dialog does not
                // start on a name that would be rejected.
                if (defFilename.ToLower().EndsWith(".xls"))
                {
                    sfd.FileName = "";
                }
                else
                {
                    sfd.FileName = defFilename;
                }

                DialogResult result = sfd.ShowDialog();
                if (result != DialogResult.OK)
                {
                    return;
                }
                string fn = sfd.FileName;
                if (!fn.ToLower().EndsWith(".xls"))
                {
                    m_DestFile = fn;
                    break;
                }
                MessageBox.Show("U-View no longer supports exporting to Excel xls files\r\n" +
                    "Please save the file as .csv instead", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // An existing destination file is deleted before export. If the file is locked or
            // access is denied, the export is abandoned with a message and the old file is kept.
            if (File.Exists(m_DestFile))
            {
                try
                {
                    File.Delete(m_DestFile);
                }
                catch (UnauthorizedAccessException expt)
                {
                    System.Console.WriteLine(expt);
                    MessageBox.Show("You do not have access to file: " + m_DestFile + "\r\nIt may currently be open. Please check and try again.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                catch (System.IO.IOException expt)
                {
                    System.Console.WriteLine(expt);
                    MessageBox.Show("Unable to open file: " + m_DestFile + "\r\nIt may currently be open. Please check and try again.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }

            ExportData();
        }
        #endregion


        #region CheckSampleState()
        /// <summary>
        /// Checks the monitors currently ticked in the Select column.
        /// </summary>
        public bool CheckSampleState(int desiredsampstate)
        {
            List<int> monlist = GetMonSelectList();
            return CheckSampleState(monlist, desiredsampstate);
        }

        /// <summary>
        /// Returns true only if every monitor in monlist reports desiredsampstate. An empty list
        /// returns true. The first connect failure, command failure or state mismatch shows a
        /// message, logs it and returns false at once, so later monitors are not queried. A desired
        /// state of 0 gets the "halt sampling" message, and any other value gets the "must be
        /// sampling" message.
        /// </summary>
        bool CheckSampleState(List < int > monlist, int desiredsampstate)
        {
            foreach (int idx in monlist)
            {
                G3Live.G3Client gclient = new G3Live.G3Client();
                string systemid = (string)m_LocMonTable.Rows[idx]["SystemID"];
                gclient.SetIPAddress(Utils.LongToIP((long)m_LocMonTable.Rows[idx][MV_IPADDR]));
                UInt16 sampstate = 0;
                // Connect returns 0 on success.
                if (gclient.Connect() == 0)
                {
                    G3Live.G3Commands cmd = new G3Live.G3Commands();    

                    G3Live.G3Commands.ReturnCodes stat = cmd.GetSampleState(gclient, ref sampstate);
                    if (stat != G3Live.G3Commands.ReturnCodes.Success)
                    {
                        string errstr = systemid + ": " + G3Live.G3Commands.GetErrString(stat);
                        MessageBox.Show(errstr, "Comm Err",
                              MessageBoxButtons.OK, MessageBoxIcon.Information);
                        AddErrorEntry(errstr);

                        gclient.Disconnect();
                        return false;
                    }

                    if (desiredsampstate != sampstate)
                    {
                        if(desiredsampstate == 0)
                        {
                            string statestr = systemid + ": Monitor is still sampling.\nPlease halt sampling of the monitor before creating a new site.";
                            MessageBox.Show(statestr, "Error",
                              MessageBoxButtons.OK, MessageBoxIcon.Information);
                            AddErrorEntry(statestr);
                            gclient.Disconnect();
                            return false;
                        }
                        else
                        {
                            string statestr = systemid + ": All selected monitors need to be in a Sampling state.";
                            MessageBox.Show(statestr, "Error",
                              MessageBoxButtons.OK, MessageBoxIcon.Information);
                            AddErrorEntry(statestr);

                            gclient.Disconnect();
                            return false;
                        }
                    }
                    gclient.Disconnect();
                }
                else
                {
                    string errstr = systemid + ": Unable to connect.";
                    MessageBox.Show(errstr, "Connect Fail",
                                  MessageBoxButtons.OK, MessageBoxIcon.Information);
                    AddErrorEntry(errstr);
                    return false;
                }
            }
            return true;
        }
        #endregion

        #region NewSite()
        /// <summary>
        /// Fills a TimeZoneInformation from the local time zone. Bias is the negated base UTC
        /// offset in minutes, so UTC-5 (-300 minutes) gives Bias 300. Only the adjustment rule
        /// whose date range contains today is used. If no rule matches, DaylightBias stays 0 and
        /// the transition dates keep their defaults.
        /// </summary>
        void GetTimeZoneInfo(ref G3Live.TimeZoneInformation tzi)
        {
            tzi = new G3Live.TimeZoneInformation();
            tzi.DaylightBias = 0;
            TimeZoneInfo local = TimeZoneInfo.Local;
            tzi.Bias = (Int32)(-local.BaseUtcOffset.TotalMinutes);
            TimeZoneInfo.AdjustmentRule[] rules = local.GetAdjustmentRules();
            DateTime now = System.DateTime.Now;
            foreach (TimeZoneInfo.AdjustmentRule rule in rules)
            {
                if ((now >= rule.DateStart) && (now <= rule.DateEnd))
                {
                    // A one-hour DaylightDelta gives DaylightBias -60, matching the sign
                    // convention of Bias.
                    tzi.DaylightBias = (Int32)(-rule.DaylightDelta.TotalMinutes);

                    tzi.DaylightDate.Month = (Int16) rule.DaylightTransitionStart.Month;
                    // Day holds the week-of-month number of the transition, not a calendar day,
                    // and Year is 0. Together with DayOfWeek, the transition is described as, for
                    // example, the second Sunday of a month rather than a fixed date.
                    tzi.DaylightDate.Day = (Int16) rule.DaylightTransitionStart.Week;
                    tzi.DaylightDate.Year = (Int16) 0;
                    tzi.DaylightDate.Hour = (Int16) rule.DaylightTransitionStart.TimeOfDay.Hour;
                    tzi.DaylightDate.Minute = (Int16) rule.DaylightTransitionStart.TimeOfDay.Minute;
                    tzi.DaylightDate.Second = (Int16) rule.DaylightTransitionStart.TimeOfDay.Second;
                    tzi.DaylightDate.DayOfWeek = (Int16) rule.DaylightTransitionStart.DayOfWeek;
                    tzi.DaylightDate.Milliseconds = (Int16) rule.DaylightTransitionStart.TimeOfDay.Millisecond;

                    tzi.StandardDate.Month = (Int16)rule.DaylightTransitionEnd.Month;
                    tzi.StandardDate.Day = (Int16)rule.DaylightTransitionEnd.Week;
                    tzi.StandardDate.Year = (Int16)0;
                    tzi.StandardDate.Hour = (Int16)rule.DaylightTransitionEnd.TimeOfDay.Hour;
                    tzi.StandardDate.Minute = (Int16)rule.DaylightTransitionEnd.TimeOfDay.Minute;
                    tzi.StandardDate.Second = (Int16)rule.DaylightTransitionEnd.TimeOfDay.Second;
                    tzi.StandardDate.DayOfWeek = (Int16)rule.DaylightTransitionEnd.DayOfWeek;
                    tzi.StandardDate.Milliseconds = (Int16)rule.DaylightTransitionEnd.TimeOfDay.Millisecond;

                    break;
                }
            }

            tzi.DaylightName = local.DaylightName;
            tzi.StandardBias = 0;
            tzi.StandardName = local.StandardName;
        }

        /// <summary>
        /// Creates a new site on every monitor in monlist and returns 0, or -1 on the first failure
        /// or cancel. It works in two passes. The first pass only checks that the new site ID is
        /// unused on every monitor, so a clash is found before any monitor is written. The second
        /// pass rewrites each monitor's configuration. A failure during the second pass stops at
        /// that monitor, and monitors earlier in the list keep what was already written to them.
        /// </summary>
        int NewSite(List<int> monlist, ref string newsiteid)
        {
            if (!CheckSampleState(monlist, 0))
            {
                return -1;
            }

            NewSiteDialog ndlg = new Multi_View.NewSiteDialog();
            if (ndlg.ShowDialog(this) != DialogResult.OK)
            {
                return -1;
            }
            if (ndlg.m_Canceled == true) { return -1; }

            // The sampling check is repeated after the dialog closes because the monitors can
            // change state while the dialog is open.
            if (!CheckSampleState(monlist, 0))
            {
                return -1;
            }

            newsiteid = ndlg.m_NewSiteID;
            string setupdest = ndlg.m_SetupFPath;
            G3Live.G3Client client = new G3Live.G3Client();
            foreach (int idx in monlist)
            {
                string systemid = (string)m_LocMonTable.Rows[idx]["SystemID"];
                client.SetIPAddress(Utils.LongToIP((long)m_LocMonTable.Rows[idx][MV_IPADDR]));
                if (client.Connect() == 0)
                {
                    bool exists = false;
                    G3Live.G3Commands cmd = new G3Live.G3Commands();    
                    G3Live.G3Commands.ReturnCodes stat = cmd.SiteExists(client, newsiteid, ref exists);

                    if (stat != G3Live.G3Commands.ReturnCodes.Success)
                    {
                        string errstr = systemid + ": " + G3Live.G3Commands.GetErrString(stat);
                        MessageBox.Show(errstr, "Comm Err",
                              MessageBoxButtons.OK, MessageBoxIcon.Information);
                        AddErrorEntry(errstr);
                        client.Disconnect();
                        return -1;
                    }
                    if (exists)
                    {
                        string errstr = systemid + ": This Site ID already exists.\nPlease specify a unique one and try again.";
                        MessageBox.Show(errstr, "Error",
                              MessageBoxButtons.OK, MessageBoxIcon.Information);
                        AddErrorEntry(errstr);
                        client.Disconnect();
                        return -1;
                    }
                    client.Disconnect();
                }
                else
                {
                    string errstr = systemid + ": Unable to connect.";
                    MessageBox.Show(errstr, "Connect Fail",
                                  MessageBoxButtons.OK, MessageBoxIcon.Information);
                    AddErrorEntry(errstr);
                    return -1;
                }
            }

            foreach (int idx in monlist)
            {
                string systemid = (string)m_LocMonTable.Rows[idx]["SystemID"];
                client.SetIPAddress(Utils.LongToIP((long)m_LocMonTable.Rows[idx][MV_IPADDR]));
                if (client.Connect() == 0)
                {
                    G3Live.G3Commands cmd = new G3Live.G3Commands();    
                    Byte[] payload;
                    G3Live.G3Commands.ReturnCodes stat = cmd.ReadSysConfig(client, out payload);
                    if (stat != G3Live.G3Commands.ReturnCodes.Success)
                    {
                        string errstr = systemid + ": " + G3Live.G3Commands.GetErrString(stat);
                        MessageBox.Show(errstr, "Comm Err",
                              MessageBoxButtons.OK, MessageBoxIcon.Information);
                        AddErrorEntry(errstr);
                        client.Disconnect();
                        return -1;
                    }

                    // The reply bytes are pinned so their address stays fixed while PtrToStructure
                    // copies them into MSG_SYS_CONFIG. The handle is freed as soon as the copy is
                    // made.
                    GCHandle handle = GCHandle.Alloc(payload, GCHandleType.Pinned);
                    G3Live.MSG_SYS_CONFIG sysconfig = (G3Live.MSG_SYS_CONFIG)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(G3Live.MSG_SYS_CONFIG));
                    handle.Free();
                    // The new site ID is set on the copied structure. It reaches the monitor only
                    // through WriteSysConfig further down.
                    sysconfig.siteid = newsiteid;
                    MSG_ALARM_CONFIG_RESP altcfgresp = new MSG_ALARM_CONFIG_RESP();
                    stat = cmd.GetAlarmConfig(client, ref altcfgresp);
                    if (stat != G3Live.G3Commands.ReturnCodes.Success)
                    {
                        string errstr = systemid + ": " + G3Live.G3Commands.GetErrString(stat);
                        MessageBox.Show(errstr, "Comm Err",
                              MessageBoxButtons.OK, MessageBoxIcon.Information);
                        AddErrorEntry(errstr);
                        client.Disconnect();
                        return -1;
                    }
                    if (altcfgresp.retcode < 0)
                    {
                        string errstr = systemid + ": Unable to read the Alarm Config.";
                        MessageBox.Show(errstr, "Error",
                              MessageBoxButtons.OK, MessageBoxIcon.Information);
                        AddErrorEntry(errstr);
                        client.Disconnect();
                        return -1;
                    }
                    MSG_ALARM_CONFIG altcfg = altcfgresp.alarmcfg;

                    int devtype = 0;
                    stat = cmd.GetSysType(client, ref devtype);
                    if (stat != G3Live.G3Commands.ReturnCodes.Success)
                    {
                        string errstr = systemid + ": " + G3Live.G3Commands.GetErrString(stat);
                        MessageBox.Show(errstr, "Comm Err",
                              MessageBoxButtons.OK, MessageBoxIcon.Information);
                        AddErrorEntry(errstr);
                        client.Disconnect();
                        return -1;
                    }

                    // With a setup file chosen, SetupFile.Load, built for this monitor's device
                    // type, fills sysconfig and altcfg by reference. Those values are then written
                    // instead of the ones read from the monitor.
                    if (ndlg.m_SetupFPath != "")
                    {
                        G3Live.SetupFile setupfile = new G3Live.SetupFile(devtype);
                        int setupret = setupfile.Load(setupdest, ref sysconfig, ref altcfg);
                        if (setupret < 0)
                        {
                            string errstr = systemid + ": Unable to read the Setup File.";
                            MessageBox.Show(errstr, "Error",
                                  MessageBoxButtons.OK, MessageBoxIcon.Information);
                            AddErrorEntry(errstr);
                            client.Disconnect();
                            return -1;
                        }
                    }

                    // When the dialog asks for it, sends the PC's current UTC time as a time_t
                    // value, the current millisecond, and the local time zone rules. isdst is set
                    // from whether daylight time is in effect now.
                    if (ndlg.m_SetTime == true)
                    {
                        G3Live.TimeZoneInformation tzi = new G3Live.TimeZoneInformation();
                        GetTimeZoneInfo(ref tzi);
                        if (TimeZoneInfo.Local.IsDaylightSavingTime(DateTime.Now))
                        {
                            sysconfig.isdst = 1;
                        }
                        else
                        {
                            sysconfig.isdst = 0;
                        }
                        UInt64 time_t;
                        time_t = Utils.DateTime2Time_T(DateTime.Now.ToUniversalTime());
                        stat = cmd.SetTime(client, time_t, tzi, DateTime.Now.Millisecond);
                        if (stat != G3Live.G3Commands.ReturnCodes.Success)
                        {
                            string errstr = systemid + ": " + G3Live.G3Commands.GetErrString(stat);
                            MessageBox.Show(errstr, "Comm Err",
                                  MessageBoxButtons.OK, MessageBoxIcon.Information);
                            AddErrorEntry(errstr);
                            client.Disconnect();
                            return -1;
                        }
                    }

                    // Marshals the edited structure back into a new byte buffer of the structure's
                    // size. fDeleteOld is false because the buffer is new and holds nothing to
                    // release.
                    Byte[] outpay = new byte[Marshal.SizeOf(sysconfig)];
                    GCHandle handlecopyto = GCHandle.Alloc(outpay, GCHandleType.Pinned);
                    Marshal.StructureToPtr(sysconfig, handlecopyto.AddrOfPinnedObject(), false);
                    handlecopyto.Free();

                    Int32 retval = 0;
                    stat = cmd.WriteSysConfig(client, outpay, ref retval);
                    if (stat != G3Live.G3Commands.ReturnCodes.Success)
                    {
                        string errstr = systemid + ": " + G3Live.G3Commands.GetErrString(stat);
                        MessageBox.Show(errstr, "Comm Err",
                              MessageBoxButtons.OK, MessageBoxIcon.Information);
                        AddErrorEntry(errstr);
                        client.Disconnect();
                        return -1;
                    }
                    // A nonzero retval means the monitor rejected the config. -1 is reported as a
                    // size mismatch, -2 as a version mismatch, and any other value as a general
                    // write failure.
                    if (retval != 0)
                    {
                        string errstr = systemid + ": ";
                        if (retval == -1)
                        {
                            errstr = errstr + "Unable to write the System Config File - Invalid Config Size.";
                        }
                        else if (retval == -2)
                        {
                            errstr = errstr + "Unable to write the System Config File - Invalid Config Version.";
                        }
                        else
                        {
                            errstr = errstr + "Unable to write the System Config File.";
                        }
                        MessageBox.Show(errstr, "Error",
                              MessageBoxButtons.OK, MessageBoxIcon.Information);
                        AddErrorEntry(errstr);
                        client.Disconnect();
                        return -1;
                    }

                    retval = 0;
                    stat = cmd.WriteAlarmConfig(client, altcfg, ref retval);
                    if (stat != G3Live.G3Commands.ReturnCodes.Success)
                    {
                        string errstr = systemid + ": " + G3Live.G3Commands.GetErrString(stat);
                        MessageBox.Show(errstr, "Comm Err",
                              MessageBoxButtons.OK, MessageBoxIcon.Information);
                        AddErrorEntry(errstr);
                        client.Disconnect();
                        return -1;
                    }
                    if (retval != 0)
                    {
                        string errstr = systemid + ": Unable to write the Alarm Config File.";
                        MessageBox.Show(errstr, "Error",
                              MessageBoxButtons.OK, MessageBoxIcon.Information);
                        AddErrorEntry(errstr);
                        client.Disconnect();
                        return -1;
                    }

                    // The final steps reset the event ID and start NTP with the server named in
                    // the config. Only the communication status of NTPStart is checked.
                    stat = cmd.ResetEventID(client);
                    if (stat != G3Live.G3Commands.ReturnCodes.Success)
                    {
                        string errstr = systemid + ": " + G3Live.G3Commands.GetErrString(stat);
                        MessageBox.Show(errstr, "Comm Err",
                              MessageBoxButtons.OK, MessageBoxIcon.Information);
                        AddErrorEntry(errstr);
                        client.Disconnect();
                        return -1;
                    }

                    stat = cmd.NTPStart(client, 1, sysconfig.ntpserver, ref retval);
                    if (stat != G3Live.G3Commands.ReturnCodes.Success)
                    {
                        string errstr = systemid + ": " + G3Live.G3Commands.GetErrString(stat);
                        MessageBox.Show(errstr, "Comm Err",
                              MessageBoxButtons.OK, MessageBoxIcon.Information);
                        AddErrorEntry(errstr);
                        client.Disconnect();
                        return -1;
                    }
                    client.Disconnect();
                }
                else
                {
                    string errstr = systemid + ": Unable to connect.";
                    MessageBox.Show(errstr, "Connect Fail",
                                  MessageBoxButtons.OK, MessageBoxIcon.Information);
                    AddErrorEntry(errstr);
                    return -1;
                }
            }
            return 0;
        }

        /// <summary>
        /// Requires at least one selected monitor. After NewSite succeeds, logs the site ID
        /// followed by the system IDs of the monitors it was written to.
        /// </summary>
        private void butNewSite_Click(object sender, EventArgs e)
        {
            List<int> monlist = GetMonSelectList();
            if (monlist.Count == 0)
            {
                MessageBox.Show("No monitors selected.\r\nYou need to enable monitors in the Select column\r\nof the table to perform this operation.",
                                            "No Monitors Selected",
                                            MessageBoxButtons.OK,
                                            MessageBoxIcon.Information);
                return;
            }
            string newsiteid = "";
            if (NewSite(monlist, ref newsiteid) >= 0)
            {
                string msg = "New Site " + newsiteid + " ";
                foreach (int idx in monlist)
                {
                    string systemid = (string)m_LocMonTable.Rows[idx]["SystemID"];
                    msg += systemid + ", ";
                }
                // Removes the trailing ", " left after the last system ID. The list is non-empty
                // here because an empty selection returned earlier.
                msg = msg.Substring(0,(msg.Length - 2));
                AddLogEntry(msg);
            }
        }

        #endregion

        /// <summary>
        /// Text that does not parse as a number in the current culture sets m_TotSize to
        /// Single.MaxValue instead of keeping the old value.
        /// </summary>
        private void edTotSize_Leave(object sender, EventArgs e)
        {
            float size = Single.MaxValue;
            try
            {
                size = System.Convert.ToSingle(edTotSize.Text);
            }
            catch (System.Exception expt)
            {
                System.Console.WriteLine(expt);
            }
            m_TotSize = size;
        }

        private void butDownload_Click(object sender, EventArgs e)
        {
            DownloadDialog dlg = new DownloadDialog();
            // The dialog is shown only if its constructor did not set m_failed.
            if (!dlg.m_failed)
            {
                dlg.ShowDialog(this);
            }
        }
 
        private void butLoadbankControl_Click(object sender, EventArgs e)
        {
            // If a load bank control dialog is already open, it is brought to the front instead of
            // opening a second one. The static m_Opened flag tells whether the saved instance is
            // still open.
            if ((m_LBControlDialog != null) && (LoadBankControlDialog.m_Opened == true))
            {
                m_LBControlDialog.Activate();
                return;
            }

            m_LBControlDialog = new LoadBankControlDialog();
            m_LBControlDialog.Show(this);
        }

        /// <summary>
        /// Lets the static setup code refresh the open control dialog. Nothing happens if no dialog
        /// is open.
        /// </summary>
        static void SetupUpdated()
        {
            if ((m_LBControlDialog != null) && (LoadBankControlDialog.m_Opened == true))
            {
                m_LBControlDialog.RefreshSetup();
            }
        }

        /// <summary>
        /// Replaces the in-memory load bank setup and saves it to its file before refreshing any
        /// open control dialog, so the dialog rereads the saved values.
        /// </summary>
        public static void SaveLoadbankSetup(LoadBankSetupInfo setupnew)
        {
            m_LoadBankSetupFile.m_Setup = setupnew;
            m_LoadBankSetupFile.Save();
           
            SetupUpdated();
        }

        private void butLoadbankConfig_Click(object sender, EventArgs e)
        {
            LoadbankSetup lbdlg = new LoadbankSetup();
            lbdlg.ShowDialog(this);

            // Set after the modal setup dialog closes, whatever its result, so that the next
            // DrawForm re-checks the load banks.
            m_VerifyLoadbanks = true;
            DrawForm();
        }

        /// <summary>
        /// Widths are kept only for the columns named "Name" and "ID", found by column name rather
        /// than position. The form is then redrawn.
        /// </summary>
        private void gridLoadbanks_AfterResizeColumn(object sender, RowColEventArgs e)
        {
            if (gridLoadbanks.Cols[e.Col].Name == "Name")
            {
                m_LBNameColWidth = gridLoadbanks.Cols[e.Col].Width;
            }
            else if (gridLoadbanks.Cols[e.Col].Name == "ID")
            {
                m_LBIDColWidth = gridLoadbanks.Cols[e.Col].Width;
            }
            DrawForm();
        }

        private void gridLoadbanks_Click(object sender, EventArgs e)
        {

        }

        private void gridLoadbanks_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            HitTestInfo ht = gridLoadbanks.HitTest(e.X, e.Y);
            // Only left clicks on the alarm status column of a load bank row open the alarm
            // dialog. The IP address is read from column 2 of the current row.
            if ((ht.Row <= 0) || (ht.Column != COL_LBALARM_STATUS))
            {
                return;
            }

            LoadbankAlarmsDialog lbadlg = new LoadbankAlarmsDialog();
            lbadlg.m_IPAddr =(String) gridLoadbanks.Rows[gridLoadbanks.Row][2];
            lbadlg.ShowDialog();
        }

        #region ComputeAppliedLoad()
        /// <summary>
        /// Splits kw across all load banks in proportion to each bank's available kW. Each share is
        /// rounded to a whole number of that bank's minimum kW step and stored in m_AppliedResLoad.
        /// </summary>
        static void ComputeAppliedLoad_Balanced(float kw)
        {
            List<ModbusLoadBank> sortedlist = new List<ModbusLoadBank>();
            float sum = 0;
            float availsum = 0;
            int ii;
            // Insertion sort by minkwstep, largest step first. A bank is placed before the first
            // entry with a smaller step, so banks with equal steps keep their list order.
            foreach (ModbusLoadBank lb in m_LoadbankList)
            {
                availsum += lb.GetModbusVals().availkw;
                for (ii = 0; ii < sortedlist.Count; ii++)
                {
                    if (sortedlist[ii].GetModbusVals().minkwstep < lb.GetModbusVals().minkwstep)
                    {
                        break;
                    }
                }
                sortedlist.Insert(ii, lb);
            }

            float ratio = kw/availsum;
            int count = sortedlist.Count;
            for (ii = 0; ii < count; ii++)
            {
                float size = sortedlist[ii].GetModbusVals().minkwstep;
                // Rounds to the nearest whole step. Example: banks A (100 kW available, step 10)
                // and B (50, step 5) with kw 80 give a ratio of 0.5333. A gets (uint)(5.333 + 0.5)
                // = 5 steps, which is 50. B gets 5 steps, which is 25.
                float calval = (uint)(sortedlist[ii].GetModbusVals().availkw * ratio / size + .5f) * size;
                // The last bank, the one with the smallest step, absorbs the rounding error when
                // it exceeds half a step. Continuing the example: d = 80 - 75 = 5, which is more
                // than 2.5, so B gets round(5/5) = 1 more step and ends at 30. With kw 77, d = 2
                // is not more than 2.5, so the total stays at 75.
                if (ii == (count - 1))
                {
                    float d = kw - (sum + calval);
                    if (Math.Abs(d) > (size/2))
                    {
                        calval += ((float) Math.Truncate((Math.Abs(d) / size) + .5)) * size * Math.Sign(d);
                    }
                }
                sortedlist[ii].m_AppliedResLoad = calval;
                sum += calval;
            }
        }
        #endregion


        /// <summary>
        /// Sums available kW over all load banks and rounds to the nearest integer, so 149.6 gives
        /// 150.
        /// </summary>
        public static int GetTotalKW()
        {
            float size = 0;
            foreach (var lb in m_LoadbankList)
            {
                size += lb.GetModbusVals().availkw;
            }
            return (int)(size+.5f);
        }

        /// <summary>
        /// For each bank whose blower is off, requests one minimum step of load, accepts it, waits
        /// 50 ms, then requests and accepts zero load. The first failed command stops the loop, and
        /// that bank's UID is shown in the error. Afterwards, every bank's alarms are polled every
        /// 100 ms for up to 5 seconds. The method returns 0 whether the alarms cleared or the time
        /// ran out.
        /// </summary>
        public static int TurnBlowersOn()
        {
            int retstat = 0;
            string  uid = "";

            foreach (var lb in m_LoadbankList)
            {
                if (!lb.BlowerOn())
                {
                    uid = lb.GetUID();
                    retstat = lb.SetRequestedLoad(lb.GetModbusVals().minkwstep, 0 , 0);
                    if (retstat < 0)
                    {
                        break;
                    }
                    retstat = lb.SetLoadAcceptReject(1);
                    if (retstat < 0)
                    {
                        break;
                    }

                    Thread.Sleep(50);
                    retstat = lb.SetRequestedLoad(0 , 0 , 0);
                    if (retstat < 0)
                    {
                        break;
                    }
                    retstat = lb.SetLoadAcceptReject(1);
                    if (retstat < 0)
                    {
                        break;
                    }
                }
            }

            if (retstat < 0)
            {
                string message = "Failed to communicate with one of the load banks: "+uid+"\n\nPlease check your cabling and try again.";
                Utils.MessageBoxShow(Get(), message, "Error",
                   MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return retstat;
            }

            DateTime StartTime = DateTime.Now;
            while (true)
            {
                 bool bDone = true;

                foreach (var lb in m_LoadbankList)
                {
                    if (lb.GetAlarms() != 0)
                    {
                        bDone = false;
                        break;
                    }
                }
                if (bDone)
                {
                    break;
                }

                TimeSpan ts = DateTime.Now.Subtract(StartTime);
                if (ts.TotalSeconds > 5.0)
                {
                    return 0;
                }

                System.Threading.Thread.Sleep(100);
            }

            return 0;
        }

        /// <summary>
        /// Computes the balanced split, sends each bank its requested resistive, inductive and
        /// capacitive load, and only then issues the accept commands. Any failure while setting
        /// loads returns its negative status before any accept is sent.
        /// </summary>
        public static int ApplyLoad(float kw)
        {
            ComputeAppliedLoad_Balanced(kw);

            int retstat = 0;
            foreach (var lb in m_LoadbankList)
            {
                retstat = lb.SetRequestedLoad(lb.m_AppliedResLoad, lb.m_AppliedIndLoad, lb.m_AppliedCapLoad);
                if (retstat < 0)
                {
                    return retstat;
                }
            }
            List<Task> tasks = new List<Task>();
            // The accept/reject commands run on a pool thread and are waited for, so the retstat
            // returned below also reflects the first failed accept.
            tasks.Add(Task.Run(async () => {foreach (var lb in m_LoadbankList)
                {
                    retstat = lb.SetLoadAcceptReject(1);
                    if (retstat < 0)
                    {
                        break;
                    }
                }}));  
            Task.WaitAll(tasks.ToArray());
            return retstat;
        }

        /// <summary>
        /// Returns true when no load banks are configured. Otherwise, the lowest nominal voltage is
        /// taken over the banks in m_LoadbankList whose IP address is in the configured list. The
        /// supply voltage may be at most 10% above that value: with 480 V the limit is 528, so 530
        /// fails.
        /// </summary>
        public static bool ValidSupplyVolts()
        {
            ushort supvolts = m_LoadBankSetupFile.m_Setup.opvolts;
            if (m_LoadBankSetupFile.m_Setup.loadbanklist.Count == 0)
            {
                return true;
            }
            ushort minRatedVolts = 65535;
            foreach (ModbusLoadBank lb in m_LoadbankList)
            {
                if (m_LoadBankSetupFile.m_Setup.loadbanklist.Contains(lb.GetIPAddr()))
                {
                    if (minRatedVolts > lb.GetModbusVals().nomvolts)
                    {
                        minRatedVolts = lb.GetModbusVals().nomvolts;
                    }
                }
            }
            if (supvolts > (ushort)(minRatedVolts * 1.1f)) 
			{
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks, in order: at least one load bank, every bank connected, valid supply voltage, kw
        /// within total available capacity, and kw within the configured safety maximum. The first
        /// failed check shows its own message and returns false. Capacity is compared against the
        /// rounded total from GetTotalKW.
        /// </summary>
        public static bool VerifyLoadBankStatus (float kw)
        {
            if (m_LoadbankList.Count == 0)
            {
                MessageBox.Show("Use Setup to select which Load Banks to use.", "No Load Banks Selected.",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            foreach (var lb in m_LoadbankList)
            {
                if (!lb.Connected())
                {
                    MessageBox.Show("All Selected loadbanks must be communicating properly.\r\n" +
                                         "Please check your network connections and try again.", "Load Bank Not Connected",
                      MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }
            }
            if (!ValidSupplyVolts())
            {
                MessageBox.Show("Supply Voltage is greater than at least one of\r\nthe selected loadbanks.\r\n\r\n" +
                            "Please check the selected Load Banks or correct\r\nthe Supply Voltage.", "Invalid Setup Value",
                  MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false; 
            }

            int maxkw = GetTotalKW();
            if (kw > maxkw)
            {
                MessageBox.Show("Load greater than selected capacity of " + maxkw.ToString("0") + " KW.", "Invalid Load KW",
                  MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            float safetymaxkw = (float)m_LoadBankSetupFile.m_Setup.safetymaxkw;
            if (kw > safetymaxkw)
            {
                MessageBox.Show("Load greater than the configured Safety Max of " + safetymaxkw.ToString("0") + " KW.", "Invalid Load KW",
                  MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Goes through every load bank and lists the name of each one with an active alarm, looked
        /// up by its UID in the names file. If any alarm is active, one message is shown and false
        /// is returned.
        /// </summary>
        public static bool VerifyLoadBankAlarms()
        {
            string alarmmsg = "Alarms currently Active on the following Load Banks:\r\n";
            bool alarmsactive = false;
            foreach (ModbusLoadBank lb in m_LoadbankList)
            {
                if (lb.AlarmActive())
                {
                    string uid = Utils.MACToString(lb.GetModbusVals().uid);
                    string name = m_LBNamesFile.m_LBNames.GetName(uid);
                    alarmmsg = alarmmsg + name + "\r\n";
                    alarmsactive = true;
                }
            }

            if (alarmsactive)
            {
                alarmmsg = alarmmsg + "\r\nPlease clear all alarms before attempting to apply a load.";

                Utils.MessageBoxShow(Get(), alarmmsg, "Alarms Active",
                  MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
            return true;
        }
    }
}
