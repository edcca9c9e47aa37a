using System;
using System.Windows.Forms;

namespace Multi_View
{
    public partial class LoadbankSetup : Form
    {
        public LoadbankSetup()
        {
            InitializeComponent();
        }
    }
}
