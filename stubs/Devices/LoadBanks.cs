// Stand-in Modbus load banks (placeholder: the load bank issue writes it).
using System;

namespace StandIn
{
    public static class LoadBanks
    {
        // Starts one stand-in load bank; disposing the result stops it.
        public static IDisposable Start(string spec)
        {
            throw new NotImplementedException("Load banks: Modbus TCP in the client, stand-in load banks");
        }

        // A console line for the load banks; false when it is not theirs.
        public static bool Command(string line)
        {
            return false;
        }
    }
}
