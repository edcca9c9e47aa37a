using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Multi_View;
using Xunit;

namespace MultiView.Tests
{
    public class LoadBankTests : IDisposable
    {
        private const string IP_A = "127.0.4.1";
        private const string IP_B = "127.0.4.2";
        private const string UID_A = "00:20:4A:00:04:01";
        private const string UID_B = "00:20:4A:00:04:02";
        /// <summary>
        /// Start strings for StandIn.LoadBanks; the kw values 100 and 50 are the capacities the
        /// load split tests divide by.
        /// </summary>
        private const string BANK_A = "ip=" + IP_A + ",kw=100,step=10,uid=" + UID_A + ",volts=480,hz=60";
        private const string BANK_B = "ip=" + IP_B + ",kw=50,step=5,uid=" + UID_B + ",volts=480,hz=60";

        /// <summary>
        /// Disposed in Dispose. One test stops entry 1 and puts a new bank B in its place, so index
        /// 1 must stay bank B.
        /// </summary>
        private readonly List<IDisposable> m_Banks = new List<IDisposable>();
        /// <summary>
        /// Set by OpenMain; Dispose skips closing it when null.
        /// </summary>
        private Multi_View.MultiView m_Main;

        public LoadBankTests()
        {
            // Broadcasts go to the loopback broadcast address, so discovery stays on this machine.
            Multi_View.MultiView.m_BroadcastAddress = "127.255.255.255";
            // No setup or names file is left over from an earlier test; File.Delete does nothing
            // when the file is absent.
            File.Delete(Multi_View.MultiView.GetMyAppDataFPath("LoadBankSetup.xml"));
            File.Delete(Multi_View.MultiView.GetMyAppDataFPath("LoadBankNames.xml"));
            m_Banks.Add(StandIn.LoadBanks.Start(BANK_A));
            m_Banks.Add(StandIn.LoadBanks.Start(BANK_B));
        }

