using System;
using System.Windows.Forms;

namespace Multi_View
{
    public partial class LoadBankControlDialog : Form
    {
        public static bool m_Opened = false;

        public LoadBankControlDialog()
        {
            InitializeComponent();
        }

        public void RefreshSetup()
        {
            throw new NotImplementedException("Load banks: LoadBankControlDialog");
        }
    }
}
