using System;
using System.Linq;
using G3Live;
using System.Threading;
using System.Data.SqlTypes;
using System.Runtime.InteropServices;

namespace Multi_View
{
    public class ModbusLoadBank
    {
        ///////////////////////////////////////
        // REGISTERS FOR SETTING EXECUTIVE VALUES
        ///////////////////////////////////////
        private const int REGID_GATEWAY_VER = 0;
        private const int REGID_MODBUS_VER = 1;
        private const int REGID_LOAD_ACCEPTREJECT = 89;
        private const int REGID_LOAD_ACCEPTSYNC = 90;
        private const int REGID_NOM_VOLTAGE = 4000;
        private const int REGID_NOM_FREQ = 4001;
        private const int REGID_OP_VOLTAGE = 4002;
        private const int REGID_OP_FREQ = 4003;
        private const int REGID_CONN_MODE = 4004;
        private const int REGID_REQ_RESLOAD = 4057;
        private const int REGID_REQ_INDLOAD = 4059;
        private const int REGID_REQ_CAPLOAD = 4061;

        ///////////////////////////////////////
        // REGISTER SETUP CONSTANTS
        ///////////////////////////////////////
        public const ushort REGVAL_CONNMODE_THREEPHASE = 3;
        public const ushort REGVAL_CONNMODE_PHASE_AC = 5;
        public const ushort REGVAL_CONNMODE_PHASE_AB_C = 6;

        ///////////////////////////////////////
        // OTHER CONSTANTS
        ///////////////////////////////////////
        public const int POLLING_TASK_RATE_MS = 500;


        ///////////////////////////////////////
        // formatted modbus message rxd from controller
        ///////////////////////////////////////
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct MODBUS_MSG
        {
            //////////////////////
            // NOMINAL SETUP
            //////////////////////
            public ushort nomvolts;     // V
            public ushort nomfreq;      // Hz
            public ushort opvolts;      // V
            public ushort opfreq;       // Hz
            public ushort connmode;     // Connection Mode
            public ushort lbcount;      // Load Bank Count
            public ushort syswdog;      // System Watchdog

            //////////////////////
            // MEASURED LOAD
            //////////////////////
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            public ushort[] ph1;  // Place Holder
            public uint systatus;  // System Status
            public uint alarms;    // System Alarms bit mapped value
            public uint l1l2volts; // 3-phase voltage 1st phase
            public uint l2l3volts; // 3-phase voltage 2nd phase
            public uint l3l1volts; // 3-phase voltage 3rd phase
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public ushort[] ph2;  // Place Holder
            public int l1amps;    // L1 measured amps
            public int l2amps;    // L2 measured amps
            public int l3amps;    // L3 measured amps
            public int l1reacamps;    // L1 measured reactive amps
            public int l2reacamps;    // L2 measured reactive amps
            public int l3reacamps;    // L3 measured reactive amps
            public int l1appamps; // L1 apparent amps
            public int l2appamps; // L2 apparent amps
            public int l3appamps; // L3 apparent amps
            public short pf; // Power Factor
            public ushort freq;  // Frequency in Hz * 100
            public int measkw;      // Measured Watts * 100
            public int measkvar;      // Measured VARs * 100
            public int measkva;      // Measured VA * 100
            // Capability values
            public uint appkw;       // Applied Watts * 100
            public uint appkvarl;   // Applied Lag Vars * 100
            public uint appkvarc;   // Applied Cap Vars * 100
            public uint reqkw;      // Requested Watts * 100
            public uint reqkvarl;   // Requested Lag Vars * 100
            public uint reqkvarc;   // Requested Cap Vars * 100
            public uint availkw;    // Available Watts * 100
            public uint availkvarl; // Available Lag Vars * 100
            public uint availkvarc; // Available Cap Vars * 100
            public uint minkwstep;    // Min Load Control KW step resolution * 100
            public uint minkvarlstep; // Min Load Control KVAR Lag step resolution * 100
            public uint minkvarcstep; // Min Load Control KVAR Cap step resolution * 100
        } // MODBUS_MSG;

