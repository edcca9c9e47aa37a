using System;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;

namespace Multi_View
	{
  public partial class MultiView : System.Windows.Forms.Form
    {
    private void gridLoadbanks_AfterEdit(object sender, RowColEventArgs e)
      {
      // Only column 0 edits are saved; column 1 holds the loadbank ID the nickname is stored
      // against.
      if (e.Col == 0) // Nickname being edited
        {
        // Get the Nickname
        string strNickName = (string)gridLoadbanks.Rows[e.Row][0];
        // Get the loadbank ID
        string strLoadbankID = (string)gridLoadbanks.Rows[e.Row][1];
        // Add to the LoadbankNames database
        m_LBNamesFile.m_LBNames.Add(strLoadbankID, strNickName);
        // Save the LoadbankNames data
        m_LBNamesFile.Save();
        }
      }
    private void MultiView_ResizeEnd(object sender, EventArgs e)
      {
      // Redraw once the resize drag finishes, not on every size step.
      Refresh();
      }

    protected override void Dispose(bool disposing)
      {
      if (disposing && (components != null))
        {
        components.Dispose();
        }
      base.Dispose(disposing);
      }
    }
	}
