using System;
using System.Windows.Forms;

namespace Multi_View
{
    public partial class MultiView : Form
    {
        /// <summary>
        /// Where the status query goes; null sends it to each interface's own broadcast address.
        /// </summary>
        public static string m_BroadcastAddress;

        private void MultiView_Load(object sender, EventArgs e)
        {
            throw new NotImplementedException("Main window: the missing MultiView members");
        }

        private void MultiView_Paint(object sender, PaintEventArgs e)
        {
            throw new NotImplementedException("Main window: the missing MultiView members");
        }

        private void MultiView_Resize(object sender, EventArgs e)
        {
            throw new NotImplementedException("Main window: the missing MultiView members");
        }

        private void MultiView_SizeChanged(object sender, EventArgs e)
        {
            throw new NotImplementedException("Main window: the missing MultiView members");
        }

        private void UpdateColumns(object sender, EventArgs e)
        {
            throw new NotImplementedException("Main window: the missing MultiView members");
        }

        private void UpdateLBColumns(object sender, EventArgs e)
        {
            throw new NotImplementedException("Main window: the missing MultiView members");
        }

        private int AddLocMonitor(string monid, string group, Int64 ipaddr, string siteid, string status)
        {
            throw new NotImplementedException("Main window: the missing MultiView members");
        }

        private string ConvertMonStatus(Int32 status)
        {
            throw new NotImplementedException("Main window: the missing MultiView members");
        }

        private T GetObject<T>(byte[] data)
        {
            throw new NotImplementedException("Main window: the missing MultiView members");
        }

        private void DrawForm()
        {
            throw new NotImplementedException("Main window: the missing MultiView members");
        }

        private void BroadcastMonStatus()
        {
            throw new NotImplementedException("Main window: the missing MultiView members");
        }

        private void AppendLogFile(string logEntry)
        {
            throw new NotImplementedException("Main window: the missing MultiView members");
        }

        private void ClearLogFile()
        {
            throw new NotImplementedException("Main window: the missing MultiView members");
        }
    }
}
