// Stand-in for one power monitor: answers G3Commands over TCP on its own loopback address, keeps
// its state, logs readings while sampling and serves its site folders. Not the real device.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;
using G3Live;
using SiteAnalyzer;
using SitePrep;
using Command = G3Live.G3Protocol.Command;
using ReturnCodes = G3Live.G3Commands.ReturnCodes;

namespace StandIn
{
    public class Monitor : IDisposable
    {
        private const int CONFIG_VERSION = 3;
        private const int DEVICE_TYPE = 1;
        private const string LOG_FNAME = "RMSV1.lgd";
        private const string SIMCONFIG_FNAME = "SimConfig.csv";

        public readonly IPAddress m_IPAddress;
        public readonly string m_SystemID;
        // The monitor's storage: a folder per site, the system logs and the simulator folders.
        private readonly string m_Folder;
        private float m_Volts, m_Amps, m_PF, m_Freq, m_VTHD, m_ITHD;
        private UInt16 m_SampleState = 1;
        private MSG_SYS_CONFIG m_SysConfig;
        private MSG_ALARM_CONFIG m_AlarmConfig;
        private DateTime m_SwellEnd = DateTime.MinValue;
        private int m_SawSwell;
        private int m_EventID;
        private TimeSpan m_ClockOffset = TimeSpan.Zero;
        private string m_SimFolder = "";
        private DateTime m_NextLog = DateTime.MinValue;
        private readonly Random m_Random = new Random();
        private readonly object m_Lock = new object();
        private readonly TcpListener m_Listener;
        private readonly List<TcpClient> m_Connections = new List<TcpClient>();
        private volatile bool m_Stopped;

        // spec: ip,systemid,siteid,folder,volts (line to neutral),amps,pf,hz,vthd %,ithd %
        public Monitor(string spec)
        {
            string[] f = spec.Split(',');
            m_IPAddress = IPAddress.Parse(f[0]);
            m_SystemID = f[1];
            m_Folder = Path.GetFullPath(f[3]);
            float[] values = Numbers(f.Skip(4));
            SetReadings(values);
            m_VTHD = values[4];
            m_ITHD = values[5];
            m_SysConfig = new MSG_SYS_CONFIG { version = CONFIG_VERSION, siteid = f[2], ntpserver = "", loginterval = 1, pretrigcycles = 6 };
            Directory.CreateDirectory(SitePath(f[2]));
            m_Listener = new TcpListener(m_IPAddress, G3Protocol.PORT);
            m_Listener.Start();
            new Thread(AcceptThread) { IsBackground = true }.Start();
            new Thread(SampleThread) { IsBackground = true }.Start();
        }

        public string SiteID { get { return m_SysConfig.siteid; } }
        public UInt16 SampleState { get { return m_SampleState; } }

        public void Dispose()
        {
            m_Stopped = true;
            m_Listener.Stop();
            lock (m_Connections)
            {
                foreach (TcpClient c in m_Connections)
                    c.Close();
            }
        }

        private static float[] Numbers(IEnumerable<string> texts)
        {
            return texts.Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
        }

        private void SetReadings(float[] vals)
        {
            m_Volts = vals[0];
            m_Amps = vals[1];
            m_PF = vals[2];
            m_Freq = vals[3];
        }

        private string SitePath(string siteid)
        {
            return Path.Combine(m_Folder, Path.GetFileName(siteid));
        }

        private DateTime Now()
        {
            return DateTime.UtcNow + m_ClockOffset;
        }

        private bool SwellActive()
        {
            return Now() < m_SwellEnd;
        }

        private void Log(string fname, string line)
        {
            File.AppendAllText(Path.Combine(m_Folder, fname), Now().ToString("yyyy-MM-dd HH:mm:ss ") + line + "\n");
        }

