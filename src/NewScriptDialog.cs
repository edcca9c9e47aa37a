/*
 * Collects a source test-script file, a destination path, and a description and revision, then
 * writes a TestScriptFile to the destination. Choosing a source reads it with
 * TestScriptDialog.ReadTestScriptFile. A non-negative result makes it the template, and its desc
 * and rev fill the text boxes. Create copies the text boxes into that template, or into a new
 * TestScriptFile, and writes it with TestScriptDialog.WriteTestScriptFile. The dialog ends with OK
 * only after a successful write.
 */
using System;
using System.Windows.Forms;

namespace Multi_View
{
    public partial class NewScriptDialog : Form
    {
        public string m_SourceScriptPath;
        public string m_DestScriptPath;
        public string m_Desc;
        public string m_Rev;
        /// <summary>
        /// Template read from the source file, or null when no source loaded; Create overwrites
        /// only its desc and rev before writing it out.
        /// </summary>
        public TestScriptFile m_TestScriptFile;
        bool m_ScriptLoaded;

        public NewScriptDialog()
        {
            InitializeComponent();
        }

        private void butSource_Click(object sender, EventArgs e)
        {
			OpenFileDialog f = new OpenFileDialog();
			f.InitialDirectory = "";

			// If the stored path is invalid and GetDirectoryName throws, the exception is only
			// logged and the dialog opens at its default folder.
			string initialPath = m_SourceScriptPath;
			try
			{
				initialPath = System.IO.Path.GetDirectoryName(initialPath);
				f.InitialDirectory = initialPath;
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex);
			}
            f.Filter = "Test Script File (.TestScript ,.TestScript)|*.TestScript;*.TestScript";
			// A name that does not exist is accepted here; the File.Exists check below then skips
			// loading, so no template is kept.
			f.CheckFileExists = false;
			if (f.ShowDialog(this) != System.Windows.Forms.DialogResult.OK)
				return;
			m_SourceScriptPath = f.FileName;
			txtSourcePath.Text = m_SourceScriptPath;
            // Cleared before the load attempt, so a missing file or failed read leaves the flag
            // false and no template instead of keeping the previous source's.
            m_ScriptLoaded = false;
            m_TestScriptFile = null;
            if (System.IO.File.Exists(m_SourceScriptPath)) { 
                m_TestScriptFile = new TestScriptFile();
                if (TestScriptDialog.ReadTestScriptFile(m_SourceScriptPath, ref m_TestScriptFile) >= 0)
                {
                    m_ScriptLoaded = true;
                    txtSourcePath.Text = m_SourceScriptPath;
                    txtScriptDesc.Text = m_TestScriptFile.desc;
                    txtScriptRev.Text = m_TestScriptFile.rev;
                }
            }
        }

        private void NewScriptDialog_Load(object sender, EventArgs e)
        {

        }

        private void butDestination_Click(object sender, EventArgs e)
        {
			SaveFileDialog f = new SaveFileDialog();
            if (m_DestScriptPath != "")
            {
                f.InitialDirectory = System.IO.Path.GetDirectoryName(m_DestScriptPath);
            }
            f.Filter = "Test Script File (.TestScript ,.TestScript)|*.TestScript;*.TestScript";
            f.CheckFileExists = false;
            // Prefills the previously chosen file name so reopening the picker starts from the
            // last choice.
            f.FileName = System.IO.Path.GetFileName(m_DestScriptPath);
            
            if (f.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                return;
			m_DestScriptPath = f.FileName;
			tstDestPath.Text = m_DestScriptPath;
        }

        private void txtScriptDesc_Leave(object sender, EventArgs e)
        {

        }

        private void txtScriptRev_Leave(object sender, EventArgs e)
        {

        }

        private void butCreate_Click(object sender, EventArgs e)
        {
            // Only the destination is required; without a loaded source a blank TestScriptFile is
            // created below.
            if (string.IsNullOrEmpty(m_DestScriptPath))
            {
                MessageBox.Show("Please choose a Destination file.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (m_TestScriptFile == null)
            {
                m_TestScriptFile = new TestScriptFile();
            }
	        m_TestScriptFile.desc = txtScriptDesc.Text;
	        m_TestScriptFile.rev = txtScriptRev.Text;
            // A negative return means failure; the dialog stays open so another destination can be
            // chosen.
            if (TestScriptDialog.WriteTestScriptFile(m_DestScriptPath, m_TestScriptFile) < 0)
            {
                MessageBox.Show("Unable to write Test Script file:\r\n" + m_DestScriptPath, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

	        this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void butCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
