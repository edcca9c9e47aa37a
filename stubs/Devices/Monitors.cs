// Stand-in power monitors: starts and stops Monitor instances and answers Multi-View's status query
// (UDP port 15463) for each of them, from that monitor's own address. Not the real devices.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace StandIn
{
    public static class Monitors
    {
        private const int MONITOR_STATUS_PORT = 15463;
        private const string STATUS_ADDRESS = "127.255.255.255";

        private static readonly List<Monitor> m_Monitors = new List<Monitor>();
        private static UdpClient m_StatusSocket;

        private class Running : IDisposable
        {
            public Monitor m_Monitor;

            public void Dispose()
            {
                lock (m_Monitors)
                    m_Monitors.Remove(m_Monitor);
                m_Monitor.Dispose();
            }
        }

        // Starts one stand-in monitor (spec: see Monitor); disposing the result stops it.
        public static IDisposable Start(string spec)
        {
            Monitor monitor = new Monitor(spec);
            lock (m_Monitors)
            {
                m_Monitors.Add(monitor);
                if (m_StatusSocket == null)
                {
                    m_StatusSocket = new UdpClient();
                    m_StatusSocket.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                    m_StatusSocket.Client.Bind(new IPEndPoint(IPAddress.Parse(STATUS_ADDRESS), MONITOR_STATUS_PORT));
                    new Thread(StatusThread) { IsBackground = true }.Start();
                }
            }
            Console.WriteLine("monitor " + monitor.m_SystemID + " at " + monitor.m_IPAddress + ", site " + monitor.SiteID);
            return new Running { m_Monitor = monitor };
        }

        // "stop ID" stops the monitor with that system ID or IP address.
        public static bool Command(string line)
        {
            string[] words = line.Trim().Split(' ');
            if ((words.Length != 2) || (words[0] != "stop"))
                return false;
            Monitor found;
            lock (m_Monitors)
                found = m_Monitors.Find(m => (m.m_SystemID == words[1]) || (m.m_IPAddress.ToString() == words[1]));
            if (found == null)
                return false;
            new Running { m_Monitor = found }.Dispose();
            Console.WriteLine("monitor " + found.m_SystemID + " stopped");
            return true;
        }

        // MONSTATUS_RESP: cmd, dsz, monid[20], siteid[20], status (the sample state).
        private static void StatusThread()
        {
            IPEndPoint asker = new IPEndPoint(IPAddress.Any, 0);
            for (;;)
            {
                byte[] query = m_StatusSocket.Receive(ref asker);
                if (query.Length < 4)
                    continue;
                List<Monitor> monitors;
                lock (m_Monitors)
                    monitors = new List<Monitor>(m_Monitors);
                foreach (Monitor m in monitors)
                {
                    byte[] resp = new byte[48];
                    Array.Copy(query, resp, 2);
                    BitConverter.GetBytes((UInt16)(resp.Length - 4)).CopyTo(resp, 2);
                    Encoding.ASCII.GetBytes(m.m_SystemID, 0, Math.Min(19, m.m_SystemID.Length), resp, 4);
                    Encoding.ASCII.GetBytes(m.SiteID, 0, Math.Min(19, m.SiteID.Length), resp, 24);
                    BitConverter.GetBytes((Int32)m.SampleState).CopyTo(resp, 44);
                    using (UdpClient sender = new UdpClient(new IPEndPoint(m.m_IPAddress, 0)))
                        sender.Send(resp, resp.Length, asker);
                }
            }
        }
    }
}
