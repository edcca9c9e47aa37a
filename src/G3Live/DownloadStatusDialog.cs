/*
 * Shows progress while one site's files are pulled from a monitor, and runs that transfer on a
 * worker thread started each time the dialog is shown. Launch stores the address, system, site and
 * destination. The Shown handler then starts DownloadThread, which lists the site's files and
 * fetches each one with retry prompts. It handles the field notes separately, reads two system
 * logs and can zip the folder. The worker reaches the controls only through methods that re-enter
 * themselves on the UI thread via Invoke, and the Cancel button reaches the worker only through
 * the m_Canceled flag. Every return from DownloadThread goes through DownloadComplete, which sets
 * the final heading or closes the dialog, and counts running threads so disposal can wait for
 * them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Threading;
using System.Windows.Forms;
using Multi_View;
using SiteAnalyzer;

namespace G3Live
{
	// Download Status Dialog

	public partial class DownloadStatusDialog : Form
	{
		#region Constructors

	    /// <summary>
	    /// The overall bar starts at 0..100 until ProgressInit sets it to the file count. OK stays
	    /// disabled until DownloadComplete enables it.
	    /// </summary>
	    public DownloadStatusDialog()
	    {
	        InitializeComponent();
	        
	        // setup progress bar
	        prgProgress.Minimum = 0;
	        prgProgress.Maximum = 100;
	        prgProgress.Value = 0;

	        // init members
	        m_DSPFaultLog = m_SysFaultLog = false;

	        // activate buttons
	        butCancel.Enabled = true;
	        butOK.Enabled = false;

	    }

		#endregion

        /// <summary>
        /// Each delegate matches the signature of one method below, so that method can pass itself
        /// to Invoke when called off the UI thread. FNECallback returns a value, which Invoke hands
        /// back as an object.
        /// </summary>
        private delegate void CloseDialogCallback();
        private delegate void DownloadCompleteCallback();
        private delegate FieldNotesExistsDialog.Result FNECallback();
        private delegate void FileProgressInitCallback(long min, long max);
        private delegate void ProgressInitCallback(int min, int max);
        private delegate void SetDownloadStatusCallback(string str);
        private delegate void SetFileProgressCallback(long val);
        private delegate void SetHeadingCallback(string str);
        private delegate void SetProgressCallback(int val);

        #region GUI Stuff
        private void labHeading_TextChanged(object sender, EventArgs e)
        {

        }
        #endregion

        #region Status Panel
        public void SetDownloadStatus(string str)
	    {
            // When called from the download thread, the method re-enters itself on the UI thread
            // through Invoke, which blocks the caller until the text is set. The other setters
            // below follow the same pattern.
            if (edFName.InvokeRequired)
            {
                SetDownloadStatusCallback d = SetDownloadStatus;
                Invoke(d, new object[] { str });
            }
            else { edFName.Text = str; }
	    }

	    public void SetHeading(string str)
	    {
            if (labHeading.InvokeRequired)
            {
                SetHeadingCallback d = SetHeading;
                Invoke(d, new object[] { str });
            }
            else { labHeading.Text = str; }
	    }

        public void CloseDialog()
        {
            // Any control created on the UI thread gives the same InvokeRequired answer, so the
            // heading box decides for the whole form here.
            if (labHeading.InvokeRequired)
            {
                CloseDialogCallback d = CloseDialog;
                Invoke(d);
            }
            else { Close(); }
        }

	    public void ProgressInit(int min, int max)
	    {
            if (prgProgress.InvokeRequired)
            {
                ProgressInitCallback d = ProgressInit;
                Invoke(d, new object[] { min, max });
            }
            else
            {
                // Value is reset to min after the range changes. SetProgress later needs values
                // inside min..max, because the ProgressBar Value setter throws outside that range.
                prgProgress.Minimum = min;
                prgProgress.Maximum = max;
                prgProgress.Value = min;
            }

	    }

	    public void FileProgressInit(long min, long max)
	    {
            if (prgFileProgress.InvokeRequired)
            {
                FileProgressInitCallback d = FileProgressInit;
                Invoke(d, new object[] { min, max });
            }
            else
	        {
	            // m_FileProg holds the last byte count shown and restarts at 0 for each file; the
	            // throttle in SetFileProgress measures from it. Counts are shown in thousands so
	            // long sizes fit the int bar: a 5,000,000-byte file gives Maximum 5000.
	            m_FileProg = 0;
	            m_FileProgMax = max;
	            prgFileProgress.Minimum = (int)(min / 1000);
	            prgFileProgress.Maximum = (int)(max / 1000);
	            prgFileProgress.Value = (int)(min / 1000);
	        }
	    }

	    public void SetProgress(int val)
	    {
            if (prgProgress.InvokeRequired)
            {
                SetProgressCallback d = SetProgress;
                Invoke(d, new object[] { val });
            }
            else
            {
                // The bar is set to val, stepped back one and set again; the backward step makes
                // the bar draw the new value at once rather than animating toward it. The step is
                // skipped at the minimum, e.g. val 0 with Minimum 0, where val - 1 would be out of
                // range.
                prgProgress.Value = val;
                if ((val - 1) >= prgProgress.Minimum)
                {
                    prgProgress.Value = val - 1;
                }
                prgProgress.Value = val;
            }
	    }

	    public void SetFileProgress(long val)
	    {
	        // change frequency
	        if ((((float)(val - m_FileProg)) / m_FileProgMax) < 0.01f)
	        {
	            // Changes smaller than 1% of the file size since the last shown value are dropped
	            // before any Invoke. With m_FileProgMax 5,000,000 and 1,000,000 shown, 1,040,000
	            // is dropped (0.008) and 1,050,000 goes through (0.01). The division is in float,
	            // so a zero size does not throw, and a non-negative change then passes.
	            return;
	        }

            if (prgFileProgress.InvokeRequired)
            {
                SetFileProgressCallback d = SetFileProgress;
                Invoke(d, new object[] { val });
            }
            else
            {
                // Scaled to thousands like the range, and clamped to Maximum so a count beyond the
                // size read earlier cannot make the setter throw. m_FileProg keeps the raw byte
                // count for the next throttle check.
                int pval = (int)(val / 1000);
                if (pval > prgFileProgress.Maximum)
                {
                    pval = prgFileProgress.Maximum;
                }
                prgFileProgress.Value = pval;
                m_FileProg = val;
                // Same back-and-forth redraw step as SetProgress, skipped when pval is already at
                // Minimum or nothing has been transferred.
                if (val > 0 && (pval - 1) >= prgFileProgress.Minimum)
                {
                    prgFileProgress.Value = pval;
                    prgFileProgress.Value = pval - 1;
                    prgFileProgress.Value = pval;
                }
            }
	    }

	    #endregion

		#region Internals

        /// <summary>
        /// Set by the Cancel button and by the worker's own cancel paths. The worker reads it
        /// between steps and returns it from CancelCallback, and DownloadThread clears it at the
        /// start of each run.
        /// </summary>
        private bool m_Canceled;
        private bool m_Failed;
        /// <summary>
        /// Once the file-exists dialog sets it, that dialog is no longer shown. DownloadThread
        /// never clears it, so the choice carries into later runs of the same dialog.
        /// </summary>
        private bool m_OverwriteAll;
        /// <summary>
        /// Once set, this and every later file goes through SyncFile instead of DownloadFile.
        /// </summary>
        private bool m_SyncMode;
        /// <summary>
        /// Defaults to true, so a single-site run ends with a Complete heading. When false,
        /// DownloadComplete closes the dialog on success instead.
        /// </summary>
        private bool m_LastSite = true;
        /// <summary>
        /// Set true once a missing destination has been approved, so later runs create the folder
        /// without asking.
        /// </summary>
        public bool m_CreateFolder;
        private bool m_DSPFaultLog;
        private bool m_SysFaultLog;
        private string m_SystemID;
        private string m_SiteID;
        private string m_DestPath;
        private string m_SysFaultSiteID = "";
        private string m_MonIPAddr = "";
        public bool m_ZipSite;
        /// <summary>
        /// Full path of the archive to write; m_DestPath is the folder that gets zipped.
        /// </summary>
        public string m_ZipFPath = "";
        private long m_FileProg;
        private long m_FileProgMax;
        /// <summary>
        /// Counts started worker threads that have not yet reached DownloadComplete. The increment
        /// in the Shown handler and the decrement in DownloadComplete both run on the UI thread.
        /// </summary>
        private int m_DownloadThreads;
        /// <summary>
        /// Set by DisposeWhenDone while threads are still running, so the last DownloadComplete
        /// disposes the form.
        /// </summary>
        private bool m_DisposeWhenDone;

        public bool Canceled() { return m_Canceled; }
        public bool OverwriteAll() { return m_OverwriteAll; }
        public void SetOverWriteAll(bool overwrite) { m_OverwriteAll = overwrite; }
        public bool CreateFolder() { return m_CreateFolder; }
        public void SetCreateFolder(bool createfolder) { m_CreateFolder = createfolder; }
        public void SetFailed() { m_Failed = true; }

        public void SetLastSite(bool lastsite) { m_LastSite = lastsite; }

        /// <summary>
        /// Disposes the dialog once DownloadDialog is done with it. Left to the finalizer,
        /// Form.Dispose would lay it out as it lets go of its owned forms, after its fonts were
        /// finalized, and end the program. While a download thread that the window's X left
        /// running can still invoke on it, DownloadComplete disposes it once that thread is done.
        /// </summary>
        public void DisposeWhenDone()
        {
            if (m_DownloadThreads > 0) m_DisposeWhenDone = true;
            else Dispose();
        }

        public void DownloadComplete()
        {
            if (prgProgress.InvokeRequired)
            {
                DownloadCompleteCallback d = DownloadComplete;
                Invoke(d);
            }
            else
            {
                // The checks run in this order, so a run both canceled and failed reports
                // Canceled. Only a successful run that is not the last site closes the dialog
                // here. The SetHeading and SetDownloadStatus calls take their direct branch, since
                // this is already the UI thread.
                if (m_Canceled)
                {
                    SetHeading("Download - Canceled");
                    SetDownloadStatus("");
                }
                else if (m_Failed)
                {
                    SetHeading("Download - Failed");
                    SetDownloadStatus("");
                }
                else if (m_LastSite)
                {
                    SetHeading("Download - Complete");
                    SetDownloadStatus("");
                }
                else
                {
                    Close();
                }

                // activate buttons
                butCancel.Enabled = false;
                butOK.Enabled = true;
                // Lowered after the buttons are updated, so a pending Dispose comes last and
                // nothing here touches a disposed form.
                m_DownloadThreads--;
                if (m_DisposeWhenDone && m_DownloadThreads == 0) Dispose();
            }
        }

        // buttons
        private void butCancel_Click(object sender, EventArgs e)
        {
            // The worker reads the flag between steps and through CancelCallback, then ends with
            // DownloadComplete, which enables OK.
            m_Canceled = true;
            edFName.Text = "Download Canceled. Please wait...";

            // activate buttons
            butCancel.Enabled = false;
        }

        private void butOK_Click(object sender, EventArgs e)
        {
            Close();
        }

	    /// <summary>
	    /// Passed to DownloadFile and SyncFile, which call it with the running byte count. It
	    /// updates the file bar and returns the cancel flag to them.
	    /// </summary>
	    private bool CancelCallback(long prg)
        {
            SetFileProgress(prg);
            return m_Canceled;
        }
        private bool ValidDownloadFile(string fname)
	    {
	        // The match is ordinal and case-sensitive: "A_ESX.dat" is skipped but "a_esx.dat" is
	        // downloaded.
	        if (fname.Contains("ESX") == true) return false;
            return true;
	    }
        private bool InDestFolder(string fname)
        {
            try
            {
                // An empty destination resolves against the current directory. The trailing
                // separator stops a sibling such as C:\Data2 from matching a base of C:\Data.
                string basePath = Path.GetFullPath(string.IsNullOrEmpty(m_DestPath) ? "." : m_DestPath);
                if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString())) basePath += Path.DirectorySeparatorChar;
                // Rejects names that climb out of the destination. With base C:\Data\, "..\x.log"
                // resolves to C:\x.log and fails the prefix test. A rooted name replaces the base
                // in Combine and fails the same way. Any path error also returns false, so that
                // file is skipped.
                string full = Path.GetFullPath(Path.Combine(basePath, fname));
                return full.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }
        public const string FIELDNOTES_FNAME = "FieldNotes.lgd";
        public const string FIELDNOTES_TEMPFNAME = "FieldNotesX.lgd";

	    static bool MergeFieldNotes(string fpath1, string fpath2, string destfname)
        {
            // fnl1 holds the local notes and is left empty when fpath1 is absent; fnl2 holds the
            // downloaded ones. The same header object is passed to both imports and is the one
            // exported.
            List<SitePrep.FieldNotesLogFile.FieldNote> fnl1 = new List<SitePrep.FieldNotesLogFile.FieldNote>();
            List<SitePrep.FieldNotesLogFile.FieldNote> fnl2 = new List<SitePrep.FieldNotesLogFile.FieldNote>();
            SitePrep.FileHeader hdr = new SitePrep.FileHeader();
            // A local file that cannot be read, or a downloaded one, fails the merge rather than
            // overwrite the local notes with only part of them.
            if (File.Exists(fpath1) && !SitePrep.FieldNotesLogFile.ImportFieldNotes(fpath1, ref hdr, fnl1))
                return false;
            if (!SitePrep.FieldNotesLogFile.ImportFieldNotes(fpath2, ref hdr, fnl2))
                return false;

            // iterate through list2, inserting into 1
            for (int i2 = 0; i2 < fnl2.Count; i2++)
            {
                // look in 1st list for existence
                int i1 = 0;
                for (i1 = 0; i1 < fnl1.Count; i1++)
                {
                    // A note counts as present only when time, event id and text all match. New
                    // notes join fnl1 as the loop runs, so a repeat inside the downloaded list is
                    // added once: local [A,B] with downloaded [B,C,C] gives [A,B,C].
                    if (fnl1[i1].dt == fnl2[i2].dt && fnl1[i1].evid == fnl2[i2].evid &&
                        fnl1[i1].fieldnote == fnl2[i2].fieldnote)
                    {
                        break;
                    }
                }
                // i1 equals fnl1.Count only when the inner loop ended without a match.
                if (i1 == fnl1.Count)
                {
                    // not found, insert
                    fnl1.Add(fnl2[i2]);

                }
            }
            // Local order is kept, with new notes appended in downloaded order. DownloadFieldNotes
            // passes the local path as destfname, so the result replaces the local file.
            return SitePrep.FieldNotesLogFile.ExportFieldNotes(fnl1, hdr, destfname);
        }
	    /// <summary>
	    /// Holds the last "always" choice from FieldNotesExistsDialog. It is static, so all dialogs
	    /// share it, and DownloadFieldNotes copies it into DownloadDialog.m_FNAlways.
	    /// </summary>
	    static bool m_Always = false;

	    private FieldNotesExistsDialog.Result FNE()
	    {
            // The worker calls this, so the prompt is shown modally on the UI thread and its
            // result comes back through Invoke as an object that has to be cast.
            if (labHeading.InvokeRequired)
            {
                FNECallback d = FNE;
                return (FieldNotesExistsDialog.Result)Invoke(d);
            }
            else
            {
                FieldNotesExistsDialog dlg = new FieldNotesExistsDialog();
                dlg.ShowDialog();
                m_Always = dlg.m_Always;
                return dlg.GetResult();
            }
	    }

	    /// <summary>
	    /// The notes are first downloaded to the temp name. The user is asked only when a local
	    /// copy exists, differs from it, and no earlier "always" choice was made. The temp file is
	    /// then merged into or copied over the real one, and deleted; a failed merge keeps it.
	    /// </summary>
	    public bool DownloadFieldNotes(ref G3Client client, string siteid, string destpath, ref string errtxt)
	    {
	        // Cleared first, so a true result always leaves errtxt empty; both false returns set
	        // it.
	        errtxt = "";

	        G3Commands cmds = new G3Commands();
	        // Fetching under the temp name leaves the local copy untouched until it is merged or
	        // replaced.
	        G3Commands.ReturnCodes retc = cmds.DownloadFile(client, siteid, FIELDNOTES_FNAME, destpath, FIELDNOTES_TEMPFNAME);
            if (retc != G3Commands.ReturnCodes.SUCCESS)
            {
                errtxt = G3Commands.GetErrString(retc);
                return false;
            }
            // Paths are built with a backslash, as elsewhere in this class.
            string fpath = destpath;
            if (!fpath.EndsWith("\\")) fpath += "\\";
            string tempfpath = fpath;
            fpath += FIELDNOTES_FNAME;
            tempfpath += FIELDNOTES_TEMPFNAME;
	        bool merge = false;
	        // No prompt appears when there is no local file, when an earlier choice was marked
	        // always, or when Utils.FileEquals reports the two files equal.
	        if (File.Exists(fpath) && !DownloadDialog.m_FNAlways && !SiteAnalyzer.Utils.FileEquals(fpath, tempfpath))
	        {
	            FieldNotesExistsDialog.Result res = FNE();
	            if (res == FieldNotesExistsDialog.Result.CANCEL)
	            {
	                // Cancel returns success, so the run goes on with the local notes unchanged.
	                return true; // file already exists. ok.
	            }
	            // The always choice is stored only after a non-cancel answer. m_FNAlwaysMerge
	            // changes only on Merge, so a Merge marked always makes later sites merge without
	            // asking.
	            DownloadDialog.m_FNAlways = m_Always;
	            if (res == FieldNotesExistsDialog.Result.MERGE)
	            {
	                merge = true;
	                DownloadDialog.m_FNAlwaysMerge = DownloadDialog.m_FNAlways;
	            }
	        }
	        if (merge || DownloadDialog.m_FNAlwaysMerge)
	        {
	            // The merge writes straight over the local file. A false result returns before the
	            // delete, so the temp file remains for the retry prompt in DownloadThread.
	            if (!MergeFieldNotes(fpath, tempfpath, fpath))
	            {
	                errtxt = "Unable to merge the Field Notes.\n" + fpath;
	                return false;
	            }
	        }
	        else
	        {
	            // The overwrite flag replaces any existing local file.
	            System.IO.File.Copy(tempfpath, fpath, true);
	        }
	        System.IO.File.Delete(tempfpath);
	        return true;
        }

        /// <summary>
        /// Runs on the worker thread. Each remote step uses the same loop: connect, act,
        /// disconnect. A failure offers Retry or Cancel on the main window. Once m_Canceled is set
        /// no prompt appears, and the loop ends through DownloadComplete.
        /// </summary>
        public void DownloadThread()
        {
            G3Commands.ReturnCodes retc;
            

            // Get the Site title

            string site_title = m_SystemID + " - " + m_SiteID;
            
            // display it

            SetHeading(site_title);

            // reset app status

            m_Failed = m_Canceled = false;

            // check for destination path 

            if (!Directory.Exists(m_DestPath))
            {
                // The question is asked on the main window's thread and skipped once
                // m_CreateFolder is set. Cancel ends the run as canceled.
                if (!m_CreateFolder)
                {
                    String msg = "The destination directory " + m_DestPath + " does not exist. Create?";
                    DialogResult res = DialogResult.OK;
                    MultiView.Get().Invoke((Action)(()=> {res = MessageBox.Show(msg, "Create Destination Directory?", MessageBoxButtons.OKCancel, MessageBoxIcon.Question); }));
                    if (res == DialogResult.Cancel)
                    {
                        m_Canceled = true;
                        DownloadComplete();
                        return;
                    }
                }
                // Set even if the creation below fails. A creation error is reported but does not
                // stop the run.
                m_CreateFolder = true; 
               
                try
                {
                    Directory.CreateDirectory(m_DestPath);
                }
                catch (UnauthorizedAccessException eue)
                {
                        Console.WriteLine(eue);
                        MessageBox.Show("You do not have access to create the directory:\n" + m_DestPath, "Create Directory Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (IOException eioe)
                {
                        Console.WriteLine(eioe);
                        MessageBox.Show("I/O Exception creating folder:\n" + m_DestPath, "Create Directory Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

            }
            // get file list
            List<String> filelist = new List<string>();

            // One client is reused for every step and connected and disconnected around each one.
            G3Client g3 = new G3Client(m_MonIPAddr);
            G3Commands g3c = new G3Commands();
            bool sync_available = false;

            while (true)
            {
                if (g3.Connect() < 0)
                {
                    DialogResult res = DialogResult.OK;
                    if (!m_Canceled) 
                        MultiView.Get().Invoke((Action)(() => { res = MessageBox.Show(COMM_ERROR, "Error", MessageBoxButtons.RetryCancel, MessageBoxIcon.Error); }));
                    // When already canceled, no prompt is shown and res stays OK. The inner test
                    // then falls through to the cancel path instead of retrying. Retry loops back
                    // and reconnects.
                    if (res != DialogResult.Cancel)
                    {
                        if (m_Canceled == false) continue;
                    }
                    m_Canceled = true;
                    DownloadComplete();
                    CloseDialog();
                    return;
                }

                int DSP_ConfiVer = 0;
                retc = g3c.GetSysConfigVer(g3, ref DSP_ConfiVer);
                retc = g3c.GetFileList(g3, m_SiteID, ref filelist);
                if (retc == G3Commands.ReturnCodes.SUCCESS)
                {
                    // pass starts at 1, so sync is offered in the file-exists dialog only when
                    // ValidateSync sets it to 0.
                    int pass = 1;
                    // Check if Sync is possible
                    retc = g3c.ValidateSync(g3, m_SiteID, "RMSV1.lgd", m_DestPath, 1024, ref pass);
                    sync_available = (pass == 0);   
                    g3.Disconnect();
                    break;
                }

                DialogResult res2 = DialogResult.OK;
                if (!m_Canceled)
                    MultiView.Get().Invoke((Action)(() => { res2 = MessageBox.Show(G3Commands.GetErrString(retc), "Error", MessageBoxButtons.RetryCancel, MessageBoxIcon.Error); }));
                // A failed listing ends the run without a prompt if it is already canceled, the
                // same as choosing Cancel.
                if (res2 == DialogResult.Cancel || m_Canceled)
                {
                    m_Canceled = true;
                    DownloadComplete();
                    g3.Disconnect();
                    CloseDialog();
                    return;
                }
            }
            
            int count = filelist.Count;
            // An empty listing ends the run as canceled. DownloadComplete shows the Canceled
            // heading, then CloseDialog closes the dialog.
            if (count == 0)
            {
                MessageBox.Show("No data was found in that site folder.\nSelect a different site and try again.",
                                "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                m_Canceled = true;
                DownloadComplete();
                CloseDialog();
                return;
            }
            // progress bar
            ProgressInit(0, count - 1);

            // FieldNotes flag
            bool getfieldnotes = false;

            // iterate through the file list downloading each file
            for (int i = 0; i < count; i++)
            {
                // The overall bar was set to 0..count-1, so SetProgress(i) stays in range; with
                // one file it is 0..0. The field-notes file skips the normal path and is fetched
                // later in the same iteration through DownloadFieldNotes.
                getfieldnotes = false;
                // Both names are lowered, so any capitalisation matches.
                if (filelist[i].ToLower() == FIELDNOTES_FNAME.ToLower())
                {
                    getfieldnotes = true;
                }
                else
                {
                    // A rejected name is skipped before any network call or progress update.
                    if (!ValidDownloadFile(filelist[i]) || !InDestFolder(filelist[i]))
                    {
                        continue;
                    }  // win ce system files, don't download or sync
                    // The size is read first, so the file bar's range is set before the transfer
                    // reports progress.
                    long filesize = 0;
                    while (true)
                    {
                        if (g3.Connect() < 0)
                        {
                            DialogResult res = DialogResult.OK;
                            if (!m_Canceled)
                                MultiView.Get().Invoke((Action)(() => { res = MessageBox.Show(COMM_ERROR, "Error", MessageBoxButtons.RetryCancel, MessageBoxIcon.Error); }));
                            if (res != DialogResult.Cancel)
                            {
                                if (m_Canceled == false) continue;
                            }
                            m_Canceled = true;
                            DownloadComplete();
                            return;
                        }
                        retc = g3c.GetLogFileSize(g3, m_SiteID, filelist[i], ref filesize);
                        g3.Disconnect();

                        if (retc == G3Commands.ReturnCodes.SUCCESS) break;
                        DialogResult res2 = DialogResult.OK;
                        if (!m_Canceled)
                            MultiView.Get().Invoke((Action)(() => { res2 = MessageBox.Show(G3Commands.GetErrString(retc), "Error", MessageBoxButtons.RetryCancel, MessageBoxIcon.Error); }));
                        if (res2 == DialogResult.Cancel || m_Canceled)
                        {
                            m_Canceled = true;
                            DownloadComplete();
                            return;
                        }
                    }
                    FileProgressInit(0, filesize);
                    
                    SetProgress(i);
                    
                    SetDownloadStatus(filelist[i]);

                    if (filelist[i].ToLower() == "dspfault.log")
                    {
                        m_DSPFaultLog = true;
                    }
                    if (filelist[i].ToLower() == "fault.log")
                    {
                        m_SysFaultSiteID = m_SiteID;
                        m_SysFaultLog = true;
                    }
                    // check existence of file

                    string fpath = m_DestPath;
                    // Existence is checked at the local path the file would be written to.
                    if (!fpath.EndsWith("\\")) fpath += "\\";
                    fpath += filelist[i];
                    bool download = true;
                    // The prompt is skipped once Overwrite-all or Sync was chosen earlier.
                    if (File.Exists(fpath) && !m_OverwriteAll && !m_SyncMode)
                    {
                        // dialog

                        var dlg = new FileExistsDialog();
                        dlg.m_SyncAvailable = sync_available;
                        dlg.SetFilePath(m_DestPath);
                            // The dialog runs modally on this form's UI thread; its result is read
                            // afterwards on the worker.
                            Invoke((Action)(()=> { dlg.ShowDialog(this); }));
                        // Cancel skips this file and ends the loop. Overwrite and Sync also apply
                        // to every later file. Any other result downloads just this file.
                        if (dlg.GetResult() == FileExistsDialog.FileExistsResult.FED_CANCEL)
                        {
                            m_Canceled = true; download = false;
                        }
                        else if (dlg.GetResult() == FileExistsDialog.FileExistsResult.FED_OVERWRITE)
                        {
                            m_OverwriteAll = true;
                        }
                        else if (dlg.GetResult() == FileExistsDialog.FileExistsResult.FED_SYNC)
                        {
                            m_SyncMode = true;
                        }
                    }

                    if (download)
                    {
                        while (true)
                        {
                            if (g3.Connect() < 0)
                            {
                                DialogResult res = DialogResult.OK;
                                if (!m_Canceled)
                                    MultiView.Get().Invoke((Action)(() => { res = MessageBox.Show(COMM_ERROR, "Error", MessageBoxButtons.RetryCancel, MessageBoxIcon.Error); }));
                                if (res != DialogResult.Cancel)
                                {
                                    if (m_Canceled == false) continue;
                                }
                                m_Canceled = true;
                                DownloadComplete();
                                return;

                            }
                            if (m_SyncMode)
                            {
                                retc = g3c.SyncFile(g3, m_SiteID, filelist[i], m_DestPath, CancelCallback);

                            }
                            else
                            {
                                retc = g3c.DownloadFile(g3, m_SiteID, filelist[i], m_DestPath, CancelCallback);
                            }
                            
                            g3.Disconnect();
                            // A canceled transfer breaks out whatever its code, so the check after
                            // the loop can end the iteration. That is also why the prompt below
                            // needs no cancel test.
                            if (retc == G3Commands.ReturnCodes.SUCCESS || m_Canceled) break;
                            DialogResult res2 = DialogResult.OK;
                            MultiView.Get().Invoke((Action)(() => { res2 = MessageBox.Show(G3Commands.GetErrString(retc), "Error", MessageBoxButtons.RetryCancel, MessageBoxIcon.Error); }));
                            if (res2 == DialogResult.Cancel)
                            {
                                m_Canceled = true;
                                DownloadComplete();
                                return;
                            }
                        }
                    }
                    // Breaking rather than returning lets the final DownloadComplete report the
                    // cancel, and it skips the logs and the zip.
                    if (m_Canceled)
                    {
                        // exit
                        break;
                    }
                }
                // Skipped once canceled or failed, so the local notes are left as they are.
                if (getfieldnotes && !m_Canceled && !m_Failed)
                {
                    SetDownloadStatus(FIELDNOTES_FNAME);
                    while (true)
                    {
                        if (g3.Connect() < 0)
                        {
                            DialogResult res = DialogResult.OK;
                            if (!m_Canceled)
                                MultiView.Get().Invoke((Action)(() => { res = MessageBox.Show(COMM_ERROR, "Error", MessageBoxButtons.RetryCancel, MessageBoxIcon.Error); }));
                            if (res != DialogResult.Cancel)
                            {
                                if (m_Canceled == false) continue;
                            }
                            m_Canceled = true;
                            DownloadComplete();
                            return;

                        }
                        string errtxt = "";
                        bool fneok = DownloadFieldNotes(ref g3, m_SiteID, m_DestPath, ref errtxt);
                        g3.Disconnect();
                        // DownloadFieldNotes returns false only with errtxt set, and the retry
                        // prompt shows that text.
                        if (fneok) break;

                        
                        DialogResult res2 = DialogResult.OK;
                        if (!m_Canceled)
                            MultiView.Get().Invoke((Action)(() => { res2 = MessageBox.Show(errtxt, "Error", MessageBoxButtons.RetryCancel, MessageBoxIcon.Error); }));
                        if (res2 == DialogResult.Cancel || m_Canceled)
                        {
                            m_Canceled = true;
                            DownloadComplete();
                            return;
                        }
                    }
                }
            }
            // download sys logs
            if (!m_Canceled && !m_Failed)
            {
                // Runs only after a full pass over the list; both logs are written into the
                // destination folder.
                SetDownloadStatus("System Logs");
                while (true)
                {
                    if (g3.Connect()<0)
                    {
                        DialogResult res3 = DialogResult.OK;
                        if (!m_Canceled)
                            MultiView.Get().Invoke((Action)(() => { res3 = MessageBox.Show(COMM_ERROR, "Error", MessageBoxButtons.RetryCancel, MessageBoxIcon.Error); }));
                        if (res3 != DialogResult.Cancel)
                        {
                            if (m_Canceled == false) continue;
                        }
                        m_Canceled = true;
                        DownloadComplete();
                        return;

                    }
                    string fpath = m_DestPath;
                    if (!fpath.EndsWith("\\")) fpath += "\\";
                    fpath += "DSPSys.log";
                    // MonSys.log is read only after DSPSys.log succeeds. retc holds the result of
                    // the last step run, so either failure brings up one retry prompt that repeats
                    // both reads.
                    retc = g3c.ReadSysLog(g3, fpath);
                    if (retc == G3Commands.ReturnCodes.SUCCESS)
                    {
                        fpath = m_DestPath;
                        if (!fpath.EndsWith("\\")) fpath += "\\";
                        fpath += "MonSys.log";
                        retc = g3c.ReadMonSysLog(g3, fpath);
                    
                    }
                    g3.Disconnect();
                    if (retc == G3Commands.ReturnCodes.SUCCESS)
                    {
                        break; // msg may appear if error when changing sites
                    }
                    DialogResult res4 = DialogResult.OK;
                    if (!m_Canceled)
                    {
                        MultiView.Get().Invoke((Action)(() => { res4 = MessageBox.Show(G3Commands.GetErrString(retc), "Error", MessageBoxButtons.RetryCancel, MessageBoxIcon.Error); }));
                    }
                    if (res4 == DialogResult.Cancel || m_Canceled)
                    {
                        m_Canceled = true;
                        DownloadComplete();
                        return;
                    }
                }
            }

            // zip it
            if (!m_Canceled && !m_Failed && m_ZipSite)
            {
                // fname only appears in the status text; the archive is written to m_ZipFPath.
                string fname = m_SystemID + "_" + m_SiteID + ".zip";
                SetDownloadStatus("Zipping " + fname);
                bool zipping = true;
                // An existing archive is deleted first, because ZipFile.CreateFromDirectory throws
                // when the target file already exists. Declining or a failed delete sets zipping
                // to false, and no archive is made.
                if (File.Exists(m_ZipFPath))
                {
                    if (MessageBox.Show("The Zip file already exists. Overwrite?\r\n" + m_ZipFPath, "Overwrite?", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
                    {
                        zipping = false;
                    }
                    else
                    {
                        try
                        {
                            File.Delete(m_ZipFPath);
                        }
                        catch (UnauthorizedAccessException eue)
                        {
                            zipping = false;
                            Console.WriteLine(eue);
                            MessageBox.Show("You do not have access to the zip file.\r\n" + m_ZipFPath, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        catch (IOException eioe)
                        {
                            zipping = false;
                            Console.WriteLine(eioe);
                            MessageBox.Show("Unable to Delete the zip file.\r\n" + m_ZipFPath, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }

                    }
                }
                if (zipping)
                {
                    try
                    {
                        ZipFile.CreateFromDirectory(m_DestPath, m_ZipFPath);
                    }
                    catch (Exception eioe)
                    {
                        // Any zip error clears zipping, which the folder delete below checks.
                        zipping = false;
                        Console.WriteLine(eioe);
                        MessageBox.Show("Unable to Zip the download folder.\n" + m_DestPath + "\n\n" + eioe.Message, "Error",
                                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }


                    try
                    {
                        // The download folder is deleted only once the zip is made, so a
                        // failed zip keeps the downloaded files.
                        if (zipping)
                            Directory.Delete(m_DestPath, true);
                    }
                    catch (Exception eioe)
                    {
                        Console.WriteLine(eioe);
                        MessageBox.Show("Unable to delete the temporary download folder.\n" + m_DestPath + "\n\n" + eioe.Message, "Error",
                                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            // Reached after success or after a cancel inside the file loop. For the last site this
            // is where the heading becomes Complete.
            DownloadComplete();
        }

	    public static String COMM_ERROR = "Multi-View has failed to communicate with the monitor.\nPlease check your ethernet or WiFi connection and try again.";

	    /// <summary>
	    /// Stores the target. The download starts once the dialog is shown.
	    /// </summary>
	    public void Launch(string ipaddr, string systemid, string siteid, string destpath)
        {
            m_MonIPAddr = ipaddr;
            m_SystemID = systemid;
            m_SiteID = siteid;
            m_DestPath = destpath;

            // activate buttons
            butCancel.Enabled = true;
            // Each launch starts with Cancel active and OK inactive.
            butOK.Enabled = false;
        }

        /// <summary>
        /// Starts the download on a new foreground thread once the window is there, on each
        /// showing, so that the thread's Invoke calls find it. That thread keeps the process alive
        /// until it returns.
        /// </summary>
        private void DownloadStatusDialog_Shown(object sender, EventArgs e)
        {
            Thread t = new Thread(DownloadThread);
            // Raised before Start, so DisposeWhenDone counts the thread as running from the moment
            // it exists.
            m_DownloadThreads++;
            t.Start();
        }

        #endregion
    }
}
