using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using G3Live;
using Multi_View;
using SitePrep;
using StandIn;
using Xunit;

namespace MultiView.Tests
{
    // The download through DownloadStatusDialog's own code, as DownloadDialog runs it for one site,
    // from a stand-in monitor at 127.0.5.1.
    public class DownloadTests : IDisposable
    {
        private const BindingFlags ALL = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        private const string IPADDR = "127.0.5.1";
        private const string SYSTEMID = "DLX1";
        private const string SITEID = "SiteA";
        private static readonly string[] SITE_FILES = { "Events.lgd", "FieldNotes.lgd", "RMSV1.lgd", "WaveForm1.lgd" };
        private readonly string m_Folder = Path.Combine(Path.GetTempPath(), "dlxtests-" + Guid.NewGuid().ToString("N"));
        private readonly IDisposable m_Monitor;

        public DownloadTests()
        {
            Random random = new Random(7);
            Directory.CreateDirectory(MonitorFile(""));
            foreach (string fname in new[] { "Events.lgd", "RMSV1.lgd", "WaveForm1.lgd" })
            {
                byte[] data = new byte[(fname == "WaveForm1.lgd") ? 60000 : 3000];
                random.NextBytes(data);
                File.WriteAllBytes(MonitorFile(fname), data);
            }
            File.WriteAllText(Path.Combine(m_Folder, "monitor", "DSPSys.log"), "dsp started\n");
            File.WriteAllText(Path.Combine(m_Folder, "monitor", "MonSys.log"), "monitor started\n");
            WriteNotes(MonitorFile("FieldNotes.lgd"), Notes(MonitorFile("FieldNotes.lgd")).Concat(new[] { Note(1, "on the monitor") }));
            DownloadDialog.m_FNAlways = DownloadDialog.m_FNAlwaysMerge = false;
            m_Monitor = Monitors.Start(IPADDR + "," + SYSTEMID + "," + SITEID + "," + Path.Combine(m_Folder, "monitor") + ",277,100,0.9,60,2,5");
        }

