/*
 * Shows the active alarms of the load bank whose IP is in m_IPAddr, or "No Active Alarms" when
 * there are none.
 */
using System;
using System.Windows.Forms;

namespace Multi_View
{
    public partial class LoadbankAlarmsDialog : Form
    {
        /// <summary>
        /// Set this before the dialog is shown, because Load reads it.
        /// </summary>
        public string m_IPAddr = "";

        public LoadbankAlarmsDialog()
        {
            InitializeComponent();
        }

        private void LoadbankAlarmsDialog_Load(object sender, EventArgs e)
        {
            labIPAddr.Text = "Load Bank " + m_IPAddr;
            ModbusLoadBank lb = MultiView.GetModbusLoadBank(m_IPAddr);
            string alarms = "";
            // When the bank is not in the list or its Modbus values are not valid yet, alarms
            // stays empty.
            if (lb != null && lb.ModbusValsValid())
            {
                alarms = MultiView.GetAlarmsStr(lb.GetAlarms());
            }
            // This also covers a bank whose alarm string comes back empty.
            if (alarms == "")
            {
                alarms = "No Active Alarms";
            }
            txtAlarms.Text = alarms;
        }

        private void butOK_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
