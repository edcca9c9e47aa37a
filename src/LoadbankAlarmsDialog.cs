using System;
using System.Windows.Forms;

namespace Multi_View
{
    public partial class LoadbankAlarmsDialog : Form
    {
        public string m_IPAddr = "";

        public LoadbankAlarmsDialog()
        {
            InitializeComponent();
        }
    }
}
