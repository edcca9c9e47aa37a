/*
 * Polls networked monitors and load banks and mirrors their readings into the form's data tables
 * and grids. Two worker loops run until m_ThreadExit is set. MonitorListThread reads UDP status
 * replies and registers each sender through AddLocMonitor. DispValsThread connects to each
 * distinct monitor in turn, reads its state and readings, writes them into m_LocMonTable through
 * UpdateTableValues, then refreshes subtotals and the load bank table. Methods that touch a grid
 * re-invoke themselves on the UI thread when called from a worker, and float.MaxValue is written
 * wherever a reading is unavailable.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using SiteAnalyzer;
using C1.Win.C1FlexGrid;
using G3Live;

namespace Multi_View
{
    public partial class MultiView : System.Windows.Forms.Form
    {
        /// <summary>
        /// Each pass visits every UDP client in order: a client with queued data has one datagram
        /// read and parsed, while an idle one costs a 10 ms sleep, so with three idle clients a
        /// pass takes about 30 ms. Clients are closed on this thread only after m_ThreadExit ends
        /// the loop.
        /// </summary>
        void MonitorListThread()
        {
            // The endpoint starts as IPAddress.Any and is overwritten by each Receive call with
            // the sender's address and port.
            IPEndPoint ep = new IPEndPoint(IPAddress.Any, MONITOR_STATUS_PORT);
            do
            {
                for (int index = 0; index < m_UDPClientList.Count; index++)
                {
                    // Checking Available first means the blocking Receive is only reached when a
                    // datagram is already queued, so the loop keeps coming back to test
                    // m_ThreadExit.
                    if (m_UDPClientList[index].Available > 0)
                    {
                        MONSTATUS_RESP resp = GetObject<MONSTATUS_RESP>(m_UDPClientList[index].Receive(ref ep));

                        // The monitor's address comes from the UDP sender, not from the reply
                        // body, and is stored as a long.
                        long addr = Utils.IP2Long(ep.Address.ToString());

                        // The raw status field is converted by ConvertMonStatus before being
                        // stored along with the monitor and site ids.
                        AddLocMonitor(resp.monid, " ", addr, resp.siteid, ConvertMonStatus(resp.status));
                    }
                    else
                        Thread.Sleep(10);
                }
            }
            while (!m_ThreadExit);

            for (int index = 0; index < m_UDPClientList.Count; index++)
            {
                m_UDPClientList[index].Close();
            }

            // Clearing this field is the signal that MultiView_FormClosing waits for before it
            // finishes closing.
            m_MonitorListThread = null;
        }

        /// <summary>
        /// Brackets batched edits of gridMultiView: DispValsThread calls it with true before adding
        /// subtotals and false afterwards. From a worker it re-invokes itself through Invoke, which
        /// blocks the caller until the UI thread has run it.
        /// </summary>
        private void GridUpdate(bool beginUpdate)
        {
            if (gridMultiView.InvokeRequired)
            {
                GridUpdateCallback d = new GridUpdateCallback(GridUpdate);

                this.Invoke(d, new object[] { beginUpdate });
            }
            else
            {
                if (beginUpdate)
                    gridMultiView.BeginUpdate();
                else
                    gridMultiView.EndUpdate();
            }
        }

        /// <summary>
        /// Runs on the UI thread, re-invoking itself if needed, and updates every row whose
        /// SystemID matches, since the table can hold several rows for one monitor. Live readings
        /// are written only for state 1 or 100, and every other state writes float.MaxValue
        /// placeholders. Any exception is printed and swallowed, which also skips the remaining
        /// rows for this call.
        /// </summary>
        private void UpdateTableValues(string systemid, string siteid, UInt16 sampstate, MSG_DISPVALS dispvals, MSG_POWER_DISPVALS2 pdispvals)
        {
            if (gridMultiView.InvokeRequired)
            {
                UpdateTableValuesCallback d = new UpdateTableValuesCallback(UpdateTableValues);

                this.Invoke(d, new object[] { systemid, siteid, sampstate, dispvals, pdispvals });
            }
            else
            {
                try
                {
                    for (int index = 0; index < m_LocMonTable.Rows.Count; index++)
                    {
                        if ((string)m_LocMonTable.Rows[index]["SystemID"] == systemid)
                        {
                            string status = "N/A";
                            // State 99, which DispValsThread passes on any failure, falls through
                            // to "N/A" along with every other unlisted code.
                            if (sampstate == 0)
                                status = "Halted";
                            else if (sampstate == 1)
                                status = "Sampling";
                            else if (sampstate == 2)
                                status = "Logs Full";
                            else if (sampstate == 3)
                                status = "Syncing";
                            else if (sampstate == 100)
                                status = "Waveform";
                            else
                                status = "N/A";

                            m_LocMonTable.Rows[index]["Status"] = status;
                            m_LocMonTable.Rows[index]["SiteID"] = siteid;

                            // Sampling (1) and the swell override 100 set by DispValsThread are
                            // the only states that carry live readings.
                            if ((sampstate == 1) || (sampstate == 100))
                            {
                                // The volts array is not read in channel order: line-to-line
                                // values come from indices 0, 4 and 1, and line-to-ground values
                                // from 3, 6 and 8. A change here must keep each column matched to
                                // its index.
                                m_LocMonTable.Rows[index]["L1L2Volts"] = dispvals.volts[0];
                                m_LocMonTable.Rows[index]["L2L3Volts"] = dispvals.volts[4];
                                m_LocMonTable.Rows[index]["L3L1Volts"] = dispvals.volts[1];

                                m_LocMonTable.Rows[index]["L1GVolts"] = dispvals.volts[3];
                                m_LocMonTable.Rows[index]["L2GVolts"] = dispvals.volts[6];
                                m_LocMonTable.Rows[index]["L3GVolts"] = dispvals.volts[8];

                                m_LocMonTable.Rows[index]["L1Current"] = dispvals.curr[0];
                                m_LocMonTable.Rows[index]["L2Current"] = dispvals.curr[1];
                                m_LocMonTable.Rows[index]["L3Current"] = dispvals.curr[2];

                                m_LocMonTable.Rows[index]["Freq"] = dispvals.acfreqchans[0];

                                // THD entries 3 to 5 (voltage) and 6 to 8 (current) are fractions
                                // scaled to percent, so 0.025 is stored as 2.5.
                                m_LocMonTable.Rows[index]["L1L2VTHD"] = (pdispvals.thd[3] * 100);
                                m_LocMonTable.Rows[index]["L2L3VTHD"] = (pdispvals.thd[4] * 100);
                                m_LocMonTable.Rows[index]["L3L1VTHD"] = (pdispvals.thd[5] * 100);

                                m_LocMonTable.Rows[index]["L1ITHD"] = (pdispvals.thd[6] * 100);
                                m_LocMonTable.Rows[index]["L2ITHD"] = (pdispvals.thd[7] * 100);
                                m_LocMonTable.Rows[index]["L3ITHD"] = (pdispvals.thd[8] * 100);

                                m_LocMonTable.Rows[index]["TotalKVA"] = float.MaxValue;
                                m_LocMonTable.Rows[index]["TotalKW"] = float.MaxValue;
                                m_LocMonTable.Rows[index]["TotalKVAR"] = float.MaxValue;
                            }
                            else
                            {
                                m_LocMonTable.Rows[index]["L1L2Volts"] = float.MaxValue;
                                m_LocMonTable.Rows[index]["L2L3Volts"] = float.MaxValue;
                                m_LocMonTable.Rows[index]["L3L1Volts"] = float.MaxValue;

                                m_LocMonTable.Rows[index]["L1GVolts"] = float.MaxValue;
                                m_LocMonTable.Rows[index]["L2GVolts"] = float.MaxValue;
                                m_LocMonTable.Rows[index]["L3GVolts"] = float.MaxValue;

                                m_LocMonTable.Rows[index]["L1Current"] = float.MaxValue;
                                m_LocMonTable.Rows[index]["L2Current"] = float.MaxValue;
                                m_LocMonTable.Rows[index]["L3Current"] = float.MaxValue;

                                m_LocMonTable.Rows[index]["Freq"] = float.MaxValue;

                                m_LocMonTable.Rows[index]["L1L2VTHD"] = float.MaxValue;
                                m_LocMonTable.Rows[index]["L2L3VTHD"] = float.MaxValue;
                                m_LocMonTable.Rows[index]["L3L1VTHD"] = float.MaxValue;

                                m_LocMonTable.Rows[index]["L1ITHD"] = float.MaxValue;
                                m_LocMonTable.Rows[index]["L2ITHD"] = float.MaxValue;
                                m_LocMonTable.Rows[index]["L3ITHD"] = float.MaxValue;
                            }
                    
                            // A second block under the same condition fills the power columns,
                            // including the three totals.
                            if ((sampstate == 1) || (sampstate == 100))
                            {
                                // Per-phase watts become kW, so 12500 W is stored as 12.5.
                                m_LocMonTable.Rows[index]["L1KVA"] = pdispvals.apppower[0] / 1000.0f;
                                m_LocMonTable.Rows[index]["L2KVA"] = pdispvals.apppower[1] / 1000.0f;
                                m_LocMonTable.Rows[index]["L3KVA"] = pdispvals.apppower[2] / 1000.0f;

                                // The sum is a float, so dividing by the integer 1000 is still a
                                // float division. Apparent power is summed with its sign.
                                float kva = (pdispvals.apppower[0] + pdispvals.apppower[1] + pdispvals.apppower[2]) / 1000;
                                m_LocMonTable.Rows[index]["TotalKVA"] = kva;

                                m_LocMonTable.Rows[index]["L1KW"] = pdispvals.realpower[0] / 1000.0f;
                                m_LocMonTable.Rows[index]["L2KW"] = pdispvals.realpower[1] / 1000.0f;
                                m_LocMonTable.Rows[index]["L3KW"] = pdispvals.realpower[2] / 1000.0f;
                                // Absolute values keep a phase with negative real power from
                                // cancelling the others. For example, 5000, -3000 and 4000 W give
                                // a total of 12.0 kW, while the per-phase columns keep -3.0.
                                float kw = (Math.Abs(pdispvals.realpower[0]) + Math.Abs(pdispvals.realpower[1]) + Math.Abs(pdispvals.realpower[2])) / 1000;
                                m_LocMonTable.Rows[index]["TotalKW"] = kw;

                                m_LocMonTable.Rows[index]["L1KVAR"] = pdispvals.reacpower[0] / 1000.0f;
                                m_LocMonTable.Rows[index]["L2KVAR"] = pdispvals.reacpower[1] / 1000.0f;
                                m_LocMonTable.Rows[index]["L3KVAR"] = pdispvals.reacpower[2] / 1000.0f;
                                // Reactive power is totalled the same way, from the magnitudes of
                                // the three phases.
                                m_LocMonTable.Rows[index]["TotalKVAR"] = (Math.Abs(pdispvals.reacpower[0]) + Math.Abs(pdispvals.reacpower[1]) + Math.Abs(pdispvals.reacpower[2])) / 1000;

                                m_LocMonTable.Rows[index]["L1PF"] = pdispvals.pf[0];
                                m_LocMonTable.Rows[index]["L2PF"] = pdispvals.pf[1];
                                m_LocMonTable.Rows[index]["L3PF"] = pdispvals.pf[2];

                                // An m_TotSize of float.MaxValue means no reference size is set,
                                // so both percentages get the placeholder. Otherwise a kva of 45
                                // against an m_TotSize of 150 gives 30.
                                if (m_TotSize == float.MaxValue)
                                {
                                    m_LocMonTable.Rows[index]["TotalKVAPerc"] = float.MaxValue;
                                    m_LocMonTable.Rows[index]["TotalKWPerc"] = float.MaxValue;
                                }
                                else
                                {
                                    m_LocMonTable.Rows[index]["TotalKVAPerc"] = (kva / m_TotSize) * 100.0f;
                                    m_LocMonTable.Rows[index]["TotalKWPerc"] = (kw / m_TotSize) * 100.0f;
                                }
                            }
                            else
                            {
                                m_LocMonTable.Rows[index]["L1KVA"] = float.MaxValue;
                                m_LocMonTable.Rows[index]["L2KVA"] = float.MaxValue;
                                m_LocMonTable.Rows[index]["L3KVA"] = float.MaxValue;

                                m_LocMonTable.Rows[index]["TotalKVA"] = float.MaxValue;

                                m_LocMonTable.Rows[index]["L1KW"] = float.MaxValue;
                                m_LocMonTable.Rows[index]["L2KW"] = float.MaxValue;
                                m_LocMonTable.Rows[index]["L3KW"] = float.MaxValue;
                                m_LocMonTable.Rows[index]["TotalKW"] = float.MaxValue;

                                m_LocMonTable.Rows[index]["L1KVAR"] = float.MaxValue;
                                m_LocMonTable.Rows[index]["L2KVAR"] = float.MaxValue;
                                m_LocMonTable.Rows[index]["L3KVAR"] = float.MaxValue;
                                m_LocMonTable.Rows[index]["TotalKVAR"] = float.MaxValue;

                                m_LocMonTable.Rows[index]["L1PF"] = float.MaxValue;
                                m_LocMonTable.Rows[index]["L2PF"] = float.MaxValue;
                                m_LocMonTable.Rows[index]["L3PF"] = float.MaxValue;

                                m_LocMonTable.Rows[index]["TotalKVAPerc"] = float.MaxValue;
                                m_LocMonTable.Rows[index]["TotalKWPerc"] = float.MaxValue;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    System.Console.WriteLine(e);
                }

            }
        }

        /// <summary>
        /// Returns the index of the first row for each distinct SystemID, in table order. For
        /// example, rows A, B, A give [0, 1], and an empty table gives an empty list.
        /// DispValsThread polls each monitor once per pass using this list.
        /// </summary>
        private List<int> GetMonList()
        {
            List<int> rows = new List<int>();
            List<string> systemids = new List<string>();

            for (int index = 0; index < m_LocMonTable.Rows.Count; index++)
            {
                string currid = (string)m_LocMonTable.Rows[index]["SystemID"];

                if (!systemids.Contains(currid))
                {
                    systemids.Add(currid);
                    rows.Add(index);
                }
            }

            return rows;
        }

        /// <summary>
        /// Builds one download entry per distinct SystemID among the selected rows of
        /// m_LocMonDataView. The list follows the view's order, and the first selected row for an
        /// id supplies its site id and IP string. It is static, so it reads the view through a
        /// static field.
        /// </summary>
        public static List<MonDownload> GetDownloadList()
        {

            List<MonDownload> list = new List<MonDownload>();
            List<string> systemids = new List<string>();

            for (int index = 0; index < m_LocMonDataView.Count; index++)
            {
                if ((bool)m_LocMonDataView[index]["Selected"])
                {
                    string currid = (string)m_LocMonDataView[index]["SystemID"];

                    if (!systemids.Contains(currid))
                    {
                        systemids.Add(currid);

                        MonDownload monitem = new MonDownload();

                        monitem.systemid = currid;
                        monitem.siteid = (string)m_LocMonDataView[index]["SiteID"];
                        monitem.ipaddr = (string)m_LocMonDataView[index]["IPAddrStr"];

                        list.Add(monitem);
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Resets totsize to zero, then for each entry opens a new G3Client, asks for site info and
        /// records the size both as text and in the running byte total. An entry whose connection
        /// fails, or whose request never completes, keeps "N/A" and adds nothing to totsize.
        /// </summary>
        public static void UpdateDownloadListSize(ref List<MonDownload> dlist, ref long totsize)
        {
            // A single response object is reused for every entry, so each request overwrites the
            // previous result.
            MSG_GET_SITEINFO_RESP siteinforesp = new MSG_GET_SITEINFO_RESP();

            totsize = 0;

            for (int index = 0; index < dlist.Count; index++)
            {
                MultiView.MonDownload monitem = dlist[index];
                monitem.size = "N/A";
                G3Live.G3Client client = new G3Client();
                client.SetIPAddress(monitem.ipaddr);

                if (client.Connect() == 0)
                {
                    int count = 0;
                    bool completed = false;

                    G3Live.G3Commands cmds = new G3Live.G3Commands();

                    while (!completed)
                    {
                        // A site only counts when the call returns OK and also reports completion
                        // through the ref flag.
                        if ((cmds.GetSiteInfo(client, monitem.siteid, 56, ref completed, ref siteinforesp) == G3Live.G3Commands.ReturnCodes.OK) && (completed))
                        {
                            totsize += (long)siteinforesp.sitesz;
                            // Bytes become MB by dividing by 1048576 (1024 × 1024), so 5242880
                            // bytes shows as "5.0 MB".
                            float szmb = (siteinforesp.sitesz / 1048576.0f);
                            monitem.size = szmb.ToString("0.0 MB");
                        }

                        // Each incomplete attempt increments count, and the loop breaks once count
                        // passes 5. That allows at most six attempts, with a 100 ms sleep after
                        // each of the first five.
                        if (!completed) // if we have timed out the site information request then see about rerequesting it
                        {
                            count++;
                            if (count > 5)
                                break;

                            Thread.Sleep(100);
                        }
                    }
                    client.Disconnect();
                }
                // The updated item is written back at the same index, so the list holds the new
                // size whether or not MonDownload is a value type.
                dlist[index] = monitem;
            }
        }

        /// <summary>
        /// Reconciles m_LoadbankTable with m_LoadbankList by UID on the UI thread. It adds a row
        /// for each bank that has none and removes rows whose ID no longer matches any bank. A
        /// duplicate UID in the list yields only one row, because the second lookup finds the row
        /// added for the first.
        /// </summary>
        private void VerifyLoadbankTable()
        {
            if (this.gridLoadbanks.InvokeRequired)
            {
                VerifyLoadbankTableCallback d = new VerifyLoadbankTableCallback(VerifyLoadbankTable);

                this.Invoke(d, new object[] { } );
            }
            else
            {
                this.gridLoadbanks.BeginUpdate();

                // Add any missing loadbank
                bool exists = false;
                foreach (ModbusLoadBank mlb in m_LoadbankList)
                {
                    exists = false;

                    foreach (DataRow row in m_LoadbankTable.Rows)
                    {
                        if ((string)row["ID"] == mlb.GetUID())
                        {
                            exists = true;
                            break;
                        }
                    }

                    if (!exists)
                    {
                        DataRow row = m_LoadbankTable.NewRow();
                        // A new row shows the IP only if the bank is connected at that moment. The
                        // next UpdateLoadbanksTable pass rewrites this column either way.
                        if (mlb.Connected())
                        {
                            row["IPAddrStr"] = mlb.GetIPAddr();
                        }
                        else
                        {
                            row["IPAddrStr"] = "Not Connected";
                        }
                        row["ID"] = mlb.GetUID();

                        m_LoadbankTable.Rows.Add(row);
                    }
                }

                // Remove any orphaned loadbank
                List<DataRow> remlist = new List<DataRow>();
                // Orphans are collected first and removed afterwards, so Rows is not changed while
                // foreach is walking it.
                foreach (DataRow row in m_LoadbankTable.Rows)
                {
                    exists = false;

                    foreach (ModbusLoadBank mlb in m_LoadbankList)
                    {
                        if ((string)row["ID"] == mlb.GetUID())
                        {
                            exists = true;
                            break;
                        }
                    }

                    if (!exists)
                    {
                        remlist.Add(row);
                    }
                }

                foreach (DataRow row in remlist)
                {
                    m_LoadbankTable.Rows.Remove(row);
                }

                this.gridLoadbanks.EndUpdate();

                // DrawForm runs after EndUpdate so the form is redrawn against the reconciled row
                // set.
                DrawForm();
            }
        }

        /// <summary>
        /// When m_VerifyLoadbanks is set, first reconciles the rows and clears the flag. It then
        /// fills each row from the bank with the same UID and totals applied kW and kVAR into the
        /// summary labels.
        /// </summary>
        private void UpdateLoadbanksTable()
        {
            if (m_VerifyLoadbanks)
            {
                VerifyLoadbankTable();

                // The flag is cleared before the Invoke below, so the re-entered call on the UI
                // thread does not reconcile a second time.
                m_VerifyLoadbanks = false;
            }

            // refresh the Loadbanks table with the latest values
            if (this.gridLoadbanks.InvokeRequired)
            {
                UpdateLoadbanksTableCallback d = new UpdateLoadbanksTableCallback(UpdateLoadbanksTable);

                this.Invoke(d, new object[] { });
            }
            else
            {
                this.gridLoadbanks.BeginUpdate();

                float totkw = 0;
                float totkvar = 0;
                float nomfreq = 0;

                foreach (DataRow row in m_LoadbankTable.Rows)
                {
                    foreach (ModbusLoadBank mlb in m_LoadbankList)
                    {
                        if ((string)row["ID"] == mlb.GetUID())
                        {
                            try
                            {
                                //make a copy of the ID cause datatables can be funky.  This may fix a stack dump in .Net
                                string id_key;
                                id_key = mlb.GetUID();


                                if (mlb.ModbusValsValid())
                                {
                                    ModbusLoadBank.ModbusVals_t modvals = mlb.GetModbusVals();

                                    // nomfreq ends up holding the value from the last bank with
                                    // valid readings. It stays 0 when no bank is valid, which
                                    // selects the delta formula below.
                                    nomfreq = modvals.nomfreq;

									row["ID"] = id_key;
									row["IPAddrStr"] = mlb.GetIPAddr();
									row["Name"] = m_LBNamesFile.m_LBNames.GetName(id_key);
									row["MeasKW"] = modvals.measkw;
									row["MeasKVA"] = modvals.measkva;
									row["MeasKVAR"] = modvals.measkvar;
									row["AppliedKW"] = modvals.appkw;
									row["AppliedKVAR"] = 0;
									// A bank applying 250 kW with a hundredpercpower of 500 shows
									// 50. This is a float division, so a zero hundredpercpower
									// yields infinity or NaN rather than an exception.
									row["AppliedKWPerc"] = ((modvals.appkw / (float)m_LoadBankSetupFile.m_Setup.hundredpercpower) * 100.0f);

									totkw += (modvals.appkw);

                                    // A bank contributes its capacitive kVAR when that value is
                                    // non-negative, otherwise its inductive kVAR when that is
                                    // non-negative, and nothing when both are negative.
                                    if (modvals.appkvarc >= 0)
                                        totkvar += modvals.appkvarc;
                                    else if (modvals.appkvarl >= 0)
                                        totkvar += modvals.appkvarl;

                                    row["L1L2Volts"] = modvals.l1l2volts;
                                    row["L2L3Volts"] = modvals.l2l3volts;
                                    row["L3L1Volts"] = modvals.l3l1volts;

                                    row["L1Current"] = modvals.l1amps;
                                    row["L2Current"] = modvals.l2amps;
                                    row["L3Current"] = modvals.l3amps;

                                    string alarmStatus = "";

                                    if (mlb.AlarmActive())
                                        alarmStatus = "Alarm";

                                    row[MV_LBALARMSTATUS] = alarmStatus;
                                }
                                else
                                {
                                    // Loadbank not connected
                                    row["ID"] = id_key;
                                    row["IPAddrStr"] = "Not Connected";
                                    row["Name"] = m_LBNamesFile.m_LBNames.GetName(id_key);
                                    row["MeasKW"] = float.MaxValue;
                                    row["MeasKVA"] = float.MaxValue;
                                    row["MeasKVAR"] = float.MaxValue;
                                    row["AppliedKW"] = float.MaxValue;
                                    row["AppliedKVAR"] = float.MaxValue;
                                    row["AppliedKWPerc"] = float.MaxValue;
                                    row["L1L2Volts"] = float.MaxValue;
                                    row["L2L3Volts"] = float.MaxValue;
                                    row["L3L1Volts"] = float.MaxValue;
                                    row["L1Current"] = float.MaxValue;
                                    row["L2Current"] = float.MaxValue;
                                    row["L3Current"] = float.MaxValue;
                                    row[MV_LBALARMSTATUS] = "";

                                }

                                // The break stops the search at the first bank with a matching
                                // UID, so each row is filled from one bank. The exception path
                                // breaks as well.
                                break;
                            }
                            catch(Exception e)
                            {
                                System.Console.WriteLine(e);

                                break;
                            }

                        }
                    }
                }

                // Format "0" rounds to a whole number, so 249.6 displays as 250.
                labTotKWVal.Text = totkw.ToString("0");

                labTotKVARVal.Text = totkvar.ToString("0");

                float operatingvolts = m_LoadBankSetupFile.m_Setup.opvolts;

				float totamps = 0;
				// The divisor 1.732051 is √3, which converts line voltage to phase voltage. With
				// 300 kW at 480 V, the delta branch gives 625 A and the wye branch gives 100000 /
				// 277.13 ≈ 361 A.
				if (nomfreq == 0)	// Delta output
					totamps = ((totkw * 1000) / operatingvolts);
				else				// Wye output
					totamps = ((totkw * 1000) / 3) / (operatingvolts / 1.732051f);

                labTotAmpsVal.Text = totamps.ToString("0");

                float hundredpercpower = (float)m_LoadBankSetupFile.m_Setup.hundredpercpower;

                // With 300 kW applied against a hundredpercpower of 500, the label shows "60.0%".
                float totkwperc = ((totkw / hundredpercpower) * 100.0f);

                labTotKWPercVal.Text = totkwperc.ToString("0.0") + "%";


                labSetupVal.Text = m_LoadBankSetupFile.m_Setup.opvolts.ToString() + "V @ " + m_LoadBankSetupFile.m_Setup.opfreq.ToString() + "Hz";

                lab100PercVal.Text = m_LoadBankSetupFile.m_Setup.hundredpercpower.ToString("0");
                labCapacityVal.Text = GetTotalKW().ToString("0");
                labSafetyMaxVal.Text = m_LoadBankSetupFile.m_Setup.safetymaxkw.ToString("0");

                this.gridLoadbanks.EndUpdate();

            }
        }

        /// <summary>
        /// A single G3Client is reused, with its address changed for each monitor. Each pass saves
        /// the collapsed state, polls every distinct monitor, pushes its results to the table,
        /// rebuilds subtotals inside a grid update bracket, refreshes the load banks and then
        /// sleeps for the poll period. The exit flag is only checked between steps, so shutdown can
        /// wait for a poll in progress or a full sleep.
        /// </summary>
        private void DispValsThread()
        {

            G3Client client = new G3Client();

            do
            {
                SaveCollapsedState();

                List<int> monrows = GetMonList();

                for (int index = 0; index < monrows.Count; index++)
                {
                    try
                    {
                        MSG_DISPVALS dispvals = new MSG_DISPVALS();
                        MSG_POWER_DISPVALS2 pdispvals = new MSG_POWER_DISPVALS2();
                        string currentSiteID = "";
                        // The state starts at 99 so that a monitor that cannot be reached is shown
                        // as "N/A" with placeholder values.
                        UInt16 state = 99;

                        // The address column holds the IP as a long, which is converted back to
                        // text for the client.
                        client.SetIPAddress(Utils.LongToIP((long)m_LocMonTable.Rows[monrows[index]][MV_IPADDR]));
                        string systemid = (string)m_LocMonTable.Rows[monrows[index]]["SystemID"];

                        bool fail = false;

                        // A zero return is treated as a successful connection. Otherwise nothing
                        // is read, and the row is updated with state 99 and an empty site id.
                        if (client.Connect(1000) == 0)
                        {
                            G3Commands cmds = new G3Commands();


                            // The requests run in a fixed chain, and the first one that fails sets
                            // fail, which skips every later request.
                            if (cmds.GetSampleState(client, ref state) != G3Commands.ReturnCodes.OK)
                            {
                                fail = true;
                            }
                            if (!fail && cmds.GetCurrSiteID(client, ref currentSiteID) != G3Commands.ReturnCodes.OK)
                            {
                                fail = true;
                            }

                            if (!fail)
                            {
                                int currSwellState = 0;
                                int sawCurrSwell = 0;

                                // A non-zero swell state replaces the sampling state with 100,
                                // which UpdateTableValues shows as "Waveform" while still writing
                                // the readings.
                                if (cmds.GetSwellState(client, ref currSwellState, ref sawCurrSwell) != G3Commands.ReturnCodes.OK)
                                {
                                    fail = true;
                                }
                                else if (currSwellState != 0)
                                {
                                    state = 100;
                                }
                            }
                            if (!fail)
                            {
                                dispvals = new MSG_DISPVALS();

                                if (cmds.GetDispVals(client, ref dispvals) != G3Commands.ReturnCodes.OK)
                                {
                                    fail = true;
                                }
                            }
                            if (!fail)
                            {
                                pdispvals = new MSG_POWER_DISPVALS2();

                                if (cmds.GetPowerDispVals2(client, ref pdispvals) != G3Commands.ReturnCodes.OK)
                                {
                                    fail = true;
                                }
                            }

                            // The client disconnects before the exit check, so a stop never leaves
                            // the connection open.
                            client.Disconnect();

                            if (m_ThreadExit)
                                break;
                        }
                        // Any failure forces state 99. Readings gathered before the failure are
                        // then replaced by placeholders in UpdateTableValues.
                        if (fail)
                        {
                            state = 99;
                        }

                        // Breaking here skips the table update, and with it the Invoke onto the UI
                        // thread, once shutdown has begun.
                        if (m_ThreadExit)
                            break;

                        UpdateTableValues(systemid, currentSiteID, state, dispvals, pdispvals);
                    }
                    catch (Exception e)
                    {
                        System.Console.WriteLine(e);
                    }
                }

                if (m_ThreadExit)
                    break;

                // Subtotals for the three total columns are rebuilt between BeginUpdate and
                // EndUpdate so the grid repaints once.
                GridUpdate(true);

                AddSubtotals(0, "TotalKVA");
                AddSubtotals(0, "TotalKW");
                AddSubtotals(0, "TotalKVAR");

                GridUpdate(false);

                UpdateLoadbanksTable();

                // The pause happens before the loop condition is tested, so the exit flag is not
                // seen again until the sleep ends.
                Thread.Sleep(DISPVALS_POLL_RATE_MS);
            }
            while (!m_ThreadExit);

            // Clearing this field tells MultiView_FormClosing that this thread has finished.
            m_DispValsThread = null;
        }

        /// <summary>
        /// Closes the form on the UI thread. When called from a worker it re-invokes itself, and
        /// any exception from Invoke is printed and ignored.
        /// </summary>
        private void TryClose()
        {
            if (gridMultiView.InvokeRequired)
            {
                try
                {
                    TryCloseCallback d = new TryCloseCallback(TryClose);

                    this.Invoke(d, new object[] { });
                }
                catch (Exception e)
                {
                    System.Console.WriteLine(e);
                }
            }
            else
            {

                Close();
                
            }
        }

        /// <summary>
        /// Settings and groups are saved before the cancel check, so they are saved even when this
        /// close is then cancelled.
        /// </summary>
        private void MultiView_FormClosing(object sender, FormClosingEventArgs e)
        {

            SaveRegistryVals();
            SaveGroups();

            // m_CancelClose works as a one-shot: it is reset here and cancels just this close,
            // leaving the worker threads running.
            if (m_TestScriptDialog != null && m_TestScriptDialog.m_CancelClose)
            {
                m_TestScriptDialog.m_CancelClose = false;
                e.Cancel = true; 
                return;
            }
            // Setting the exit flag only after the cancel check means a cancelled close never
            // stops the pollers.
            m_ThreadExit = true;

            // The wait ends only once both threads have cleared their fields.
            // DoEvents keeps the UI pumping so a worker blocked in Invoke can finish.
            while ((m_DispValsThread != null) || (m_MonitorListThread != null))
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }

            // m_Opened is read through the dialog type, so it is a static flag and not a property
            // of m_LBControlDialog.
            if (m_LBControlDialog != null)
                if (LoadBankControlDialog.m_Opened)
                    m_LBControlDialog.Close();

            // The load banks are disconnected only after both pollers have stopped, so no poll can
            // reach a closed bank.
            foreach (ModbusLoadBank mlb in m_LoadbankList)
                mlb.Disconnect();
        }

        /// <summary>
        /// Works like GetMonList but only counts selected rows: rows A (unselected) and A
        /// (selected) give [1].
        /// </summary>
        private List<int> GetMonSelectList()
        {
            List<int> rows = new List<int>();
            List<string> systemids = new List<string>();

            for (int index = 0; index < m_LocMonTable.Rows.Count; index++)
            {
                string currid = (string)m_LocMonTable.Rows[index]["SystemID"];

                if (((bool)m_LocMonTable.Rows[index]["Selected"]) && !systemids.Contains(currid))
                {
                    systemids.Add(currid);
                    rows.Add(index);
                }
            }

            return rows;
        }

        /// <summary>
        /// Sends sample state 1 to each selected monitor. Each failure shows its own message box
        /// and error entry, and the outcome is logged as one line such as "Start, A, B - Failed".
        /// </summary>
        private void butStart_Click(object sender, EventArgs e)
        {
            List<int> monrows = GetMonSelectList();

            if (monrows.Count == 0)
            {
                MessageBox.Show("No monitors selected.\r\nYou need to enable monitors in the Select column\r\nof the table to perform this operation.", @"No Monitors Selected", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            string startmsg = "Start, ";
            G3Commands cmds = new G3Commands();

            bool first = true;
            foreach (int index in monrows)
            {
                UInt16 state = 1;

                if (first)
                    first = false;
                else
                    startmsg += ", ";

                // This overload takes the address string, so the command makes its own connection
                // instead of using the polling client.
                G3Commands.ReturnCodes retval = cmds.SetSampleState(Utils.LongToIP((long)m_LocMonTable.Rows[index][MV_IPADDR]), state);

                string systemid = (string)m_LocMonTable.Rows[index]["SystemID"];
                if (retval != G3Commands.ReturnCodes.OK)
                {
                    // A connection failure gets its own message, and every other code is described
                    // by GetErrString.
                    if (retval == G3Commands.ReturnCodes.CONNECT_FAILED)
                    {
                        string errmsg = systemid + ": Unable to connect.";

                        MessageBox.Show(errmsg, "Connect Fail", MessageBoxButtons.OK, MessageBoxIcon.Information);

                        AddErrorEntry(errmsg);
                    }
                    else
                    {
                        string errmsg = systemid + ": " + G3Commands.GetErrString(retval);

                        MessageBox.Show(errmsg, "Comm Error", MessageBoxButtons.OK, MessageBoxIcon.Information);

                        AddErrorEntry(errmsg);
                    }

                    startmsg += systemid + " - Failed";
                }
                else
                {
                    startmsg += systemid;
                }
            }

            AddLogEntry(startmsg);
        }


        /// <summary>
        /// Mirrors butStart_Click but sends state 0, which the next poll shows as "Halted".
        /// </summary>
        private void butStop_Click(object sender, EventArgs e)
        {
            List<int> monrows = GetMonSelectList();

            if (monrows.Count == 0)
            {
                MessageBox.Show("No monitors selected.\r\nYou need to enable monitors in the Select column\r\nof the table to perform this operation.", @"No Monitors Selected", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            string stopmsg = "Stop, ";

            G3Commands cmds = new G3Commands();

            bool first = true;
            foreach (int index in monrows)
            {
                UInt16 state = 0;

                if (first)
                    first = false;
                else
                    stopmsg += ", ";

                G3Commands.ReturnCodes retval = cmds.SetSampleState(Utils.LongToIP((long)m_LocMonTable.Rows[index][MV_IPADDR]), state);

                string systemid = (string)m_LocMonTable.Rows[index]["SystemID"];
                if (retval != G3Commands.ReturnCodes.OK)
                {
                    if (retval == G3Commands.ReturnCodes.CONNECT_FAILED)
                    {
                        string errmsg = systemid + ": Unable to connect.";

                        MessageBox.Show(errmsg, "Connect Fail", MessageBoxButtons.OK, MessageBoxIcon.Information);

                        AddErrorEntry(errmsg);
                    }
                    else
                    {
                        string errmsg = systemid + ": " + G3Commands.GetErrString(retval);

                        MessageBox.Show(errmsg, "Comm Error", MessageBoxButtons.OK, MessageBoxIcon.Information);

                        AddErrorEntry(errmsg);
                    }

                    // The SystemID cell is concatenated as an object here, while the start handler
                    // uses the cast string.
                    stopmsg += m_LocMonTable.Rows[index]["SystemID"] + " - Failed";
                }
                else
                {
                    stopmsg += m_LocMonTable.Rows[index]["SystemID"];
                }
            }

            AddLogEntry(stopmsg);
        }
    }
}