        public struct ModbusVals_t
        {
            //////////////////////
            // NOMINAL SETUP
            //////////////////////
            public ushort nomvolts;     // V
            public ushort nomfreq;      // Hz
            public ushort opvolts;      // V
            public ushort opfreq;       // Hz
            public ushort connmode;     // Connection Mode
            public ushort lbcount;      // Load Bank Count
            public ushort syswdog;      // System Watchdog

            //////////////////////
            // MEASURED LOAD
            //////////////////////
            public uint systatus;  // System Status
            public uint alarms;    // System Alarms bit mapped value
            public float l1l2volts; // 3-phase voltage 1st phase
            public float l2l3volts; // 3-phase voltage 2nd phase
            public float l3l1volts; // 3-phase voltage 3rd phase
            public float l1amps;    // L1 measured amps
            public float l2amps;    // L2 measured amps
            public float l3amps;    // L3 measured amps
            public float l1reacamps;    // L1 measured reactive amps
            public float l2reacamps;    // L2 measured reactive amps
            public float l3reacamps;    // L3 measured reactive amps
            public float l1appamps; // L1 apparent amps
            public float l2appamps; // L2 apparent amps
            public float l3appamps; // L3 apparent amps
            public float pf; // Power Factor
            public float freq;  // Frequency in Hz
            public float measkw;      // Measured Watts
            public float measkvar;      // Measured VARs
            public float measkva;      // Measured VA
            // Capability values
            public float appkw;       // Applied Watts
            public float appkvarl;   // Applied Lag Vars
            public float appkvarc;   // Applied Cap Vars
            public float reqkw;      // Requested Watts
            public float reqkvarl;   // Requested Lag Vars
            public float reqkvarc;   // Requested Cap Vars
            public float availkw;    // Available Watts
            public float availkvarl; // Available Lag Vars
            public float availkvarc; // Available Cap Vars
            public float minkwstep;    // Min Load Control KW step resolution
            public float minkvarlstep; // Min Load Control KVAR Lag step resolution
            public float minkvarcstep; // Min Load Control KVAR Cap step resolution
            //////////////////////
            // STATIC VALUES - read once at startup
            //////////////////////
            public ushort gatewayver;
            public ushort modbusver;
            public byte[] uid;
            public ushort model;

        } // MODBUS_MSG Vals;

        private byte[] m_modbusmsgbuff;
        private string m_IPAddress = "";
        private string m_UID = "";
        private G3Client m_G3Client;
        
        private System.Threading.Thread m_Thread;
        private bool m_ThreadExit;
        private bool m_ThreadDone;

        public string m_ManufacturerName = "";
        public string m_ProductCode = "";
        public string m_VersionNumber = "";

        private bool m_Connected;
        private ModbusVals_t m_ModbusVals;
        private readonly object m_ModbusValsLock = new object();
        private bool m_ModbusValsValid;
        private bool m_Selected;

        public float m_AppliedResLoad;
        public float m_AppliedIndLoad;
        public float m_AppliedCapLoad;

        public ModbusLoadBank()
        {
            m_Connected = false;
            m_Selected = false;
            m_IPAddress = "";
            m_UID = "";
            m_G3Client = null;
            m_Thread = null;
        }



