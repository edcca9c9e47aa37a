/*
 * Lets the user pick a destination folder and download each selected monitor's site data into it,
 * showing one modal status dialog per site. The constructor loads the last destination from the
 * registry, builds the three-column list from MultiView.GetDownloadList and shows the free space
 * on the destination drive. UpdateAvail keeps that free space in m_SpaceAvail, and the download
 * handler compares it with m_DownloadSize before it starts. The Download, Browse and OK buttons
 * write the destination back to the registry. Each site goes into a system/site subfolder, or,
 * with zipping on, into a folder ending in .temp plus a zip file named after the system and site.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;

using G3Live;
using FolderSelect;

namespace Multi_View
{
    /// <summary>
    /// Dialog to download the site data of the selected monitors.
    /// </summary>
    public partial class DownloadDialog : Form
    {
        // Registry key of the U-View site analyzer
        public static string UViewKey = @"HKEY_CURRENT_USER\Software\PrileVo.\SiteAnalyzer";
        private static string REGPATH_RXMRU = @"HKEY_CURRENT_USER\Software\PrileVo.\FolderHistory";

        public static bool m_FNAlwaysMerge = false;
        public static bool m_FNAlways = false;

        private string m_DownloadDir = "";
        private string m_DBSerNum = "";
        private List<MSG_GET_SITEINFO_RESP> m_SiteInfoList = new List<MSG_GET_SITEINFO_RESP>();
        private List<string> m_WindowsMRU = new List<string>();
        private List<string> m_RxMRU = new List<string>();
        private int m_MRUCountMax = 20;

        /// <summary>
        /// One status dialog serves every site of a download run. butDownload_Click creates it
        /// fresh for each run and releases it with DisposeWhenDone after the loop.
        /// </summary>
        private static G3Live.DownloadStatusDialog m_StatusDlg;
        const string KEY_DOWNLOAD_DEST = "DownloadDest";

        public bool m_failed;
        public int m_SysConfigVer;

        private bool m_DBMultiMonitor;
        /// <summary>
        /// Free bytes on the destination drive, as found by UpdateAvail. A value of 0 means the
        /// path was invalid or no drive matched, and then butDownload_Click skips the space check.
        /// </summary>
        private long m_SpaceAvail;
        /// <summary>
        /// Total bytes of the selected site data, set by MultiView.UpdateDownloadListSize when the
        /// list is built at construction.
        /// </summary>
        private long m_DownloadSize;
        public DownloadDialog()
        {
            // The registry value must be read before the text box is filled. UpdateAvail must run
            // last because it reads edDestination.Text.
            InitializeComponent();
            GetRegistryVals();
            edDestination.Text = m_DownloadDir;

            DrawDownloadListBox(); 
            FillDownloadListBox();
            UpdateAvail();
        }
        private void GetRegistryVals()
        {
            // Registry.GetValue returns null when the key itself is missing; the "" default only
            // covers a missing value. So the key is first created with an empty destination, and
            // the read below then gives "" rather than null.
            if( Registry.GetValue(MultiView.ProgKey,KEY_DOWNLOAD_DEST,"") == null )
                Registry.SetValue(MultiView.ProgKey, KEY_DOWNLOAD_DEST, "");
            m_DownloadDir = (string) Registry.GetValue(MultiView.ProgKey, KEY_DOWNLOAD_DEST, "");
        }
        private void SaveRegistryVals()
        {
            Registry.SetValue(MultiView.ProgKey, KEY_DOWNLOAD_DEST, m_DownloadDir);
        }
        /// <summary>
        /// Walks up from path to the nearest ancestor folder that exists and returns it with a
        /// trailing backslash. For "C:\a\b" it tests "C:\a\b", then "C:\a", then "C:", and returns
        /// "C:\a\" if C:\a is the first that exists. If no prefix exists, n drops to -1 and the
        /// result becomes the empty string.
        /// </summary>
        public static string FindPath(string path)
        {
            string np = path;
            if (!np.EndsWith("\\"))
                np += "\\";
            int n = np.LastIndexOf('\\');
            if (n >= 0)
            {
                while (n > 0)
                {
                    if (Directory.Exists(np.Substring(0, n)))
                        break;
                    // Drops the last segment. The search stops one character short so it skips the
                    // trailing backslash at n, and np is cut so that it keeps its new trailing
                    // backslash.
                    n = np.Substring(0, n - 1).LastIndexOf('\\');
                    np = np.Substring(0, n + 1);
                }
            }
            return np;
        }
        // Draw the list box for the download list
        private void DrawDownloadListBox()
        {
            // Set data mode to add item
            lstDownloadList.DataMode = C1.Win.C1List.DataModeEnum.AddItem;
            lstDownloadList.Caption = "Site Data to Download";
            lstDownloadList.AddItemTitles("System ID;Site ID;Data Size");

            // Both fonts come from the System ID heading font, so all three columns share one
            // typeface; the bold one also serves the caption.
            Font boldFont = new Font(lstDownloadList.Splits[0].DisplayColumns["System ID"].HeadingStyle.Font,FontStyle.Bold);
            Font regFont = new Font(lstDownloadList.Splits[0].DisplayColumns["System ID"].HeadingStyle.Font, FontStyle.Regular); 
            lstDownloadList.CaptionStyle.Font = boldFont;

            lstDownloadList.Splits[0].DisplayColumns["System ID"].DataColumn.Caption = "System ID";
            lstDownloadList.Splits[0].DisplayColumns["System ID"].AllowSizing = false;
            lstDownloadList.Splits[0].DisplayColumns["System ID"].Width = 80;
            lstDownloadList.Splits[0].DisplayColumns["System ID"].HeadingStyle.HorizontalAlignment = C1.Win.C1List.AlignHorzEnum.Center;
            lstDownloadList.Splits[0].DisplayColumns["System ID"].HeadingStyle.Font = boldFont;
            lstDownloadList.Splits[0].DisplayColumns["System ID"].Style.HorizontalAlignment = C1.Win.C1List.AlignHorzEnum.Near;
            lstDownloadList.Splits[0].DisplayColumns["System ID"].Style.Font = regFont; 
            int width = lstDownloadList.Splits[0].DisplayColumns["System ID"].Width;


            lstDownloadList.Splits[0].DisplayColumns["Site ID"].DataColumn.Caption = "Site ID";
            lstDownloadList.Splits[0].DisplayColumns["Site ID"].AllowSizing = false;
            lstDownloadList.Splits[0].DisplayColumns["Site ID"].Width = 100;
            lstDownloadList.Splits[0].DisplayColumns["Site ID"].HeadingStyle.HorizontalAlignment = C1.Win.C1List.AlignHorzEnum.Center;
            lstDownloadList.Splits[0].DisplayColumns["Site ID"].HeadingStyle.Font = boldFont;
            lstDownloadList.Splits[0].DisplayColumns["Site ID"].Style.HorizontalAlignment = C1.Win.C1List.AlignHorzEnum.Near;
            lstDownloadList.Splits[0].DisplayColumns["Site ID"].Style.Font = regFont; 

            lstDownloadList.Splits[0].DisplayColumns["Data Size"].DataColumn.Caption = "Size";
            lstDownloadList.Splits[0].DisplayColumns["Data Size"].AllowSizing = false;
            lstDownloadList.Splits[0].DisplayColumns["Data Size"].Width = 70;
            lstDownloadList.Splits[0].DisplayColumns["Data Size"].HeadingStyle.HorizontalAlignment = C1.Win.C1List.AlignHorzEnum.Center;
            lstDownloadList.Splits[0].DisplayColumns["Data Size"].HeadingStyle.Font = boldFont;
            lstDownloadList.Splits[0].DisplayColumns["Data Size"].Style.HorizontalAlignment = C1.Win.C1List.AlignHorzEnum.Near;
            lstDownloadList.Splits[0].DisplayColumns["Data Size"].Style.Font = regFont;
            width += lstDownloadList.Splits[0].DisplayColumns["Data Size"].Width;

            // Site ID takes what is left of the control width after the fixed System ID (80) and
            // Size (70) columns and a further 24. With the designer width of 315 that is 315 - 150
            // - 24 = 141.
            lstDownloadList.Splits[0].DisplayColumns["Site ID"].Width = lstDownloadList.Width - width - 24;
            // Sets the height to seven rows plus 8: 15 * 7 + 8 = 113 pixels, replacing the
            // designer height of 110.
            lstDownloadList.Height = (lstDownloadList.ItemHeight * 7) + 8;
        }

        /// <summary>
        /// Shows the free space of the drive whose root matches the destination's root, compared
        /// case-insensitively, and stores the raw byte count in m_SpaceAvail.
        /// </summary>
        private void UpdateAvail()
        {
            m_SpaceAvail = 0;
            string path = edDestination.Text;
            try
            {
                // Constructing a FileInfo only checks that the text parses as a path; an empty or
                // malformed string throws. Nothing needs to exist on disk.
                FileInfo file = new System.IO.FileInfo(path);
            }
            catch (Exception)
            {
               LabAvail.Text = "Avail: N/A";
               return; 
            }
            DriveInfo[] allDrives = DriveInfo.GetDrives();

            string availText = "Avail: N/A";
            foreach (DriveInfo d in allDrives)
            {
                string drive = Path.GetPathRoot(path);
                if( drive != null && drive.ToLower() == d.Name.ToLower() )
                {
                    string unit = "KB";
                    m_SpaceAvail = d.AvailableFreeSpace;
                    // Scales bytes to KB, switches to MB from 1024 KB, and to GB above 1024 MB.
                    // For example, 5,368,709,120 bytes gives 5,242,880 KB, then 5120 MB, then
                    // "Avail: 5.0 GB".
                    double space = d.AvailableFreeSpace / 1024.0;
                    if( space >= 1024 )
                    {
                        space /= 1024;
                        if( space > 1024 )
                        {
                            space /= 1024;
                            unit = "GB";
                        }
                        else
                            unit = "MB";
                    }
                    availText = "Avail: " + space.ToString("0.0 ") + unit;
                    break;
                }
            }
            LabAvail.Text = availText;
        }

        // Load up the list box with the selected monitors
        private void FillDownloadListBox()
        {
            // Fetches the current selection from MultiView and has UpdateDownloadListSize total it
            // into m_DownloadSize, the figure butDownload_Click checks against free space.
            List<MultiView.MonDownload> downloadList = new List<MultiView.MonDownload>();
            // Get the selected monitors
            downloadList = MultiView.GetDownloadList();
            // Update the total download size
            MultiView.UpdateDownloadListSize(ref downloadList, ref m_DownloadSize);
            for (int i = 0; i < downloadList.Count; i++)
            {
                // Format the line as follows:
                // System ID;SID;data size
                string str = downloadList[i].systemid + ";" + downloadList[i].siteid + ";" +
                    downloadList[i].size; 
                // The three semicolon-separated fields match the titles set in
                // DrawDownloadListBox, so each item fills one row.
                lstDownloadList.AddItem(str);
            }
        }
        
        // Click on file dialog button
        void butBrowse_Click(object sender, EventArgs e)
        {
            FolderSelectDialog fsd = new FolderSelectDialog();
            // Set the initial directory - if no directory is set then 
            // C:\ is used
            string path = edDestination.Text.Trim();
            // An empty box starts the folder picker at C:\. Cancelling the picker leaves the text
            // and registry as they were, but free space is still refreshed.
            if( path == "" )
                path = "C:\\";
            fsd.InitialDirectory = path;
            if( fsd.ShowDialog() )
            {
                edDestination.Text = fsd.FileName;
                m_DownloadDir  = fsd.FileName;
                SaveRegistryVals();
            }
            UpdateAvail();
        }

        // Click on download button
        void butDownload_Click(object sender, EventArgs e)
        {
            // Get the destination directory, verify validity
            string path = edDestination.Text;
            // Paths that cannot be parsed are rejected before any monitor is contacted.
            try
            {
                FileInfo file = new System.IO.FileInfo(path);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Invalid Path: \n" + path + "\n\n" + ex.Message, "Error" ,
                    MessageBoxButtons.OK, MessageBoxIcon.Error );
                return;
            }

             // Get the monitor list
            List<MultiView.MonDownload> downloadList = new List<MultiView.MonDownload>();
            // The monitor list is read again from MultiView at click time; the list box contents
            // are not used here.
            downloadList = MultiView.GetDownloadList();

            if (downloadList.Count == 0)
            {
                MessageBox.Show("Please Select the monitor data you wish to download.", "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (path == "")
            {
                MessageBox.Show("Please specify a valid non-blank path\non your computer to donwload to.", "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // The destination is saved before downloading, so it is kept even if the run is
            // cancelled.
            m_DownloadDir = path;
            SaveRegistryVals(); 
            // Zipping needs 1.6 times the data size, so 500 MB of site data requires 800 MB free.
            // With m_SpaceAvail at 0 no check is made, and the warning still lets the user
            // continue.
            if( m_SpaceAvail > 0 )
            {
                long needed = m_DownloadSize;
                if (chkZipSite.Checked)
                    needed = (long)(m_DownloadSize * 1.6);

                if (needed > m_SpaceAvail)
                {
                    if (MessageBox.Show("You may not have enough storage available\nto download all the data. Continue?", "Not Enough Storage",
                        MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
                        return;
                }
            }
            
            // These carry the overwrite-all and create-folder answers from one site's status
            // dialog into the next, so a choice made for one site is passed on to the sites that
            // follow.
            bool overwriteAll = false;
            bool createFolder = false;
            m_StatusDlg = new DownloadStatusDialog();
            for (int i = 0; i < downloadList.Count; i++)
            {
                string dpath = path;
                if (!dpath.EndsWith("\\"))
                    dpath += "\\";
                // For root D:\Data, system S1 and site A, the target is D:\Data\S1.temp when
                // zipping, otherwise D:\Data\S1\A\.
                if (chkZipSite.Checked)
                    dpath = dpath + downloadList[i].systemid + ".temp";
                else
                    dpath = dpath + downloadList[i].systemid + "\\" + downloadList[i].siteid + "\\";

                // Tells the status dialog whether this is the final site of the run.
                m_StatusDlg.SetLastSite(i == downloadList.Count - 1);
                m_StatusDlg.SetOverWriteAll(overwriteAll);
                m_StatusDlg.SetCreateFolder(createFolder);

                // The zip settings are reset on each pass because the same dialog instance is
                // reused for every site.
                m_StatusDlg.m_ZipSite = false;
                m_StatusDlg.m_ZipFPath = "";
                if (chkZipSite.Checked)
                {
                    m_StatusDlg.m_ZipSite = true;
                    string ziproot = m_DownloadDir;
                    if (!ziproot.EndsWith("\\"))
                        ziproot += "\\";
                    // The zip file goes in the root folder: D:\Data\S1_A.zip in the example above.
                    ziproot = ziproot + downloadList[i].systemid + "_" + downloadList[i].siteid + ".zip";
                    m_StatusDlg.m_ZipFPath = ziproot;
                    // This assignment comes after SetCreateFolder, so when zipping it overrides
                    // the carried-over answer.
                    m_StatusDlg.m_CreateFolder = true;  // Always create sub folders to zip up
                }
                m_StatusDlg.Launch(downloadList[i].ipaddr, downloadList[i].systemid, downloadList[i].siteid, dpath);
                // The dialog is modal, so the loop waits for each site to finish before starting
                // the next. A cancel ends the whole run, and the remaining sites are skipped.
                m_StatusDlg.ShowDialog(this);
                if (m_StatusDlg.Canceled()) break;
                overwriteAll = m_StatusDlg.OverwriteAll();
                createFolder = m_StatusDlg.CreateFolder();
            }
            // The dialog is released once, after the loop, whether the run completed or was
            // cancelled. Free space is then read again, since the download used disk space.
            m_StatusDlg.DisposeWhenDone();
            UpdateAvail();
        }

        
        // Click on OK button
        void butOK_Click(object sender, EventArgs e)
        {
            // Whatever is in the box, whether it was downloaded to or not, is stored as the next
            // default destination.
            m_DownloadDir  = edDestination.Text;
            SaveRegistryVals(); 
            Close();
        }
        
        // Launch the UView site analyzer to look at the resultant download
        void butUView_Click(object sender, EventArgs e)
        {
            // If the registry key is missing, GetValue returns null and File.Exists(null) is
            // false, so that case also shows the not-installed message.
            string exe = (string)Registry.GetValue(UViewKey, "ExePath", "");
            System.Diagnostics.Process p = new System.Diagnostics.Process();
            if (!System.IO.File.Exists(exe))
            {
                DialogResult result = MessageBox.Show("U-View is not installed.\r\nGo to http://www.norvoro.com/U-View.html or\r\nclick on Help to download the software.\r\nThen launch U-View to complete installation.", "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, 0, "http://www.norvoro.com/U-View.html");
                return;
            }
            p.StartInfo.FileName = exe;
            // Passes the destination folder after -d, wrapped in quotes so that a path with spaces
            // stays one argument.
            p.StartInfo.Arguments = @"-d """ + edDestination.Text + " \" ";
            p.Start();
        }
        void EdDestinationLeave(object sender, EventArgs e)
        {
            // Writes the trimmed text back into the box, then refreshes free space only if the
            // text parses as a path; otherwise the previous label stays.
            string path = edDestination.Text.Trim();
            edDestination.Text = path;
            try
            {
                FileInfo file = new System.IO.FileInfo(path);
            }
            catch (Exception)
            {
                return;
            }
            UpdateAvail();
        }
    
    }
}