        // Per phase: volts L-N and amps as given with a little measuring noise, the phases 120 degrees apart.
        private void Measure(out MSG_DISPVALS dv, out MSG_POWER_DISPVALS2 pv)
        {
            dv = new MSG_DISPVALS { volts = new float[10], curr = new float[4], acfreqchans = new float[3] };
            pv = new MSG_POWER_DISPVALS2 { thd = new float[9], apppower = new float[3], realpower = new float[3], reacpower = new float[3], pf = new float[3] };
            if (m_SampleState == 0)
                return;
            float[] v = new float[3], i = new float[3];
            for (int p = 0; p < 3; p++)
            {
                v[p] = m_Volts * (1 + (float)(m_Random.NextDouble() - 0.5) * 0.002f);
                i[p] = m_Amps * (1 + (float)(m_Random.NextDouble() - 0.5) * 0.002f);
                pv.apppower[p] = v[p] * i[p];
                pv.realpower[p] = pv.apppower[p] * m_PF;
                pv.reacpower[p] = pv.apppower[p] * (float)Math.Sqrt(1 - m_PF * m_PF);
                pv.pf[p] = m_PF;
                pv.thd[p] = pv.thd[3 + p] = m_VTHD / 100;
                pv.thd[6 + p] = m_ITHD / 100;
                dv.curr[p] = i[p];
                dv.acfreqchans[p] = m_Freq;
            }
            Func<float, float, float> lineToLine = (a, b) => (float)Math.Sqrt(a * a + b * b + a * b);
            dv.volts = new float[] { lineToLine(v[0], v[1]), lineToLine(v[0], v[2]), v[0], v[0], lineToLine(v[1], v[2]), v[1], v[1], v[2], v[2], 0 };
            dv.curr[3] = (float)Math.Sqrt(Math.Max(0, i[0] * i[0] + i[1] * i[1] + i[2] * i[2] - i[0] * i[1] - i[1] * i[2] - i[2] * i[0]));
        }

        // One record: time_t, the ten voltages, four currents and the frequency.
        private byte[] Record()
        {
            MSG_DISPVALS dv;
            MSG_POWER_DISPVALS2 pv;
            Measure(out dv, out pv);
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            w.Write(Utils.DateTime2Time_T(Now()));
            foreach (float val in dv.volts.Concat(dv.curr).Concat(new float[] { dv.acfreqchans[0] }))
                w.Write(val);
            return ms.ToArray();
        }

        private void SampleThread()
        {
            while (!m_Stopped)
            {
                lock (m_Lock)
                {
                    if ((m_SampleState == 1) && (DateTime.UtcNow >= m_NextLog))
                    {
                        m_NextLog = DateTime.UtcNow.AddSeconds(m_SysConfig.loginterval);
                        using (FileStream file = new FileStream(Path.Combine(SitePath(SiteID), LOG_FNAME), FileMode.Append, FileAccess.Write, FileShare.ReadWrite))
                        {
                            byte[] rec = Record();
                            file.Write(rec, 0, rec.Length);
                        }
                    }
                }
                Thread.Sleep(100);
            }
        }

