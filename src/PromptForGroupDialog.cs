/*
 * Asks for a new group name, rejects blanks and names already in m_grouplist, and hands the
 * trimmed name back in m_newgroup with DialogResult.OK.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Multi_View
{
    public partial class PromptForGroupDialog : Form
    {
        /// <summary>
        /// The caller fills this with the existing group names before showing the dialog.
        /// </summary>
        public List<string> m_grouplist = new List<string>();
        public string m_newgroup = "";

        public PromptForGroupDialog()
        {
            InitializeComponent();
        }

        private void butNGOK_Click(object sender, EventArgs e)
        {
            string newgroup;
            newgroup = txtNewGroup.Text.Trim();
            if (newgroup == "")
            {
                MessageBox.Show("The group must be non-blank.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // The match is exact and case-sensitive, so "Main" and "main" are treated as different
            // groups.
            if (m_grouplist.Contains(newgroup))
            {
                MessageBox.Show("That group already exists.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            m_newgroup = newgroup;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void butNGCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
