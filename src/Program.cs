using System;
using System.Windows.Forms;

namespace Multi_View
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new MultiView());
        }
    }
}