        ///////////////////////////////////////////////
        // POLLING THREAD
        private void UpdateModbusVals() {

                // The buffer filled by the last register read is reinterpreted as MODBUS_MSG. The
                // device sends big-endian words, so every field is byte-swapped before it is
                // scaled.
                MODBUS_MSG m = GetObject<MODBUS_MSG>();
                ///////////////////////////////
                // Nominal Voltage
                m_ModbusVals.nomvolts = SwapByteU16(m.nomvolts);
                ///////////////////////////////
                // Nominal Frequency
                m_ModbusVals.nomfreq = SwapByteU16(m.nomfreq);
                ///////////////////////////////
                // Operating Voltage
                m_ModbusVals.opvolts = SwapByteU16(m.opvolts);
                ///////////////////////////////
                // Operating Frequency
                m_ModbusVals.opfreq = SwapByteU16(m.opfreq);
                ///////////////////////////////
                // Connection Mode
                m_ModbusVals.connmode = SwapByteU16(m.connmode);
                ///////////////////////////////
                // Load Bank Count
                m_ModbusVals.lbcount = SwapByteU16(m.lbcount);
                ///////////////////////////////
                // System watchdog
                m_ModbusVals.syswdog = SwapByteU16(m.syswdog);
                ///////////////////////////////
                // System status
                m_ModbusVals.systatus = SwapByteU32(m.systatus);
                ///////////////////////////////
                // System Alarms
                m_ModbusVals.alarms = SwapByteU32(m.alarms);
                ///////////////////////////////
                // 3-phase voltage L1-L2
                m_ModbusVals.l1l2volts = (float)SwapByteU32(m.l1l2volts) / 10.0F;
                ///////////////////////////////
                // 3-phase voltage L2-L3
                m_ModbusVals.l2l3volts = (float)SwapByteU32(m.l2l3volts) / 10.0F;
                ///////////////////////////////
                // 3-phase voltage L3-L1
                m_ModbusVals.l3l1volts = (float)SwapByteU32(m.l3l1volts) / 10.0F;
                ///////////////////////////////
                // L1 measured amps
                m_ModbusVals.l1amps = (float)SwapByteI32(m.l1amps) / 100.0F;
                ///////////////////////////////
                // L2 measured amps
                m_ModbusVals.l2amps = (float)SwapByteI32(m.l2amps) / 100.0F;
                ///////////////////////////////
                // L3 measured amps
                m_ModbusVals.l3amps = (float)SwapByteI32(m.l3amps) / 100.0F;
                ///////////////////////////////
                // L1 reactive amps
                m_ModbusVals.l1reacamps = (float)SwapByteI32(m.l1reacamps) / 100.0F;
                ///////////////////////////////
                // L2 reactive amps
                m_ModbusVals.l2reacamps = (float)SwapByteI32(m.l2reacamps) / 100.0F;
                ///////////////////////////////
                // L3 reactive amps
                m_ModbusVals.l3reacamps = (float)SwapByteI32(m.l3reacamps) / 100.0F;
                ///////////////////////////////
                // L1 apparent amps
                m_ModbusVals.l1appamps = (float)SwapByteI32(m.l1appamps) / 100.0F;
                ///////////////////////////////
                // L2 apparent amps
                m_ModbusVals.l2appamps = (float)SwapByteI32(m.l2appamps) / 100.0F;
                ///////////////////////////////
                // L3 apparent amps
                m_ModbusVals.l3appamps = (float)SwapByteI32(m.l3appamps) / 100.0F;
                ///////////////////////////////
                // Power Factor
                m_ModbusVals.pf = (float)SwapByteI16(m.pf) / 100.0F;
                ///////////////////////////////
                // Measured Frequency
                m_ModbusVals.freq = (float)SwapByteU16(m.freq) / 100.0F;
                ///////////////////////////////
                // Measured KW
                m_ModbusVals.measkw = (float)SwapByteI32(m.measkw) / 100.0F;
                ///////////////////////////////
                // Measured KVAR
                m_ModbusVals.measkvar = (float)SwapByteI32(m.measkvar) / 100.0F;
                ///////////////////////////////
                // Measured KVA
                m_ModbusVals.measkva = (float)SwapByteI32(m.measkva) / 100.0F; 
                ///////////////////////////////
                // Applied KW
                m_ModbusVals.appkw = (float)SwapByteU32(m.appkw) / 100.0F;
                ///////////////////////////////
                // Applied KW lag VAR
                m_ModbusVals.appkvarl = (float)SwapByteU32(m.appkvarl) / 100.0F;
                ///////////////////////////////
                // Applied KW cap VAR
                m_ModbusVals.appkvarc = (float)SwapByteU32(m.appkvarc) / 100.0F;
                ///////////////////////////////
                // Requested KW
                m_ModbusVals.reqkw = (float)SwapByteU32(m.reqkw) / 100.0F;
                ///////////////////////////////
                // Requested KW lag VAR
                m_ModbusVals.reqkvarl = (float)SwapByteU32(m.reqkvarl) / 100.0F;
                ///////////////////////////////
                // Requested KW cap VAR
                m_ModbusVals.reqkvarc = (float)SwapByteU32(m.reqkvarc) / 100.0F;
                ///////////////////////////////
                // Available KW
                m_ModbusVals.availkw = (float)SwapByteU32(m.availkw) / 100.0F;
                ///////////////////////////////
                // Available KW lag VAR
                m_ModbusVals.availkvarl = (float)SwapByteU32(m.availkvarl) / 100.0F;
                ///////////////////////////////
                // Available KW cap VAR
                m_ModbusVals.availkvarc = (float)SwapByteU32(m.availkvarc) / 100.0F;
                ///////////////////////////////
                // Min KW step
                m_ModbusVals.minkwstep = (float)SwapByteU32(m.minkwstep) / 100.0F;
                ///////////////////////////////
                // Min KW lag VAR step
                m_ModbusVals.minkvarlstep = (float)SwapByteU32(m.minkvarlstep) / 100.0F;
                ///////////////////////////////
                // Min KW cap VAR step
                m_ModbusVals.minkvarcstep = (float)SwapByteU32(m.minkvarcstep) / 100.0F;
                ///////////////////////////////////
                // Modbus Values are Valid
                ///////////////////////////////////
                m_ModbusValsValid = true;
        }

