/*
 * Holds the shared static state and nested types for the MultiView form. Monitor groups are
 * modelled as XML-serializable MonitorGroupList and MonitorGroup objects, and MVGroupDefFile saves
 * and reloads them. Load also strips empty monitor ids and groups left empty. Static column tables
 * describe the monitor grid and the load bank grid, and a bit-to-text table names load bank alarm
 * bits. Packed structs fix the byte layout of a status broadcast and its reply, and delegate types
 * give fixed signatures for grid, table and form operations.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Threading;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.IO;

namespace Multi_View
{
    public partial class MultiView : System.Windows.Forms.Form
	{
        /// <summary>
        /// Every field here is static, so every instance of the form shares this state.
        /// </summary>
        public static bool m_SimulatorMode = false;
        /// <summary>
        /// The registry paths include the hive name, which is the full key-name form that
        /// Microsoft.Win32.Registry.GetValue and SetValue accept.
        /// </summary>
        public static string ProgKey = @"HKEY_CURRENT_USER\Software\Rx Monitoring Svc.\MultiView";
		public static string LiveViewKey = @"HKEY_CURRENT_USER\Software\Rx Monitoring Svc.\LiveView";
		public static string UViewProgKey = @"HKEY_CURRENT_USER\Software\Rx Monitoring Svc.\SiteAnalyzer";
		
		/// <summary>
		/// These references start as null, so reading them before they are assigned gives null.
		/// </summary>
		public static List<ModbusLoadBank> m_LoadbankList = null;
        public static LoadBankNames.LoadBankNamesFile m_LBNamesFile = null;
        public static LoadBankSetupFile m_LoadBankSetupFile = null;

		private static LoadBankControlDialog m_LBControlDialog = null;

        /// <summary>
        /// Column widths start at zero until code assigns them.
        /// </summary>
        public static int m_LBNameColWidth = 0;
        public static int m_LBIDColWidth = 0;

		private static DataTable m_LocMonTable = null;
		private static DataTable m_LoadbankTable = null;
		/// <summary>
		/// Starts true, unlike the other flags here, which start false or null.
		/// </summary>
		private static bool m_VerifyLoadbanks = true;

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor, so the constructor only resets
        /// the fields to defaults.
        /// </summary>
        [XmlType("MonitorGroup")]
        public class MonitorGroup
        {
            public MonitorGroup()
            {
                // Makes monitors a non-null empty list, so AddMonitor works straight after
                // construction.
                Reset();
            }
            [XmlElement("groupid", DataType = "string")]
            public string groupid { get; set; }

            [XmlArray("MonitorList")]
            [XmlArrayItem("Monitor")]
            public List<string> monitors { get; set; }

            /// <summary>
            /// Appends with no duplicate check. MonitorGroupList.Add does that check before calling
            /// this.
            /// </summary>
            public void AddMonitor(string systemid)
            {
                monitors.Add(systemid);
            }

            private void Reset()
            {
                groupid = "";
                monitors = new List<string>();
            }         
        }

        /// <summary>
        /// Root object written by MVGroupDefFile. Group membership and selection are kept in two
        /// separate lists.
        /// </summary>
        [XmlType("MonitorGroupList")]
        public class MonitorGroupList
        {
            public MonitorGroupList()
            {
                Reset();
            }

            /// <summary>
            /// Serialized as a MonitorGroupList element holding one MonitorGroup element per group.
            /// </summary>
            [XmlArray("MonitorGroupList")]
            [XmlArrayItem("MonitorGroup")]
            public List<MonitorGroup> m_MonitorGroupList { get; set; }

            /// <summary>
            /// Selection is stored once per monitor id, not per group, so a monitor selected in one
            /// group reads as selected wherever it appears.
            /// </summary>
            [XmlArray("ActiveMonitorsList")]
            [XmlArrayItem("ActiveMonitor")]
            public List<string> m_activemonitors{ get; set; }

            public void Reset()
            {
                m_MonitorGroupList = new List<MonitorGroup>();
                m_activemonitors = new List<string> ();
            }
            /// <summary>
            /// Adds monid to the group named groupid and creates the group if none matches. Calling
            /// Add("A","m1") twice leaves one m1 in A. Calling Add("B","m1") then puts m1 in B as
            /// well, so one monitor can belong to several groups.
            /// </summary>
            public void Add(string groupid , string monid)
            {
                // do not allow empty groups
				if(groupid == "" || groupid == " "){
					// Only the exact strings "" and " " are rejected. Other whitespace passes
					// through.
					return;
				}
				
                bool found = false;
                // The loop does not stop at the first match, so if several groups share the id,
                // each one gets the monitor.
                for (int i = 0; i < m_MonitorGroupList.Count; i++)
                {
                    if (m_MonitorGroupList[i].groupid == groupid)
                    {
                        found = true;
                        // Scans the group's monitors so the same id is not added twice.
                        bool found_monitor = false;

                        for (int j = 0;  j < m_MonitorGroupList[i].monitors.Count; j++)
                        {
                            if(m_MonitorGroupList[i].monitors[j]  == monid)
                            {
                                found_monitor = true;
                                break;
                            }
                        }

                        if(!found_monitor)
                        {
                            m_MonitorGroupList[i].AddMonitor(monid);
                        }
                    }
                }

                // Reached only when no existing group had this id, so a new group starts with this
                // single monitor.
                if (!found)
                {
                    // add new 
                    MonitorGroup newGroup = new MonitorGroup();
                    newGroup.groupid = groupid;
                    newGroup.monitors = new List<string>();
                    newGroup.monitors.Add(monid);
                    m_MonitorGroupList.Add(newGroup);
                }
            }
            /// <summary>
            /// Adds monid when state is true and it is absent, and removes it when state is false
            /// and it is present. Repeated calls with the same state change nothing, and the list
            /// never holds a duplicate.
            /// </summary>
            public void SetSelected(string monid, bool state)
            {
                if (m_activemonitors.Contains(monid))
                {
                    if (!state)
                    {
                        m_activemonitors.Remove(monid);
                    }
                }
                else
                {
                    if (state)
                    {
                        m_activemonitors.Add(monid);
                    }
                }
            }
            public bool IsSelected(string monid)
            {
                return m_activemonitors.Contains(monid);
            }
            /// <summary>
            /// Removes the first matching monid from a group with this id. When that leaves the
            /// group empty, the group itself is removed, so Remove does not leave empty groups
            /// behind.
            /// </summary>
            public void Remove(string groupid, string monid)
            {
                for (int i = 0; i < m_MonitorGroupList.Count; i++)
                {
                    if (m_MonitorGroupList[i].groupid == groupid)
                    {
                        for (int j = 0; j < m_MonitorGroupList[i].monitors.Count; j++)
                        {
                            if (m_MonitorGroupList[i].monitors[j] == monid)
                            {
                                m_MonitorGroupList[i].monitors.RemoveAt(j);
                                if (m_MonitorGroupList[i].monitors.Count == 0)
                                {
                                    m_MonitorGroupList.RemoveAt(i);
                                }
                                // Stops after the first match, since Add keeps ids unique within a
                                // group.
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Static save/load helpers sharing one XmlSerializer, which avoids building the serializer
        /// on every call. Both methods return 0 on success and -1 after writing the exception
        /// details to the console.
        /// </summary>
        public class MVGroupDefFile
        {
            static XmlSerializer m_Serializer = new XmlSerializer(typeof(MonitorGroupList));
            public static int Save(string fpath , MonitorGroupList mglist)
            {
                try
                {
                    // FileMode.Create replaces any existing file at fpath.
                    System.IO.FileStream file = new System.IO.FileStream(fpath, System.IO.FileMode.Create);
                    m_Serializer.Serialize(file, mglist);
                    file.Close();
                }
                catch (Exception ex)
                {
                    Console.WriteLine("--------- Outer Exception Data ---------");
                    WriteExceptionInfo(ex);
                    // Logs the outer exception and only the first inner exception.
                    Exception innerEx = ex.InnerException;
                    if (innerEx != null)
                    {
                        Console.WriteLine("--------- Inner Exception Data ---------");
                        WriteExceptionInfo(innerEx);
                        innerEx = innerEx.InnerException;
                    }
                    return -1;              
                }

                return 0;
            }

            /// <summary>
            /// Iterates backwards so RemoveAt does not shift entries that are still to be visited.
            /// A group holding ["", "m1"] becomes ["m1"], and a group holding only [""] is removed
            /// entirely.
            /// </summary>
            private static void Flush(ref MonitorGroupList mglist)
            {
                for (int i = mglist.m_MonitorGroupList.Count - 1; i >= 0; i--)
                {
                    for (int j = mglist.m_MonitorGroupList[i].monitors.Count - 1; j >= 0; j--)
                    {
                        // Only the empty string is removed. A null id does not equal "" and stays
                        // in the list.
                        if (mglist.m_MonitorGroupList[i].monitors[j] == "")
                        {
                            mglist.m_MonitorGroupList[i].monitors.RemoveAt(j);
                        }
                    }

                    if (mglist.m_MonitorGroupList[i].monitors.Count == 0)
                    {
                        mglist.m_MonitorGroupList.RemoveAt(i);
                    }
                }
            }

            /// <summary>
            /// Returns 0 without touching mglist when the file does not exist, so the caller's
            /// current list is kept. mglist is replaced only after Deserialize returns, so a failed
            /// read also leaves it unchanged.
            /// </summary>
            public static int Load(string fpath , ref MonitorGroupList mglist)
            {
                // load from fpath
                if (File.Exists(fpath))
                {
                    try
                    {
                        // The using block closes the stream even when Deserialize throws.
                        using (FileStream file = new FileStream(fpath, FileMode.Open))
                        {
                            mglist = (MonitorGroupList)m_Serializer.Deserialize(file);
                        }
                        // Cleans the loaded data so later code does not meet blank monitor ids or
                        // empty groups from a hand-edited or older file.
                        Flush(ref mglist); // remove any empty groups / monitors
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("--------- Outer Exception Data ---------");
                        WriteExceptionInfo(ex);
                        Exception innerEx = ex.InnerException;
                        if (innerEx != null)
                        {
                            Console.WriteLine("--------- Inner Exception Data ---------");
                            WriteExceptionInfo(innerEx);
                            innerEx = innerEx.InnerException;
                        }
                        return -1;                  
                    }
                
                }

                return 0;
                
            }

            /// <summary>
            /// Writes the exception's message, type, source, stack trace and target site to the
            /// console. Save and Load both use it.
            /// </summary>
            public static void WriteExceptionInfo(Exception ex)
            {
                Console.WriteLine("Message: {0}", ex.Message);
                Console.WriteLine("Exception Type: {0}", ex.GetType().FullName);
                Console.WriteLine("Source: {0}", ex.Source);
                Console.WriteLine("StrackTrace: {0}", ex.StackTrace);
                Console.WriteLine("TargetSite: {0}", ex.TargetSite);
            }
        }

        /// <summary>
        /// Plain holder whose fields, size included, are all strings, with no validation.
        /// </summary>
        public class MonDownload
        {
            public string systemid;
            public string siteid;
            public string ipaddr;
            public string size;
        }


		/// <summary>
		/// Describes one monitor grid column. type is a type name as a string, and headings use \n
		/// to split over two lines.
		/// </summary>
		private class MultiViewField
		{
			public MultiViewField(string f, string h, string t, int wd, string fmt) 
			{ 
				field = f; heading = h; type = t; width = wd; format = fmt;
			}

			public string field;
			public string heading;
			public string type;
			public int width;
			public string format;			
		};

		/// <summary>
		/// Has the same shape as MultiViewField but is a separate type, used for the load bank
		/// column table.
		/// </summary>
		private class LoadbankField
		{
			public LoadbankField(string f, string h, string t, int wd, string fmt) 
			{ 
				field = f; heading = h; type = t; width = wd; format = fmt;
			}

			public string field;
			public string heading;
			public string type;
			public int width;
			public string format;			
		};
		
		/// <summary>
		/// Pairs one alarm bit mask with its display text.
		/// </summary>
		private class LoadbankAlarm
		{
			public LoadbankAlarm(uint bitval, string alarmstring) 
			{ 
				bit = bitval; alarmstr = alarmstring;
			}
			public uint bit;
			public string alarmstr;
		}


		/// <summary>
		/// Column table for the monitor grid. Width 0 marks the entries commented as hidden. IPAddr
		/// holds the address as Int64, matching AddLocMonitorCallback, while IPAddrStr holds it as
		/// text.
		/// </summary>
		private static MultiViewField[] m_MultiViewFields = new MultiViewField[] {
            new MultiViewField("Selected",      "Select",         "System.Boolean",   80, ""),
            new MultiViewField("SystemID",      "System",         "System.String",    80, ""),
            new MultiViewField("IPAddrStr",     "IP Address",     "System.String",   100, ""),
			new MultiViewField("SiteID",        "Site",           "System.String",   100, ""),
			new MultiViewField("Status",        "Status",         "System.String",    60, ""),

			new MultiViewField("L1L2Volts",     "L1-L2\nVolts",   "System.Single",    NUM_WIDTH, "0.00"),
			new MultiViewField("L2L3Volts",     "L2-L3\nVolts",   "System.Single",    NUM_WIDTH, "0.00"),
            new MultiViewField("L3L1Volts",     "L3-L1\nVolts",   "System.Single",    NUM_WIDTH, "0.00"),
            new MultiViewField("L1GVolts",      "L1-G\nVolts",    "System.Single",    NUM_WIDTH, "0.00"),
            new MultiViewField("L2GVolts",      "L2-G\nVolts",    "System.Single",    NUM_WIDTH, "0.00"),
            new MultiViewField("L3GVolts",      "L3-G\nVolts",    "System.Single",    NUM_WIDTH, "0.00"),
            new MultiViewField("L1Current",     "L1\nCurrent",    "System.Single",    NUM_WIDTH, "0.00"),
			new MultiViewField("L2Current",     "L2\nCurrent",    "System.Single",    NUM_WIDTH, "0.00"),
			new MultiViewField("L3Current",     "L3\nCurrent",    "System.Single",    NUM_WIDTH, "0.00"),
            new MultiViewField("Freq",          "AC\nFreq",       "System.Single",    NUM_WIDTH, "0.00"),
			
			new MultiViewField("L1KVA",         "L1\nKVA",        "System.Single",    NUM_WIDTH, "0.00"),
			new MultiViewField("L2KVA",         "L2\nKVA",        "System.Single",    NUM_WIDTH, "0.00"),
			new MultiViewField("L3KVA",         "L3\nKVA",        "System.Single",    NUM_WIDTH, "0.00"),
            new MultiViewField("L1KW",          "L1\nKW",         "System.Single",    NUM_WIDTH, "0.00"),
            new MultiViewField("L2KW",          "L2\nKW",         "System.Single",    NUM_WIDTH, "0.00"),
            new MultiViewField("L3KW",          "L3\nKW",         "System.Single",    NUM_WIDTH, "0.00"),
            new MultiViewField("L1KVAR",        "L1\nKVAR",       "System.Single",    NUM_WIDTH, "0.00"),
			new MultiViewField("L2KVAR",        "L2\nKVAR",       "System.Single",    NUM_WIDTH, "0.00"),
			new MultiViewField("L3KVAR",        "L3\nKVAR",       "System.Single",    NUM_WIDTH, "0.00"),
			new MultiViewField("L1PF",          "L1\nPF",         "System.Single",    NUM_WIDTH, "0.00"),
			new MultiViewField("L2PF",          "L2\nPF",         "System.Single",    NUM_WIDTH, "0.00"),

			new MultiViewField("L3PF",          "L3\nPF",         "System.Single",    NUM_WIDTH, "0.00"),
			new MultiViewField("L1L2VTHD",      "L1-L2\nV THD %", "System.Single",    NUM_WIDTH, "0.00"),
			new MultiViewField("L2L3VTHD",      "L2-L3\nV THD %", "System.Single",    NUM_WIDTH, "0.00"),
			new MultiViewField("L3L1VTHD",      "L3-L1\nV THD %", "System.Single",    NUM_WIDTH, "0.00"),
			new MultiViewField("L1ITHD",        "L1\nI THD %",    "System.Single",    NUM_WIDTH, "0.00"),
			new MultiViewField("L2ITHD",        "L2\nI THD %",    "System.Single",    NUM_WIDTH, "0.00"),
			new MultiViewField("L3ITHD",        "L3\nI THD %",    "System.Single",    NUM_WIDTH, "0.00"),

            new MultiViewField("TotalKVA",      "Total\nKVA",     "System.Single",    NUM_WIDTH, "0.00"),
            new MultiViewField("TotalKW",       "Total\nKW",      "System.Single",    NUM_WIDTH, "0.00"),
            new MultiViewField("TotalKVAR",     "Total\nKVAR",    "System.Single",    NUM_WIDTH, "0.00"),
            new MultiViewField("TotalKVAPerc",  "Total\nKVA %",   "System.Single",    NUM_WIDTH, "0.00"),
            new MultiViewField("TotalKWPerc",   "Total\nKW %",    "System.Single",    NUM_WIDTH, "0.00"),

			new MultiViewField("CalExp",     "Cal.\nExp",      "System.String",    60, ""),
            new MultiViewField("IPAddr",        "IPAddr",         "System.Int64",      0, "0"), // hidden
            new MultiViewField("Group",         "Group",          "System.String",    0, "0"), // hidden

		};
	
		/// <summary>
		/// Column table for the load bank grid. Measured and applied values show one decimal place,
		/// except AppliedKWPerc, which shows two.
		/// </summary>
		private static LoadbankField[] m_LoadbankFields = new LoadbankField[] {
            new LoadbankField("Name",		    "Name",     	"System.String",    80, ""),
            new LoadbankField("ID",    		    "ID",     		"System.String",   100, ""),
            new LoadbankField("IPAddrStr",	    "IP Address",   "System.String",   100, ""),

			new LoadbankField("MeasKW",         "Meas\nKW",     "System.Single",    NUM_WIDTH, "0.0"),
			new LoadbankField("MeasKVA",        "Meas\nKVA",    "System.Single",    NUM_WIDTH, "0.0"),
			new LoadbankField("MeasKVAR",	    "Meas\nKVAR",   "System.Single",    NUM_WIDTH, "0.0"),

			new LoadbankField("AppliedKW",	    "Applied\nKW",   "System.Single",    NUM_WIDTH, "0.0"),
			new LoadbankField("AppliedKVAR",    "Applied\nKVAR", "System.Single",    NUM_WIDTH, "0.0"),
			new LoadbankField("AppliedKWPerc",  "Applied\nKW %", "System.Single",    NUM_WIDTH, "0.00"),

			new LoadbankField("L1L2Volts",      "L1-L2\nVolts", "System.Single",    NUM_WIDTH, "0.0"),
			new LoadbankField("L2L3Volts",      "L2-L3\nVolts", "System.Single",    NUM_WIDTH, "0.0"),
			new LoadbankField("L3L1Volts",      "L3-L1\nVolts", "System.Single",    NUM_WIDTH, "0.0"),

			new LoadbankField("L1Current",      "L1\nCurrent",  "System.Single",    NUM_WIDTH, "0.0"),
			new LoadbankField("L2Current",	    "L2\nCurrent",  "System.Single",    NUM_WIDTH, "0.0"),
			new LoadbankField("L3Current",	    "L3\nCurrent",  "System.Single",    NUM_WIDTH, "0.0"),

			new LoadbankField("AlarmStatus",    "Alarm\nStatus","System.String",    80, "")
		};

		/// <summary>
		/// Each of the 15 entries is a single bit from 0x1 to 0x4000, so one status word can carry
		/// several alarms. For example, 0x12 matches 0x2 ("Over Temperature") and 0x10 ("Blowers
		/// Off").
		/// </summary>
		private static LoadbankAlarm[] LoadbankAlarmList = new LoadbankAlarm[] 
		{
			new LoadbankAlarm(1, "Air Fail"),
			new LoadbankAlarm(2, "Over Temperature"),
			new LoadbankAlarm(4, "Fan Over Voltage"),
			new LoadbankAlarm(8, "Over Voltage"),
			new LoadbankAlarm(0x10, "Blowers Off"),
			new LoadbankAlarm(0x20, "Meter Comms"),
			new LoadbankAlarm(0x40, "Louvers"),
			new LoadbankAlarm(0x80, "Manual Mode"),
			new LoadbankAlarm(0x100, "General Failure"),
			new LoadbankAlarm(0x200, "Motor Safety"),
			new LoadbankAlarm(0x400, "Load Bank Controller Fault"),
			new LoadbankAlarm(0x800, "Load Bank Comms Fault"),
			new LoadbankAlarm(0x1000, "Low Flow"),
			new LoadbankAlarm(0x2000, "Flow Leak"),
			new LoadbankAlarm(0x4000, "Over Power")
	    };

		/// <summary>
		/// Pack = 1 with sequential layout means no padding, so the struct is two UInt16 fields in
		/// order, 4 bytes in total.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct MONSTATUS_BCAST
		{
			public UInt16 cmd;
			public UInt16 dsz;
		};


		/// <summary>
		/// Under the default Ansi character set, each ByValTStr field is a fixed 20-byte buffer.
		/// The struct then comes to 2 + 2 + 20 + 20 + 4 = 48 bytes, and a string longer than 19
		/// characters is cut to leave room for the terminator.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct MONSTATUS_RESP
		{
			public UInt16 cmd;
			public UInt16 dsz;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=20)]
				public string monid;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=20)]
				public string siteid;
			public Int32 status;
		};

		/// <summary>
		/// Delegate types whose signatures match the form's close, monitor-add, redraw, grid-update
		/// and table-update operations.
		/// </summary>
		private delegate void TryCloseCallback();
		private delegate int AddLocMonitorCallback(string monid, string group, Int64 ipaddr, string siteid, string status);
		private delegate void DrawFormCallback();
		private delegate void GridUpdateCallback(bool beginUpdate);
		private delegate void UpdateTableValuesCallback(string systemid, string siteid, UInt16 sampstate, G3Live.MSG_DISPVALS dispvals, G3Live.MSG_POWER_DISPVALS2 pdispvals);
		private delegate void VerifyLoadbankTableCallback();
		private delegate void UpdateLoadbanksTableCallback();
	}

}
