// Stands in for the Modbus members of the monitor maker's client library (G3Live.G3Client): a Modbus TCP
// client (function codes 3, 6, 16 and 43/14) to port 502 of the client's IP address.
using System;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace G3Live
{
    public partial class G3Client
    {
        private const int MODBUS_PORT = 502;
        private const int MODBUS_TIMEOUT_MS = 2000;
        private const int MODBUS_ERR_COMMS = -1;
        private const int MODBUS_ERR_EXCEPTION = -2;
        private const int MODBUS_ERR_BUSY = -99;
        private const int MODBUS_MAX_READ_REGS = 125;
        private const byte MODBUS_READ_HOLDING_REGS = 3;
        private const byte MODBUS_WRITE_SINGLE_REG = 6;
        private const byte MODBUS_WRITE_MULTIPLE_REGS = 16;
        private const byte MODBUS_ENCAPSULATED = 43;
        private const byte MODBUS_MEI_READ_DEVICE_ID = 14;

        private ushort m_ModbusTransactionID;
        private readonly object m_ModbusLock = new object();

        // 0 when connected to the Modbus port, -1 when the device does not answer in time.
        public int ConnectModbus()
        {
            return ConnectTo(MODBUS_PORT, MODBUS_TIMEOUT_MS);
        }

        public int ReadModbusRegs(int reg, byte[] buf)
        {
            int regcount = (buf.Length + 1) / 2;
            for (int done = 0; done < regcount; done += MODBUS_MAX_READ_REGS)
            {
                int count = Math.Min(MODBUS_MAX_READ_REGS, regcount - done);
                byte[] reply = null;
                int ret = ModbusRequest(MODBUS_READ_HOLDING_REGS, new byte[] { (byte)((reg + done) >> 8), (byte)(reg + done), (byte)(count >> 8), (byte)count }, ref reply);
                if (ret < 0)
                {
                    return ret;
                }
                if (reply.Length < 2 || reply[1] != count * 2 || reply.Length < 2 + count * 2)
                {
                    return MODBUS_ERR_COMMS;
                }
                Array.Copy(reply, 2, buf, done * 2, Math.Min(count * 2, buf.Length - done * 2));
            }
            return buf.Length;
        }

        public int ReadModbusRegU16(int reg, ref UInt16 val)
        {
            byte[] buf = new byte[2];
            int ret = ReadModbusRegs(reg, buf);
            if (ret < 0)
            {
                return ret;
            }
            val = (UInt16)((buf[0] << 8) | buf[1]);
            return 0;
        }

        public int ReadModbusRegU32(int reg, ref UInt32 val)
        {
            byte[] buf = new byte[4];
            int ret = ReadModbusRegs(reg, buf);
            if (ret < 0)
            {
                return ret;
            }
            val = ((UInt32)buf[0] << 24) | ((UInt32)buf[1] << 16) | ((UInt32)buf[2] << 8) | buf[3];
            return 0;
        }

        public int WriteModbusRegU16(int reg, UInt16 val)
        {
            byte[] reply = null;
            int ret = ModbusRequest(MODBUS_WRITE_SINGLE_REG, new byte[] { (byte)(reg >> 8), (byte)reg, (byte)(val >> 8), (byte)val }, ref reply);
            return ret < 0 ? ret : 0;
        }

        public int WriteModbusRegU32(int reg, UInt32 val)
        {
            byte[] reply = null;
            int ret = ModbusRequest(MODBUS_WRITE_MULTIPLE_REGS, new byte[] { (byte)(reg >> 8), (byte)reg, 0, 2, 4, (byte)(val >> 24), (byte)(val >> 16), (byte)(val >> 8), (byte)val }, ref reply);
            return ret < 0 ? ret : 0;
        }

        public int ReadModbusDeviceID(ref string manufacturer, ref string productcode, ref string version)
        {
            byte[] reply = null;
            int ret = ModbusRequest(MODBUS_ENCAPSULATED, new byte[] { MODBUS_MEI_READ_DEVICE_ID, 1, 0 }, ref reply);
            if (ret < 0)
            {
                return ret;
            }
            try
            {
                int pos = 7;
                for (int i = 0; i < reply[6]; i++)
                {
                    string value = Encoding.ASCII.GetString(reply, pos + 2, reply[pos + 1]);
                    if (reply[pos] == 0)
                    {
                        manufacturer = value;
                    }
                    else if (reply[pos] == 1)
                    {
                        productcode = value;
                    }
                    else if (reply[pos] == 2)
                    {
                        version = value;
                    }
                    pos += 2 + reply[pos + 1];
                }
            }
            catch (ArgumentException)
            {
                return MODBUS_ERR_COMMS;
            }
            catch (IndexOutOfRangeException)
            {
                return MODBUS_ERR_COMMS;
            }
            return 0;
        }

        // Sends one request PDU (function code and data) and returns the reply PDU; -99 when another
        // caller holds the connection for longer than the timeout.
        private int ModbusRequest(byte function, byte[] data, ref byte[] reply)
        {
            if (!Monitor.TryEnter(m_ModbusLock, MODBUS_TIMEOUT_MS))
            {
                return MODBUS_ERR_BUSY;
            }
            try
            {
                if (m_Stream == null)
                {
                    return MODBUS_ERR_COMMS;
                }
                m_ModbusTransactionID++;
                byte[] frame = new byte[8 + data.Length];
                frame[0] = (byte)(m_ModbusTransactionID >> 8);
                frame[1] = (byte)m_ModbusTransactionID;
                frame[4] = (byte)((data.Length + 2) >> 8);
                frame[5] = (byte)(data.Length + 2);
                frame[6] = 1;
                frame[7] = function;
                Array.Copy(data, 0, frame, 8, data.Length);
                m_Stream.Write(frame, 0, frame.Length);

                byte[] header = new byte[7];
                ReadModbusBytes(header);
                int length = (header[4] << 8) | header[5];
                if (header[0] != frame[0] || header[1] != frame[1] || header[2] != 0 || header[3] != 0 || length < 2)
                {
                    Disconnect();
                    return MODBUS_ERR_COMMS;
                }
                reply = new byte[length - 1];
                ReadModbusBytes(reply);
                if (reply[0] == (function | 0x80))
                {
                    return MODBUS_ERR_EXCEPTION;
                }
                if (reply[0] != function)
                {
                    return MODBUS_ERR_COMMS;
                }
                return 0;
            }
            catch (Exception ex) when (ex is System.IO.IOException || ex is SocketException || ex is ObjectDisposedException)
            {
                Disconnect();
                return MODBUS_ERR_COMMS;
            }
            finally
            {
                Monitor.Exit(m_ModbusLock);
            }
        }

        private void ReadModbusBytes(byte[] buf)
        {
            int got = 0;
            while (got < buf.Length)
            {
                int n = m_Stream.Read(buf, got, buf.Length - got);
                if (n <= 0)
                {
                    throw new System.IO.IOException("Modbus connection closed");
                }
                got += n;
            }
        }
    }
}
