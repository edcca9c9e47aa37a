// Stands in for Modbus TCP load banks: each one serves the load bank register map on port 502 of its own
// loopback address. Not the real load bank.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace StandIn
{
    public static class LoadBanks
    {
        private static readonly Dictionary<string, LoadBank> s_Banks = new Dictionary<string, LoadBank>();

        // SPEC: ip=127.0.4.1,kw=100,step=5,uid=00:20:4A:00:00:01,volts=480,hz=60[,alarm=0x1]
        // (capacity and minimum step in kW, the UID as six hex bytes, nominal volts and frequency).
        public static IDisposable Start(string spec)
        {
            Dictionary<string, string> args = new Dictionary<string, string>();
            foreach (string part in spec.Split(','))
            {
                string[] kv = part.Split(new char[] { '=' }, 2);
                args[kv[0].Trim()] = kv.Length > 1 ? kv[1].Trim() : "";
            }
            LoadBank bank = new LoadBank(args["ip"], float.Parse(args["kw"], CultureInfo.InvariantCulture),
                float.Parse(args["step"], CultureInfo.InvariantCulture), args["uid"],
                ushort.Parse(args["volts"]), ushort.Parse(args["hz"]));
            if (args.ContainsKey("alarm"))
                bank.SetAlarms(ParseNumber(args["alarm"]));
            lock (s_Banks)
                s_Banks[bank.IPAddress] = bank;
            Console.WriteLine("load bank " + spec + " listening on " + bank.IPAddress + ":" + LoadBank.MODBUS_PORT);
            return bank;
        }

        // "alarm IP BITS" sets a bank's alarm bits (0 clears them).
        public static bool Command(string line)
        {
            string[] words = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length != 3 || words[0] != "alarm")
                return false;
            LoadBank bank;
            lock (s_Banks)
                s_Banks.TryGetValue(words[1], out bank);
            if (bank == null)
                Console.WriteLine("no load bank at " + words[1]);
            else
                bank.SetAlarms(ParseNumber(words[2]));
            return true;
        }

        private static uint ParseNumber(string text)
        {
            if (text.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                return uint.Parse(text.Substring(2), NumberStyles.HexNumber);
            return uint.Parse(text);
        }

        internal static void Stopped(LoadBank bank)
        {
            lock (s_Banks)
                if (s_Banks.TryGetValue(bank.IPAddress, out LoadBank current) && current == bank)
                    s_Banks.Remove(bank.IPAddress);
        }
    }

    internal class LoadBank : IDisposable
    {
        public const int MODBUS_PORT = 502;

        private const int REG_GATEWAY_VER = 0;
        private const int REG_MODBUS_VER = 1;
        private const int REG_ACCEPTREJECT = 89;
        private const int REG_ACCEPTSYNC = 90;
        private const int REG_NOM_VOLTAGE = 4000;
        private const int REG_NOM_FREQ = 4001;
        private const int REG_OP_VOLTAGE = 4002;
        private const int REG_OP_FREQ = 4003;
        private const int REG_CONN_MODE = 4004;
        private const int REG_LB_COUNT = 4005;
        private const int REG_WATCHDOG = 4006;
        private const int REG_STATUS = 4009;
        private const int REG_ALARMS = 4011;
        private const int REG_L1L2_VOLTS = 4013;
        private const int REG_L1_AMPS = 4025;
        private const int REG_L1_REACAMPS = 4031;
        private const int REG_L1_APPAMPS = 4037;
        private const int REG_PF = 4043;
        private const int REG_FREQ = 4044;
        private const int REG_MEAS_KW = 4045;
        private const int REG_MEAS_KVAR = 4047;
        private const int REG_MEAS_KVA = 4049;
        private const int REG_APP_KW = 4051;
        private const int REG_APP_KVARL = 4053;
        private const int REG_APP_KVARC = 4055;
        private const int REG_REQ_KW = 4057;
        private const int REG_REQ_KVARL = 4059;
        private const int REG_REQ_KVARC = 4061;
        private const int REG_AVAIL_KW = 4063;
        private const int REG_MIN_KWSTEP = 4069;
        private const int REG_UID = 4175;
        private const int REG_COUNT = 4179;

        private const uint STATUS_LOAD_ACTIVE = 0x01;
        private const uint STATUS_ALARM = 0x02;
        private const uint STATUS_REMOTE = 0x04;
        private const uint STATUS_BLOWER_ON = 0x08;
        private const uint STATUS_CONTROL_POWER = 0x8000;

        public readonly string IPAddress;
        private readonly ushort[] m_Regs = new ushort[REG_COUNT];
        private readonly object m_Lock = new object();
        private readonly TcpListener m_Listener;
        private readonly List<TcpClient> m_Clients = new List<TcpClient>();
        private readonly string m_ProductCode;
        private bool m_BlowerOn;
        private bool m_Stopped;

        public LoadBank(string ip, float availkw, float minstep, string uid, ushort nomvolts, ushort nomfreq)
        {
            IPAddress = ip;
            m_ProductCode = "LB" + availkw.ToString("0", CultureInfo.InvariantCulture);
            m_Regs[REG_GATEWAY_VER] = 0x0102;
            m_Regs[REG_MODBUS_VER] = 1;
            m_Regs[REG_NOM_VOLTAGE] = nomvolts;
            m_Regs[REG_NOM_FREQ] = nomfreq;
            m_Regs[REG_OP_VOLTAGE] = nomvolts;
            m_Regs[REG_OP_FREQ] = nomfreq;
            m_Regs[REG_CONN_MODE] = 3;
            m_Regs[REG_LB_COUNT] = 1;
            SetU32(REG_AVAIL_KW, (uint)Math.Round(availkw * 100));
            SetU32(REG_MIN_KWSTEP, (uint)Math.Round(minstep * 100));
            string hex = uid.Replace(":", "").Replace("-", "");
            for (int i = 0; i < 3; i++)
                m_Regs[REG_UID + i] = ushort.Parse(hex.Substring(i * 4, 4), NumberStyles.HexNumber);
            m_Regs[REG_UID + 3] = 300;
            UpdateMeasured();

            m_Listener = new TcpListener(System.Net.IPAddress.Parse(ip), MODBUS_PORT);
            m_Listener.Start();
            new Thread(AcceptThread) { IsBackground = true }.Start();
        }

        public void SetAlarms(uint alarms)
        {
            lock (m_Lock)
            {
                SetU32(REG_ALARMS, alarms);
                UpdateMeasured();
            }
        }

        public void Dispose()
        {
            lock (m_Lock)
            {
                if (m_Stopped)
                    return;
                m_Stopped = true;
                m_Listener.Stop();
                foreach (TcpClient client in m_Clients)
                    client.Close();
                m_Clients.Clear();
            }
            LoadBanks.Stopped(this);
        }

        private void AcceptThread()
        {
            try
            {
                while (true)
                {
                    TcpClient client = m_Listener.AcceptTcpClient();
                    lock (m_Lock)
                    {
                        if (m_Stopped)
                        {
                            client.Close();
                            return;
                        }
                        m_Clients.Add(client);
                    }
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private void Serve(TcpClient client)
        {
            try
            {
                NetworkStream stream = client.GetStream();
                byte[] header = new byte[7];
                while (ReadAll(stream, header))
                {
                    int length = (header[4] << 8) | header[5];
                    if (length < 2)
                        break;
                    byte[] request = new byte[length - 1];
                    if (!ReadAll(stream, request))
                        break;
                    byte[] reply = Handle(request);
                    byte[] frame = new byte[7 + reply.Length];
                    Array.Copy(header, frame, 7);
                    frame[4] = (byte)((reply.Length + 1) >> 8);
                    frame[5] = (byte)(reply.Length + 1);
                    Array.Copy(reply, 0, frame, 7, reply.Length);
                    stream.Write(frame, 0, frame.Length);
                }
            }
            catch (Exception ex) when (ex is System.IO.IOException || ex is SocketException || ex is ObjectDisposedException)
            {
            }
            lock (m_Lock)
                m_Clients.Remove(client);
            client.Close();
        }

        private static bool ReadAll(NetworkStream stream, byte[] buf)
        {
            int got = 0;
            while (got < buf.Length)
            {
                int n = stream.Read(buf, got, buf.Length - got);
                if (n <= 0)
                    return false;
                got += n;
            }
            return true;
        }

        private byte[] Handle(byte[] request)
        {
            byte function = request[0];
            lock (m_Lock)
            {
                if (function == 3 && request.Length == 5)
                {
                    int reg = (request[1] << 8) | request[2];
                    int count = (request[3] << 8) | request[4];
                    if (count < 1 || count > 125 || reg + count > REG_COUNT)
                        return Exception(function, 2);
                    if (reg <= REG_WATCHDOG && reg + count > REG_WATCHDOG)
                        m_Regs[REG_WATCHDOG]++;
                    byte[] reply = new byte[2 + count * 2];
                    reply[0] = function;
                    reply[1] = (byte)(count * 2);
                    for (int i = 0; i < count; i++)
                    {
                        reply[2 + i * 2] = (byte)(m_Regs[reg + i] >> 8);
                        reply[3 + i * 2] = (byte)m_Regs[reg + i];
                    }
                    return reply;
                }
                if (function == 6 && request.Length == 5)
                {
                    int reg = (request[1] << 8) | request[2];
                    if (!Write(reg, new ushort[] { (ushort)((request[3] << 8) | request[4]) }))
                        return Exception(function, 2);
                    return request;
                }
                if (function == 16 && request.Length >= 6 && request.Length == 6 + request[5])
                {
                    int reg = (request[1] << 8) | request[2];
                    int count = (request[3] << 8) | request[4];
                    if (request[5] != count * 2)
                        return Exception(function, 3);
                    ushort[] values = new ushort[count];
                    for (int i = 0; i < count; i++)
                        values[i] = (ushort)((request[6 + i * 2] << 8) | request[7 + i * 2]);
                    if (!Write(reg, values))
                        return Exception(function, 2);
                    return new byte[] { function, request[1], request[2], request[3], request[4] };
                }
                if (function == 43 && request.Length == 4 && request[1] == 14)
                {
                    string[] objects = { "Stand-in load bank", m_ProductCode, "1.0" };
                    List<byte> reply = new List<byte> { function, 14, request[2], 1, 0, 0, (byte)objects.Length };
                    for (int i = 0; i < objects.Length; i++)
                    {
                        reply.Add((byte)i);
                        reply.Add((byte)objects[i].Length);
                        reply.AddRange(Encoding.ASCII.GetBytes(objects[i]));
                    }
                    return reply.ToArray();
                }
                return Exception(function, 1);
            }
        }

        private static byte[] Exception(byte function, byte code)
        {
            return new byte[] { (byte)(function | 0x80), code };
        }

        // Only the control registers are writable; writing 1 to accept/reject applies the requested
        // load, any other value drops the request.
        private bool Write(int reg, ushort[] values)
        {
            for (int i = 0; i < values.Length; i++)
            {
                int r = reg + i;
                bool writable = r == REG_ACCEPTREJECT || r == REG_ACCEPTSYNC || (r >= REG_OP_VOLTAGE && r <= REG_CONN_MODE)
                    || (r >= REG_REQ_KW && r <= REG_REQ_KVARC + 1);
                if (!writable)
                    return false;
            }
            Array.Copy(values, 0, m_Regs, reg, values.Length);
            if (reg <= REG_ACCEPTREJECT && reg + values.Length > REG_ACCEPTREJECT)
            {
                if (m_Regs[REG_ACCEPTREJECT] == 1)
                {
                    float step = GetU32(REG_MIN_KWSTEP);
                    uint requested = Math.Min(GetU32(REG_REQ_KW), GetU32(REG_AVAIL_KW));
                    uint applied = step > 0 ? (uint)(Math.Round(requested / step) * step) : requested;
                    SetU32(REG_APP_KW, applied);
                    SetU32(REG_APP_KVARL, GetU32(REG_REQ_KVARL));
                    SetU32(REG_APP_KVARC, GetU32(REG_REQ_KVARC));
                    if (applied > 0)
                        m_BlowerOn = true;
                }
                else
                {
                    SetU32(REG_REQ_KW, GetU32(REG_APP_KW));
                    SetU32(REG_REQ_KVARL, GetU32(REG_APP_KVARL));
                    SetU32(REG_REQ_KVARC, GetU32(REG_APP_KVARC));
                }
            }
            UpdateMeasured();
            return true;
        }

        // Measured values follow the applied load at the operating volts; currents are line currents
        // of a balanced three-phase load.
        private void UpdateMeasured()
        {
            double kw = GetU32(REG_APP_KW) / 100.0;
            double kvar = ((double)GetU32(REG_APP_KVARL) - GetU32(REG_APP_KVARC)) / 100.0;
            double kva = Math.Sqrt(kw * kw + kvar * kvar);
            double volts = m_Regs[REG_OP_VOLTAGE];
            double factor = volts > 0 ? 1000.0 / (Math.Sqrt(3) * volts) : 0;
            for (int phase = 0; phase < 3; phase++)
            {
                SetU32(REG_L1L2_VOLTS + phase * 2, (uint)Math.Round(volts * 10));
                SetU32(REG_L1_AMPS + phase * 2, (uint)(int)Math.Round(kw * factor * 100));
                SetU32(REG_L1_REACAMPS + phase * 2, (uint)(int)Math.Round(kvar * factor * 100));
                SetU32(REG_L1_APPAMPS + phase * 2, (uint)(int)Math.Round(kva * factor * 100));
            }
            m_Regs[REG_PF] = (ushort)(kva > 0 ? Math.Round(kw / kva * 100) : 0);
            m_Regs[REG_FREQ] = (ushort)(m_Regs[REG_OP_FREQ] * 100);
            SetU32(REG_MEAS_KW, (uint)(int)Math.Round(kw * 100));
            SetU32(REG_MEAS_KVAR, (uint)(int)Math.Round(kvar * 100));
            SetU32(REG_MEAS_KVA, (uint)(int)Math.Round(kva * 100));
            uint status = STATUS_REMOTE | STATUS_CONTROL_POWER;
            if (kw > 0)
                status |= STATUS_LOAD_ACTIVE;
            if (GetU32(REG_ALARMS) != 0)
                status |= STATUS_ALARM;
            if (m_BlowerOn)
                status |= STATUS_BLOWER_ON;
            SetU32(REG_STATUS, status);
        }

        private uint GetU32(int reg)
        {
            return ((uint)m_Regs[reg] << 16) | m_Regs[reg + 1];
        }

        private void SetU32(int reg, uint value)
        {
            m_Regs[reg] = (ushort)(value >> 16);
            m_Regs[reg + 1] = (ushort)value;
        }
    }
}
