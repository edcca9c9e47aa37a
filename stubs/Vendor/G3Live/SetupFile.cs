// Stands in for the monitor maker's setup file reader (G3Live.SetupFile). A .RxSetup file here is
// plain text, one "name=value" line per setting: "devtype=N" names the monitor type it is for, every
// other name is a field of MSG_SYS_CONFIG or MSG_ALARM_CONFIG.
using System;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace G3Live
{
    public class SetupFile
    {
        private int m_DevType;

        public SetupFile(int devtype)
        {
            m_DevType = devtype;
        }

        // Returns 0, or -1 when the file cannot be read, is for another monitor type or names an unknown setting.
        public int Load(string fpath, ref MSG_SYS_CONFIG sysconfig, ref MSG_ALARM_CONFIG alarmcfg)
        {
            object sys = sysconfig;
            object alarm = alarmcfg;
            try
            {
                foreach (string line in File.ReadAllLines(fpath))
                {
                    if (line.Trim() == "")
                        continue;
                    int eq = line.IndexOf('=');
                    string name = line.Substring(0, eq).Trim();
                    string value = line.Substring(eq + 1).Trim();
                    if (name == "devtype")
                    {
                        if (Convert.ToInt32(value) != m_DevType)
                            return -1;
                        continue;
                    }
                    object target = (typeof(MSG_SYS_CONFIG).GetField(name) != null) ? sys : alarm;
                    FieldInfo field = target.GetType().GetField(name);
                    field.SetValue(target, Convert.ChangeType(value, field.FieldType, CultureInfo.InvariantCulture));
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return -1;
            }
            sysconfig = (MSG_SYS_CONFIG)sys;
            alarmcfg = (MSG_ALARM_CONFIG)alarm;
            return 0;
        }
    }
}
