// Stands in for the monitor maker's command set (G3Live.G3Commands): each command goes over the
// client's connection to the monitor (G3Protocol) and returns what the monitor answered.
using System;
using System.Collections.Generic;
using System.IO;
using Command = G3Live.G3Protocol.Command;

namespace G3Live
{
    public class G3Commands
    {
        private const int CHUNK_SIZE = 65536;

        public enum ReturnCodes
        {
            OK = 0,
            Success = OK,
            SUCCESS = OK,
            CONNECT_FAILED = -1,
            NOT_CONNECTED = -2,
            COMM_ERROR = -3,
            FILE_NOT_FOUND = -4,
            SITE_NOT_FOUND = -5,
            BAD_COMMAND = -6,
            CANCELED = -7
        }

        // Told the bytes of the file so far; returns true to cancel the transfer.
        public delegate bool ProgressCallback(long progress);

        public static string GetErrString(ReturnCodes code)
        {
            switch (code)
            {
                case ReturnCodes.OK: return "Success.";
                case ReturnCodes.CONNECT_FAILED: return "Unable to connect to the monitor.";
                case ReturnCodes.NOT_CONNECTED: return "Not connected to the monitor.";
                case ReturnCodes.COMM_ERROR: return "Communication with the monitor failed.";
                case ReturnCodes.FILE_NOT_FOUND: return "File not found on the monitor.";
                case ReturnCodes.SITE_NOT_FOUND: return "Site not found on the monitor.";
                case ReturnCodes.BAD_COMMAND: return "The monitor rejected the command.";
                case ReturnCodes.CANCELED: return "Canceled.";
            }
            return "Unknown error " + (int)code + ".";
        }

        private static ReturnCodes Send(G3Client client, Command cmd, Action<BinaryWriter> args)
        {
            BinaryReader reply;
            return client.Request(cmd, args, out reply);
        }

        private static ReturnCodes Get<T>(G3Client client, Command cmd, Action<BinaryWriter> args, ref T msg)
        {
            BinaryReader reply;
            ReturnCodes ret = client.Request(cmd, args, out reply);
            if (ret == ReturnCodes.OK)
                msg = G3Protocol.FromBytes<T>(reply.ReadBytes((int)(reply.BaseStream.Length - reply.BaseStream.Position)));
            return ret;
        }

        private static ReturnCodes Get(G3Client client, Command cmd, Action<BinaryWriter> args, Action<BinaryReader> values)
        {
            BinaryReader reply;
            ReturnCodes ret = client.Request(cmd, args, out reply);
            if (ret == ReturnCodes.OK)
                values(reply);
            return ret;
        }

        public ReturnCodes GetSampleState(G3Client client, ref UInt16 state)
        {
            UInt16 value = 0;
            ReturnCodes ret = Get(client, Command.GetSampleState, null, r => value = r.ReadUInt16());
            state = value;
            return ret;
        }

        // Opens its own connection to the monitor at ipaddr.
        public ReturnCodes SetSampleState(string ipaddr, UInt16 state)
        {
            G3Client client = new G3Client(ipaddr);
            if (client.Connect() < 0)
                return ReturnCodes.CONNECT_FAILED;
            ReturnCodes ret = Send(client, Command.SetSampleState, w => w.Write(state));
            client.Disconnect();
            return ret;
        }

        public ReturnCodes GetCurrSiteID(G3Client client, ref string siteid)
        {
            string value = siteid;
            ReturnCodes ret = Get(client, Command.GetCurrSiteID, null, r => value = r.ReadString());
            siteid = value;
            return ret;
        }

        public ReturnCodes GetSwellState(G3Client client, ref int state, ref int sawswell)
        {
            int value = state, saw = sawswell;
            ReturnCodes ret = Get(client, Command.GetSwellState, null, r => { value = r.ReadInt32(); saw = r.ReadInt32(); });
            state = value;
            sawswell = saw;
            return ret;
        }

