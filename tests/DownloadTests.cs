/*
 * Drives Multi-View's download of two monitors end to end from the test thread. The constructor
 * fills each monitor's folder with seeded random data files, two logs and a one-note field notes
 * file, starts both monitors, opens Multi-View and waits until both are listed as Sampling before
 * selecting them. StartDownload and Press queue their clicks with BeginInvoke, and WaitForDialog
 * polls for the dialog that opens, so a modal dialog does not hold up the test thread. Finish ends
 * a run and returns its status heading. The tests compare the destination tree, zips and field
 * notes with the monitor files, and Dispose closes leftover dialogs, stops the monitors and
 * deletes the temp folder.
 */
using System;
using System.Collections.Generic;
using System.Data;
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
using MainForm = Multi_View.MultiView;

namespace MultiView.Tests
{
    // The download of two selected monitors (DLX1 at 127.0.5.1, DLX2 at 127.0.5.2) as the user
    // runs it: Download... in Multi-View, a destination folder and Download in DownloadDialog, then
    // DownloadStatusDialog for each site.
    public class DownloadTests : IDisposable
    {
        /// <summary>
        /// Reaches private and static members alike, since the tests read private fields of
        /// MultiView and its dialogs and call a private click handler.
        /// </summary>
        private const BindingFlags ALL = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        private static readonly int[] MONITORS = { 1, 2 };
        /// <summary>
        /// The exact set that each downloaded site folder and each zip must hold; on the monitor
        /// side the two logs sit one level above the site folder, yet they end up beside the
        /// others.
        /// </summary>
        private static readonly string[] SITE_FILES = { "Events.lgd", "FieldNotes.lgd", "RMSV1.lgd", "WaveForm1.lgd", "DSPSys.log", "MonSys.log" };
        /// <summary>
        /// A fresh folder per test instance, holding the monitor folders m1 and m2 and the
        /// destination dl; Dispose deletes it.
        /// </summary>
        private readonly string m_Folder = Path.Combine(Path.GetTempPath(), "dlxtests-" + Guid.NewGuid().ToString("N"));
        private readonly List<IDisposable> m_Monitors = new List<IDisposable>();
        private readonly MainForm m_View;

        public DownloadTests()
        {
            // Fixed seed, so the monitor files hold the same bytes on every run.
            Random random = new Random(7);
            foreach (int n in MONITORS)
            {
                // MonitorFile with an empty name gives the site folder itself, e.g.
                // <m_Folder>/m1/Site1.
                Directory.CreateDirectory(MonitorFile(n, ""));
                foreach (string fname in new[] { "Events.lgd", "RMSV1.lgd", "WaveForm1.lgd" })
                {
                    // WaveForm1.lgd gets 60000 bytes and the other two 3000 each.
                    byte[] data = new byte[(fname == "WaveForm1.lgd") ? 60000 : 3000];
                    random.NextBytes(data);
                    File.WriteAllBytes(MonitorFile(n, fname), data);
                }
                File.WriteAllText(Path.Combine(m_Folder, "m" + n, "DSPSys.log"), "dsp started\n");
                File.WriteAllText(Path.Combine(m_Folder, "m" + n, "MonSys.log"), "monitor started\n");
                // No notes file exists yet, so Notes gives an empty list and the monitor starts
                // with the single hour-1 note.
                WriteNotes(MonitorFile(n, "FieldNotes.lgd"), Notes(MonitorFile(n, "FieldNotes.lgd")).Concat(new[] { Note(1, "on the monitor") }));
                // The line begins with the address, system ID, site name and monitor folder; the
                // returned handle stops the monitor when Dispose disposes it.
                m_Monitors.Add(Monitors.Start("127.0.5." + n + ",DLX" + n + ",Site" + n + "," + Path.Combine(m_Folder, "m" + n) + ",277,100,0.9,60,2,5"));
            }
            // Static on DownloadDialog, so a value left by one test would reach the next; each
            // test starts with both false.
            DownloadDialog.m_FNAlways = DownloadDialog.m_FNAlwaysMerge = false;
            MainForm.m_BroadcastAddress = "127.255.255.255";
            m_View = Ui.Run(() => { MainForm v = new MainForm(); v.Show(); return v; });
            // Row gives null until a monitor is listed, which keeps this condition false until
            // both rows exist and read Sampling.
            Assert.True(Ui.WaitFor(() => MONITORS.All(n => Row(n) != null && (string)Row(n)["Status"] == "Sampling")));
            // Both rows are marked selected, so the download covers both monitors.
            Ui.Run(() => { foreach (int n in MONITORS) Row(n)["Selected"] = true; });
        }

