/*
 * Starts the Multi-View window. When a value follows a -broadcast argument, that value is first
 * stored as the broadcast address.
 */
using System;
using System.Windows.Forms;

namespace Multi_View
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            int index = Array.IndexOf(args, "-broadcast");
            if ((index >= 0) && (index + 1 < args.Length))
                MultiView.m_BroadcastAddress = args[index + 1];
            Application.Run(new MultiView());
        }
    }
}