        public void Dispose()
        {
            try
            {
                Ui.Run(() =>
                {
                    // Other forms, such as dialogs and message boxes, close before the main
                    // window. ToList takes a copy because closing a form changes
                    // Application.OpenForms.
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f != m_Main).ToList())
                        form.Close();
                    if (m_Main != null)
                        m_Main.Close();
                });
            }
            finally
            {
                // Runs even if closing a form throws, so the banks are stopped in every case.
                foreach (IDisposable bank in m_Banks)
                    bank.Dispose();
            }
        }

        /// <summary>
        /// ipuids alternates address and UID, so it needs an even count; an odd count runs past the
        /// end at ipuids[i + 1].
        /// </summary>
        private static void SaveSetup(int opvolts, int hundredperc, int safetymax, params string[] ipuids)
        {
            LoadBankSetupFile file = new LoadBankSetupFile();
            for (int i = 0; i < ipuids.Length; i += 2)
            {
                file.m_Setup.loadbanklist.Add(ipuids[i]);
                file.m_Setup.loadbankuidlist.Add(ipuids[i + 1]);
            }
            file.m_Setup.opvolts = (ushort)opvolts;
            file.m_Setup.hundredpercpower = hundredperc;
            file.m_Setup.safetymaxkw = safetymax;
            // Save returns 0 on success, which the test requires before going on.
            Assert.Equal(0, file.Save());
        }

        // As in a new process: the load bank grid starts out to be filled from m_LoadbankList.
        private void OpenMain()
        {
            // m_VerifyLoadbanks is a private static flag, so it is set through reflection before
            // the window is built.
            typeof(Multi_View.MultiView).GetField("m_VerifyLoadbanks", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
            m_Main = Ui.Run(() =>
            {
                Multi_View.MultiView mv = new Multi_View.MultiView();
                mv.Show();
                return mv;
            });
        }

        private void OpenMainWithBanks(int safetymax = 120)
        {
            // A hundredperc of 150 matches 100 + 50 kW, the two banks' combined capacity.
            SaveSetup(480, 150, safetymax, IP_A, UID_A, IP_B, UID_B);
            OpenMain();
            // Waits until both banks report valid Modbus values and both UIDs have a row in the
            // grid.
            Assert.True(Ui.WaitFor(() => Banks().All(lb => lb.ModbusValsValid()) && GridRow(UID_A) > 0 && GridRow(UID_B) > 0));
        }

        private static List<ModbusLoadBank> Banks()
        {
            return Multi_View.MultiView.m_LoadbankList;
        }

        private static ModbusLoadBank Bank(string ip)
        {
            return Multi_View.MultiView.GetModbusLoadBank(ip);
        }

        /// <summary>
        /// Looks up a private instance field on the object's own runtime type.
        /// </summary>
        private static T Get<T>(object obj, string name)
        {
            return (T)obj.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(obj);
        }

        private static void Call(object obj, string name, params object[] args)
        {
            obj.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(obj, args);
        }

        private static void Click(Form form, string button)
        {
            // PerformClick runs the handler synchronously on the UI thread, so a handler that
            // shows a modal window would block here.
            Ui.Run(() => Get<Button>(form, button).PerformClick());
        }

        private static void Type(Form form, string textbox, string text)
        {
            Ui.Run(() => Get<TextBox>(form, textbox).Text = text);
        }

        // Starts a handler that shows a modal window (it returns once that window closes).
        private void StartModal(Action handler)
        {
            // BeginInvoke queues the handler and returns at once, so Ui.Run does not wait for the
            // modal window to close.
            Ui.Run(() => m_Main.BeginInvoke(handler));
        }

        private static T WaitForForm<T>() where T : Form
        {
            return (T)Ui.WaitForForm(f => f is T);
        }

        // The message of an open message box (the runtime's own message box window), and closes it.
        private static string TakeMessageBox(string caption)
        {
            // Closing the box lets the handler that showed it carry on.
            Form box = Ui.WaitForForm(f => f.Text == caption);
            return Ui.Run(() =>
            {
                string text = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
                box.Close();
                return text;
            });
        }

        private C1FlexGrid Grid()
        {
            return Get<C1FlexGrid>(m_Main, "gridLoadbanks");
        }

        private int GridRow(string uid)
        {
            C1FlexGrid grid = Grid();
            // Column 1 holds each bank's UID and row 0 is the header; -1 means the bank has no row
            // yet.
            for (int r = 1; r < grid.Rows.Count; r++)
                if ((grid.Rows[r][1] as string) == uid)
                    return r;
            return -1;
        }

        private object Cell(string uid, string col)
        {
            // Returns null while the bank has no row, so wait conditions compare with Equals
            // instead of casting.
            return Ui.Run(() => GridRow(uid) < 0 ? null : Grid().Rows[GridRow(uid)][col]);
        }

        // Presses the left button on a cell of the load bank grid (twice for a double-click).
        private void ClickCell(string uid, int col, int clicks)
        {
            // Run through StartModal because a click here can open a modal dialog, such as the
            // alarms dialog.
            StartModal(() =>
            {
                C1FlexGrid grid = Grid();
                int row = GridRow(uid);
                // Scans the grid in steps of 4 by 2 pixels for the first point that HitTest places
                // in the wanted cell; if no point is found, nothing is sent.
                for (int y = 0; y < grid.Height; y += 2)
                    for (int x = 0; x < grid.Width; x += 4)
                    {
                        HitTestInfo ht = grid.HitTest(x, y);
                        if (ht.Row == row && ht.Column == col)
                        {
                            // Each press carries its running click count, 1 then 2, as a real
                            // double-click does; OnDoubleClick follows the last press.
                            for (int i = 1; i <= clicks; i++)
                            {
                                Call(grid, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, i, x, y, 0));
                                Call(grid, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, i, x, y, 0));
                            }
                            if (clicks == 2)
                                Call(grid, "OnDoubleClick", EventArgs.Empty);
                            return;
                        }
                    }
            });
        }

        private LoadBankControlDialog OpenControl()
        {
            // Called directly through Ui.Run; the dialog is then looked up among the open forms.
            Ui.Run(() => Call(m_Main, "butLoadbankControl_Click", null, EventArgs.Empty));
            return WaitForForm<LoadBankControlDialog>();
        }

        [Fact]
        public void Setup_SavesTheSetupAndConnectsTheBanks()
        {
            OpenMain();
            LoadBankControlDialog control = OpenControl();
            // The setup handler shows a modal dialog, so it is queued with StartModal.
            StartModal(() => Call(m_Main, "butLoadbankConfig_Click", null, EventArgs.Empty));
            LoadbankSetup setup = WaitForForm<LoadbankSetup>();
            Type(setup, "edIPAddr", IP_A);
            Type(setup, "edUID", UID_A);
            Click(setup, "butAdd");
            Type(setup, "edIPAddr", IP_B);
            // An empty UID for the second bank, which butReadID then fills from the bank itself.
            Type(setup, "edUID", "");
            Click(setup, "butReadID");
            Assert.Equal(UID_B, Ui.Run(() => Get<TextBox>(setup, "edUID").Text));
            Click(setup, "butAdd");
            Type(setup, "edOpVolts", "400");
            Type(setup, "edOpFreq", "50");
            Type(setup, "ed100PercPower", "150");
            Type(setup, "edSafetyMaxKW", "120");
            // OK writes the setup file, which is read back below with a new LoadBankSetupFile.
            Click(setup, "butOK");

            LoadBankSetupFile saved = new LoadBankSetupFile();
            Assert.Equal(0, saved.Load());
            Assert.Equal(new[] { IP_A, IP_B }, saved.m_Setup.loadbanklist);
            Assert.Equal(new[] { UID_A, UID_B }, saved.m_Setup.loadbankuidlist);
            Assert.Equal(400, saved.m_Setup.opvolts);
            Assert.Equal(50, saved.m_Setup.opfreq);
            Assert.Equal(150, saved.m_Setup.hundredpercpower);
            Assert.Equal(120, saved.m_Setup.safetymaxkw);
            // Configured on connect: the banks run at the setup's operating volts.
            Assert.True(Ui.WaitFor(() => Equals(Cell(UID_A, "L1L2Volts"), 400f) && Equals(Cell(UID_B, "L1L2Volts"), 400f)));
            // IPAddrStr shows the address of a connected bank.
            Assert.Equal(IP_B, Cell(UID_B, "IPAddrStr"));
            // labSetupVal gives volts, then frequency: "400V @ 50Hz".
            Assert.Equal("400V @ 50Hz", Ui.Run(() => Get<Label>(control, "labSetupVal").Text));
            Assert.Equal("120", Ui.Run(() => Get<Label>(control, "labSafetyMaxVal").Text));
        }

        [Fact]
        public void Start_ABankWhoseIDCannotBeReadIsNotPolled()
        {
            // Another Modbus device at the bank's address: it answers the measured values (all 0)
            // and refuses every other read, the ID among them.
            TcpListener device = new TcpListener(System.Net.IPAddress.Parse("127.0.4.3"), 502);
            // Listens on the Modbus TCP port, 502, at an address no StandIn bank uses.
            device.Start();
            // Runs as a background thread, so it cannot keep the test process alive. Stop makes
            // AcceptTcpClient throw, and the empty catch then ends the thread quietly.
            new Thread(() =>
            {
                try
                {
                    while (true)
                        using (TcpClient client = device.AcceptTcpClient())
                        {
                            NetworkStream stream = client.GetStream();
                            byte[] req;
                            // Each request is read as 12 bytes: a 7-byte Modbus TCP header, then
                            // the function code, start register and register count. A shorter read
                            // means the client closed.
                            while ((req = new BinaryReader(stream).ReadBytes(12)).Length == 12)
                            {
                                // Only a function 3 read starting at register 4000 gets data, with
                                // the count taken from the low byte of the quantity; every other
                                // request gets count -1.
                                int count = req[7] == 3 && (req[8] << 8 | req[9]) == 4000 ? req[11] : -1;
                                // An exception reply is 9 bytes; a data reply is 9 header and
                                // byte-count bytes plus 2 bytes per register. Example: count 10
                                // gives 29 bytes, a length field of 23 and a byte count of 20,
                                // with every data byte 0.
                                byte[] reply = new byte[count < 0 ? 9 : 9 + count * 2];
                                // Copies the transaction and protocol identifiers from the
                                // request.
                                Array.Copy(req, reply, 4);
                                // The length field counts the bytes that follow it, from the unit
                                // id on, hence length - 6; its high byte stays 0.
                                reply[5] = (byte)(reply.Length - 6);
                                reply[6] = req[6];
                                // Function 3 with the high bit set (0x83) marks an exception
                                // reply; the byte after it is exception code 2.
                                reply[7] = (byte)(count < 0 ? 0x83 : 3);
                                reply[8] = (byte)(count < 0 ? 2 : count * 2);
                                stream.Write(reply, 0, reply.Length);
                            }
                        }
                }
                catch (Exception)
                {
                }
            }) { IsBackground = true }.Start();
            try
            {
                SaveSetup(480, 100, 100, "127.0.4.3", UID_A);
                OpenMain();
                // Gives up after 3000 ms, by which time the bank must still be invalid.
                Assert.False(Ui.WaitFor(() => Banks()[0].ModbusValsValid(), 3000));
            }
            finally
            {
                device.Stop();
            }
        }

        [Fact]
        public void Grid_ShowsEachBanksMeasuredValuesAndTheTotals()
        {
            OpenMainWithBanks();
            // Waits for the first bank's address and its 480 V reading to reach the grid.
            Assert.True(Ui.WaitFor(() => Equals(Cell(UID_A, "IPAddrStr"), IP_A) && Equals(Cell(UID_A, "L1L2Volts"), 480f)));
            Assert.Equal(0f, Cell(UID_B, "MeasKW"));
            // An empty alarm status means no alarm.
            Assert.Equal("", Cell(UID_B, "AlarmStatus"));
            // Capacity shows the setup's hundredpercpower, 150.
            Assert.Equal("150", Ui.Run(() => Get<Label>(m_Main, "labCapacityVal").Text));
            Assert.Equal("120", Ui.Run(() => Get<Label>(m_Main, "labSafetyMaxVal").Text));
            Assert.Equal("480V @ 60Hz", Ui.Run(() => Get<Label>(m_Main, "labSetupVal").Text));
        }

        [Fact]
        public void Grid_NameEditIsSavedInLoadBankNames()
        {
            OpenMainWithBanks();
            // A double-click on the Name column (0) opens the grid's TextBox editor.
            ClickCell(UID_A, 0, 2);
            Ui.Run(() =>
            {
                TextBox editor = Grid().Controls.OfType<TextBox>().Single(t => t.Visible);
                editor.Text = "North";
                // Enter commits the edit.
                Call(editor, "OnKeyDown", new KeyEventArgs(Keys.Enter));
            });
            Ui.Run(() => m_Main.Close());
            // Already closed, so Dispose must not close it again.
            m_Main = null;

            LoadBankNames.LoadBankNamesFile names = new LoadBankNames.LoadBankNamesFile();
            Assert.Equal(0, names.Load());
            Assert.Equal("North", names.m_LBNames.GetName(UID_A));
            // A new window loads the name from LoadBankNames.xml.
            OpenMainWithBanks();
            Assert.True(Ui.WaitFor(() => Equals(Cell(UID_A, "Name"), "North")));
        }

        [Fact]
        public void Files_AMalformedFileIsNotLoadedAndIsSavedOver()
        {
            // Both files get an unclosed root element, so neither one parses.
            File.WriteAllText(Multi_View.MultiView.GetMyAppDataFPath("LoadBankSetup.xml"), "<LoadBankSetupInfo>");
            File.WriteAllText(Multi_View.MultiView.GetMyAppDataFPath("LoadBankNames.xml"), "<LoadBankNameList>");
            LoadBankSetupFile setup = new LoadBankSetupFile();
            LoadBankNames.LoadBankNamesFile names = new LoadBankNames.LoadBankNamesFile();
            // Load returns -1 on a file it cannot read; Save then writes over that file and
            // returns 0.
            Assert.Equal(-1, setup.Load());
            Assert.Equal(-1, names.Load());
            Assert.Equal(0, setup.Save());
            Assert.Equal(0, names.Save());
        }

        [Fact]
        public void Control_AppliedLoadIsSplitOverTheBanksByCapacity()
        {
            OpenMainWithBanks();
            LoadBankControlDialog control = OpenControl();
            Type(control, "edLoad", "60");
            Click(control, "butApply");

            // 60 of 150 kW: 40 kW on the 100 kW bank (10 kW steps), 20 kW on the 50 kW bank.
            Assert.Equal(40f, Bank(IP_A).m_AppliedResLoad);
            Assert.Equal(20f, Bank(IP_B).m_AppliedResLoad);
            Assert.True(Ui.WaitFor(() => Equals(Cell(UID_A, "AppliedKW"), 40f) && Equals(Cell(UID_B, "AppliedKW"), 20f)));
            // The bank's measured kW follows the 20 kW applied to it.
            Assert.Equal(20f, Cell(UID_B, "MeasKW"));
            Assert.True(Bank(IP_A).BlowerOn() && Bank(IP_A).LoadActive());
            // Both the dialog's applied label and the main window's total show 40 + 20 = 60.
            Assert.True(Ui.WaitFor(() => Get<Label>(control, "labAppliedVal").Text == "60" && Get<Label>(m_Main, "labTotKWVal").Text == "60"));
        }

        [Fact]
        public void Bank_ReactiveLoadsAndTheAcceptFlagKeepTheirByteOrder()
        {
            OpenMainWithBanks();
            ModbusLoadBank lb = Bank(IP_B);
            // SetRequestedLoad(10, 5, 2): the 5 must come back as appkvarl and the 2 as appkvarc.
            Assert.Equal(0, lb.SetRequestedLoad(10, 5, 2));
            Assert.Equal(0, lb.SetLoadAcceptReject(1));
            ushort accept = 0;
            // A return of 0 means the read succeeded; the flag written as 1 must read back as 1.
            Assert.Equal(0, lb.GetLoadAcceptReject(ref accept));
            Assert.Equal(1, accept);
            Assert.True(Ui.WaitFor(() => lb.GetModbusVals().appkvarl == 5f && lb.GetModbusVals().appkvarc == 2f));
        }

        [Fact]
        public void Control_LoadAboveTheSafetyMaximumIsRefused()
        {
            // A safety maximum of 50 kW, below the 60 kW asked for.
            OpenMainWithBanks(50);
            LoadBankControlDialog control = OpenControl();
            Type(control, "edLoad", "60");
            // Queued with BeginInvoke because the refusal shows a modal message box.
            Ui.Run(() => control.BeginInvoke(new Action(() => Get<Button>(control, "butApply").PerformClick())));

            Assert.Equal("Load greater than the configured Safety Max of 50 KW.", TakeMessageBox("Invalid Load KW"));
            // No load reaches the bank or the grid.
            Assert.Equal(0f, Bank(IP_A).m_AppliedResLoad);
            Assert.Equal(0f, Cell(UID_A, "AppliedKW"));
        }

        [Fact]
        public void Grid_AlarmShowsInTheAlarmsDialog()
        {
            OpenMainWithBanks();
            // Sets an alarm on bank B through StandIn.LoadBanks.Command.
            Assert.True(StandIn.LoadBanks.Command("alarm " + IP_B + " 0x12"));
            Assert.True(Ui.WaitFor(() => Equals(Cell(UID_B, "AlarmStatus"), "Alarm")));
            Assert.Equal("", Cell(UID_A, "AlarmStatus"));

            // Column 15 is the alarm column; a click there opens the alarms dialog.
            ClickCell(UID_B, 15, 1);
            LoadbankAlarmsDialog alarms = WaitForForm<LoadbankAlarmsDialog>();
            // Each alarm is one line ending in CRLF.
            Assert.Equal("Over Temperature\r\nBlowers Off\r\n", Ui.Run(() => Get<TextBox>(alarms, "txtAlarms").Text));
        }

        [Fact]
        public void Control_RefusesWithoutBanksWhenNotConnectedOverCapacityOrWithAnAlarm()
        {
            // No setup file exists, so there are no banks to load.
            OpenMain();
            LoadBankControlDialog control = OpenControl();
            Type(control, "edLoad", "10");
            // Queued so that the message box the click shows does not block Ui.Run.
            Action apply = () => Ui.Run(() => control.BeginInvoke(new Action(() => Get<Button>(control, "butApply").PerformClick())));
            apply();
            TakeMessageBox("No Load Banks Selected.");
            Ui.Run(() => control.Close());
            Ui.Run(() => m_Main.Close());

            // A safety maximum of 500, so the 150 kW capacity is the limit that refuses 151.
            OpenMainWithBanks(500);
            control = OpenControl();
            Type(control, "edLoad", "151");
            apply();
            Assert.Equal("Load greater than selected capacity of 150 KW.", TakeMessageBox("Invalid Load KW"));

            Type(control, "edLoad", "60");
            // MultiView must see bank A's alarm before Apply is pressed.
            StandIn.LoadBanks.Command("alarm " + IP_A + " 1");
            Assert.True(Ui.WaitFor(() => Bank(IP_A).AlarmActive()));
            apply();
            Assert.Contains("Please clear all alarms", TakeMessageBox("Alarms Active"));

            // Stops bank B; the grid then shows "Not Connected" in its address column.
            m_Banks[1].Dispose();
            Assert.True(Ui.WaitFor(() => !Bank(IP_B).Connected() && Equals(Cell(UID_B, "IPAddrStr"), "Not Connected")));
            apply();
            TakeMessageBox("Load Bank Not Connected");
            // None of the refusals applied any load to bank A.
            Assert.Equal(0f, Bank(IP_A).m_AppliedResLoad);

            // Restarted at the same address; MultiView reconnects on its own and the grid shows
            // the address again.
            m_Banks[1] = StandIn.LoadBanks.Start(BANK_B);
            Assert.True(Ui.WaitFor(() => Bank(IP_B).Connected() && Equals(Cell(UID_B, "IPAddrStr"), IP_B)));
        }

        [Fact]
        public void Bank_DisconnectClosesTheLinkAndConnectStartsItAgain()
        {
            OpenMainWithBanks();
            ModbusLoadBank lb = Bank(IP_A);
            // Connected turns false as soon as Disconnect returns.
            lb.Disconnect();
            Assert.False(lb.Connected());
            // Connect returns 0 at once, but the link comes up later, hence the wait.
            Assert.Equal(0, lb.Connect(IP_A, UID_A));
            Assert.True(Ui.WaitFor(() => lb.Connected()));
        }

        [Fact]
        public void Control_PercentOfHundredPercentPowerAndRemoveLoad()
        {
            OpenMainWithBanks();
            LoadBankControlDialog control = OpenControl();
            // Percent mode: 20 % of the 150 kW hundred-percent power is 30 kW, split as 20 kW on
            // the 100 kW bank and 10 kW on the 50 kW bank.
            Ui.Run(() => Get<RadioButton>(control, "radPerc").Checked = true);
            Type(control, "edLoad", "20");
            Click(control, "butApply");
            Assert.Equal(30f, Banks().Sum(lb => lb.m_AppliedResLoad));
            Assert.True(Ui.WaitFor(() => Equals(Cell(UID_A, "AppliedKW"), 20f) && Equals(Cell(UID_B, "AppliedKW"), 10f)));

            // Remove brings both banks back to 0 kW applied.
            Click(control, "butRemove");
            Assert.True(Ui.WaitFor(() => Equals(Cell(UID_A, "AppliedKW"), 0f) && Equals(Cell(UID_B, "AppliedKW"), 0f)));
        }

        [Fact]
        public void Setup_ReadIDWithoutABankSaysSo()
        {
            OpenMain();
            StartModal(() => Call(m_Main, "butLoadbankConfig_Click", null, EventArgs.Empty));
            LoadbankSetup setup = WaitForForm<LoadbankSetup>();
            // No bank listens at 127.0.4.9.
            Type(setup, "edIPAddr", "127.0.4.9");
            Ui.Run(() => setup.BeginInvoke(new Action(() => Get<Button>(setup, "butReadID").PerformClick())));
            Assert.Equal("Unable to read the ID of the Load Bank at 127.0.4.9.", TakeMessageBox("Read ID"));
            // The UID box stays empty after the failed read.
            Assert.Equal("", Ui.Run(() => Get<TextBox>(setup, "edUID").Text));
        }

        [Fact]
        public void ApplyLoad_ReturnsOnceTheBanksHaveAcceptedTheLoad()
        {
            OpenMainWithBanks();
            // A separate Modbus connection to bank B reads its register directly.
            G3Live.G3Client client = new G3Live.G3Client(IP_B);
            Assert.Equal(0, client.ConnectModbus());
            uint applied = 0;
            // ApplyLoad returns a negative value on failure. The register is read right after it
            // returns, with no wait.
            Assert.True(Multi_View.MultiView.ApplyLoad(60) >= 0);
            // The applied kW register (4051, in hundredths of a kW) of the 50 kW bank.
            Assert.Equal(0, client.ReadModbusRegU32(4051, ref applied));
            client.Disconnect();
            // 60 kW splits into 40 and 20, and bank B's 20 kW is 2000 hundredths of a kW.
            Assert.Equal(2000u, applied);
        }
    }
}
