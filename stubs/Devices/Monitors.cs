// Stand-in power monitors (placeholder: the monitor issue writes it).
using System;

namespace StandIn
{
    public static class Monitors
    {
        // Starts one stand-in monitor; disposing the result stops it.
        public static IDisposable Start(string spec)
        {
            throw new NotImplementedException("Monitor client library and stand-in monitors in stubs/");
        }

        // A console line for the monitors; false when it is not theirs.
        public static bool Command(string line)
        {
            return false;
        }
    }
}
