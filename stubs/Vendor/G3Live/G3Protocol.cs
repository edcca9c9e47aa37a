// Stands in for the wire protocol of the monitor maker's client library: a length-prefixed frame,
// a request being a command code and its arguments, a reply a return code and its values.
// Shared by G3Commands and the stand-in monitors.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace G3Live
{
    public static class G3Protocol
    {
        public const int PORT = 15470;

        public enum Command : ushort
        {
            GetSampleState, SetSampleState, GetCurrSiteID, GetSwellState, SetSwellState, GetDispVals,
            GetPowerDispVals2, GetSiteInfo, GetTime, SetTime, WriteFieldNote, TakeSnapshot, ReadFile,
            GetFileList, GetLogFileSize, GetSysConfigVer, UploadFile, ReadSysLog, ReadMonSysLog,
            SiteExists, ReadSysConfig, WriteSysConfig, GetAlarmConfig, WriteAlarmConfig, GetSysType,
            ResetEventID, NTPStart, SimGetConfig, SimSetFolder, SimLoadWaveform
        }

        public static void WriteFrame(Stream stream, byte[] body)
        {
            byte[] frame = new byte[4 + body.Length];
            BitConverter.GetBytes(body.Length).CopyTo(frame, 0);
            body.CopyTo(frame, 4);
            stream.Write(frame, 0, frame.Length);
        }

        // Null when the other side has closed the connection.
        public static byte[] ReadFrame(Stream stream)
        {
            byte[] len = ReadBytes(stream, 4);
            if (len == null)
                return null;
            return ReadBytes(stream, BitConverter.ToInt32(len, 0));
        }

        private static byte[] ReadBytes(Stream stream, int count)
        {
            byte[] buf = new byte[count];
            int got = 0;
            while (got < count)
            {
                int n = stream.Read(buf, got, count - got);
                if (n <= 0)
                    return null;
                got += n;
            }
            return buf;
        }

        public static byte[] ToBytes<T>(T msg)
        {
            byte[] buf = new byte[Marshal.SizeOf(typeof(T))];
            GCHandle handle = GCHandle.Alloc(buf, GCHandleType.Pinned);
            Marshal.StructureToPtr(msg, handle.AddrOfPinnedObject(), false);
            handle.Free();
            return buf;
        }

        public static T FromBytes<T>(byte[] buf)
        {
            GCHandle handle = GCHandle.Alloc(buf, GCHandleType.Pinned);
            T msg = (T)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(T));
            handle.Free();
            return msg;
        }
    }
}