        // state 1 starts a capture of duration cycles, 0 stops it; waveform_id is negative when none started.
        public ReturnCodes SetSwellState(G3Client client, int state, int duration, ref int waveform_id,
            ref uint pre_trig_cycles, ref DateTime timestamp)
        {
            int id = waveform_id;
            uint pretrig = pre_trig_cycles;
            DateTime time = timestamp;
            ReturnCodes ret = Get(client, Command.SetSwellState, w => { w.Write(state); w.Write(duration); },
                r => { id = r.ReadInt32(); pretrig = r.ReadUInt32(); time = new DateTime(r.ReadInt64()); });
            waveform_id = id;
            pre_trig_cycles = pretrig;
            timestamp = time;
            return ret;
        }

        public ReturnCodes GetDispVals(G3Client client, ref MSG_DISPVALS dispvals)
        {
            return Get(client, Command.GetDispVals, null, ref dispvals);
        }

        public ReturnCodes GetPowerDispVals2(G3Client client, ref MSG_POWER_DISPVALS2 pdispvals)
        {
            return Get(client, Command.GetPowerDispVals2, null, ref pdispvals);
        }

        // completed is false while the monitor is still adding up the site.
        public ReturnCodes GetSiteInfo(G3Client client, string siteid, int msgsize, ref bool completed, ref MSG_GET_SITEINFO_RESP resp)
        {
            bool done = false;
            MSG_GET_SITEINFO_RESP value = resp;
            ReturnCodes ret = Get(client, Command.GetSiteInfo, w => w.Write(siteid),
                r => { done = r.ReadBoolean(); value.sitesz = r.ReadUInt64(); });
            completed = done;
            resp = value;
            return ret;
        }

        public ReturnCodes GetTime(G3Client client, ref MSG_GET_TIME resp)
        {
            return Get(client, Command.GetTime, null, ref resp);
        }

        public ReturnCodes SetTime(G3Client client, UInt64 time_t, TimeZoneInformation tzi, int millis)
        {
            return Send(client, Command.SetTime, w => { w.Write(time_t); w.Write(millis); w.Write(G3Protocol.ToBytes(tzi)); });
        }

        // Adds the note to the site's field notes; delete_point gets the note's place in them.
        public ReturnCodes WriteFieldNote(G3Client client, ref int delete_point, DateTime timestamp, int evid, string fieldnote)
        {
            int point = delete_point;
            ReturnCodes ret = Get(client, Command.WriteFieldNote, w => { w.Write(timestamp.Ticks); w.Write(evid); w.Write(fieldnote); },
                r => point = r.ReadInt32());
            delete_point = point;
            return ret;
        }

        // mode 0 records ESX.lgd and stamps it (saved_state negative when not sampling); mode 2 gives
        // the event id for timestamp.
        public ReturnCodes TakeSnapshot(G3Client client, int mode, ref int saved_state, ref uint waveform_id, ref DateTime timestamp)
        {
            int saved = saved_state;
            uint id = waveform_id;
            DateTime time = timestamp;
            ReturnCodes ret = Get(client, Command.TakeSnapshot, w => { w.Write(mode); w.Write(time.Ticks); },
                r => { saved = r.ReadInt32(); id = r.ReadUInt32(); time = new DateTime(r.ReadInt64()); });
            saved_state = saved;
            waveform_id = id;
            timestamp = time;
            return ret;
        }

        private static ReturnCodes ReadFile(G3Client client, string siteid, string fname, long offset, int count, ref byte[] data)
        {
            byte[] value = null;
            ReturnCodes ret = Get(client, Command.ReadFile, w => { w.Write(siteid); w.Write(fname); w.Write(offset); w.Write(count); },
                r => value = r.ReadBytes(r.ReadInt32()));
            data = value;
            return ret;
        }

