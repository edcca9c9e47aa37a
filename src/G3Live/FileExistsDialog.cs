using System;
using System.Windows.Forms;

namespace G3Live
{
    // Asks what to do with a file to download that is already in the destination folder.

    public partial class FileExistsDialog : Form
    {
        public enum FileExistsResult
        {
            FED_CANCEL,
            FED_OVERWRITE,
            FED_OVERWRITE_FILE,
            FED_SYNC
        }

        public bool m_SyncAvailable;
        private FileExistsResult m_Result = FileExistsResult.FED_CANCEL;

        public FileExistsDialog()
        {
            InitializeComponent();
        }

        public void SetFilePath(string path)
        {
            edFilePath.Text = path;
        }

        public FileExistsResult GetResult()
        {
            return m_Result;
        }

        private void FileExistsDialog_Load(object sender, EventArgs e)
        {
            // Sync appends only what is new, so it is offered only when the monitor's file matches
            // the start of the local one.
            butSync.Enabled = m_SyncAvailable;
        }

        private void butOverwriteAll_Click(object sender, EventArgs e)
        {
            m_Result = FileExistsResult.FED_OVERWRITE;
            Close();
        }

        private void butOverwrite_Click(object sender, EventArgs e)
        {
            m_Result = FileExistsResult.FED_OVERWRITE_FILE;
            Close();
        }

        private void butSync_Click(object sender, EventArgs e)
        {
            m_Result = FileExistsResult.FED_SYNC;
            Close();
        }

        private void butCancel_Click(object sender, EventArgs e)
        {
            m_Result = FileExistsResult.FED_CANCEL;
            Close();
        }
    }
}
