/*
 * Static helpers that turn named gateway queries and settings into G3Client register reads and
 * writes at fixed Modbus addresses. Each call goes straight to the client and passes its integer
 * status back, so callers must check that status before trusting values returned through ref
 * parameters. The class keeps no state between calls.
 */
using System;
using G3Live;

namespace Multi_View
{
  class LBModbusCommands
  {
    private const int REGID_LOAD_ACCEPTREJECT = 89;
    private const int REGID_LOAD_ACCEPTSYNC = 90;
    private const int REGID_GATEWAY_VER = 0;
    private const int REGID_MODBUS_VER = 1;
    /// <summary>
    /// Registers at 4000 and above that are read as 32-bit values sit two addresses apart
    /// (4009/4011, 4013/4015/4017), because each one spans two 16-bit Modbus registers.
    /// </summary>
    private const int REGID_NOM_VOLTAGE = 4000;
    private const int REGID_NOM_FREQ = 4001;
    private const int REGID_OP_VOLTAGE = 4002;
    private const int REGID_OP_FREQ = 4003;
    private const int REGID_CONN_MODE = 4004;
    private const int REGID_SYSTEM_STATUS = 4009;
    private const int REGID_SYSTEM_ALARMS = 4011;
    private const int REGID_L1L2_VOLTS = 4013;
    private const int REGID_L2L3_VOLTS = 4015;
    private const int REGID_L3L1_VOLTS = 4017;
    private const int REGID_PF = 4043;
    private const int REGID_FREQ = 4044;
    private const int REGID_APP_RESLOAD = 4051;
    private const int REGID_APP_INDLOAD = 4053;
    private const int REGID_APP_CAPLOAD = 4055;
    private const int REGID_REQ_RESLOAD = 4057;
    private const int REGID_REQ_INDLOAD = 4059;
    private const int REGID_REQ_CAPLOAD = 4061;
    private const int REGID_AVAIL_RESLOAD = 4063;
    private const int REGID_AVAIL_INDLOAD = 4065;
    private const int REGID_AVAIL_CAPLOAD = 4067;
    private const int REGID_MIN_RESLOAD = 4069;
    private const int REGID_MIN_INDLOAD = 4071;
    private const int REGID_MIN_CAPLOAD = 4073;
    private const int REGID_UID = 4175;


    /// <summary>
    /// Reads both version words in one request starting at register 0. On a negative status it
    /// returns early and leaves both outputs unchanged.
    /// </summary>
    public static int GetVers(G3Client g3c, ref UInt16 gatewayver, ref UInt16 modbusver)
    {
      byte[] bytes = new byte[4];

      int status = g3c.ReadModbusRegs(REGID_GATEWAY_VER, bytes);
      if (status < 0)
      {
        return status;
      }

      // Each 16-bit value is big-endian, high byte first. For example, bytes 0x01, 0x02 give
      // 0x0102 = 258.
      gatewayver = (UInt16)((UInt16)(bytes[0] << 8) + bytes[1]);
      modbusver = (UInt16)((UInt16)(bytes[2] << 8) + bytes[3]);
      return 0;
    }

    public static int GetLoadAcceptReject(G3Client g3c, ref UInt16 ushortval)
    {
      return g3c.ReadModbusRegU16(REGID_LOAD_ACCEPTREJECT, ref ushortval);
    }

    public static int SetLoadAcceptReject(G3Client g3c, UInt16 ushortval)
    {
      return g3c.WriteModbusRegU16(REGID_LOAD_ACCEPTREJECT, ushortval);
    }

    public static int GetLoadAcceptSync(G3Client g3c, ref UInt16 ushortval)
    {
      return g3c.ReadModbusRegU16(REGID_LOAD_ACCEPTSYNC, ref ushortval);
    }

    public static int SetLoadAcceptSync(G3Client g3c, UInt16 ushortval)
    {
      return g3c.WriteModbusRegU16(REGID_LOAD_ACCEPTSYNC, ushortval);
    }

