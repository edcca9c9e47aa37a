/*
 * The dialog stores which button closed it in m_Result, which callers read through GetResult;
 * Merge and Replace also copy the checkbox into m_Always. Closing by any other means leaves the
 * result at CANCEL.
 */
using System;
using System.Windows.Forms;

namespace G3Live
{
    // Asks what to do when the monitor's field notes differ from the ones already downloaded.

    public partial class FieldNotesExistsDialog : Form
    {
        public enum Result
        {
            CANCEL,
            MERGE,
            REPLACE
        }

        public bool m_Always;
        private Result m_Result = Result.CANCEL;

        public FieldNotesExistsDialog()
        {
            InitializeComponent();
        }

        public Result GetResult()
        {
            return m_Result;
        }

        private void butMerge_Click(object sender, EventArgs e)
        {
            m_Result = Result.MERGE;
            m_Always = chkAlways.Checked;
            Close();
        }

        private void butReplace_Click(object sender, EventArgs e)
        {
            m_Result = Result.REPLACE;
            m_Always = chkAlways.Checked;
            Close();
        }

        private void butCancel_Click(object sender, EventArgs e)
        {
            // Cancel leaves m_Always as it was, so the checkbox does not count.
            m_Result = Result.CANCEL;
            Close();
        }
    }
}