        // Copies the site's file fname from offset on into localpath (appended when offset is not 0).
        private static ReturnCodes Transfer(G3Client client, string siteid, string fname, string localpath, long offset, ProgressCallback callback)
        {
            FileStream file = null;
            try
            {
                for (;;)
                {
                    byte[] chunk = null;
                    ReturnCodes ret = ReadFile(client, siteid, fname, offset, CHUNK_SIZE, ref chunk);
                    if (ret != ReturnCodes.OK)
                        return ret;
                    if (file == null)
                        file = new FileStream(localpath, (offset == 0) ? FileMode.Create : FileMode.Append);
                    file.Write(chunk, 0, chunk.Length);
                    offset += chunk.Length;
                    if ((callback != null) && callback(offset))
                        return ReturnCodes.CANCELED;
                    if (chunk.Length < CHUNK_SIZE)
                        return ReturnCodes.OK;
                }
            }
            finally
            {
                if (file != null)
                    file.Close();
            }
        }

        public ReturnCodes DownloadFile(G3Client client, string siteid, string fname, string destpath, ProgressCallback callback)
        {
            return Transfer(client, siteid, fname, Path.Combine(destpath, fname), 0, callback);
        }

        public ReturnCodes DownloadFile(G3Client client, string siteid, string fname, string destpath, string localfname)
        {
            return Transfer(client, siteid, fname, Path.Combine(destpath, localfname), 0, null);
        }

        // Fetches only what the local copy lacks at its end.
        public ReturnCodes SyncFile(G3Client client, string siteid, string fname, string destpath, ProgressCallback callback)
        {
            string localpath = Path.Combine(destpath, fname);
            long offset = File.Exists(localpath) ? new FileInfo(localpath).Length : 0;
            return Transfer(client, siteid, fname, localpath, offset, callback);
        }

        // pass is 0 when the local copy starts with the same nbytes as the monitor's file, so a sync can append to it.
        public ReturnCodes ValidateSync(G3Client client, string siteid, string fname, string destpath, int nbytes, ref int pass)
        {
            pass = 1;
            byte[] remote = null;
            ReturnCodes ret = ReadFile(client, siteid, fname, 0, nbytes, ref remote);
            string localpath = Path.Combine(destpath, fname);
            if ((ret != ReturnCodes.OK) || !File.Exists(localpath))
                return ret;
            byte[] local = new byte[remote.Length];
            using (FileStream file = File.OpenRead(localpath))
            {
                if (file.Read(local, 0, local.Length) != local.Length)
                    return ret;
            }
            for (int i = 0; i < local.Length; i++)
            {
                if (local[i] != remote[i])
                    return ret;
            }
            pass = 0;
            return ret;
        }

        public ReturnCodes GetFileList(G3Client client, string siteid, ref List<string> filelist)
        {
            List<string> list = new List<string>();
            ReturnCodes ret = Get(client, Command.GetFileList, w => w.Write(siteid), r =>
            {
                for (int n = r.ReadInt32(); n > 0; n--)
                    list.Add(r.ReadString());
            });
            filelist = list;
            return ret;
        }

        public ReturnCodes GetLogFileSize(G3Client client, string siteid, string fname, ref long filesize)
        {
            long size = filesize;
            ReturnCodes ret = Get(client, Command.GetLogFileSize, w => { w.Write(siteid); w.Write(fname); }, r => size = r.ReadInt64());
            filesize = size;
            return ret;
        }

        public ReturnCodes GetSysConfigVer(G3Client client, ref int version)
        {
            int value = version;
            ReturnCodes ret = Get(client, Command.GetSysConfigVer, null, r => value = r.ReadInt32());
            version = value;
            return ret;
        }

        // Stores the local file as destfname in the monitor's current site.
        public ReturnCodes UploadSnapshotFile(G3Client client, string localpath, string destfname)
        {
            if (!File.Exists(localpath))
                return ReturnCodes.FILE_NOT_FOUND;
            byte[] data = File.ReadAllBytes(localpath);
            return Send(client, Command.UploadFile, w => { w.Write(destfname); w.Write(data.Length); w.Write(data); });
        }

