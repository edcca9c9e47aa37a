// Stand-in devices: one console program that plays the power monitors and the Modbus load banks,
// each on its own loopback address, for Multi-View to find and drive. Not the real devices.
using System;
using System.Threading;

namespace StandIn
{
    public static class Program
    {
        // StandInDevices monitor=SPEC ... loadbank=SPEC ...  (see Monitors.Start and LoadBanks.Start)
        public static void Main(string[] args)
        {
            foreach (string arg in args)
            {
                if (arg.StartsWith("monitor="))
                    Monitors.Start(arg.Substring("monitor=".Length));
                else if (arg.StartsWith("loadbank="))
                    LoadBanks.Start(arg.Substring("loadbank=".Length));
                else
                    Console.WriteLine("unknown argument: " + arg);
            }
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (!Monitors.Command(line) && !LoadBanks.Command(line))
                    Console.WriteLine("unknown command: " + line);
            }
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