        private ushort SwapByteU16(ushort val)
        {
            // This reverses the two bytes of a 16-bit word; for example 0x1234 becomes 0x3412.
            return (ushort)(((val << 8) + (val >> 8)));

        }
        private short SwapByteI16(short val)
        {
            // The casts to ushort keep the shifts unsigned, so a negative value does not carry its
            // sign bits into the result.
            return (short)((((ushort)val << 8) + ((ushort)val >> 8)));

        }
        private uint SwapByteU32(uint val)
        {
            // This reverses all four bytes; for example 0x11223344 becomes 0x44332211. The masked
            // parts do not overlap, so adding them is the same as OR-ing them.
            return ((val & 0x000000ff) << 24) + 
                ((val & 0x0000ff00) << 8) + 
                ((val & 0x00ff0000) >>8) + 
                ((val & 0xff000000) >> 24);

        }
        private int SwapByteI32(int val)
        {
            // The arithmetic is done as uint so the right shifts stay logical, and the result is
            // then reinterpreted as int.
            return (int)((((uint)val & 0x000000ff) << 24) +
                (((uint)val & 0x0000ff00) << 8) +
                (((uint)val & 0x00ff0000) >> 8) +
                (((uint)val & 0xff000000) >> 24));

        }

        /// <summary>
        /// The unique ID is read first, and the version read is skipped if it fails. This returns 0
        /// only when both reads succeed.
        /// </summary>
        private int ReadStaticModbusVals()
        {
            int lRet = ReadUniqueIDModel(ref m_ModbusVals.uid, ref m_ModbusVals.model);
            if (lRet < 0)
            {
                return lRet;
            }
            lRet = ReadVers(ref m_ModbusVals.gatewayver, ref m_ModbusVals.modbusver);
            return lRet;
        }