    public static int GetNomVoltage(G3Client g3c, ref UInt16 ushortval)
    {
      return g3c.ReadModbusRegU16(REGID_NOM_VOLTAGE, ref ushortval);
    }

    public static int GetNomFrequency(G3Client g3c, ref UInt16 ushortval)
    {
      return g3c.ReadModbusRegU16(REGID_NOM_FREQ, ref ushortval);
    }

    public static int GetOpVoltage(G3Client g3c, ref UInt16 ushortval)
    {
      return g3c.ReadModbusRegU16(REGID_OP_VOLTAGE, ref ushortval);
    }

    public static int SetOpVoltage(G3Client g3c, UInt16 ushortval)
    {
      return g3c.WriteModbusRegU16(REGID_OP_VOLTAGE, ushortval);
    }

    public static int GetOpFreq(G3Client g3c, ref UInt16 ushortval)
    {
      return g3c.ReadModbusRegU16(REGID_OP_FREQ, ref ushortval);
    }

    public static int SetOpFreq(G3Client g3c, UInt16 ushortval)
    {
      return g3c.WriteModbusRegU16(REGID_OP_FREQ, ushortval);
    }

    public static int GetConnMode(G3Client g3c, ref UInt16 ushortval)
    {
      return g3c.ReadModbusRegU16(REGID_CONN_MODE, ref ushortval);
    }

    public static int SetConnMode(G3Client g3c, UInt16 ushortval)
    {
      return g3c.WriteModbusRegU16(REGID_CONN_MODE, ushortval);
    }

    public static int GetSystemStatus(G3Client g3c, ref UInt32 uintval)
    {
      return g3c.ReadModbusRegU32(REGID_SYSTEM_STATUS, ref uintval);
    }

    public static int GetSystemAlarms(G3Client g3c, ref UInt32 uintval)
    {
      return g3c.ReadModbusRegU32(REGID_SYSTEM_ALARMS, ref uintval);
    }

    /// <summary>
    /// Reads the three line-to-line voltages in the order L1-L2, L2-L3, L3-L1 and stops at the
    /// first nonzero status. The array is always reallocated, so after a failure the readings that
    /// were not reached stay 0.
    /// </summary>
    public static int GetVoltageValues(G3Client g3c, ref UInt32[] uintvals)
    {
      uintvals = new UInt32[3];
      int status = g3c.ReadModbusRegU32(REGID_L1L2_VOLTS, ref uintvals[0]);
      if (status == 0)
      {
        status = g3c.ReadModbusRegU32(REGID_L2L3_VOLTS, ref uintvals[1]);
      }
      if (status == 0)
      {
        status = g3c.ReadModbusRegU32(REGID_L3L1_VOLTS, ref uintvals[2]);
      }
      return status;
    }

    /// <summary>
    /// Reads only the applied resistive load register. The inductive and capacitive registers are
    /// not read here.
    /// </summary>
    public static int ReadAppliedLoadValues(G3Client g3c, ref UInt32 appres)
    {
      return g3c.ReadModbusRegU32(REGID_APP_RESLOAD, ref appres);
    }
    
    /// <summary>
    /// Reads 8 bytes starting at REGID_UID: the first six are the unique ID and the last two are
    /// the model number. On a negative status neither id nor model is assigned.
    /// </summary>
    public static int ReadUniqueIDModel(G3Client g3c, ref Byte[] id, ref UInt16 model)
    {
      byte[] bytes = new byte[8];
      int status = g3c.ReadModbusRegs(REGID_UID, bytes);
      if (status >= 0)
      {
        id = new Byte[6];
        id[0] = bytes[0];
        id[1] = bytes[1];
        id[2] = bytes[2];
        id[3] = bytes[3];
        id[4] = bytes[4];
        id[5] = bytes[5];
        // The model number is big-endian like the version words. For example, bytes 0x00, 0x2A
        // give model 42.
        model = (ushort)((bytes[6] << 8) + bytes[7]);
      }
      return status;
    }

  }
}
