using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;

namespace Multi_View
{
    /// <summary>
    /// Writes the grid to a CSV file and tells the user how it went.
    /// </summary>
    public partial class ExportStatusDialog : Form
    {
        public ExportStatusDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Writes the shown columns' captions, then one line per row (group rows too) with the
        /// values as the grid displays them. Columns of width 0 are hidden ones, and a value of
        /// Single.MaxValue is shown as a blank cell.
        /// </summary>
        public void ExportFile(string path, C1FlexGrid grid)
        {
            edFile.Text = path;
            try
            {
                int rows = 0;
                using (StreamWriter sw = new StreamWriter(path))
                {
                    List<int> cols = new List<int>();
                    List<string> fields = new List<string>();
                    for (int c = 0; c < grid.Cols.Count; c++)
                    {
                        if (grid.Cols[c].Visible && grid.Cols[c].Width > 0)
                        {
                            cols.Add(c);
                            fields.Add(CsvField(grid.Cols[c].Caption));
                        }
                    }
                    sw.WriteLine(string.Join(",", fields));
                    for (int r = grid.Rows.Fixed; r < grid.Rows.Count; r++)
                    {
                        fields.Clear();
                        foreach (int c in cols)
                        {
                            object val = grid.Rows[r][c];
                            fields.Add((val is float && (float)val == Single.MaxValue) ? "" : CsvField(grid.GetDataDisplay(r, c)));
                        }
                        sw.WriteLine(string.Join(",", fields));
                        rows++;
                    }
                }
                labStatus.Text = rows + " rows exported to:";
            }
            catch (Exception expt)
            {
                Console.WriteLine(expt);
                labStatus.Text = "Export failed: " + expt.Message;
            }
        }

        // A field holding a comma, quote or line break is quoted, its quotes doubled.
        private static string CsvField(string str)
        {
            if (str == null)
                return "";
            if (str.IndexOfAny(new char[] { ',', '"', '\r', '\n' }) < 0)
                return str;
            return "\"" + str.Replace("\"", "\"\"") + "\"";
        }

        private void butOK_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