        private void PollingThread()
        {
            // The receive buffer is sized exactly to the packed layout of MODBUS_MSG, so the
            // register read fills every field that GetObject reinterprets.
            int len = Marshal.SizeOf(default(MODBUS_MSG));
            m_modbusmsgbuff = new byte[len];

            while (!m_ThreadExit)
            {
                try
                {
                    // While disconnected, each pass of the loop creates a new client and tries
                    // again every POLLING_TASK_RATE_MS.
                    if (!m_Connected)
                    {
                        m_ManufacturerName = "";
                        m_ProductCode = "";
                        m_VersionNumber = "";

                        //////////////////////////////
                        // Create the G3Client Object
                        m_G3Client = new G3Client(m_IPAddress);

                        //////////////////////////////
                        // Connect to the Controller
                        if (m_G3Client.ConnectModbus() >= 0)
                        {
                            System.Console.WriteLine("Modbus Connected.");
                            m_Connected = true;
                            if (ReadStaticModbusVals() == 0)
                            {
                                // check that connected uid matches...
                                string ReadUid = SiteAnalyzer.Utils.MACToString(m_ModbusVals.uid);
                                
                                if (ReadUid != m_UID)
                                {
                                    m_Connected = false;
                                    m_IPAddress = "0.0.0.0";
                                    m_G3Client.Disconnect();
                                }
                                else if (((MultiView.m_LoadBankSetupFile.m_Setup.loadbankuidlist.Contains(m_UID))) && (MultiView.m_LoadBankSetupFile.m_Setup.configloadbanks))
                                {
                                    uint appliedresload = 0;
                                    int ret = LBModbusCommands.ReadAppliedLoadValues(m_G3Client, ref appliedresload);

                                    if (ret >= 0 && (appliedresload == 0))
                                    {
                                        // The steps run in order, and each one runs only if the
                                        // one before it succeeded: accept sync, then operating
                                        // voltage, then frequency, then three-phase mode.
                                        ret = SetLoadAcceptSync(1);
                                        if (ret >= 0)
                                        {
                                            ret = SetOpVoltage(MultiView.m_LoadBankSetupFile.m_Setup.opvolts);
                                        }
                                        if (ret >= 0)
                                        {
                                            ret = SetOpFreq(MultiView.m_LoadBankSetupFile.m_Setup.opfreq);
                                        }
                                        if (ret >= 0)
                                        {
                                            ret = SetConnectionMode(ModbusLoadBank.REGVAL_CONNMODE_THREEPHASE); // 3
                                        }
                                    }
                                }
                                if (m_Connected)
                                {
                                    m_G3Client.ReadModbusDeviceID(ref m_ManufacturerName, ref m_ProductCode, ref m_VersionNumber);
                                }

                            }
                            else
                            {
                                // The ID could not be checked: drop the link and try again on the next pass.
                                m_Connected = false;
                                m_G3Client.Disconnect();
                            }
                        }
                    }
                    
                    if (m_Connected)
                    {
                        int count = m_G3Client.ReadModbusRegs(REGID_NOM_VOLTAGE, m_modbusmsgbuff);
                        if (count >= 0)
                        {
                            // Marshall Message from Byte Array
                            lock (m_ModbusValsLock)
                            {
                                UpdateModbusVals();
                            }
                        }
                        else
                        {
                            m_ModbusValsValid = false;
                            // disconnect if disconnected...
                            if (count != -99)  // -99 means caller was using modbus - this is ok to continue...
                            {
                                System.Console.WriteLine("Modbus Disconnected.");
                                m_G3Client.Disconnect();
                                m_Connected = false;
                            }
                        }
                    }
                    // The sleep is inside the try block, so an interrupt from Disconnect is caught
                    // here and the loop then checks m_ThreadExit.
                    System.Threading.Thread.Sleep(POLLING_TASK_RATE_MS);
            
                }
                catch (Exception)
                {
                }
                
            }
        }
        public bool ModbusValsValid()
        {
            return m_ModbusValsValid;
        }
        public ModbusVals_t GetModbusVals()
        {
            // This returns a copy of the struct, taken while the polling thread is not rewriting
            // it. The uid array inside it is still shared by reference with this object.
            lock (m_ModbusValsLock)
            {
                return m_ModbusVals;
            }

        }
        public int GetLoadAcceptReject(ref ushort val)
        {
            if (!m_Connected)
            {
                return -1;
            }
            ushort regval = 0;
            int lRet = m_G3Client.ReadModbusRegU16(REGID_LOAD_ACCEPTREJECT, ref regval);
            if (lRet >= 0)
            {
                // The client decodes the register's big-endian bytes, as it encodes the values
                // that the Set methods pass in.
                val = regval;
            }
            return lRet;
        }
        public int SetLoadAcceptReject(ushort val)
        {
            if (!m_Connected)
            {
                return -1;
            }
            return m_G3Client.WriteModbusRegU16(REGID_LOAD_ACCEPTREJECT, val);
        }
        public int GetLoadAcceptSync(ref ushort val)
        {
            if (!m_Connected)
            {
                return -1;
            }
            ushort regval = 0;
            int lRet = m_G3Client.ReadModbusRegU16(REGID_LOAD_ACCEPTSYNC, ref regval);
            if (lRet >= 0)
            {
                val = regval;
            }
            return lRet;
        }
        public int SetLoadAcceptSync(ushort val)
        {
            if (!m_Connected)
            {
                return -1;
            }
            return m_G3Client.WriteModbusRegU16(REGID_LOAD_ACCEPTSYNC, val);
        }

