// Stands in for the maker's updater library notice (G3Updater.UpdateAvailDialog): tells the user that a
// newer version of the program is available.
using System;
using System.Windows.Forms;

namespace G3Updater
{
    public partial class UpdateAvailDialog : Form
    {
        public UpdateAvailDialog()
        {
            InitializeComponent();
        }

        private void butOK_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