        private void AcceptThread()
        {
            try
            {
                while (!m_Stopped)
                {
                    TcpClient c = m_Listener.AcceptTcpClient();
                    lock (m_Connections)
                        m_Connections.Add(c);
                    new Thread(() => Serve(c)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException)
            {
            }
        }

        private void Serve(TcpClient c)
        {
            try
            {
                NetworkStream stream = c.GetStream();
                byte[] request;
                while (!m_Stopped && (request = G3Protocol.ReadFrame(stream)) != null)
                {
                    BinaryReader args = new BinaryReader(new MemoryStream(request));
                    MemoryStream ms = new MemoryStream();
                    BinaryWriter reply = new BinaryWriter(ms);
                    reply.Write(0);
                    ReturnCodes ret;
                    lock (m_Lock)
                        ret = Execute((Command)args.ReadUInt16(), args, reply);
                    byte[] answer = ms.ToArray();
                    BitConverter.GetBytes((int)ret).CopyTo(answer, 0);
                    G3Protocol.WriteFrame(stream, answer);
                }
            }
            catch (Exception e)
            {
                if (!m_Stopped)
                    Console.WriteLine(m_SystemID + ": " + e.Message);
            }
            c.Close();
            lock (m_Connections)
                m_Connections.Remove(c);
        }

        private ReturnCodes Execute(Command cmd, BinaryReader args, BinaryWriter reply)
        {
            switch (cmd)
            {
                case Command.GetSampleState:
                    reply.Write(m_SampleState);
                    return ReturnCodes.OK;
                case Command.SetSampleState:
                    m_SampleState = args.ReadUInt16();
                    if (m_SampleState == 0)
                        m_SwellEnd = DateTime.MinValue;
                    Log("MonSys.log", "Sample state " + m_SampleState);
                    return ReturnCodes.OK;
                case Command.GetCurrSiteID:
                    reply.Write(SiteID);
                    return ReturnCodes.OK;
                case Command.GetSwellState:
                    reply.Write(SwellActive() ? 1 : 0);
                    reply.Write(m_SawSwell);
                    m_SawSwell = 0;
                    return ReturnCodes.OK;
                case Command.SetSwellState:
                    return SetSwellState(args.ReadInt32(), args.ReadInt32(), reply);
                case Command.GetDispVals:
                case Command.GetPowerDispVals2:
                    MSG_DISPVALS dv;
                    MSG_POWER_DISPVALS2 pv;
                    Measure(out dv, out pv);
                    reply.Write((cmd == Command.GetDispVals) ? G3Protocol.ToBytes(dv) : G3Protocol.ToBytes(pv));
                    return ReturnCodes.OK;
                case Command.GetSiteInfo:
                    string site = SitePath(args.ReadString());
                    if (!Directory.Exists(site))
                        return ReturnCodes.SITE_NOT_FOUND;
                    reply.Write(true);
                    reply.Write((UInt64)new DirectoryInfo(site).GetFiles().Sum(fi => fi.Length));
                    return ReturnCodes.OK;
                case Command.GetTime:
                    DateTime now = Now();
                    reply.Write(G3Protocol.ToBytes(new MSG_GET_TIME { montime = Utils.DateTime2Time_T(now), montimemillis = (UInt16)now.Millisecond }));
                    return ReturnCodes.OK;
                case Command.SetTime:
                    DateTime time = Utils.Time_T2DateTime(args.ReadUInt64()).AddMilliseconds(args.ReadInt32());
                    m_ClockOffset = time - DateTime.UtcNow;
                    TimeZoneInformation tzi = G3Protocol.FromBytes<TimeZoneInformation>(args.ReadBytes(Marshal.SizeOf(typeof(TimeZoneInformation))));
                    Log("MonSys.log", "Time set, zone " + tzi.StandardName + " bias " + tzi.Bias);
                    return ReturnCodes.OK;
                case Command.WriteFieldNote:
                    reply.Write(WriteFieldNote(new DateTime(args.ReadInt64()), args.ReadInt32(), args.ReadString()));
                    return ReturnCodes.OK;
                case Command.TakeSnapshot:
                    return TakeSnapshot(args.ReadInt32(), reply);
                case Command.ReadFile:
                    return ReadFile(args.ReadString(), args.ReadString(), args.ReadInt64(), args.ReadInt32(), reply);
                case Command.GetFileList:
                    string folder = SitePath(args.ReadString());
                    if (!Directory.Exists(folder))
                        return ReturnCodes.SITE_NOT_FOUND;
                    string[] names = Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(n => n).ToArray();
                    reply.Write(names.Length);
                    foreach (string name in names)
                        reply.Write(name);
                    return ReturnCodes.OK;
                case Command.GetLogFileSize:
                    string fpath = Path.Combine(SitePath(args.ReadString()), Path.GetFileName(args.ReadString()));
                    if (!File.Exists(fpath))
                        return ReturnCodes.FILE_NOT_FOUND;
                    reply.Write(new FileInfo(fpath).Length);
                    return ReturnCodes.OK;
                case Command.GetSysConfigVer:
                    reply.Write(m_SysConfig.version);
                    return ReturnCodes.OK;
                case Command.UploadFile:
                    string dest = Path.Combine(SitePath(SiteID), Path.GetFileName(args.ReadString()));
                    File.WriteAllBytes(dest, args.ReadBytes(args.ReadInt32()));
                    return ReturnCodes.OK;
                case Command.ReadSysLog:
                case Command.ReadMonSysLog:
                    string log = Path.Combine(m_Folder, (cmd == Command.ReadSysLog) ? "DSPSys.log" : "MonSys.log");
                    byte[] text = File.Exists(log) ? File.ReadAllBytes(log) : new byte[0];
                    reply.Write(text.Length);
                    reply.Write(text);
                    return ReturnCodes.OK;
                case Command.SiteExists:
                    reply.Write(Directory.Exists(SitePath(args.ReadString())));
                    return ReturnCodes.OK;
                case Command.ReadSysConfig:
                    byte[] cfg = G3Protocol.ToBytes(m_SysConfig);
                    reply.Write(cfg.Length);
                    reply.Write(cfg);
                    return ReturnCodes.OK;
                case Command.WriteSysConfig:
                    reply.Write(WriteSysConfig(args.ReadBytes(args.ReadInt32())));
                    return ReturnCodes.OK;
                case Command.GetAlarmConfig:
                    reply.Write(G3Protocol.ToBytes(new MSG_ALARM_CONFIG_RESP { retcode = 0, alarmcfg = m_AlarmConfig }));
                    return ReturnCodes.OK;
                case Command.WriteAlarmConfig:
                    m_AlarmConfig = G3Protocol.FromBytes<MSG_ALARM_CONFIG>(args.ReadBytes(Marshal.SizeOf(typeof(MSG_ALARM_CONFIG))));
                    reply.Write(0);
                    return ReturnCodes.OK;
                case Command.GetSysType:
                    reply.Write(DEVICE_TYPE);
                    return ReturnCodes.OK;
                case Command.ResetEventID:
                    m_EventID = 0;
                    return ReturnCodes.OK;
                case Command.NTPStart:
                    int enable = args.ReadInt32();
                    Log("MonSys.log", "NTP " + ((enable != 0) ? "started, server " + args.ReadString() : "stopped"));
                    reply.Write(0);
                    return ReturnCodes.OK;
                case Command.SimGetConfig:
                    return SimGetConfig(reply);
                case Command.SimSetFolder:
                    string simfolder = args.ReadString();
                    if (!Directory.Exists(Path.Combine(m_Folder, simfolder)))
                        return ReturnCodes.FILE_NOT_FOUND;
                    m_SimFolder = simfolder;
                    return ReturnCodes.OK;
                case Command.SimLoadWaveform:
                    reply.Write(SimLoadWaveform(args.ReadInt32(), args.ReadString()));
                    return ReturnCodes.OK;
            }
            return ReturnCodes.BAD_COMMAND;
        }

        private ReturnCodes SetSwellState(int state, int duration, BinaryWriter reply)
        {
            int id = m_EventID;
            if (state == 0)
            {
                m_SwellEnd = DateTime.MinValue;
                Log("DSPSys.log", "Waveform capture stopped");
            }
            else if ((m_SampleState != 1) || SwellActive())
            {
                id = -1;
            }
            else
            {
                id = ++m_EventID;
                m_SwellEnd = Now().AddSeconds(duration / m_Freq);
                m_SawSwell = 1;
                Log("DSPSys.log", "Waveform capture " + id + " of " + duration + " cycles");
            }
            reply.Write(id);
            reply.Write((UInt32)m_SysConfig.pretrigcycles);
            reply.Write(Now().Ticks);
            return ReturnCodes.OK;
        }

        private ReturnCodes TakeSnapshot(int mode, BinaryWriter reply)
        {
            int saved = m_SampleState;
            uint id = 0;
            if (mode == 0)
            {
                if (m_SampleState != 1)
                    saved = -1;
                else
                    File.WriteAllBytes(Path.Combine(SitePath(SiteID), "ESX.lgd"), Record());
            }
            else
            {
                id = (uint)++m_EventID;
                Log("DSPSys.log", "Snapshot " + id);
            }
            reply.Write(saved);
            reply.Write(id);
            reply.Write(Now().Ticks);
            return ReturnCodes.OK;
        }

        private int WriteFieldNote(DateTime dt, int evid, string note)
        {
            string fpath = Path.Combine(SitePath(SiteID), "FieldNotes.lgd");
            FileHeader hdr = new FileHeader { siteid = SiteID };
            List<FieldNotesLogFile.FieldNote> notes = new List<FieldNotesLogFile.FieldNote>();
            if (File.Exists(fpath))
                FieldNotesLogFile.ImportFieldNotes(fpath, ref hdr, notes);
            notes.Add(new FieldNotesLogFile.FieldNote { dt = dt, evid = evid, fieldnote = note });
            FieldNotesLogFile.ExportFieldNotes(notes, hdr, fpath);
            return notes.Count - 1;
        }

        private ReturnCodes ReadFile(string siteid, string fname, long offset, int count, BinaryWriter reply)
        {
            string fpath = Path.Combine(SitePath(siteid), Path.GetFileName(fname));
            if (!File.Exists(fpath))
                return Directory.Exists(SitePath(siteid)) ? ReturnCodes.FILE_NOT_FOUND : ReturnCodes.SITE_NOT_FOUND;
            using (FileStream file = new FileStream(fpath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                byte[] data = new byte[Math.Max(0, Math.Min(count, file.Length - offset))];
                file.Seek(Math.Min(offset, file.Length), SeekOrigin.Begin);
                int n = file.Read(data, 0, data.Length);
                reply.Write(n);
                reply.Write(data, 0, n);
            }
            return ReturnCodes.OK;
        }

        // 0, or -1 for a wrong size, -2 for a wrong version; a new site ID gets its folder.
        private int WriteSysConfig(byte[] payload)
        {
            if (payload.Length != Marshal.SizeOf(typeof(MSG_SYS_CONFIG)))
                return -1;
            MSG_SYS_CONFIG cfg = G3Protocol.FromBytes<MSG_SYS_CONFIG>(payload);
            if (cfg.version != CONFIG_VERSION)
                return -2;
            m_SysConfig = cfg;
            Directory.CreateDirectory(SitePath(SiteID));
            Log("MonSys.log", "System config written, site " + SiteID);
            return 0;
        }

        // The simulator folder's SimConfig.csv, or the monitor folder's while none is set: one
        // "start,end,waveform file" line per state change.
        private ReturnCodes SimGetConfig(BinaryWriter reply)
        {
            string fpath = Path.Combine(m_Folder, m_SimFolder, SIMCONFIG_FNAME);
            if (!File.Exists(fpath))
                return ReturnCodes.FILE_NOT_FOUND;
            string[][] entries = File.ReadAllLines(fpath).Where(l => l.Trim() != "").Select(l => l.Split(',')).ToArray();
            reply.Write(entries.Length);
            foreach (string[] e in entries)
            {
                reply.Write(int.Parse(e[0]));
                reply.Write(int.Parse(e[1]));
                reply.Write(e[2].Trim());
            }
            return ReturnCodes.OK;
        }

        // A waveform file holds "volts,amps,pf,hz", which the monitor then reads.
        private int SimLoadWaveform(int newstate, string fname)
        {
            if (SwellActive())
                return -20;
            string fpath = Path.Combine(m_Folder, m_SimFolder, Path.GetFileName(fname));
            if (!File.Exists(fpath))
                return -1;
            try
            {
                SetReadings(Numbers(File.ReadAllText(fpath).Split(',')));
            }
            catch (Exception)
            {
                return -3;
            }
            Log("MonSys.log", "Simulator state " + newstate + ", waveform " + fname);
            return 0;
        }
    }
}
