// Stands in for the monitor maker's helper library (SiteAnalyzer.Utils): address, time and file helpers.
using System;
using System.IO;
using System.Windows.Forms;

namespace SiteAnalyzer
{
    public static class Utils
    {
        // "a.b.c.d" as (a << 24) | (b << 16) | (c << 8) | d, so that addresses sort in order.
        public static long IP2Long(string ipaddr)
        {
            long addr = 0;
            foreach (string part in ipaddr.Split('.'))
                addr = (addr << 8) | byte.Parse(part);
            return addr;
        }

        public static string LongToIP(long addr)
        {
            return ((addr >> 24) & 0xff) + "." + ((addr >> 16) & 0xff) + "." + ((addr >> 8) & 0xff) + "." + (addr & 0xff);
        }

        public static string MACToString(byte[] mac)
        {
            return BitConverter.ToString(mac).Replace('-', ':');
        }

        public static DateTime Time_T2DateTime(UInt64 time_t)
        {
            return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(time_t);
        }

        public static UInt64 DateTime2Time_T(DateTime time)
        {
            return (UInt64)(time - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        }

        // Shown on the owner's thread, whichever thread calls.
        public static DialogResult MessageBoxShow(Control owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            if (owner.InvokeRequired)
                return (DialogResult)owner.Invoke((Func<DialogResult>)(() => MessageBox.Show(owner, text, caption, buttons, icon)));
            return MessageBox.Show(owner, text, caption, buttons, icon);
        }

        public static bool FileEquals(string fpath1, string fpath2)
        {
            byte[] data1 = File.ReadAllBytes(fpath1);
            byte[] data2 = File.ReadAllBytes(fpath2);
            if (data1.Length != data2.Length)
                return false;
            for (int i = 0; i < data1.Length; i++)
            {
                if (data1[i] != data2[i])
                    return false;
            }
            return true;
        }
    }
}
