// Stands in for the folder picker wrapper that the download dialog uses (FolderSelect.FolderSelectDialog),
// written over WinForms' FolderBrowserDialog.
using System.Windows.Forms;

namespace FolderSelect
{
    public class FolderSelectDialog
    {
        private FolderBrowserDialog m_Dialog = new FolderBrowserDialog();

        public string InitialDirectory
        {
            get { return m_Dialog.SelectedPath; }
            set { m_Dialog.SelectedPath = value; }
        }

        public string FileName
        {
            get { return m_Dialog.SelectedPath; }
        }

        public bool ShowDialog()
        {
            return m_Dialog.ShowDialog() == DialogResult.OK;
        }
    }
}
