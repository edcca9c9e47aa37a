// Stands in for the monitor maker's client library (G3Live.G3Client): one TCP connection to the
// device at an IP address, carrying G3Commands' requests (G3Protocol) or, through the Modbus members
// in G3Client.Modbus.cs, Modbus requests.
using System;
using System.IO;
using System.Net.Sockets;

namespace G3Live
{
    public partial class G3Client
    {
        private const int CONNECT_TIMEOUT_MS = 3000;
        private const int REPLY_TIMEOUT_MS = 5000;

        private string m_IPAddress;
        private TcpClient m_TcpClient;
        private NetworkStream m_Stream;

        public G3Client() : this("")
        {
        }

        public G3Client(string ipaddr)
        {
            m_IPAddress = ipaddr;
        }

        public void SetIPAddress(string ipaddr)
        {
            m_IPAddress = ipaddr;
        }

        public int Connect()
        {
            return Connect(CONNECT_TIMEOUT_MS);
        }

        // 0 when connected, -1 when the monitor does not answer in time.
        public int Connect(int timeoutMs)
        {
            return ConnectTo(G3Protocol.PORT, timeoutMs);
        }

        private int ConnectTo(int port, int timeoutMs)
        {
            Disconnect();
            TcpClient tcp = new TcpClient();
            try
            {
                IAsyncResult ar = tcp.BeginConnect(m_IPAddress, port, null, null);
                if (!ar.AsyncWaitHandle.WaitOne(timeoutMs))
                {
                    tcp.Close();
                    return -1;
                }
                tcp.EndConnect(ar);
            }
            catch (Exception)
            {
                tcp.Close();
                return -1;
            }
            tcp.ReceiveTimeout = REPLY_TIMEOUT_MS;
            tcp.SendTimeout = REPLY_TIMEOUT_MS;
            m_TcpClient = tcp;
            m_Stream = tcp.GetStream();
            return 0;
        }

        public void Disconnect()
        {
            if (m_TcpClient != null)
                m_TcpClient.Close();
            m_TcpClient = null;
            m_Stream = null;
        }

        // Sends one command with the arguments that args writes; on OK, reply holds the monitor's values.
        internal G3Commands.ReturnCodes Request(G3Protocol.Command cmd, Action<BinaryWriter> args, out BinaryReader reply)
        {
            reply = null;
            if (m_Stream == null)
                return G3Commands.ReturnCodes.NOT_CONNECTED;
            MemoryStream body = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(body);
            writer.Write((UInt16)cmd);
            if (args != null)
                args(writer);
            byte[] answer;
            try
            {
                G3Protocol.WriteFrame(m_Stream, body.ToArray());
                answer = G3Protocol.ReadFrame(m_Stream);
            }
            catch (IOException)
            {
                answer = null;
            }
            if (answer == null)
            {
                Disconnect();
                return G3Commands.ReturnCodes.COMM_ERROR;
            }
            reply = new BinaryReader(new MemoryStream(answer));
            return (G3Commands.ReturnCodes)reply.ReadInt32();
        }
    }
}
