using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using SiteAnalyzer;

namespace Multi_View
{
    public partial class MultiView : Form
    {
        /// <summary>
        /// Where the status query goes; null sends it to each interface's own broadcast address.
        /// </summary>
        public static string m_BroadcastAddress;

        /// <summary>
        /// The broadcast address of each client's interface, in step with m_UDPClientList.
        /// </summary>
        private List<string> m_BroadcastAddrList = new List<string>();

        private const UInt16 MONSTATUS_CMD = 1;

        private void MultiView_Load(object sender, EventArgs e)
        {
            // One client per IPv4 address of this machine, bound to a free port so that it does
            // not hear its own query on MONITOR_STATUS_PORT; the monitors answer to that port.
            foreach (NetworkInterface netif in NetworkInterface.GetAllNetworkInterfaces())
            {
                foreach (UnicastIPAddressInformation unicast in netif.GetIPProperties().UnicastAddresses)
                {
                    if (unicast.Address.AddressFamily != AddressFamily.InterNetwork)
                        continue;
                    UdpClient client = new UdpClient(new IPEndPoint(unicast.Address, 0));
                    client.EnableBroadcast = true;
                    m_UDPClientList.Add(client);
                    // The broadcast address sets every host bit of the address, for example
                    // 192.168.1.20 with mask 255.255.255.0 gives 192.168.1.255.
                    byte[] addr = unicast.Address.GetAddressBytes();
                    byte[] mask = unicast.IPv4Mask.GetAddressBytes();
                    for (int i = 0; i < addr.Length; i++)
                        addr[i] |= (byte)~mask[i];
                    m_BroadcastAddrList.Add(new IPAddress(addr).ToString());
                }
            }

            // Under Mono, Load comes while the window is still being created, before InvokeRequired
            // tells the worker threads to Invoke; so they start from the message loop, once it is.
            BeginInvoke(new MethodInvoker(() =>
            {
                m_MonitorListThread = new Thread(MonitorListThread);
                m_MonitorListThread.Start();
                m_DispValsThread = new Thread(DispValsThread);
                m_DispValsThread.Start();

                BroadcastMonStatus();
            }));
        }

        private void MultiView_Paint(object sender, PaintEventArgs e)
        {
            DrawForm();
        }

        private void MultiView_Resize(object sender, EventArgs e)
        {
            DrawForm();
        }

        private void MultiView_SizeChanged(object sender, EventArgs e)
        {
            DrawForm();
        }

        /// <summary>
        /// DrawForm shows and hides the columns from the boxes, so a click only needs a redraw.
        /// </summary>
        private void UpdateColumns(object sender, EventArgs e)
        {
            DrawForm();
        }

        private void UpdateLBColumns(object sender, EventArgs e)
        {
            DrawForm();
        }

        /// <summary>
        /// Adds the monitor's row under the group. A row already there gets the new address, site and
        /// status and -2 is returned. A monitor new to the default group also gets its saved groups' rows.
        /// </summary>
        private int AddLocMonitor(string monid, string group, Int64 ipaddr, string siteid, string status)
        {
            if (gridMultiView.InvokeRequired)
            {
                AddLocMonitorCallback d = new AddLocMonitorCallback(AddLocMonitor);

                return (int)this.Invoke(d, new object[] { monid, group, ipaddr, siteid, status });
            }

            foreach (DataRow row in m_LocMonTable.Rows)
            {
                if (((string)row["SystemID"] == monid) && ((string)row["Group"] == group))
                {
                    row["IPAddrStr"] = Utils.LongToIP(ipaddr);
                    row[MV_IPADDR] = ipaddr;
                    row["SiteID"] = siteid;
                    row["Status"] = status;
                    return -2;
                }
            }

            DataRow newrow = m_LocMonTable.NewRow();
            // Readings stay at float.MaxValue, the not-available marker, until the first poll.
            foreach (DataColumn col in m_LocMonTable.Columns)
            {
                if (col.DataType == typeof(Single))
                    newrow[col] = float.MaxValue;
            }
            newrow["Selected"] = m_GroupList.IsSelected(monid);
            newrow["SystemID"] = monid;
            newrow["IPAddrStr"] = Utils.LongToIP(ipaddr);
            newrow["SiteID"] = siteid;
            newrow["Status"] = status;
            newrow["CalExp"] = "N/A";
            newrow[MV_IPADDR] = ipaddr;
            newrow["Group"] = group;
            m_LocMonTable.Rows.Add(newrow);

            if (group == DEFAULT_GROUP)
                GetUpdateGroups();

            DrawForm();
            return 0;
        }