        public void Dispose()
        {
            Ui.Run(() =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f is DownloadStatusDialog || f is FileExistsDialog || f is FieldNotesExistsDialog).ToList())
                    f.Close();
            });
            m_Monitor.Dispose();
            Directory.Delete(m_Folder, true);
        }

        private string MonitorFile(string fname)
        {
            return Path.Combine(m_Folder, "monitor", SITEID, fname);
        }

        private string LocalFile(string fname)
        {
            return Path.Combine(m_Folder, "dl", SYSTEMID, SITEID, fname);
        }

        // The destination as DownloadDialog builds it: <root>\<systemid>\<siteid>\ or, zipping, <root>\<systemid>.temp.
        private string DestPath(bool zip)
        {
            string root = Path.Combine(m_Folder, "dl") + "\\";
            return zip ? root + SYSTEMID + ".temp" : root + SYSTEMID + "\\" + SITEID + "\\";
        }

        private static FieldNotesLogFile.FieldNote Note(int n, string text)
        {
            return new FieldNotesLogFile.FieldNote { dt = new DateTime(2026, 1, 1).AddHours(n), evid = n, fieldnote = text };
        }

        private static List<FieldNotesLogFile.FieldNote> Notes(string fpath)
        {
            FileHeader hdr = new FileHeader();
            List<FieldNotesLogFile.FieldNote> notes = new List<FieldNotesLogFile.FieldNote>();
            if (File.Exists(fpath))
                FieldNotesLogFile.ImportFieldNotes(fpath, ref hdr, notes);
            return notes;
        }

        private static void WriteNotes(string fpath, IEnumerable<FieldNotesLogFile.FieldNote> notes)
        {
            FieldNotesLogFile.ExportFieldNotes(notes.ToList(), new FileHeader { siteid = SITEID }, fpath);
        }

        private static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, ALL).GetValue(o);
        }

        private static T WaitForDialog<T>() where T : Form
        {
            T found = null;
            Assert.True(Ui.WaitFor(() => (found = Application.OpenForms.OfType<T>().FirstOrDefault()) != null), typeof(T).Name + " did not open");
            return found;
        }

        private static void Press(Form form, string button)
        {
            Ui.Run(() => Field<Button>(form, button).PerformClick());
        }

        // Starts the download of the site as DownloadDialog.butDownload_Click does for its last site.
        private DownloadStatusDialog StartDownload(bool zip)
        {
            return Ui.Run(() =>
            {
                DownloadStatusDialog dlg = new DownloadStatusDialog();
                dlg.SetLastSite(true);
                dlg.SetOverWriteAll(false);
                dlg.SetCreateFolder(true);
                dlg.m_ZipSite = zip;
                dlg.m_ZipFPath = zip ? Path.Combine(m_Folder, "dl") + "\\" + SYSTEMID + "_" + SITEID + ".zip" : "";
                dlg.Show();
                dlg.Launch(IPADDR, SYSTEMID, SITEID, DestPath(zip));
                return dlg;
            });
        }

        // Waits for the download to end, returns the dialog's heading and closes it with OK.
        private static string Finish(DownloadStatusDialog dlg)
        {
            TextBox heading = Ui.Run(() => Field<TextBox>(dlg, "labHeading"));
            Assert.True(Ui.WaitFor(() => Field<Button>(dlg, "butOK").Enabled, 20000), "the download did not end");
            string text = Ui.Run(() => heading.Text);
            Press(dlg, "butOK");
            return text;
        }

        private string Download()
        {
            return Finish(StartDownload(false));
        }

        [Fact]
        public void Download_WritesTheSiteFolder_ThenSyncFetchesOnlyTheNewTail()
        {
            DownloadStatusDialog dlg = StartDownload(false);
            ProgressBar overall = Ui.Run(() => Field<ProgressBar>(dlg, "prgProgress"));
            Assert.Equal("Download - Complete", Finish(dlg));
            Assert.Equal(SITE_FILES.Length - 1, Ui.Run(() => overall.Value));
            Assert.Equal(SITE_FILES.Concat(new[] { "DSPSys.log", "MonSys.log" }).OrderBy(n => n),
                         Directory.GetFiles(LocalFile("")).Select(Path.GetFileName).OrderBy(n => n));
            Assert.Equal(File.ReadAllBytes(MonitorFile("WaveForm1.lgd")), File.ReadAllBytes(LocalFile("WaveForm1.lgd")));
            Assert.Equal("dsp started\n", File.ReadAllText(LocalFile("DSPSys.log")));

            // A byte past the part that ValidateSync compares tells a sync from a new download.
            byte[] local = File.ReadAllBytes(LocalFile("RMSV1.lgd"));
            local[2000] ^= 0xFF;
            File.WriteAllBytes(LocalFile("RMSV1.lgd"), local);
            Assert.True(Ui.WaitFor(() => new FileInfo(MonitorFile("RMSV1.lgd")).Length > local.Length));
            Assert.Equal(G3Commands.ReturnCodes.SUCCESS, new G3Commands().SetSampleState(IPADDR, 0));

            dlg = StartDownload(false);
            FileExistsDialog exists = WaitForDialog<FileExistsDialog>();
            Assert.True(Ui.Run(() => Field<Button>(exists, "butSync").Enabled));
            Press(exists, "butSync");
            Assert.Equal("Download - Complete", Finish(dlg));
            byte[] expected = File.ReadAllBytes(MonitorFile("RMSV1.lgd"));
            expected[2000] ^= 0xFF;
            Assert.Equal(expected, File.ReadAllBytes(LocalFile("RMSV1.lgd")));
        }

        [Fact]
        public void ClosingFileExistsDialog_CancelsAndLeavesTheFiles()
        {
            Assert.Equal("Download - Complete", Download());
            File.WriteAllText(LocalFile("Events.lgd"), "local");

            DownloadStatusDialog dlg = StartDownload(false);
            FileExistsDialog exists = WaitForDialog<FileExistsDialog>();
            Ui.Run(() => exists.Close());
            Assert.Equal("Download - Canceled", Finish(dlg));
            Assert.Equal("local", File.ReadAllText(LocalFile("Events.lgd")));
        }

        [Fact]
        public void FieldNotesDiffering_AskAndMergeKeepsBothSets()
        {
            Assert.Equal("Download - Complete", Download());
            WriteNotes(LocalFile("FieldNotes.lgd"), Notes(LocalFile("FieldNotes.lgd")).Concat(new[] { Note(2, "written here") }));
            WriteNotes(MonitorFile("FieldNotes.lgd"), Notes(MonitorFile("FieldNotes.lgd")).Concat(new[] { Note(3, "new on the monitor") }));

            DownloadStatusDialog dlg = StartDownload(false);
            Press(WaitForDialog<FileExistsDialog>(), "butOverwriteAll");
            Press(WaitForDialog<FieldNotesExistsDialog>(), "butMerge");
            Assert.Equal("Download - Complete", Finish(dlg));
            Assert.Equal(new[] { "on the monitor", "written here", "new on the monitor" }, Notes(LocalFile("FieldNotes.lgd")).Select(n => n.fieldnote));
            Assert.False(File.Exists(LocalFile(DownloadStatusDialog.FIELDNOTES_TEMPFNAME)));
        }

        [Fact]
        public void ZipSiteFolder_LeavesOnlyTheZipOfTheSite()
        {
            Assert.Equal("Download - Complete", Finish(StartDownload(true)));
            string zip = Path.Combine(m_Folder, "dl", SYSTEMID + "_" + SITEID + ".zip");
            using (ZipArchive archive = ZipFile.OpenRead(zip))
            {
                Assert.Equal(SITE_FILES.Concat(new[] { "DSPSys.log", "MonSys.log" }).OrderBy(n => n), archive.Entries.Select(e => e.FullName).OrderBy(n => n));
            }
            Assert.Equal(new[] { zip }, Directory.GetFileSystemEntries(Path.Combine(m_Folder, "dl")));
        }
    }
}