        public int SetOpVoltage(ushort val)
        {
            if (!m_Connected)
            {
                return -1;
            }
            return m_G3Client.WriteModbusRegU16(REGID_OP_VOLTAGE, val);
        }
        public int SetOpFreq(ushort val)
        {
            if (!m_Connected)
            {
                return -1;
            }
            return m_G3Client.WriteModbusRegU16(REGID_OP_FREQ, val);
        }



        public int SetRequestedResLoad(float resload)
        {
            if (!m_Connected)
            {
                return -1;
            }
            
            // The load is written in hundredths; for example 12.5 becomes 1250. The client puts
            // it on the wire high word first, as the bank reads it.
            uint mlload = (uint)(resload * 100);
            return m_G3Client.WriteModbusRegU32(REGID_REQ_RESLOAD, mlload);
        }
        public int SetConnectionMode(ushort mode)
        {
            if (!m_Connected)
            {
                return -1;
            }
            
            return m_G3Client.WriteModbusRegU16(REGID_CONN_MODE, mode);

        }

        public int SetRequestedIndLoad(float indload)
        {
            if (!m_Connected)
            {
                return -1;
            }
            // The value is scaled to hundredths, as the resistive load is. A negative float cast
            // to uint has no defined result in unchecked code.
            uint mlload = (uint)(indload * 100);
            return m_G3Client.WriteModbusRegU32(REGID_REQ_INDLOAD, mlload);
        }
        public int SetRequestedCapLoad(float capload)
        {
            if (!m_Connected)
            {
                return -1;
            }
            uint mlload = (uint)(capload * 100);
            return m_G3Client.WriteModbusRegU32(REGID_REQ_CAPLOAD, mlload);
        }
        public bool LoadActive()
        {
            // The status bits are read from the last polled values, so these results can be stale
            // when ModbusValsValid is false.
            return (m_ModbusVals.systatus & 0x01) != 0;

        }

        public bool AlarmActive()
        {
            return (m_ModbusVals.systatus & 0x02) != 0;

        }
        public bool RemoteModeActive()
        {
            return (m_ModbusVals.systatus & 0x04) != 0;

        }
        public bool BlowerOn()
        {
            return (m_ModbusVals.systatus & 0x08) != 0;

        } 
        public bool SinglePhaseMode()
        {
            return (m_ModbusVals.systatus & 0x010) != 0;

        } 
            
        public bool MasterLoadOn()
        {
            return (m_ModbusVals.systatus & 0x020) != 0;

        } 
        public bool LoadUnavailable()
        {
            return (m_ModbusVals.systatus & 0x4000) != 0;

        }
        public bool ControlPowerOn()
        {
            return (m_ModbusVals.systatus & 0x8000) != 0;

        }

