/*
 * Shows the load bank setup and the live applied and available KW, and lets the user apply or
 * remove a load through MultiView's shared state and calls. Load sets the static m_Opened flag,
 * fills both panels and starts a timer that refreshes only the totals every 500 ms. FormClosed
 * stops the timer and clears the flag.
 */
using System;
using System.Windows.Forms;

namespace Multi_View
{
    public partial class LoadBankControlDialog : Form
    {
        /// <summary>
        /// Static, so it holds for any instance: true only between Load and FormClosed.
        /// </summary>
        public static bool m_Opened = false;

        public LoadBankControlDialog()
        {
            InitializeComponent();
        }

        private void LoadBankControlDialog_Load(object sender, EventArgs e)
        {
            m_Opened = true;
            RefreshSetup();
            RefreshTotals();
            timerRefresh.Start();
        }

        private void LoadBankControlDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            timerRefresh.Stop();
            m_Opened = false;
        }

        public void RefreshSetup()
        {
            LoadBankSetupInfo setup = MultiView.m_LoadBankSetupFile.m_Setup;
            labSetupVal.Text = setup.opvolts.ToString() + "V @ " + setup.opfreq.ToString() + "Hz";
            lab100PercVal.Text = setup.hundredpercpower.ToString("0");
            labSafetyMaxVal.Text = setup.safetymaxkw.ToString("0");
        }

        private void RefreshTotals()
        {
            float appliedkw = 0;
            // Only load banks whose Modbus values are valid add their appkw, so a bank without
            // valid readings adds nothing.
            foreach (ModbusLoadBank lb in MultiView.m_LoadbankList)
            {
                if (lb.ModbusValsValid())
                {
                    appliedkw += lb.GetModbusVals().appkw;
                }
            }
            labAppliedVal.Text = appliedkw.ToString("0");
            labAvailableVal.Text = MultiView.GetTotalKW().ToString("0");
        }

        private void timerRefresh_Tick(object sender, EventArgs e)
        {
            RefreshTotals();
        }

        private void butApply_Click(object sender, EventArgs e)
        {
            float load;
            if (!float.TryParse(edLoad.Text, out load) || load < 0)
            {
                MessageBox.Show("Enter the load as a number of KW or % of 100% Power.", "Invalid Load KW",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            float kw = load;
            if (radPerc.Checked)
            {
                // A percentage becomes KW by way of the setup's 100% power; for example, 50 with
                // hundredpercpower 400 gives 200 KW.
                kw = load * MultiView.m_LoadBankSetupFile.m_Setup.hundredpercpower / 100.0f;
            }

            // Each step returns at its first failure, so the blowers go on only after the status
            // and alarm checks pass, and the load is applied only after the blowers.
            if (!MultiView.VerifyLoadBankStatus(kw) || !MultiView.VerifyLoadBankAlarms())
            {
                return;
            }
            if (MultiView.TurnBlowersOn() < 0)
            {
                return;
            }
            if (MultiView.ApplyLoad(kw) < 0)
            {
                MessageBox.Show("Failed to apply the load to the load banks.\n\nPlease check your cabling and try again.", "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        private void butRemove_Click(object sender, EventArgs e)
        {
            // Removing the load means applying 0 KW, with no status, alarm or blower step first.
            if (MultiView.ApplyLoad(0) < 0)
            {
                MessageBox.Show("Failed to remove the load from the load banks.\n\nPlease check your cabling and try again.", "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        private void butClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