        public void Dispose()
        {
            Ui.Run(() =>
            {
                // ToList takes a copy because closing a form removes it from Application.OpenForms
                // while the loop would still be walking it.
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f is DownloadDialog || f is DownloadStatusDialog || f is FileExistsDialog || f is FieldNotesExistsDialog).ToList())
                    f.Close();
                m_View.Close();
            });
            // The monitors stop only after the forms have closed; the temp folder, monitor files
            // and downloads alike, goes last.
            foreach (IDisposable m in m_Monitors)
                m.Dispose();
            Directory.Delete(m_Folder, true);
        }

        private static DataRow Row(int n)
        {
            // m_LocMonTable is static, hence GetValue(null); rows are matched on SystemID, so
            // Row(2) finds the DLX2 row or null.
            DataTable table = (DataTable)typeof(MainForm).GetField("m_LocMonTable", ALL).GetValue(null);
            return table.Rows.Cast<DataRow>().FirstOrDefault(r => (string)r["SystemID"] == "DLX" + n);
        }

        private string MonitorFile(int n, string fname)
        {
            return Path.Combine(m_Folder, "m" + n, "Site" + n, fname);
        }

        private string LocalFile(int n, string fname)
        {
            // A download lays a site out as destination, system ID, site name: LocalFile(2,
            // "RMSV1.lgd") is <m_Folder>/dl/DLX2/Site2/RMSV1.lgd.
            return Path.Combine(m_Folder, "dl", "DLX" + n, "Site" + n, fname);
        }

        private static FieldNotesLogFile.FieldNote Note(int n, string text)
        {
            // Note n is stamped n hours after one fixed midnight with event id n, so notes 1, 2
            // and 3 sort in that order by time.
            return new FieldNotesLogFile.FieldNote { dt = new DateTime(2026, 1, 1).AddHours(n), evid = n, fieldnote = text };
        }

        private static List<FieldNotesLogFile.FieldNote> Notes(string fpath)
        {
            // A missing file gives an empty list, so callers can append to a notes file that does
            // not exist yet; the header that is read is dropped.
            FileHeader hdr = new FileHeader();
            List<FieldNotesLogFile.FieldNote> notes = new List<FieldNotesLogFile.FieldNote>();
            if (File.Exists(fpath))
                FieldNotesLogFile.ImportFieldNotes(fpath, ref hdr, notes);
            return notes;
        }

        private static void WriteNotes(string fpath, IEnumerable<FieldNotesLogFile.FieldNote> notes)
        {
            // Replaces the whole file, writing the notes under a new default header.
            FieldNotesLogFile.ExportFieldNotes(notes.ToList(), new FileHeader(), fpath);
        }

        private static T Field<T>(object o, string name)
        {
            // Reads a field of the object's runtime type, private ones included, mostly to reach a
            // dialog's controls by their member names.
            return (T)o.GetType().GetField(name, ALL).GetValue(o);
        }

        // Waits for a visible dialog of that type that has not been seen before.
        private static T WaitForDialog<T>(ICollection<Form> seen = null) where T : Form
        {
            T found = null;
            // Polls for up to 20 seconds; found is assigned inside the condition, so the form that
            // ended the wait is the one returned.
            Assert.True(Ui.WaitFor(() => (found = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && (seen == null || !seen.Contains(f)))) != null, 20000), typeof(T).Name + " did not open");
            // Recording the form in seen makes the next call wait for a different instance, as
            // needed when each site opens its own dialog of one type.
            if (seen != null)
                seen.Add(found);
            return found;
        }

        private static void Press(Form form, string button)
        {
            // The click is queued with BeginInvoke, so Ui.Run returns at once even when the
            // handler opens a modal dialog or runs until the download ends.
            Ui.Run(() => form.BeginInvoke((Action)(() => Field<Button>(form, button).PerformClick())));
        }

        // Download... in Multi-View, the destination and Download; gives the open DownloadDialog.
        private DownloadDialog StartDownload(bool zip)
        {
            // butDownload_Click is private and opens DownloadDialog, so it is invoked by
            // reflection and queued in the same way as Press.
            Ui.Run(() => m_View.BeginInvoke((Action)(() => typeof(MainForm).GetMethod("butDownload_Click", ALL).Invoke(m_View, new object[] { null, EventArgs.Empty }))));
            DownloadDialog dlg = WaitForDialog<DownloadDialog>();
            Ui.Run(() =>
            {
                Field<TextBox>(dlg, "edDestination").Text = Path.Combine(m_Folder, "dl");
                Field<CheckBox>(dlg, "chkZipSite").Checked = zip;
            });
            Press(dlg, "butDownload");
            return dlg;
        }

        // Download... to a new folder, whose making the first site asks for.
        private DownloadDialog StartDownloadToNewFolder()
        {
            DownloadDialog dlg = StartDownload(false);
            // <m_Folder>/dl does not exist before the first download, so this box appears; setting
            // its DialogResult to OK closes it as if OK had been clicked.
            Form box = Ui.WaitForForm(f => f.Text == "Create Destination Directory?");
            Ui.Run(() => box.DialogResult = DialogResult.OK);
            return dlg;
        }

        // Waits for the last site's status dialog to end, closes it and DownloadDialog with OK, and
        // gives its heading.
        private static string Finish(DownloadDialog dlg)
        {
            DownloadStatusDialog status = null;
            // The status dialog's OK button becoming enabled marks the end of the run; 30 seconds
            // are allowed for both sites.
            Assert.True(Ui.WaitFor(() => (status = Application.OpenForms.OfType<DownloadStatusDialog>().FirstOrDefault()) != null
                && Field<Button>(status, "butOK").Enabled, 30000), "the download did not end");
            // Read before OK is pressed, since pressing OK leads to the dialog being disposed.
            string heading = Ui.Run(() => Field<TextBox>(status, "labHeading").Text);
            Press(status, "butOK");
            // Disposed when the download ends: the finalizer would lay it out after its fonts.
            Assert.True(Ui.WaitFor(() => status.IsDisposed));
            Press(dlg, "butOK");
            // Waiting for DownloadDialog to hide keeps the next step from starting while it is
            // still up.
            Assert.True(Ui.WaitFor(() => !dlg.Visible));
            return heading;
        }

        [Fact]
        public void DownloadOfTwo_WritesBothSites_ThenMergesTheNotesAndSyncsOnlyTheNewTail()
        {
            // The first run goes into a new folder; each site folder must then hold exactly the
            // six files, with the waveform copied byte for byte and the log text unchanged.
            Assert.Equal("Download - Complete", Finish(StartDownloadToNewFolder()));
            foreach (int n in MONITORS)
            {
                Assert.Equal(SITE_FILES.OrderBy(f => f), Directory.GetFiles(LocalFile(n, "")).Select(Path.GetFileName).OrderBy(f => f));
                Assert.Equal(File.ReadAllBytes(MonitorFile(n, "WaveForm1.lgd")), File.ReadAllBytes(LocalFile(n, "WaveForm1.lgd")));
                Assert.Equal("dsp started\n", File.ReadAllText(LocalFile(n, "DSPSys.log")));
            }
            Assert.True(Ui.Run(() => m_View.Visible));

            // A byte past the part that ValidateSync compares tells a sync from a new download.
            Dictionary<int, byte[]> expected = new Dictionary<int, byte[]>();
            foreach (int n in MONITORS)
            {
                // Byte 2000 of the local copy is flipped: a sync keeps this byte, while a full
                // download would bring back the monitor's.
                byte[] local = File.ReadAllBytes(LocalFile(n, "RMSV1.lgd"));
                local[2000] ^= 0xFF;
                File.WriteAllBytes(LocalFile(n, "RMSV1.lgd"), local);
                // Each side gets a note the other lacks, hour 2 locally and hour 3 on the monitor,
                // on top of the hour-1 note that both already hold.
                WriteNotes(LocalFile(n, "FieldNotes.lgd"), Notes(LocalFile(n, "FieldNotes.lgd")).Concat(new[] { Note(2, "written here") }));
                WriteNotes(MonitorFile(n, "FieldNotes.lgd"), Notes(MonitorFile(n, "FieldNotes.lgd")).Concat(new[] { Note(3, "new on the monitor") }));
                // The monitor keeps appending to RMSV1.lgd while it samples; waiting until it
                // outgrows the local copy ensures there is a tail for the sync to fetch.
                Assert.True(Ui.WaitFor(() => new FileInfo(MonitorFile(n, "RMSV1.lgd")).Length > local.Length));
                // Sample state 0 halts the monitor (ExportTests sees Halted after it), so the file
                // stops growing before it is read as the expected result.
                Assert.Equal(G3Commands.ReturnCodes.SUCCESS, new G3Commands().SetSampleState("127.0.5." + n, 0));
                // The expected sync result is the monitor's whole file with the local flipped
                // byte: the local copy followed by the monitor's new tail.
                expected[n] = File.ReadAllBytes(MonitorFile(n, "RMSV1.lgd"));
                expected[n][2000] ^= 0xFF;
            }

            // Sync, once chosen, stands for the rest of the run; the notes are asked for each site.
            DownloadDialog dlg = StartDownload(false);
            // The earlier download left its files in place, so the run asks what to do with them,
            // and Sync must be on offer.
            FileExistsDialog exists = WaitForDialog<FileExistsDialog>();
            Assert.True(Ui.Run(() => Field<Button>(exists, "butSync").Enabled));
            Press(exists, "butSync");
            List<Form> seen = new List<Form>();
            // One FieldNotesExistsDialog opens per site; seen makes the second wait pass over the
            // dialog already answered for the first site.
            foreach (int n in MONITORS)
                Press(WaitForDialog<FieldNotesExistsDialog>(seen), "butMerge");
            Assert.Equal("Download - Complete", Finish(dlg));
            foreach (int n in MONITORS)
            {
                Assert.Equal(expected[n], File.ReadAllBytes(LocalFile(n, "RMSV1.lgd")));
                // The merged notes hold each note once and in time order, although both sides
                // carried the hour-1 note.
                Assert.Equal(new[] { "on the monitor", "written here", "new on the monitor" }, Notes(LocalFile(n, "FieldNotes.lgd")).Select(f => f.fieldnote));
                Assert.False(File.Exists(LocalFile(n, DownloadStatusDialog.FIELDNOTES_TEMPFNAME)));
            }
        }

        [Fact]
        public void ClosingFileExistsDialog_CancelsTheRestOfTheRunAndLeavesTheFiles()
        {
            Assert.Equal("Download - Complete", Finish(StartDownloadToNewFolder()));
            // A marker text, so any rewrite by the canceled run would show.
            File.WriteAllText(LocalFile(1, "Events.lgd"), "local");
            File.WriteAllText(LocalFile(2, "Events.lgd"), "local");

            DownloadDialog dlg = StartDownload(false);
            FileExistsDialog exists = WaitForDialog<FileExistsDialog>();
            // Closing the dialog without a choice cancels the rest of the run: the heading says
            // Canceled and neither site's file changed, site 2 included.
            Ui.Run(() => exists.Close());
            Assert.Equal("Download - Canceled", Finish(dlg));
            Assert.Equal("local", File.ReadAllText(LocalFile(1, "Events.lgd")));
            Assert.Equal("local", File.ReadAllText(LocalFile(2, "Events.lgd")));
        }

        [Fact]
        public void ZipOfTwo_LeavesOneZipOfEachSite()
        {
            // Each site becomes DLX<n>_Site<n>.zip directly under the destination, with the six
            // files at the archive root.
            Assert.Equal("Download - Complete", Finish(StartDownload(true)));
            List<string> zips = new List<string>();
            foreach (int n in MONITORS)
            {
                zips.Add(Path.Combine(m_Folder, "dl", "DLX" + n + "_Site" + n + ".zip"));
                using (ZipArchive archive = ZipFile.OpenRead(zips.Last()))
                {
                    Assert.Equal(SITE_FILES.OrderBy(f => f), archive.Entries.Select(e => e.FullName).OrderBy(f => f));
                }
            }
            // The destination holds nothing but the two zips, so no site folder and no DLX<n>.temp
            // folder is left behind.
            Assert.Equal(zips, Directory.GetFileSystemEntries(Path.Combine(m_Folder, "dl")).OrderBy(f => f));
        }

        [Fact]
        public void ZipThatCannotBeWritten_KeepsTheDownloadedFiles()
        {
            // A folder where the first site's zip goes makes that zip fail.
            Directory.CreateDirectory(Path.Combine(m_Folder, "dl", "DLX1_Site1.zip"));
            DownloadDialog dlg = StartDownload(true);
            Form box = Ui.WaitForForm(f => f.Text == "Error");
            // The failing zip raises the Error box, which is closed by a queued call so that
            // Ui.Run does not wait on the modal box.
            Ui.Run(() => box.BeginInvoke((Action)box.Close));
            // The run still ends Complete; site 1's files stay in the DLX1.temp folder, and site 2
            // is zipped as usual.
            Assert.Equal("Download - Complete", Finish(dlg));
            Assert.Equal(SITE_FILES.OrderBy(f => f), Directory.GetFiles(Path.Combine(m_Folder, "dl", "DLX1.temp")).Select(Path.GetFileName).OrderBy(f => f));
            Assert.True(File.Exists(Path.Combine(m_Folder, "dl", "DLX2_Site2.zip")));
        }
    }
}