        ///////////////////////////////////////////////
        // Alarms
        public uint GetAlarms()
        {
            return m_ModbusVals.alarms;

        }


        public bool AlarmAirFailure()
        {
            return (m_ModbusVals.alarms & 0x01) != 0;

        }
        public bool AlarmOverTemperature()
        {
            return (m_ModbusVals.alarms & 0x02) != 0;

        }
        public bool AlarmFanOverVoltage()
        {
            return (m_ModbusVals.alarms & 0x04) != 0;

        }
        public bool AlarmOverVoltage()
        {
            return (m_ModbusVals.alarms & 0x08) != 0;

        }
        public bool AlarmVoltageImbalance()
        {
            return (m_ModbusVals.alarms & 0x10) != 0;

        }
        public bool AlarmCurrentImbalance()
        {
            return (m_ModbusVals.alarms & 0x20) != 0;

        }







        private int ReadUniqueIDModel(ref byte[] id, ref ushort model)
        {
            
            if (!m_Connected)
            {
                return -1;
            }
            return LBModbusCommands.ReadUniqueIDModel(m_G3Client, ref id, ref model);
  
        }
        private int ReadVers(ref ushort gatewayver, ref ushort modbusver)
        {
            if (!m_Connected)
            {
                return -1;
            }
            byte[] Buffer = new byte[4];
            int lret = m_G3Client.ReadModbusRegs(REGID_GATEWAY_VER, Buffer);
            if (lret < 0)
            {
                return lret;
            }
            // The registers arrive big-endian, so each version is assembled high byte first from
            // the raw buffer rather than by using SwapByteU16.
            gatewayver = (ushort)((Buffer[0] << 8) + Buffer[1]);
            modbusver = (ushort)((Buffer[2] << 8) + Buffer[3]);
            return 0;

        }
        public int SetRequestedLoad(float resload, float indload, float capload)
        {
            if (!m_Connected)
            {
                return -1;
            }
            
            // If any step fails, the later ones are skipped. The loads already written stay in
            // place, and the first error code is returned.
            int ret = SetRequestedResLoad(resload);
            if (ret >= 0)
            {
                ret = SetRequestedIndLoad(indload);
            }
            if (ret >= 0)
            {
                ret = SetRequestedCapLoad(capload);
            }
            return ret;
        }

        public string GetIPAddr()
        {
            return m_IPAddress;
        }
        public string GetUID()
        {
            return m_UID;
        }
        public bool Connected()
        {
            return m_Connected;
        }
        public int Connect(string ipaddress, string uid)
        {
            // The address and UID are stored even when a thread is already running. The running
            // poller picks them up the next time it reconnects.
            m_IPAddress = ipaddress;
            m_UID = uid;

            if (m_Thread != null)
            {
                return -1;
            }

            m_ThreadExit = false;
            // build and activate new thread
            m_Thread = new Thread(PollingThread);
            m_Thread.Start();
            return 0;
        }
        public void Disconnect()
        {
            ///////////////////////////////////
            // Exit polling thread
            m_ThreadExit = true;
            // Interrupt wakes the thread from its sleep so it can see the exit flag without
            // waiting out the polling period. The method blocks until the thread has ended, then
            // closes the link it left open, so that Connect can start a new one.
            m_Thread.Interrupt();
            while (m_Thread.IsAlive)
            {
                System.Threading.Thread.Sleep(10);
            }
            m_Thread = null;
            if (m_Connected)
            {
                m_G3Client.Disconnect();
                m_Connected = false;
            }
        }


         public T GetObject<T>()
        {
            // The buffer is pinned so the garbage collector cannot move it while PtrToStructure
            // copies from its address.
            GCHandle handle = GCHandle.Alloc(m_modbusmsgbuff, GCHandleType.Pinned);
            T theStructure = (T)Marshal.PtrToStructure(
                handle.AddrOfPinnedObject(), typeof(T));
            handle.Free();
            return theStructure;
        }


        
    }  // class ModbusLoadBank

}  // namespace Multi-View