        /// <summary>
        /// The same codes as the sample state in UpdateTableValues; any other code is "N/A".
        /// </summary>
        private string ConvertMonStatus(Int32 status)
        {
            if (status == 0)
                return "Halted";
            else if (status == 1)
                return "Sampling";
            else if (status == 2)
                return "Logs Full";
            else if (status == 3)
                return "Syncing";
            else if (status == 100)
                return "Waveform";
            return "N/A";
        }

        private T GetObject<T>(byte[] data)
        {
            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            T theStructure = (T)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(T));
            handle.Free();
            return theStructure;
        }

        /// <summary>
        /// Applies the column boxes to both grids, fits the grids to their visible columns and the
        /// window, keeps the bottom controls on the bottom edge and rebuilds the group subtotal rows.
        /// </summary>
        private void DrawForm()
        {
            if (gridMultiView.InvokeRequired)
            {
                DrawFormCallback d = new DrawFormCallback(DrawForm);

                this.Invoke(d, new object[] { });
                return;
            }
            // The window is resized while it is built, before the grids have their columns.
            if (!m_FormatComplete)
                return;

            SetColsVisible(gridMultiView, chkIPAddr.Checked, "IPAddrStr");
            SetColsVisible(gridMultiView, chkPPVolts.Checked, "L1L2Volts", "L2L3Volts", "L3L1Volts");
            SetColsVisible(gridMultiView, chkPGVolts.Checked, "L1GVolts", "L2GVolts", "L3GVolts");
            SetColsVisible(gridMultiView, chkCurrent.Checked, "L1Current", "L2Current", "L3Current");
            SetColsVisible(gridMultiView, chkFreq.Checked, "Freq");
            SetColsVisible(gridMultiView, chkPhaseKVA.Checked, "L1KVA", "L2KVA", "L3KVA");
            SetColsVisible(gridMultiView, chkPhaseKW.Checked, "L1KW", "L2KW", "L3KW");
            SetColsVisible(gridMultiView, chkPhaseKVAR.Checked, "L1KVAR", "L2KVAR", "L3KVAR");
            SetColsVisible(gridMultiView, chkPhasePF.Checked, "L1PF", "L2PF", "L3PF");
            SetColsVisible(gridMultiView, chkVTHD.Checked, "L1L2VTHD", "L2L3VTHD", "L3L1VTHD");
            SetColsVisible(gridMultiView, chkITHD.Checked, "L1ITHD", "L2ITHD", "L3ITHD");
            SetColsVisible(gridMultiView, chkTotalKVA.Checked, "TotalKVA");
            SetColsVisible(gridMultiView, chkTotalKW.Checked, "TotalKW");
            SetColsVisible(gridMultiView, chkTotalKVAR.Checked, "TotalKVAR");
            SetColsVisible(gridMultiView, chkTotalKVAPerc.Checked, "TotalKVAPerc");
            SetColsVisible(gridMultiView, chkTotalKWPerc.Checked, "TotalKWPerc");
            SetColsVisible(gridMultiView, chkCalExp.Checked, "CalExp");

            SetColsVisible(gridLoadbanks, chkLBId.Checked, "ID");
            SetColsVisible(gridLoadbanks, chkLBIPAddr.Checked, "IPAddrStr");
            SetColsVisible(gridLoadbanks, chkLBMeasKW.Checked, "MeasKW");
            SetColsVisible(gridLoadbanks, chkLBMeasKVA.Checked, "MeasKVA");
            SetColsVisible(gridLoadbanks, chkLBMeasKVAR.Checked, "MeasKVAR");
            SetColsVisible(gridLoadbanks, chkLBAppKW.Checked, "AppliedKW");
            SetColsVisible(gridLoadbanks, chkLBAppKVAR.Checked, "AppliedKVAR");
            SetColsVisible(gridLoadbanks, chkLBAppKWPerc.Checked, "AppliedKWPerc");
            SetColsVisible(gridLoadbanks, chkLBPPVolts.Checked, "L1L2Volts", "L2L3Volts", "L3L1Volts");
            SetColsVisible(gridLoadbanks, chkLBCurrent.Checked, "L1Current", "L2Current", "L3Current");
            SetColsVisible(gridLoadbanks, chkLBAlarmStatus.Checked, MV_LBALARMSTATUS);

            // The controls under the grids keep their designer spacing and move with the bottom
            // edge; the monitor grid takes the height left between the top and the load bank grid.
            int shift = ClientSize.Height - VERT_SPACING - tabMultiView.Height - tabMultiView.Top;
            foreach (Control ctrl in new Control[] { tabMultiView, grpSampleState, butRefresh, grpMenu, grpLoadBankButts, gridLoadbanks })
            {
                ctrl.Top += shift;
            }
            int maxwidth = ClientSize.Width - 2 * HORIZ_SPACING;
            gridLoadbanks.Width = Math.Min(GetGridWidth(gridLoadbanks, m_LoadbankFields.Length), maxwidth);
            gridMultiView.Width = Math.Min(GetGridWidth(gridMultiView, m_MultiViewFields.Length), maxwidth);
            gridMultiView.Height = Math.Max(0, gridLoadbanks.Top - VERT_SPACING - gridMultiView.Top);

            gridMultiView.BeginUpdate();
            SaveCollapsedState();
            gridMultiView.Subtotal(AggregateEnum.Clear);
            int groupcol = gridMultiView.Cols.IndexOf("Group");
            gridMultiView.Subtotal(AggregateEnum.Sum, 0, groupcol, gridMultiView.Cols.IndexOf("TotalKVA"), "{0}");
            gridMultiView.Subtotal(AggregateEnum.Sum, 0, groupcol, gridMultiView.Cols.IndexOf("TotalKW"), "{0}");
            gridMultiView.Subtotal(AggregateEnum.Sum, 0, groupcol, gridMultiView.Cols.IndexOf("TotalKVAR"), "{0}");
            AddSubtotals(0, "TotalKVA");
            AddSubtotals(0, "TotalKW");
            AddSubtotals(0, "TotalKVAR");
            RestoreCollapsedState();
            gridMultiView.EndUpdate();
        }

