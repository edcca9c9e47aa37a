/*
 * Exercises Multi-View's handlers by calling them on the UI thread and answering the dialogs they
 * open. Each test gets its own temp folder and a local HTTP listener that every web request using
 * the default proxy reaches, so the update check reads the version held in m_Latest. Open then
 * starts the requested monitors and shows the form. Call runs a handler and waits for it; Post
 * queues one that opens a modal dialog, which the test thread then finds with Ui.WaitForForm.
 * Dispose closes the forms, restores the proxy, stops the listener and the monitors, and deletes
 * the folder.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using G3Live;
using G3Updater;
using Microsoft.Win32;
using Multi_View;
using RxMSFunctions;
using StandIn;
using Xunit;
using MainForm = Multi_View.MultiView;

namespace MultiView.Tests
{
    // Export, capture, update check and Live-View launch through Multi-View's own handlers, with
    // stand-in monitors at 127.0.5.11 and 127.0.5.12.
    public class ExportTests : IDisposable
    {
        private const BindingFlags ALL = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        private readonly string m_Folder = Path.Combine(Path.GetTempPath(), "dlxexport-" + Guid.NewGuid().ToString("N"));
        private readonly List<IDisposable> m_Monitors = new List<IDisposable>();
        /// <summary>
        /// The process-wide default proxy as it was before the tests changed it; Dispose puts it
        /// back.
        /// </summary>
        private readonly IWebProxy m_Proxy = WebRequest.DefaultWebProxy;
        private TcpListener m_Server;
        /// <summary>
        /// The version the listener reports; volatile because the test thread changes it while the
        /// server thread reads it.
        /// </summary>
        private volatile string m_Latest = "1.05";
        /// <summary>
        /// Stays null when a test fails before Open, which Dispose checks.
        /// </summary>
        private MainForm m_View;

        public ExportTests()
        {
            Directory.CreateDirectory(m_Folder);
            // Started before any test opens MultiView, because showing the form starts the update
            // check.
            ServeVersion();
        }

        public void Dispose()
        {
            Ui.Run(() =>
            {
                // Closes every form that is not a MultiView, such as an update, status or error
                // box, before MultiView itself.
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != m_View && !(f is MainForm)).ToList())
                    f.Close();
                if (m_View != null)
                    m_View.Close();
            });
            WebRequest.DefaultWebProxy = m_Proxy;
            // Stopping the listener makes the blocked AcceptTcpClient throw SocketException, which
            // the thread catches and then ends.
            m_Server.Stop();
            foreach (IDisposable m in m_Monitors)
                m.Dispose();
            Directory.Delete(m_Folder, true);
        }

        // The update check's page, "Ver, <m_Latest>", served to it through a proxy on 127.0.5.20 so
        // that no fetch leaves the machine.
        private void ServeVersion()
        {
            // Port 0 lets the system pick a free port, which is read back from LocalEndpoint to
            // build the proxy address.
            m_Server = new TcpListener(IPAddress.Parse("127.0.5.20"), 0);
            m_Server.Start();
            // Every web request that uses the default proxy now reaches this listener, whatever
            // host it names.
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.5.20:" + ((IPEndPoint)m_Server.LocalEndpoint).Port + "/");
            // A background thread, so it does not keep the process alive once the tests end.
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        using (TcpClient c = m_Server.AcceptTcpClient())
                        {
                            NetworkStream s = c.GetStream();
                            StreamReader r = new StreamReader(s);
                            // Skips the request line and headers up to the blank line that ends
                            // them; the request itself is not examined.
                            while (r.ReadLine() != "")
                            {
                            }
                            string page = "Ver, " + m_Latest + "\r\n";
                            // With m_Latest 1.05 the page is "Ver, 1.05" plus CRLF, 11 characters,
                            // so Content-Length is 11; with ASCII, characters and bytes count the
                            // same.
                            byte[] reply = Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\nContent-Length: " + page.Length + "\r\n\r\n" + page);
                            s.Write(reply, 0, reply.Length);
                        }
                    }
                }
                catch (SocketException)
                {
                }
            }) { IsBackground = true }.Start();
        }

        // Opens Multi-View (its update check starts as it is shown) and, given monitors, refreshes until they are listed.
        private void Open(params int[] monitors)
        {
            foreach (int n in monitors)
                m_Monitors.Add(Monitors.Start("127.0.5." + n + ",DLX" + n + ",Site" + n + "," + Path.Combine(m_Folder, "m" + n) + ",230,40,0.8,50,3,6"));
            MainForm.m_BroadcastAddress = "127.255.255.255";
            m_View = Ui.Run(() => { MainForm v = new MainForm(); v.Show(); return v; });
            // With no monitors only the form is shown, which is all the update check needs.
            if (monitors.Length == 0)
                return;
            // Refresh runs to completion on the UI thread; the wait then lasts until each monitor
            // has a grid row.
            Call("butRefresh_Click", null, EventArgs.Empty);
            Assert.True(Ui.WaitFor(() => monitors.All(n => GridRow(n) >= 0)));
        }

        private int GridRow(int n)
        {
            C1FlexGrid grid = Field<C1FlexGrid>("gridMultiView");
            // Starts past the fixed header rows and skips node rows, which are group headings
            // rather than monitors; -1 means the monitor is not listed.
            for (int i = grid.Rows.Fixed; i < grid.Rows.Count; i++)
            {
                if (!grid.Rows[i].IsNode && (string)grid.Rows[i]["SystemID"] == "DLX" + n)
                    return i;
            }
            return -1;
        }

        private object Call(string method, params object[] args)
        {
            // Invokes a private MultiView method on the UI thread and waits for it to return, so
            // it suits handlers that open no modal dialog.
            return Ui.Run(() => typeof(MainForm).GetMethod(method, ALL).Invoke(m_View, args));
        }

        // Runs the handler after this call returns, for one that shows a modal dialog.
        private void Post(string method, params object[] args)
        {
            // Queued with BeginInvoke, so Ui.Run returns once the call is posted and the test
            // thread is free to find and answer the dialog.
            Ui.Run(() => m_View.BeginInvoke((Action)(() => typeof(MainForm).GetMethod(method, ALL).Invoke(m_View, args))));
        }

        private T Field<T>(string name)
        {
            return Ui.Run(() => (T)typeof(MainForm).GetField(name, ALL).GetValue(m_View));
        }

        private static Button FindButton(Control parent, string text)
        {
            // Only direct child buttons are searched; the result is null when none has that text.
            return parent.Controls.OfType<Button>().FirstOrDefault(b => b.Text == text);
        }

        private List<string> ShownCaptions()
        {
            C1FlexGrid grid = Field<C1FlexGrid>("gridMultiView");
            // A column counts as shown when it is visible and wider than zero; columns are taken
            // in grid order, the order the export header is checked in.
            return Ui.Run(() => Enumerable.Range(0, grid.Cols.Count).Where(c => grid.Cols[c].Visible && grid.Cols[c].Width > 0).Select(c => grid.Cols[c].Caption).ToList());
        }

        [Fact]
        public void Export_WritesTheGridAsShownToTheCsvFile()
        {
            Open(11, 12);
            foreach (int n in new[] { 11, 12 })
                Assert.Equal(G3Commands.ReturnCodes.SUCCESS, new G3Commands().SetSampleState("127.0.5." + n, 0));
            C1FlexGrid grid = Field<C1FlexGrid>("gridMultiView");
            Assert.True(Ui.WaitFor(() => new[] { 11, 12 }.All(n => (string)grid.Rows[GridRow(n)]["Status"] == "Halted")));

            string csv = Path.Combine(m_Folder, "grid.csv");
            // m_DestFile is set directly, so ExportData writes to this path.
            Ui.Run(() => typeof(MainForm).GetField("m_DestFile", ALL).SetValue(m_View, csv));
            // Posted, since ExportData shows ExportStatusDialog modally.
            Post("ExportData");
            Form status = Ui.WaitForForm(f => f is ExportStatusDialog);
            // The status dialog's texts, joined in tab order so its message can be searched below.
            string told = Ui.Run(() => string.Join(" ", status.Controls.Cast<Control>().OrderBy(c => c.TabIndex).Select(c => c.Text)));
            Ui.Run(() => FindButton(status, "OK").PerformClick());
            List<string> captions = ShownCaptions();
            // The shown captions joined by commas, with any caption that holds a line break quoted
            // so it stays one CSV field.
            string header = string.Join(",", captions.Select(c => c.Contains("\n") ? "\"" + c + "\"" : c)) + Environment.NewLine;
            string text = File.ReadAllText(csv);
            Assert.StartsWith(header, text);
            // Data lines follow the header; empty entries, such as the one after the final line
            // break, are dropped.
            string[] lines = text.Substring(header.Length).Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            // The reported count must equal the number of data lines in the file.
            Assert.Contains(lines.Length + " rows exported to: " + csv, told);
            // A halted monitor's values show as blank cells.
            string blanks = new string(',', captions.Count - 5);
            Assert.Contains("False,DLX11,127.0.5.11,Site11,Halted" + blanks, lines);
            Assert.Contains("False,DLX12,127.0.5.12,Site12,Halted" + blanks, lines);
        }

        [Fact]
        public void Capture_PutsTheGridOnTheClipboardAndInAFile()
        {
            Open(11);
            PictureButton button = Field<PictureButton>("butCapture");
            // Text goes on first, so an image found on the clipboard afterwards can only come from
            // the capture.
            Ui.Run(() => Clipboard.SetText("before"));
            Call("butCapture_Click", button, new PictureButton.PictureButtonEventArgs(PictureButton.SaveType.SaveToClipBoard));
            Assert.True(Ui.Run(() => Clipboard.ContainsImage()));

            string png = Path.Combine(m_Folder, "grid.png");
            // SaveBitmap presets the Save As name from LastFileName, so pressing Save writes this
            // path.
            Ui.Run(() => button.LastFileName = png);
            Post("butCapture_Click", button, new PictureButton.PictureButtonEventArgs(PictureButton.SaveType.SaveToFile));
            Form save = Ui.WaitForForm(f => f.Text == "Save As");
            Ui.Run(() => FindButton(save, "Save").PerformClick());
            // Waits both for the file and for the dialog to leave OpenForms.
            Assert.True(Ui.WaitFor(() => File.Exists(png) && !Application.OpenForms.Cast<Form>().Contains(save)));
            // The saved PNG must match the size of the grid's own rendered image.
            Size grid = Ui.Run(() => Field<C1FlexGrid>("gridMultiView").CreateImage().Size);
            // Image.FromFile holds the file until it is disposed, so it is released before Dispose
            // deletes the folder.
            using (Image saved = Image.FromFile(png))
            {
                Assert.Equal(grid, saved.Size);
            }
            Assert.Equal(png, Ui.Run(() => button.LastFileName));
        }

        [Fact]
        public void UpdateCheck_ShowsTheDialogOnlyForANewerVersion()
        {
            // 1.06 counts as newer, so the check that starts when the form is shown opens
            // UpdateAvailDialog.
            m_Latest = "1.06";
            Open();
            Form update = Ui.WaitForForm(f => f is UpdateAvailDialog);
            Ui.Run(() => FindButton(update, "OK").PerformClick());
            Assert.True(Ui.WaitFor(() => !update.Visible));

            m_Latest = "1.05";
            Ui.Run(() => typeof(MainForm).GetField("m_NeedNewVer", ALL).SetValue(m_View, false));
            // With 1.05 served and the flag cleared, the check runs again on its own thread; had
            // it opened the modal update dialog, the thread would not end within the 10-second
            // Join.
            Thread check = new Thread(() => typeof(MainForm).GetMethod("VersionCheckThread", ALL).Invoke(m_View, null));
            check.Start();
            Assert.True(check.Join(10000), "the update dialog was shown");
            Assert.False(Field<bool>("m_NeedNewVer"));
        }

        [Fact]
        public void LaunchLiveView_StartsTheProgramWithTheAddressOrTellsItIsMissing()
        {
            Open(11);
            string script = Path.Combine(m_Folder, "liveview.sh");
            string output = Path.Combine(m_Folder, "liveview.out");
            // The script writes its arguments to liveview.out so the launched command line can be
            // checked; it needs sh and chmod.
            File.WriteAllText(script, "#!/bin/sh\necho \"$@\" > " + output + "\n");
            System.Diagnostics.Process.Start("chmod", "+x " + script).WaitForExit();
            // The current ExePath is saved and put back in finally, as an empty value when there
            // was none.
            object before = Registry.GetValue(MainForm.LiveViewKey, "ExePath", null);
            try
            {
                Registry.SetValue(MainForm.LiveViewKey, "ExePath", script);
                C1FlexGrid grid = Field<C1FlexGrid>("gridMultiView");
                Ui.Run(() =>
                {
                    // Selects DLX11's row and records it as the row under the right mouse button,
                    // as a right-click on it would.
                    grid.Rows[GridRow(11)].Selected = true;
                    typeof(MainForm).GetField("m_RightMouseRow", ALL).SetValue(m_View, GridRow(11));
                });
                Call("LaunchLiveView_Click", null, EventArgs.Empty);
                // The program runs on its own, so the wait lasts until its output appears.
                Assert.True(Ui.WaitFor(() => File.Exists(output) && File.ReadAllText(output) != ""));
                // The address is passed after -ipaddr; echo adds the line break.
                Assert.Equal("-ipaddr 127.0.5.11\n", File.ReadAllText(output));

                Registry.SetValue(MainForm.LiveViewKey, "ExePath", script + ".missing");
                // A path that does not exist makes the handler show a modal Error box, hence Post;
                // that box carries a Help button.
                Post("LaunchLiveView_Click", null, EventArgs.Empty);
                Form error = Ui.WaitForForm(f => f.Text == "Error");
                Assert.NotNull(Ui.Run(() => FindButton(error, "Help")));
                Ui.Run(() => error.Close());
            }
            finally
            {
                Registry.SetValue(MainForm.LiveViewKey, "ExePath", before ?? "");
            }
        }
    }
}
