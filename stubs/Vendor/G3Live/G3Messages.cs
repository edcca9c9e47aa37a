// Stands in for the message types of the monitor maker's client library (G3Live): the values,
// configuration and clock records that G3Commands carries to and from a monitor.
using System;
using System.Runtime.InteropServices;

namespace G3Live
{
    // volts: L1-L2, L1-L3, L1-N, L1-G, L2-L3, L2-N, L2-G, L3-N, L3-G, N-G; curr: L1, L2, L3, N.
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct MSG_DISPVALS
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public float[] volts;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] curr;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public float[] acfreqchans;
    }

    // thd (fractions): L1-N, L2-N, L3-N, L1-L2, L2-L3, L3-L1 volts, L1, L2, L3 current; powers in W, VA, VAR.
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct MSG_POWER_DISPVALS2
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 9)]
        public float[] thd;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public float[] apppower;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public float[] realpower;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public float[] reacpower;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public float[] pf;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct MSG_GET_SITEINFO_RESP
    {
        public UInt64 sitesz;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct MSG_GET_TIME
    {
        public UInt64 montime;
        public UInt16 montimemillis;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    public struct MSG_SYS_CONFIG
    {
        public Int32 version;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public string siteid;
        public Byte isdst;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string ntpserver;
        public Int32 loginterval;
        public Int32 pretrigcycles;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct MSG_ALARM_CONFIG
    {
        public UInt32 enablemask;
        public float overvolts;
        public float undervolts;
        public float overcurrent;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct MSG_ALARM_CONFIG_RESP
    {
        public Int32 retcode;
        public MSG_ALARM_CONFIG alarmcfg;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SYSTEMTIME
    {
        public Int16 Year;
        public Int16 Month;
        public Int16 DayOfWeek;
        public Int16 Day;
        public Int16 Hour;
        public Int16 Minute;
        public Int16 Second;
        public Int16 Milliseconds;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    public struct TimeZoneInformation
    {
        public Int32 Bias;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string StandardName;
        public SYSTEMTIME StandardDate;
        public Int32 StandardBias;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string DaylightName;
        public SYSTEMTIME DaylightDate;
        public Int32 DaylightBias;
    }

    // One simulator configuration entry: the waveform file that takes the monitor from state start to end.
    public class SimConfig
    {
        public int start;
        public int end;
        public string fname;
    }
}
