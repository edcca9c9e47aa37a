/*
 * A Windows Forms window that lists monitors and load banks in two grids, each bound to a DataView
 * over a DataTable whose columns come from a field-definition array. The constructor runs in a
 * fixed order: it restores saved window size and position, builds the tables, binds and formats
 * both grids, and reads the in-house flag from the registry. It then sorts the system time zones,
 * loads group definitions and load bank names and setup, and connects one ModbusLoadBank per
 * configured address. The static m_This and Get() expose the most recently constructed form to
 * other code. The static lookups search m_LoadbankList by IP address or UID.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Xml.Serialization;
using System.Net.Sockets;
using System.Threading;
using System.IO.Compression;
using RxMSFunctions;

namespace Multi_View
{
    public partial class MultiView : Form
    {
        /// <summary>
        /// Shown in labVersion; the constructor appends " Simulator" to it first when
        /// m_SimulatorMode is set.
        /// </summary>
        public String m_Version = "Ver 1.05 11/18/25";
        private List<UdpClient> m_UDPClientList = new List<UdpClient>();
        
        private const int MONITOR_STATUS_PORT = 15463;

        public const int VERT_SPACING = 8;
        public const int HORIZ_SPACING = 12;
        private const int NUM_WIDTH = 55;

        private const string DEFAULT_GROUP = " ";

        /// <summary>
        /// Saved window width and height from GetRegistryVals; the constructor ignores them unless
        /// both are positive, so an unsaved 0 keeps the designer size.
        /// </summary>
        private int m_Width;
        private int m_Height;
        /// <summary>
        /// Nonzero means the window opens maximized, and the saved location is then not applied.
        /// </summary>
        private int m_Maximized;

        /// <summary>
        /// Saved top-left corner; it is applied only when both coordinates are positive.
        /// </summary>
        private int m_LocX;
        private int m_LocY;

        private const string LOGFILE_FNAME = "MultiView.log";
        private const string LASTGROUPDEF_FNAME = "GroupDefs.xml";

        private const string MV_WIDTH = "MVWidth";
        private const string MV_HEIGHT = "MVHeight";
        private const string MV_MAXIMIZED = "Maximized";
        private const string MV_LOCX = "MVLocX";
        private const string MV_LOCY = "MVLocY";

        private const string MV_SORT_COL = "MVSortCol";
        private const string MV_SORT_ORDER = "MVSortOrder";

        private const string MV_SITEIDWIDTH = "MVSiteIDWidth";

        private const string MV_LBSORT_COL = "MVLBSortCol";
        private const string MV_LBSORT_ORDER = "MVLBSortOrder";

        private const string MV_IPADDR = "IPAddr";

        private const string MV_PPVOLTS = "MVPPVolts";
        private const string MV_PGVOLTS = "MVPGVolts";
        private const string MV_CURRENT = "MVCurrent";
        private const string MV_ACFREQ = "MVACFreq";
        private const string MV_KVA = "MVKVA";
        private const string MV_KW = "MVKW";
        private const string MV_KVAR = "MVKVAR";
        private const string MV_PF = "MVPF";
        private const string MV_TOTKVA = "MVTotKVA";
        private const string MV_TOTKW = "MVTotKW";
        private const string MV_TOTKVAR = "MVTotKVAR";
        private const string MV_TOTKWRPERC = "MVTotKWPerc";
        private const string MV_TOTKVAPERC = "MVTotKVAPerc";
        private const string MV_TOTSIZE = "MVTotalSize";

        private const string MV_SAVELOG_FPATH = "MVSaveLogfileFPATH";

        private const string MV_WAVEFORM_CYCLES = "MVWaveformCycles";

        private const string MV_CALEXP = "CalExp";

        private const string MV_VTHD = "VTHD";
        private const string MV_ITHD = "ITHD";

        private const string MV_NEWSCRIPTSRC = "MV_NEWSCRIPTSRC";

        private const string MV_LBID = "MVLBID";
        private const string MV_LBIPADDR = "MVLBIPAddr";
        private const string MV_LBAPPLIEDKW = "MVLBAppliedKW";
        private const string MV_LBAPPLIEDKWPERC = "MVLBAppliedKWPerc";
        private const string MV_LBAPPLIEDKVAR = "MVLBAppliedKVAR";
        private const string MV_LBMEASKW = "MVLBMEASKW";
        private const string MV_LBMEASKVA = "MVLBMEASKVA";
        private const string MV_LBMEASKVAR = "MVLBMEASKVAR";
        private const string MV_LBPPVOLTS = "MVLBPPVolts";
        private const string MV_LBCURRENT = "MVLBCurrent";
        private const string MV_LBALARMSTATUS = "AlarmStatus";

        private const string MV_LBNAMEWIDTH = "MVLBNameWidth";
        private const string MV_LBIDWIDTH = "MVLBIDWidth";

        private const int DISPVALS_POLL_RATE_MS = 500;
        // A calibration date fewer than this many days ahead is painted yellow.
        private const int CALEXP_WARN_DAYS = 15;

        /// <summary>
        /// Column indexes into the grids; COL_SYSTEMID is the starting sort column for both the
        /// monitor and load bank grids.
        /// </summary>
        private const int COL_SYSTEMID = 1;
        private const int COL_STATUS = 4;
        private const int COL_L1L2Volts = 5;
        private const int COL_CALEXP = 38;
        private const int COL_LBALARM_STATUS = 15;

        private int m_MVSortCol = COL_SYSTEMID;
        /// <summary>
        /// The field initializer leaves the sort order at 0 until another value is assigned.
        /// </summary>
        private int m_MVSortOrder;

        private int m_MVSiteIDWidth;

        private int m_MVLBSortCol = COL_SYSTEMID;
        private int m_MVLBSortOrder;

        private Thread m_MonitorListThread;
        private Thread m_DispValsThread;

        private bool m_FormatComplete;

        private string m_LogFileFPath = "";

        /// <summary>
        /// This one-element array is replaced in the constructor by an array with one entry per
        /// m_MultiViewFields item, each set to 0.
        /// </summary>
        private int[] m_NumDecs = new int[1];

        private string m_DestFile = "";

        private float m_TotSize = float.MaxValue;

        private List<bool> m_CollapsedState = new List <bool>();

        private int m_RightMouseRow = -1;

        private MonitorGroupList m_GroupList = new MonitorGroupList();

        private bool m_ThreadExit;

        private bool m_FilterUnselected;

        private int m_WaveformCycles ;

        private bool m_NeedNewVer ;

        private bool m_InHouse;

        /// <summary>
        /// Assigned in the constructor and returned by Get(); it stays null until a MultiView has
        /// been constructed, and a second form would overwrite it.
        /// </summary>
        public static MultiView m_This;

        private TestScriptDialog m_TestScriptDialog;

        private List<TimeZoneInfo> m_TimeZones;    

        /// <summary>
        /// Created by CreateTables and used as the grids' data sources; being static, they are
        /// shared by every instance.
        /// </summary>
        private static DataView m_LocMonDataView;
        private static DataView m_LoadbankView;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PictureBox picLogo;
        private System.Windows.Forms.Label labVersion;
        private System.Windows.Forms.Label labHeading;
        private System.Windows.Forms.TabControl tabMultiView;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.Button butRefresh;
        private System.Windows.Forms.GroupBox gbColumns;
        private System.Windows.Forms.CheckBox chkPhaseKVAR;
        private System.Windows.Forms.CheckBox chkFreq;
        private System.Windows.Forms.CheckBox chkPhaseKW;
        private System.Windows.Forms.CheckBox chkTotalKVAR;
        private System.Windows.Forms.CheckBox chkPhaseKVA;
        private System.Windows.Forms.CheckBox chkCurrent;
        private System.Windows.Forms.CheckBox chkTotalKW;
        private System.Windows.Forms.CheckBox chkTotalKVA;
        private System.Windows.Forms.CheckBox chkPGVolts;
        private System.Windows.Forms.CheckBox chkPPVolts;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtSnapshotFieldNote;
        private System.Windows.Forms.Button butSnapshot;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtWCFieldNote;
        private System.Windows.Forms.Label labCycles;
        private System.Windows.Forms.TextBox edWCDuration;
        private System.Windows.Forms.Label labDuration;
        private System.Windows.Forms.Button butStopWC;
        private System.Windows.Forms.Button butStartWC;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.Button butStart;
        private System.Windows.Forms.Button butStop;
        private System.Windows.Forms.Button butClearLog;
        private System.Windows.Forms.Button butSaveLog;
        private System.Windows.Forms.TextBox txtLogs;
        private System.Windows.Forms.Button butViewLogFile;
        private System.Windows.Forms.Label labSnapshotStatus;
        private System.Windows.Forms.Label labWaveformStatus;
        private C1.Win.C1FlexGrid.C1FlexGrid gridMultiView;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.GroupBox grpSampleState;
        private RxMSFunctions.PictureButton butCapture;
        private System.Windows.Forms.Button butExport;
        private System.Windows.Forms.Button butNewSite;
        private System.Windows.Forms.CheckBox chkIPAddr;
        private System.Windows.Forms.CheckBox chkCalExp;
        private System.Windows.Forms.TextBox edTotSize;
        private System.Windows.Forms.Label labSize;
        private System.Windows.Forms.CheckBox chkTotalKWPerc;
        private System.Windows.Forms.CheckBox chkTotalKVAPerc;
        private System.Windows.Forms.Button butTestScript;
        private System.Windows.Forms.CheckBox chkITHD;
        private System.Windows.Forms.CheckBox chkVTHD;
        private System.Windows.Forms.Button butDownload;
        private System.Windows.Forms.CheckBox chkPhasePF;
        private System.Windows.Forms.TabPage tabPageLoadbank;
        private System.Windows.Forms.Button butLoadbankConfig;
        private C1.Win.C1FlexGrid.C1FlexGrid gridLoadbanks;
        private System.Windows.Forms.Button butLoadbankControl;
        private System.Windows.Forms.GroupBox grpLoadbankCols;
        private System.Windows.Forms.CheckBox chkLBAppKVAR;
        private System.Windows.Forms.CheckBox chkLBId;
        private System.Windows.Forms.CheckBox chkLBAppKWPerc;
        private System.Windows.Forms.CheckBox chkLBAppKW;
        private System.Windows.Forms.CheckBox chkLBIPAddr;
        private System.Windows.Forms.CheckBox chkLBPPVolts;
        private System.Windows.Forms.CheckBox chkLBAlarmStatus;
        private System.Windows.Forms.CheckBox chkLBCurrent;
        private System.Windows.Forms.GroupBox grpLoadBankButts;
        private System.Windows.Forms.CheckBox chkLBMeasKW;
        private System.Windows.Forms.CheckBox chkLBMeasKVAR;
        private System.Windows.Forms.CheckBox chkLBMeasKVA;
        private System.Windows.Forms.GroupBox grpLBTotApplied;
        private System.Windows.Forms.Label labTotKWPercVal;
        private System.Windows.Forms.Label labTotAmpsVal;
        private System.Windows.Forms.Label labTotKVARVal;
        private System.Windows.Forms.Label labTotKWVal;
        private System.Windows.Forms.Label labTotKWPerc;
        private System.Windows.Forms.Label labTotAmps;
        private System.Windows.Forms.Label labTotKVAR;
        private System.Windows.Forms.Label labTotKW;
        private System.Windows.Forms.Label labSetup;
        private System.Windows.Forms.Label labApplied;
        private System.Windows.Forms.Label labSafetyMaxVal;
        private System.Windows.Forms.Label labCapacityVal;
        private System.Windows.Forms.Label lab100PercVal;
        private System.Windows.Forms.Label labSafetyMax;
        private System.Windows.Forms.Label labCapacity;
        private System.Windows.Forms.Label lab100perc;
        private System.Windows.Forms.Label labSetupVal;
        private System.Windows.Forms.TabPage tabFieldNotes;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtFieldNote;
        private System.Windows.Forms.Button butSaveFieldNote;
        private System.Windows.Forms.GroupBox grpMenu;

        public MultiView()
        {
            // Must run first, because every following step sets properties on controls that
            // InitializeComponent creates.
            InitializeComponent();
            m_This = this;

            // Fills the size, location, sort and other saved fields before the checks below read
            // them.
            GetRegistryVals();
            if (m_Width > 0 && m_Height > 0)
            {
                Width = m_Width;
                Height = m_Height;
            }
            if (m_Maximized != 0)
            {
                WindowState = FormWindowState.Maximized;
            }
            else
            {
                // Manual start position is needed for Location to take effect; a window saved at a
                // negative X, such as on a screen left of the primary, is not restored to that
                // spot.
                StartPosition = FormStartPosition.Manual;
                if (m_LocX > 0 && m_LocY > 0)
                {
                    Location = new Point(m_LocX, m_LocY);
                }
            }

            // Builds the tables and the static views, which must exist before the grids bind to
            // them below.
            CreateTables();

            // Editing and single-column sorting are on and adding rows is off, so rows come only
            // from code that fills the table.
            gridMultiView.DataSource = m_LocMonDataView;
            gridMultiView.AllowEditing = true;
            gridMultiView.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.SingleColumn;
            gridMultiView.AllowAddNew = false;
            gridMultiView.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.FixedSingle;
            gridMultiView.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
            FormatMonitorsGrid();

            // The load bank grid gets the same settings as the monitor grid, but bound to its own
            // view.
            gridLoadbanks.DataSource = m_LoadbankView;
            gridLoadbanks.AllowEditing = true;
            gridLoadbanks.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.SingleColumn;
            gridLoadbanks.AllowAddNew = false;
            gridLoadbanks.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.FixedSingle;
            gridLoadbanks.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
            FormatLoadbankGrid();

            butStop.BackColor = Color.Red;
            butStart.BackColor = Color.Green;

            // Checked before labVersion is set so the label includes the suffix.
            if (m_SimulatorMode)
            {
                m_Version += " Simulator";
            }
            labVersion.Text = m_Version;
            labSnapshotStatus.Text = "";
            labWaveformStatus.Text = "";

            // Sized to match m_MultiViewFields so index i lines up with field i; each count starts
            // at 0.
            m_NumDecs = new int[m_MultiViewFields.Length];
            for (int i = 0; i < m_NumDecs.Length; i++)
            {
                m_NumDecs[i] = 0;
            }

            // Shows the current cycle count in the duration box.
            edWCDuration.Text = m_WaveformCycles.ToString();

            // Only whether the "InHouse2" value exists under UViewProgKey matters; its contents
            // are not read.
            if (Microsoft.Win32.Registry.GetValue(UViewProgKey, "InHouse2", null) == null)
            {
                m_InHouse = false;
            }
            else
            {
                m_InHouse = true;
            }

            // Sorted by standard UTC offset and then by ordinal display name. For example, two
            // zones at -05:00 are ordered by the character codes of their names. BaseUtcOffset
            // ignores daylight saving, so the order does not change with the season.
            m_TimeZones = new List<TimeZoneInfo>(TimeZoneInfo.GetSystemTimeZones());
            m_TimeZones.Sort((left, right) =>
            {
                int cmp = left.BaseUtcOffset.CompareTo(right.BaseUtcOffset);
                if (cmp != 0)
                {
                    return cmp;
                }
                return string.CompareOrdinal(left.DisplayName, right.DisplayName);
            });

            // Reads into m_GroupList by ref from the per-user app data folder returned by
            // GetMyAppDataFPath.
            MVGroupDefFile.Load(GetMyAppDataFPath(LASTGROUPDEF_FNAME), ref m_GroupList);

            m_LBNamesFile = new LoadBankNames.LoadBankNamesFile();
            m_LBNamesFile.Load();
            m_LoadBankSetupFile = new LoadBankSetupFile();
            m_LoadBankSetupFile.Load();

            m_LoadbankList = new List<ModbusLoadBank>();
            // Creates and connects one load bank per IP address, in list order. The UID list may
            // be shorter; for example, 3 addresses with 2 UIDs give the third load bank a UID of
            // "". Connect runs on the constructor's thread, so each connection happens before the
            // form is shown.
            for (int i = 0; i < m_LoadBankSetupFile.m_Setup.loadbanklist.Count; i++)
            {
                string ipAddr = m_LoadBankSetupFile.m_Setup.loadbanklist[i];
                string uid = "";
                if (i < m_LoadBankSetupFile.m_Setup.loadbankuidlist.Count)
                {
                    uid = m_LoadBankSetupFile.m_Setup.loadbankuidlist[i];
                }
                ModbusLoadBank loadBank = new ModbusLoadBank();
                loadBank.Connect(ipAddr, uid);
                m_LoadbankList.Add(loadBank);
            }
        }

        private void CreateTables()
        {
            // Each column's type comes from Type.GetType on the field's type string, so that
            // string must be a name it can resolve, such as "System.String". Column names must be
            // unique, or Columns.Add throws DuplicateNameException.
            m_LocMonTable = new DataTable("LocMonitorTable");

            for (int i = 0; i < m_MultiViewFields.Length; i++)
            {
                DataColumn newCol = new DataColumn();
                newCol.DataType = System.Type.GetType(m_MultiViewFields[i].type);
                newCol.ColumnName = m_MultiViewFields[i].field;
                newCol.ReadOnly = false;
                newCol.Unique = false;
                m_LocMonTable.Columns.Add(newCol);
            }

            // The grid binds to this view rather than to the table, so sorting applies to the view
            // while rows stay in the table.
            m_LocMonDataView = new DataView(m_LocMonTable);

            // Built the same way as the monitor table, from m_LoadbankFields.
            m_LoadbankTable = new DataTable("LoadbankTable");
            for (int i = 0; i < m_LoadbankFields.Length; i++)
            {
                DataColumn newCol = new DataColumn();
                newCol.DataType = System.Type.GetType(m_LoadbankFields[i].type);
                newCol.ColumnName = m_LoadbankFields[i].field;
                newCol.ReadOnly = false;
                newCol.Unique = false;
                m_LoadbankTable.Columns.Add(newCol);
            }

            m_LoadbankView = new DataView(m_LoadbankTable);

        }

        static public string GetMyAppDataFPath(string fname)
        {
            // LocalUserAppDataPath ends in a version folder and is created if absent; taking its
            // parent gives a path that stays the same when the version changes.
            return System.IO.Path.Combine(System.IO.Directory.GetParent(Application.LocalUserAppDataPath).FullName, fname);
        }

        /// <summary>
        /// Returns the form set in the constructor, or null before any has been built.
        /// </summary>
        static public MultiView Get()
        {
            return m_This;
        }

        /// <summary>
        /// Appends the text of each LoadbankAlarm whose bit overlaps the mask, in list order, each
        /// followed by CRLF. For example, a mask of 0x5 against entries with bits 0x1, 0x2 and 0x4
        /// yields the first and third texts. A mask of 0 returns "", and the result keeps a
        /// trailing CRLF.
        /// </summary>
        public static String GetAlarmsStr(UInt32 alarms)
        {
            String str = "";

            foreach( LoadbankAlarm alarm in LoadbankAlarmList )
            {
                if ((alarm.bit & alarms) != 0)
                {
                    str += alarm.alarmstr + "\r\n";
                }
            }

            return str;
        }

        /// <summary>
        /// Returns the first load bank whose GetIPAddr() equals ipaddr under ordinal,
        /// case-sensitive string comparison, or null if none matches. The early return for an empty
        /// list gives the same result the loop would.
        /// </summary>
        public static ModbusLoadBank GetModbusLoadBank(string ipaddr)
        {
            if (m_LoadbankList.Count == 0)
            {
                return null;
            }

            foreach (ModbusLoadBank m in m_LoadbankList)
            {
                if (m.GetIPAddr() == ipaddr)
                {
                    return m;
                }
            }
            return null;
        }

        /// <summary>
        /// Same search as GetModbusLoadBank, but compares GetUID() and returns the first match or
        /// null. Load banks without a UID in the setup were connected with "", so a lookup of ""
        /// can match them.
        /// </summary>
        public static ModbusLoadBank GetModbusLoadBankByUID(string uid)
        {
            if (m_LoadbankList.Count == 0)
            {
                return null;
            }

            foreach (ModbusLoadBank m in m_LoadbankList)
            {
                if (m.GetUID() == uid)
                {
                    return m;
                }
            }
            return null;
        }

    }
}