        private void SetColsVisible(C1FlexGrid grid, bool visible, params string[] names)
        {
            foreach (string name in names)
            {
                grid.Cols[name].Visible = visible;
            }
        }

        /// <summary>
        /// The width that shows every visible column, with room for the border and a scroll bar.
        /// </summary>
        private int GetGridWidth(C1FlexGrid grid, int ncols)
        {
            int width = SystemInformation.VerticalScrollBarWidth + 4;
            for (int col = 0; col < ncols; col++)
            {
                if (grid.Cols[col].Visible)
                    width += grid.Cols[col].Width;
            }
            return width;
        }

        /// <summary>
        /// Sends the status query through every client; each monitor that hears it answers with a
        /// MONSTATUS_RESP, which MonitorListThread picks up.
        /// </summary>
        private void BroadcastMonStatus()
        {
            MONSTATUS_BCAST bcast = new MONSTATUS_BCAST();
            bcast.cmd = MONSTATUS_CMD;
            bcast.dsz = 0;
            byte[] data = new byte[Marshal.SizeOf(typeof(MONSTATUS_BCAST))];
            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            Marshal.StructureToPtr(bcast, handle.AddrOfPinnedObject(), false);
            handle.Free();

            for (int index = 0; index < m_UDPClientList.Count; index++)
            {
                string addr = m_BroadcastAddress;
                if (addr == null)
                    addr = m_BroadcastAddrList[index];
                m_UDPClientList[index].Send(data, data.Length, addr, MONITOR_STATUS_PORT);
            }
        }

        private void AppendLogFile(string logEntry)
        {
            File.AppendAllText(GetMyAppDataFPath(LOGFILE_FNAME), logEntry);
        }

        private void ClearLogFile()
        {
            File.WriteAllText(GetMyAppDataFPath(LOGFILE_FNAME), "");
        }
    }
}
