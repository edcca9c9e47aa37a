/*
 * Drives the G3 monitors picked in the monitor table, and also custom-paints cells in two grids.
 * Each per-monitor helper opens a fresh G3Client, runs one or more G3Commands, and disconnects on
 * every exit after a successful connect. When a step fails, the helper shows a message box and
 * calls AddErrorEntry. The batch methods walk GetMonSelectList rows and read each IP and SystemID
 * from m_LocMonTable. Waveform start, snapshot, simulator folder and file-based simulator load
 * stop at the first failing monitor, while waveform stop and field notes try every monitor.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using Timer = System.Threading.Timer;
using SiteAnalyzer;
using G3Live;
using C1.Win.C1FlexGrid;

namespace Multi_View
{
	public partial class MultiView : System.Windows.Forms.Form
	{
		/// <summary>
		/// Turns waveform capture on or off on one monitor for duration cycles. After a successful
		/// start it writes the field note, stamped with the timestamp and pre-trigger cycle count
		/// the monitor returned. Returns 0 on success, -1 if the connect fails, -2 if the state
		/// command fails, -4 if a start gave a negative waveform id, and -3 if the field note write
		/// fails.
		/// </summary>
		public int SetWaveformCaptureState(string ipaddr, int duration, string systemid,
			string fieldnote, bool state)
		{
			G3Client gclient = new G3Client();
			gclient.SetIPAddress(ipaddr);
			string str;
			if (gclient.Connect() < 0)
			{
				str = systemid + ": Unable to connect.";
				MessageBox.Show(str, "Connect Fail",
					MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				AddErrorEntry(str);
				return -1;
			}
			G3Commands g3 = new G3Commands();
			int	waveform_id = 0;
			uint pre_trig_cycles = 0;
			DateTime timestamp = new DateTime();
			// SetSwellState takes an int state, so true maps to 1 and false to 0.
			int i_state = 0;
			if (state)
				i_state = 1;
			G3Commands.ReturnCodes err = g3.SetSwellState(gclient, i_state, duration,
				ref waveform_id, ref pre_trig_cycles, ref timestamp);
			if (err != G3Commands.ReturnCodes.OK)
			{
				gclient.Disconnect();
				str = systemid + ": " + G3Commands.GetErrString(err);
				MessageBox.Show(str, "Comm Error",
					MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				AddErrorEntry(str);
				return -2;
			}
			// A negative id is only checked on start; on stop, waveform_id is not examined, so a
			// stop succeeds whenever the command returns OK.
			if ((waveform_id < 0) && state)
			{
				gclient.Disconnect();
				str = "Waveform Capture for " + systemid + " was unable to start.\n" +
						"Make sure the monitor is in Sampling state.\n" +
						"You may also need to disable the Current Triggers if they\n" +
						"Conflict with triggers from Multi-View.";
				MessageBox.Show(str, "Comm Error",
					MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				AddErrorEntry(str);
				return -4;
			}
			// A field note is written only for a successful start; stopping writes nothing.
			if ((waveform_id >= 0) && state)
			{
				// Passed by ref as -1; the value the call leaves in it is not read afterwards.
				int delete_point = -1;
				err = g3.WriteFieldNote(gclient, ref delete_point, timestamp,
					(int)pre_trig_cycles, fieldnote);
				if (err != G3Commands.ReturnCodes.OK)
				{
					gclient.Disconnect();
					str = systemid + ": " + G3Commands.GetErrString(err);
					MessageBox.Show(str, "Comm Error",
						MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					AddErrorEntry(str);
					return -3;
				}
			}
			gclient.Disconnect();
			return 0;
		}

		/// <summary>
		/// Lets SetWaveformStatus hand itself to Invoke.
		/// </summary>
		delegate void SetWaveformStatusCallback(string str);

		/// <summary>
		/// Safe to call from any thread: off the UI thread it re-enters itself through Invoke,
		/// which blocks until the label is updated on the UI thread.
		/// </summary>
		private void SetWaveformStatus(string str)
		{
			if (labWaveformStatus.InvokeRequired)
			{
				SetWaveformStatusCallback d = new SetWaveformStatusCallback(SetWaveformStatus);
				this.Invoke(d, new object[] { str });
			}
			else
			{
				labWaveformStatus.Text = str;
			}
		}

		/// <summary>
		/// Same pattern as SetWaveformStatusCallback, for the snapshot label.
		/// </summary>
		delegate void SetSnapshotStatusCallback(string str);

		private void SetSnapshotStatus(string str)
		{
			if (labSnapshotStatus.InvokeRequired)
			{
				SetSnapshotStatusCallback d = new SetSnapshotStatusCallback(SetSnapshotStatus);
				this.Invoke(d, new object[] { str });
			}
			else
			{
				labSnapshotStatus.Text = str;
			}
		}

		/// <summary>
		/// Starts capture on every selected monitor in row order and builds one log line such as
		/// "Waveform Start, note, ID1, ID2-Failed". The loop breaks on the first failure, so later
		/// monitors are neither contacted nor counted. Example: three selected and the second fails
		/// gives nmon 2 and nfail 1, the status "Start Complete - 2 Monitors 1 Failed", and a
		/// return of -1.
		/// </summary>
		public int WaveformStart(string fieldnote, int duration)
		{
			List<int> rowsel = GetMonSelectList();
			string logentry = "Waveform Start, " + fieldnote + ", ";
			bool first = true;
			int nmon = 0, nfail = 0;
			foreach (int n in rowsel)
			{
				if (first)
					first = false;
				else
					logentry += ", ";
				// The IP column holds the address as a long; LongToIP turns it into the dotted
				// string G3Client expects.
				string ip = Utils.LongToIP((long)m_LocMonTable.Rows[n][MV_IPADDR]);
				string systemid = (string)m_LocMonTable.Rows[n]["SystemID"];
				int err = SetWaveformCaptureState(ip, duration, systemid, fieldnote, true);
				logentry += systemid;
				nmon++;
				if (err < 0)
				{
					logentry += "-Failed";
					nfail++;
					// Stops the batch here, so monitors that already started keep capturing.
					break;
				}
			}
			AddLogEntry(logentry);
			string str = "Start Complete - " + nmon.ToString() + " Monitors";
			if (nfail > 0)
				str += " " + nfail.ToString() + " Failed";
			SetWaveformStatus(str);
			if (nfail > 0)
				return -1;
			return 0;
		}

		/// <summary>
		/// Validates the duration (10 to 20000 cycles, inclusive). Non-numeric text makes Convert
		/// throw; the empty catch swallows it and leaves valid false. The handler then requires at
		/// least one selected monitor, and every selected row must have status exactly "Sampling".
		/// Otherwise it lists the offending monitors and returns before contacting any of them.
		/// </summary>
		private void butStartWC_Click(object sender, System.EventArgs e)
		{
			// check input fields
			int duration = 0;
			bool valid = false;
			try
			{
				duration = Convert.ToInt32(edWCDuration.Text);
				if ((duration >= 10) && (duration <= 20000))
					valid = true;
			}
			catch
			{
			}
			if (!valid)
			{
				MessageBox.Show("Not a valid Duration.\n" +
					"Please enter a value between 10 and 20000 cycles.",
					"Invalid Waveform Capture Duration",
					MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				edWCDuration.Focus();
				return;
			}
			List<int> rowsel = GetMonSelectList();
			if (rowsel.Count == 0)
			{
				MessageBox.Show("No monitors selected.\r\n" +
					"You need to enable monitors in the Select column\r\n" +
					"of the table to perform this operation.",
					"No Monitors Selected",
					MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return;
			}
			labWaveformStatus.Text = "";
			// Check to see if selected monitors are in correct
			// state to take a waveform.
			m_WaveformCycles = duration;
			string str = "The following monitors are not in Sampling state\r\n" +
										"or are already recording a waveform:\r\n";
			bool err_found = false;
			foreach (int n in rowsel)
			{
				string status = (string)m_LocMonTable.Rows[n]["Status"];
				// Exact string comparison: any other status, including "Waveform" for a monitor
				// already recording, blocks the whole start.
				if (status != "Sampling")
				{
					err_found = true;
					string systemid = (string)m_LocMonTable.Rows[n]["SystemID"];
					str += "\t" + systemid + " - " + status + "\r\n";
				}
			}
			if (err_found)
			{
				MessageBox.Show(str, "Waveform Capture Issues", MessageBoxButtons.OK,
					MessageBoxIcon.Asterisk);
				return;
			}
			string fieldnote = txtWCFieldNote.Text;
			WaveformStart(fieldnote, duration);
		}

		/// <summary>
		/// Stops capture on every selected monitor, passing duration 0 and an empty note. Unlike
		/// WaveformStart it does not break on a failure, so each monitor is tried and counted.
		/// </summary>
		public int WaveformStop(string fieldnote)
		{
			List<int> rowsel = GetMonSelectList();
			labWaveformStatus.Text = "";
			string logentry = "Waveform Stop, " + fieldnote + ", ";
			bool first = true;
			int nmon = 0, nfail = 0;
			foreach (int n in rowsel)
			{
				if (first)
					first = false;
				else
					logentry += ", ";
				string ip = Utils.LongToIP((long)m_LocMonTable.Rows[n][MV_IPADDR]);
				string systemid = (string)m_LocMonTable.Rows[n]["SystemID"];
				int err = SetWaveformCaptureState(ip, 0, systemid, "", false);
				logentry += systemid;
				nmon++;
				if (err < 0)
				{
					logentry += "-Failed";
					nfail++;
				}
			}
			AddLogEntry(logentry);
			string str = "Stop Complete - " + nmon.ToString() + " Monitors";
			if (nfail > 0)
				str += " " + nfail.ToString() + " Failed";
			// Sets the label directly rather than through SetWaveformStatus, so this method must
			// run on the UI thread.
			labWaveformStatus.Text = str;
			if (nfail > 0)
				return -1;
			return 0;
		}

		/// <summary>
		/// No status check is made before stopping; any selected monitor is sent the stop.
		/// </summary>
		private void butStopWC_Click(object sender, System.EventArgs e)
		{
			List<int> rowsel = GetMonSelectList();
			if (rowsel.Count == 0)
			{
				MessageBox.Show("No monitors selected.\r\n" +
					"You need to enable monitors in the Select column\r\n" +
					"of the table to perform this operation.",
					"No Monitors Selected",
					MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return;
			}
			string fieldnote = txtWCFieldNote.Text;
			WaveformStop(fieldnote);
		}

		/// <summary>
		/// Writes a free-standing field note to one monitor. The note is stamped with the monitor's
		/// own clock, not the PC's: whole seconds from montime plus montimemillis. The waveform id
		/// passed is 0. Returns 0 or -1.
		/// </summary>
		private int LogFieldNote(string ipaddr, string systemid, string fieldnote)
		{
			G3Client gclient = new G3Client();
			gclient.SetIPAddress(ipaddr);
			if (gclient.Connect() < 0)
			{
				string str = systemid + ": Unable to connect";
				MessageBox.Show(str, "Error",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				AddErrorEntry(str);
				return -1;
			}
			G3Commands g3 = new G3Commands();
			int	waveform_id = 0;
			DateTime timestamp = new DateTime();
			MSG_GET_TIME resp = new MSG_GET_TIME();
			G3Commands.ReturnCodes err = g3.GetTime(gclient, ref resp);
			if (err != G3Commands.ReturnCodes.OK)
			{
				gclient.Disconnect();
				string str = systemid + ": " + G3Commands.GetErrString(err);
				MessageBox.Show(str, "Error",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				AddErrorEntry(str);
				return -1;
			}
			timestamp = Utils.Time_T2DateTime(resp.montime);
			// Example: a montimemillis of 250 moves the converted second-level time forward by a
			// quarter second.
			timestamp = timestamp.AddMilliseconds((double)resp.montimemillis);
			int delete_point = -1;
			err = g3.WriteFieldNote(gclient, ref delete_point, timestamp,
				waveform_id, fieldnote);
			if (err != G3Commands.ReturnCodes.OK)
			{
				gclient.Disconnect();
				string str = systemid + ": " + G3Commands.GetErrString(err);
				MessageBox.Show(str, "Error",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				AddErrorEntry(str);
				return -1;
			}
			gclient.Disconnect();
			return 0;
		}

		/// <summary>
		/// Ignores each LogFieldNote result, tries every selected monitor and always returns 0;
		/// failures surface only through message boxes and the error log.
		/// </summary>
		public int LogFieldNotes(string note)
		{
			List<int> rowsel = GetMonSelectList();
			foreach (int n in rowsel)
			{
				string ip = Utils.LongToIP((long)m_LocMonTable.Rows[n][MV_IPADDR]);
				string systemid = (string)m_LocMonTable.Rows[n]["SystemID"];
				LogFieldNote(ip, systemid, note);
			}
			return 0;
		}

		/// <summary>
		/// Snapshot sequence on one monitor. First, mode 0 starts a snapshot and returns
		/// saved_state, waveform_id and timestamp. Next it reads the current site id and downloads
		/// ESX.lgd from that site into a local temp file. Then mode 2 returns the waveform id the
		/// timestamp fits. It uploads the temp file back as ES&lt;id&gt;.lgd and finally writes the
		/// field note against that id.
		/// </summary>
		public bool TakeSnapshot(string ipaddr, string fieldnote, string systemid)
		{
			G3Client gclient = new G3Client();
			gclient.SetIPAddress(ipaddr);
			if (gclient.Connect() < 0)
			{
				string str = systemid + ": Unable to connect";
				MessageBox.Show(str, "Error",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				AddErrorEntry(str);
				return false;
			}
			G3Commands g3 = new G3Commands();
			uint waveform_id = 0;
			int saved_state = 0;
			DateTime timestamp = new DateTime();
			// This is set to start taking a snapshot
			G3Commands.ReturnCodes err = g3.TakeSnapshot(gclient, 0, ref saved_state, ref waveform_id, ref timestamp);
			if (err != G3Commands.ReturnCodes.OK)
			{
				gclient.Disconnect();
				string str = systemid + ": " + G3Commands.GetErrString(err);
				MessageBox.Show(str, "Error",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				AddErrorEntry(str);
				return false;
			}
			// If it's not sampling, it doesn't produce a file.
			if (saved_state < 0)
			{
				gclient.Disconnect();
				string str = systemid + ": Monitor must be sampling to record snapshot.";
				MessageBox.Show(str, "Error",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				AddErrorEntry(str);
				return false;
			}
			string siteid = "";
			err = g3.GetCurrSiteID(gclient, ref siteid);
			if (err != G3Commands.ReturnCodes.OK)
			{
				gclient.Disconnect();
				string str = systemid + ": " + G3Commands.GetErrString(err);
				MessageBox.Show(str, "Error",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				AddErrorEntry(str);
				return false;
			}
			// Download ESX file from Monitor to local temp
			string srcname = "ESX.lgd";
			string destpath = Path.GetTempPath();
			// GetTempFileName creates a uniquely named file; only its name after the last
			// backslash is passed, with the temp directory given separately.
			string local_fname = Path.GetTempFileName();
			// This counter is shared by the download and upload loops and is never reset, so the
			// two together get at most 20 FILE_NOT_FOUND retries at 200 ms each. For example,
			// after 15 download misses, the upload fails on its sixth miss.
			int timer = 0;
			for (;;)
			{
				err = g3.DownloadFile(gclient, siteid, srcname, destpath,
					local_fname.Substring(local_fname.LastIndexOf('\\') + 1));
				if (err == G3Commands.ReturnCodes.OK)
					break;
				// FILE_NOT_FOUND is treated as "not written yet" and retried; any other error
				// aborts at once.
				if (err != G3Commands.ReturnCodes.FILE_NOT_FOUND)
				{
					gclient.Disconnect();
					string str = systemid + ": " + G3Commands.GetErrString(err);
					MessageBox.Show(str, "Error",
						MessageBoxButtons.OK, MessageBoxIcon.Error);
					AddErrorEntry(str);
					return false;
				}
				timer++;
				if (timer > 20)
				{
					gclient.Disconnect();
					string str = systemid + ": Unable to download Snapshot file.";
					MessageBox.Show(str, "Error",
						MessageBoxButtons.OK, MessageBoxIcon.Error);
					AddErrorEntry(str);
					return false;
				}
				Thread.Sleep(200);
			}
			// Get waveform ID where time stamp 'fits' in
			err = g3.TakeSnapshot(gclient, 2, ref saved_state, ref waveform_id, ref timestamp);
			if (err != G3Commands.ReturnCodes.OK)
			{
				gclient.Disconnect();
				string str = systemid + ": " + G3Commands.GetErrString(err);
				MessageBox.Show(str, "Error",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				AddErrorEntry(str);
				return false;
			}
			// Upload to monitor with new name
			destpath = "ES" + waveform_id.ToString() + ".lgd";
			for (;;)
			{
				err = g3.UploadSnapshotFile(gclient, local_fname, destpath);
				if (err == G3Commands.ReturnCodes.OK)
					break;
				if (err != G3Commands.ReturnCodes.FILE_NOT_FOUND)
				{
					gclient.Disconnect();
					string str = systemid + ": " + G3Commands.GetErrString(err);
					MessageBox.Show(str, "Error",
						MessageBoxButtons.OK, MessageBoxIcon.Error);
					AddErrorEntry(str);
					return false;
				}
				timer++;
				if (timer > 20)
				{
					gclient.Disconnect();
					string str = systemid + ": Unable to upload Snapshot file.";
					MessageBox.Show(str, "Error",
						MessageBoxButtons.OK, MessageBoxIcon.Error);
					AddErrorEntry(str);
					return false;
				}
				Thread.Sleep(200);
			}
			int delete_point = -1;
			// The field note is tied to the new waveform id and the snapshot timestamp.
			err = g3.WriteFieldNote(gclient, ref delete_point, timestamp,
				(int)waveform_id, fieldnote);
			if (err != G3Commands.ReturnCodes.OK)
			{
				gclient.Disconnect();
				string str = systemid + ": " + G3Commands.GetErrString(err);
				MessageBox.Show(str, "Error",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				AddErrorEntry(str);
				return false;
			}
			gclient.Disconnect();
			return true;
		}

		/// <summary>
		/// Returns the file name of the first entry whose start and end states both match, or ""
		/// when none does. Callers treat "" as no configured transition.
		/// </summary>
		public string GetSimConfigFName(int start, int end, List<SimConfig> simconfig)
		{
			foreach (SimConfig config in simconfig)
			{
				if ((config.start == start) && (config.end == end))
					return config.fname;
			}
			return "";
		}

		/// <summary>
		/// The caller's list is replaced at the start, so a connect failure leaves the caller with
		/// an empty list. The configuration count returned alongside is not used.
		/// </summary>
		public bool GetSimConfig(string ipaddr, string systemid, ref List<SimConfig> simconfig)
		{
			simconfig = new List<SimConfig>();
			G3Client gclient = new G3Client();
			gclient.SetIPAddress(ipaddr);
			if (gclient.Connect() < 0)
			{
				string str = systemid + ": Unable to connect";
				MessageBox.Show(str, "Error",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				AddErrorEntry(str);
				return false;
			}
			G3Commands g3 = new G3Commands();
			int num_cfg = 0;
			G3Commands.ReturnCodes err = g3.SimGetConfig(gclient, ref num_cfg, ref simconfig);
			if (err != G3Commands.ReturnCodes.OK)
			{
				gclient.Disconnect();
				string str = systemid + ": " + G3Commands.GetErrString(err);
				MessageBox.Show(str, "Error",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				AddErrorEntry(str);
				return false;
			}
			gclient.Disconnect();
			return true;
		}

		/// <summary>
		/// Sends the simulator folder name to one monitor. Returns true only if both the connect
		/// and the command succeed.
		/// </summary>
		private bool SetSimFolder(string ipaddr, string systemid, string foldername)
		{
			G3Client gclient = new G3Client();
			gclient.SetIPAddress(ipaddr);
			if (gclient.Connect() < 0)
			{
				string str = systemid + ": Unable to connect";
				MessageBox.Show(str, "Error",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				AddErrorEntry(str);
				return false;
			}
			G3Commands g3 = new G3Commands();
			G3Commands.ReturnCodes err = g3.SimSetFolder(gclient, foldername);
			if (err != G3Commands.ReturnCodes.OK)
			{
				gclient.Disconnect();
				string str = systemid + ": " + G3Commands.GetErrString(err);
				MessageBox.Show(str, "Error",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				AddErrorEntry(str);
				return false;
			}
			gclient.Disconnect();
			return true;
		}

		/// <summary>
		/// Asks one monitor to load the simulator file for newstate. It disconnects before reading
		/// err_detail. Any nonzero detail returns false. Only -20, -1 and -3 get an explanatory
		/// message box; other nonzero codes fail silently. Detail errors are not passed to
		/// AddErrorEntry.
		/// </summary>
		private bool LoadSimWaveform(string ipaddr, string systemid, int newstate, string fname)
		{
			G3Client gclient = new G3Client();
			gclient.SetIPAddress(ipaddr);
			if (gclient.Connect() < 0)
			{
				string str = systemid + ": Unable to connect";
				MessageBox.Show(str, "Error",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				AddErrorEntry(str);
				return false;
			}
			G3Commands g3 = new G3Commands();
			int err_detail = 0;
			G3Commands.ReturnCodes err = g3.SimLoadWaveform(gclient, newstate, fname, ref err_detail);
			if (err != G3Commands.ReturnCodes.OK)
			{
				gclient.Disconnect();
				string str = systemid + ": " + G3Commands.GetErrString(err);
				MessageBox.Show(str, "Error",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				AddErrorEntry(str);
				return false;
			}
			gclient.Disconnect();
			if (err_detail != 0)
			{
				string str = "";
				if (err_detail == -20)
					str = "Monitor is busy processing a waveform.\n" +
						"Please wait and try again.";
				else if (err_detail == -1)
					str = "Simulator Waveform file not found.";
				else if (err_detail == -3)
					str = "Unable to open configured Waveform file.";
				if (str != "")
					MessageBox.Show(str, "Error",
						MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Batch snapshot over the selected monitors in row order; it breaks at the first failure,
		/// like WaveformStart. The status goes through SetSnapshotStatus, so the label update is
		/// marshalled when needed.
		/// </summary>
		public int TakeSnapshot(string note)
		{
			List<int> rowsel = GetMonSelectList();
			string fieldnote = note;
			string logentry = "Snapshot, " + fieldnote + ", ";
			bool first = true;
			int nmon = 0, nfail = 0;
			foreach (int n in rowsel)
			{
				if (first)
					first = false;
				else
					logentry += ", ";
				string ip = Utils.LongToIP((long)m_LocMonTable.Rows[n][MV_IPADDR]);
				string systemid = (string)m_LocMonTable.Rows[n]["SystemID"];
				bool ok = TakeSnapshot(ip, fieldnote, systemid);
				logentry += systemid;
				nmon++;
				if (!ok)
				{
					logentry += "-Failed";
					nfail++;
					break;
				}
			}
			AddLogEntry(logentry);
			string str = "Complete - " + nmon.ToString() + " Monitors";
			if (nfail > 0)
				str += " " + nfail.ToString() + " Failed";
			SetSnapshotStatus(str);
			if (nfail > 0)
				return -1;
			return 0;
		}

		/// <summary>
		/// Loads the same file on every selected monitor. It returns -1 at the first failure,
		/// leaving earlier monitors already switched.
		/// </summary>
		public int LoadSimWaveforms(string fname, int newstate)
		{
			List<int> rowsel = GetMonSelectList();
			foreach (int n in rowsel)
			{
				// Fetch from mon table
				string ip = Utils.LongToIP((long)m_LocMonTable.Rows[n][MV_IPADDR]);
				string systemid = (string)m_LocMonTable.Rows[n]["SystemID"];
				if (!LoadSimWaveform(ip, systemid, newstate, fname))
					return -1;
			}
			return 0;
		}

		/// <summary>
		/// Per monitor, fetches its simulator config and looks up the file for the oldstate to
		/// newstate transition. A monitor is skipped without failing the batch when its config
		/// fetch fails or it has no matching entry. Only a failed load returns -1.
		/// </summary>
		public int LoadSimWaveforms(int oldstate, int newstate)
		{
			List<int> rowsel = GetMonSelectList();
			foreach (int n in rowsel)
			{
				// Fetch from mon table
				string ip = Utils.LongToIP((long)m_LocMonTable.Rows[n][MV_IPADDR]);
				string systemid = (string)m_LocMonTable.Rows[n]["SystemID"];
				List<SimConfig> simconfig = new List<SimConfig>();
				if (GetSimConfig(ip, systemid, ref simconfig))
				{
					string fname = GetSimConfigFName(oldstate, newstate, simconfig);
					if ((fname != "") && (!LoadSimWaveform(ip, systemid, newstate, fname)))
						return -1;
				}
			}
			return 0;
		}

		/// <summary>
		/// Returns -1 at the first monitor that rejects the folder; earlier monitors keep the new
		/// folder.
		/// </summary>
		public int SetSimFolders(string foldername)
		{
			List<int> rowsel = GetMonSelectList();
			foreach (int n in rowsel)
			{
				// Fetch from mon table
				string ip = Utils.LongToIP((long)m_LocMonTable.Rows[n][MV_IPADDR]);
				string systemid = (string)m_LocMonTable.Rows[n]["SystemID"];
				if (!SetSimFolder(ip, systemid, foldername))
					return -1;
			}
			return 0;
		}

		/// <summary>
		/// Shared guard for the handlers below: shows the standard message and returns false when
		/// nothing is selected.
		/// </summary>
		public bool CheckMonitorsSelected()
		{
			List<int> rowsel = GetMonSelectList();
			if (rowsel.Count == 0)
			{
				MessageBox.Show("No monitors selected.\r\n" +
					"You need to enable monitors in the Select column\r\n" +
					"of the table to perform this operation.",
					"No Monitors Selected",
					MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			return true;
		}

		private void butSaveFieldNote_Click(object sender, System.EventArgs e)
		{
			if (!CheckMonitorsSelected())
				return;
			string fieldnote = txtFieldNote.Text;

			LogFieldNotes(fieldnote);
		}

		/// <summary>
		/// TakeSnapshot runs synchronously on the UI thread, including the 200 ms retry sleeps, so
		/// the wait cursor covers the whole batch and the form stays unresponsive until it
		/// finishes.
		/// </summary>
		private void butSnapshot_Click(object sender, System.EventArgs e)
		{
			if (!CheckMonitorsSelected())
				return;
			labSnapshotStatus.Text = "";
			Cursor tempCursor = this.Cursor;
			this.Cursor = Cursors.WaitCursor;
			string fieldnote = txtSnapshotFieldNote.Text;
			TakeSnapshot(fieldnote);
			this.Cursor = tempCursor;
		}

		/// <summary>
		/// Paints three kinds of data cells; header row 0 always uses default drawing. In
		/// measurement columns, a null cell or one holding Single.MaxValue is painted as a blank
		/// white cell with only its border. The Status column is colour-coded by its text. The
		/// calibration-expiry column turns red when the date is today or past, and yellow within
		/// CALEXP_WARN_DAYS.
		/// </summary>
		private void gridMultiView_OwnerDrawCell(object sender, C1.Win.C1FlexGrid.OwnerDrawCellEventArgs e)
		{
			// fixup background of table
			if ((e.Row > 0) && (e.Col >= COL_L1L2Volts) && (e.Col < COL_CALEXP))
			{
				StringFormat sf = new StringFormat();
				sf.LineAlignment = StringAlignment.Center;
				sf.Alignment = StringAlignment.Near;
				try
				{
					// A null cell falls back to the MaxValue sentinel, so empty cells are blanked
					// the same way.
					float val = Single.MaxValue;
					if (gridMultiView.Rows[e.Row][e.Col] != null)
						val = (float)gridMultiView.Rows[e.Row][e.Col];
					if (val == Single.MaxValue)
					{
						e.Graphics.FillRectangle(new SolidBrush(Color.White), e.Bounds);
						e.DrawCell(DrawCellFlags.Border);
						e.Handled = true;
					}
				}
				catch (Exception err)
				{
					// A value that is not a float makes the cast throw; the exception is printed
					// and e.Handled stays false, so the grid draws the cell normally.
					Console.WriteLine(err);
				}
			}
			else if ((e.Row > 0) && (e.Col == COL_STATUS)) // Status column
			{
				Color cellcolor = Color.White;
				if (e.Text == "Halted") cellcolor = Color.Red;
				else if (e.Text == "Sampling") cellcolor = Color.Green;
				else if ((e.Text == "Logs Full") || (e.Text == "Syncing")) cellcolor = Color.Yellow;
				else if (e.Text == "Waveform") cellcolor = Color.FromArgb(255,Color.FromArgb(0x9090ff));
				e.Handled = true;
				e.Graphics.FillRectangle(new SolidBrush(cellcolor), e.Bounds);
				e.DrawCell(DrawCellFlags.Content);
				e.DrawCell(DrawCellFlags.Border);
			}
			else if ((e.Row > 0) && (e.Col == COL_CALEXP)) // Cal expiration date
			{
				Color cellcolor = Color.White;
				if (gridMultiView.Rows[e.Row][e.Col] != null)
				{
					string caldate = (string)gridMultiView.Rows[e.Row][e.Col];
					if ((caldate != "N/A") && (caldate != ""))
					{
						// Whole days from today: a date 10 days ahead gives 10 and shows yellow
						// whenever CALEXP_WARN_DAYS is above 10. Today or earlier gives 0 or less
						// and shows red.
						int caldays = (Convert.ToDateTime(caldate) - DateTime.Today).Days;
						if (caldays <= 0) cellcolor = Color.Red;
						else if (caldays < CALEXP_WARN_DAYS) cellcolor = Color.Yellow;
					}
				}
				e.Handled = true;
				e.Graphics.FillRectangle(new SolidBrush(cellcolor), e.Bounds);
				// The text is drawn by hand at the cell's top-left corner, in black, over the
				// fill, instead of through DrawCell content.
				e.Graphics.DrawString(e.Text, gridMultiView.Font,
					new SolidBrush(Color.Black), e.Bounds.Left, e.Bounds.Top);
				e.DrawCell(DrawCellFlags.Border);
			}
		}

		/// <summary>
		/// The alarm status cell turns red only on the exact text "Alarm". Columns 3 through 14 use
		/// the same MaxValue-or-null blanking as the main grid. The two tests are separate ifs, not
		/// else-if, so a cell matching both is processed by both.
		/// </summary>
		private void gridLoadbanks_OwnerDrawCell(object sender, C1.Win.C1FlexGrid.OwnerDrawCellEventArgs e)
		{
			if ((e.Row > 0) && (e.Col == COL_LBALARM_STATUS)) // Status column
			{
				Color cellcolor = Color.White;
				if (e.Text == "Alarm") cellcolor = Color.Red;
				e.Handled = true;
				e.Graphics.FillRectangle(new SolidBrush(cellcolor), e.Bounds);
				e.DrawCell(DrawCellFlags.Content);
				e.DrawCell(DrawCellFlags.Border);

			}
			// fixup background of table
			if ((e.Row > 0) && (e.Col >= 3) && (e.Col<=14))
			{
				StringFormat sf = new StringFormat();
				sf.LineAlignment = StringAlignment.Center;
				sf.Alignment = StringAlignment.Near;
				try
				{
					float val = Single.MaxValue;
					if (gridLoadbanks.Rows[e.Row][e.Col] != null)
						val = (float)gridLoadbanks.Rows[e.Row][e.Col];
					if (val == Single.MaxValue)
					{
						e.Graphics.FillRectangle(new SolidBrush(Color.White), e.Bounds);
						e.DrawCell(DrawCellFlags.Border);
						e.Handled = true;
					}
				}
				catch (Exception err)
				{
					Console.WriteLine(err);
				}
			}
		}

		private void butRefresh_Click(object sender, EventArgs e)
		{
			// Refreshes the status display by calling BroadcastMonStatus; this handler does no
			// other work.
			BroadcastMonStatus();
		}

		/// <summary>
		/// Builds a numeric format string with decs zeros after the point: 2 gives "0.00", while 0
		/// or a negative count gives "0".
		/// </summary>
		private string GetFormatString(int decs)
		{
			string format = "0";
			if (decs > 0)
			{
				format += ".";
				for (int i = 0; i < decs; i++)
					format += "0";
			}
			return format;
		}
	}
}
