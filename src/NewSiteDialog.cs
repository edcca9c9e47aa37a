/*
 * Collects a new site's ID, a setup file path and a set-time flag, and keeps the path and flag in
 * the registry under MultiView.ProgKey between runs. The constructor loads the stored values into
 * the controls. The browse button and leaving the path box write the path back at once. Create
 * checks the ID through ValidateSiteID, which uses ValidSiteID. Callers then read m_NewSiteID,
 * m_SetupFPath and m_SetTime.
 */
using System;
using System.Windows.Forms;

namespace Multi_View
{
    public partial class NewSiteDialog : Form
    {
        public class Mon
        {
            public string m_SystemID;
            public long m_IPAddr;
        }
        const string SETUP_PATH_KEY = "SetupPath";
        const string NEWSITE_SETTIME_KEY = "SetTime";
        public bool m_Canceled = true;
        public string m_SetupFPath = "";
        public string m_NewSiteID = "";
        public bool m_SetTime;

        //---------------------------------
        public NewSiteDialog()
        {
            InitializeComponent();
            // Registry.GetValue returns null when the key itself is absent, so writing an empty
            // value first creates the key before the read below.
            if (Microsoft.Win32.Registry.GetValue(MultiView.ProgKey, SETUP_PATH_KEY, "") == null)
                Microsoft.Win32.Registry.SetValue(MultiView.ProgKey, SETUP_PATH_KEY, "");
            m_SetupFPath = (string)Microsoft.Win32.Registry.GetValue(MultiView.ProgKey, SETUP_PATH_KEY, "");
            txtSetupFPath.Text = m_SetupFPath;

            if (Microsoft.Win32.Registry.GetValue(MultiView.ProgKey, NEWSITE_SETTIME_KEY, "") == null)
                Microsoft.Win32.Registry.SetValue(MultiView.ProgKey, NEWSITE_SETTIME_KEY, "");
            // The flag is stored as the int 1 or 0 by butOK_Click, so any nonzero value counts as
            // checked.
            m_SetTime = ((int)Microsoft.Win32.Registry.GetValue(MultiView.ProgKey, NEWSITE_SETTIME_KEY, 0) != 0);
            chkSetTime.Checked = m_SetTime;
        }
        //------------------------------------------------------------------
        private void butBrowseSetupFPath_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            string sf;
            int i;

            sf = txtSetupFPath.Text;
            // Only a path with a backslash past index 0 sets the start folder:
            // "C:\Sites\a.RxSetup" gives index 8 and opens in "C:\Sites".
            i = sf.LastIndexOf("\\");
            if (i > 0)
                ofd.InitialDirectory = sf.Substring(0, i);

            ofd.Filter = "RxSetup|*.RxSetup";

            if (ofd.ShowDialog(this) == DialogResult.OK)
            {
                sf = ofd.FileName.Trim();
                m_SetupFPath = sf;
                // The chosen path is saved right away, so it persists even if the dialog is then
                // cancelled.
                Microsoft.Win32.Registry.SetValue(MultiView.ProgKey, SETUP_PATH_KEY, sf);
                txtSetupFPath.Text = sf;
            }
            ofd.Dispose();
        }

        //-------------------------------------------------------
        private void butCancel_Click(object sender, EventArgs e)
        {
            m_NewSiteID = "";
            m_Canceled = true;
            this.Close();
        }

        private void butOK_Click(object sender, EventArgs e)
        {
            int settimeval;
            m_Canceled = false;
            if (ValidateSiteID())
            {
                // Stored as an int so the constructor's (int) cast can read it back.
                if (chkSetTime.Checked) settimeval = 1;
                else settimeval = 0;
                Microsoft.Win32.Registry.SetValue(MultiView.ProgKey, NEWSITE_SETTIME_KEY, settimeval);
                // Re-trimming is harmless, because ValidateSiteID has already written the trimmed
                // text back into the box.
                m_NewSiteID = txtSiteID.Text.Trim();
                m_SetTime = chkSetTime.Checked;
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }
        //--------------------------------------------------------------
        public bool ValidSiteID(string siteid)
        {
            // "." and ".." are rejected as whole names only, so "a.b" still passes.
            if (siteid == ".." || siteid == ".")
                return (false);
            char[] invalid = { '\\', '/', ':', '*', '?', '"', '<', '>', '|' };
            if (siteid.IndexOfAny(invalid) >= 0)
                return (false);
            int end = siteid.Length;

            // Every character must fall in 32..126, which is printable ASCII; tabs, newlines and
            // non-ASCII letters fail. An empty string passes this loop, but ValidateSiteID rejects
            // blanks first.
            for (int i = 0; i < end; i++)
            {
                if (siteid[i] < 32 || siteid[i] > 126)
                    return (false);
            }

            return (true);
        }
        //--------------------------------------------------------------
        private bool ValidateSiteID()
        {
            // Trims in place, so the user sees the exact text that was checked.
            txtSiteID.Text = txtSiteID.Text.Trim();
            if (txtSiteID.Text == "")
            {
                MessageBox.Show("The Site ID must be non-blank.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return (false);
            }
            // The limit is 19 characters, since a 20-character ID fails this test.
            if (txtSiteID.Text.Length >= 20)
            {
                MessageBox.Show("The Site ID must be less than 20 characters long.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return (false);
            }

            if (!ValidSiteID(txtSiteID.Text))
            {
                MessageBox.Show("Invalid Site ID.\nMust be printable ASCII characters and\ncannot include \\ / : * ? \" < > | characters.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return (false);
            }
           
            return (true);
        }

        private void txtSetupFPath_Leave(object sender, EventArgs e)
        {
            string sf;
            sf = txtSetupFPath.Text.Trim();
            m_SetupFPath = sf;
            // Saves on every focus loss, including an empty path.
            Microsoft.Win32.Registry.SetValue(MultiView.ProgKey, SETUP_PATH_KEY, sf);
            txtSetupFPath.Text = sf;
        }
    }
}