        private static ReturnCodes SaveReply(G3Client client, Command cmd, string fpath)
        {
            return Get(client, cmd, null, r => File.WriteAllBytes(fpath, r.ReadBytes(r.ReadInt32())));
        }

        public ReturnCodes ReadSysLog(G3Client client, string fpath)
        {
            return SaveReply(client, Command.ReadSysLog, fpath);
        }

        public ReturnCodes ReadMonSysLog(G3Client client, string fpath)
        {
            return SaveReply(client, Command.ReadMonSysLog, fpath);
        }

        public ReturnCodes SiteExists(G3Client client, string siteid, ref bool exists)
        {
            bool value = exists;
            ReturnCodes ret = Get(client, Command.SiteExists, w => w.Write(siteid), r => value = r.ReadBoolean());
            exists = value;
            return ret;
        }

        public ReturnCodes ReadSysConfig(G3Client client, out Byte[] payload)
        {
            byte[] value = null;
            ReturnCodes ret = Get(client, Command.ReadSysConfig, null, r => value = r.ReadBytes(r.ReadInt32()));
            payload = value;
            return ret;
        }

        // retval is the monitor's answer: 0, -1 for a wrong size, -2 for a wrong version.
        public ReturnCodes WriteSysConfig(G3Client client, Byte[] payload, ref Int32 retval)
        {
            int value = retval;
            ReturnCodes ret = Get(client, Command.WriteSysConfig, w => { w.Write(payload.Length); w.Write(payload); }, r => value = r.ReadInt32());
            retval = value;
            return ret;
        }

        public ReturnCodes GetAlarmConfig(G3Client client, ref MSG_ALARM_CONFIG_RESP resp)
        {
            return Get(client, Command.GetAlarmConfig, null, ref resp);
        }

        public ReturnCodes WriteAlarmConfig(G3Client client, MSG_ALARM_CONFIG alarmcfg, ref Int32 retval)
        {
            int value = retval;
            ReturnCodes ret = Get(client, Command.WriteAlarmConfig, w => w.Write(G3Protocol.ToBytes(alarmcfg)), r => value = r.ReadInt32());
            retval = value;
            return ret;
        }

        public ReturnCodes GetSysType(G3Client client, ref int devtype)
        {
            int value = devtype;
            ReturnCodes ret = Get(client, Command.GetSysType, null, r => value = r.ReadInt32());
            devtype = value;
            return ret;
        }

        public ReturnCodes ResetEventID(G3Client client)
        {
            return Send(client, Command.ResetEventID, null);
        }

        public ReturnCodes NTPStart(G3Client client, int enable, string ntpserver, ref Int32 retval)
        {
            int value = retval;
            ReturnCodes ret = Get(client, Command.NTPStart, w => { w.Write(enable); w.Write(ntpserver ?? ""); }, r => value = r.ReadInt32());
            retval = value;
            return ret;
        }

        public ReturnCodes SimGetConfig(G3Client client, ref int num_cfg, ref List<SimConfig> simconfig)
        {
            List<SimConfig> list = new List<SimConfig>();
            ReturnCodes ret = Get(client, Command.SimGetConfig, null, r =>
            {
                for (int n = r.ReadInt32(); n > 0; n--)
                    list.Add(new SimConfig { start = r.ReadInt32(), end = r.ReadInt32(), fname = r.ReadString() });
            });
            num_cfg = list.Count;
            simconfig = list;
            return ret;
        }

        public ReturnCodes SimSetFolder(G3Client client, string foldername)
        {
            return Send(client, Command.SimSetFolder, w => w.Write(foldername));
        }

        // err_detail is the monitor's answer: 0, -1 file not found, -3 unreadable, -20 busy with a waveform.
        public ReturnCodes SimLoadWaveform(G3Client client, int newstate, string fname, ref int err_detail)
        {
            int value = err_detail;
            ReturnCodes ret = Get(client, Command.SimLoadWaveform, w => { w.Write(newstate); w.Write(fname); }, r => value = r.ReadInt32());
            err_detail = value;
            return ret;
        }
    }
}
