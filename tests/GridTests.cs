/*
 * Drives MultiView's monitor and load bank grids the way a user would, on the UI thread. It calls
 * the protected Control event raisers (OnMouseDown, OnMouseUp, OnMouseMove, OnDoubleClick) through
 * reflection, at points worked out from column widths and row heights. WithMonitors builds a fresh
 * window for each test, fills it through the private AddLocMonitor and hands the test the monitor
 * grid. SetValue then writes readings straight into the static m_LocMonTable. The assertions read
 * back grid rows, node rows and private fields such as the sort column, so they depend on those
 * private names.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Multi_View;
using Xunit;

namespace MultiView.Tests
{
    // The main window's grids driven the way a user drives them, through MultiView's own handlers.
    public class GridTests
    {
        /// <summary>
        /// Includes Static so the same lookups also reach static members such as m_LocMonTable,
        /// which SetValue reads with a null instance.
        /// </summary>
        private const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;

        /// <summary>
        /// Reads a field by name through reflection; pass null for a static field.
        /// </summary>
        private static object Get(Multi_View.MultiView mv, string name)
        {
            return typeof(Multi_View.MultiView).GetField(name, Any).GetValue(mv);
        }

        /// <summary>
        /// A private method that throws surfaces here wrapped in a TargetInvocationException, as
        /// with any MethodInfo.Invoke.
        /// </summary>
        private static object Call(Multi_View.MultiView mv, string name, params object[] args)
        {
            return typeof(Multi_View.MultiView).GetMethod(name, Any).Invoke(mv, args);
        }

        /// <summary>
        /// Calls one of Control's protected event raisers, so the grid's own overrides and every
        /// subscribed handler run as they would for real input.
        /// </summary>
        private static void On(Control c, string method, EventArgs e)
        {
            typeof(Control).GetMethod(method, Any).Invoke(c, new object[] { e });
        }

        // The centre of a cell, from the column widths and row heights (no scrolling, no collapsed rows).
        private static Point Cell(C1FlexGrid grid, int row, int col)
        {
            // Hidden columns take no space, so they are skipped; every row is counted, header row
            // 0 included. Example: visible widths 20 and 80 with row heights 20 and 18 give
            // Cell(grid, 1, 1) = (20 + 40, 20 + 9) = (60, 29).
            int x = 0;
            for (int c = 0; c < col; c++)
            {
                if (grid.Cols[c].Visible)
                    x += grid.Cols[c].Width;
            }
            int y = 0;
            for (int r = 0; r < row; r++)
                y += grid.Rows[r].Height;
            return new Point(x + grid.Cols[col].Width / 2, y + grid.Rows[row].Height / 2);
        }

        /// <summary>
        /// A press then a release at the same point, both with the given click count, which the
        /// grid sees as one click.
        /// </summary>
        private static void Click(C1FlexGrid grid, Point p, int clicks = 1)
        {
            On(grid, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, clicks, p.X, p.Y, 0));
            On(grid, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, clicks, p.X, p.Y, 0));
        }

        private static int RowOf(C1FlexGrid grid, string systemid)
        {
            // Starts below the header and skips node rows, so only a monitor's data row can match;
            // -1 means no data row has that id.
            for (int r = 1; r < grid.Rows.Count; r++)
            {
                if (!grid.Rows[r].IsNode && (string)grid.Rows[r]["SystemID"] == systemid)
                    return r;
            }
            return -1;
        }

        // Runs the test on the UI thread with a main window holding the given monitors (id, group, status).
        private static void WithMonitors(Action<Multi_View.MultiView, C1FlexGrid> test, params string[][] monitors)
        {
            Ui.Run(() =>
            {
                Multi_View.MultiView mv = new Multi_View.MultiView();
                try
                {
                    // Each monitor gets the next address value, so no two share one; the site id
                    // is "Site" plus the monitor id.
                    long ip = 0x7F000801;
                    foreach (string[] m in monitors)
                        Call(mv, "AddLocMonitor", m[0], m[1], ip++, "Site" + m[0], m[2]);
                    // The window is never shown; the test works on the grid its constructor built.
                    test(mv, (C1FlexGrid)Get(mv, "gridMultiView"));
                }
                finally
                {
                    // Disposed even when an assertion throws, so no window outlives its test.
                    mv.Dispose();
                }
            });
        }

        private static void SetValue(string systemid, string column, object value)
        {
            // The table is static, so every MultiView built in the process shares it.
            DataTable table = (DataTable)Get(null, "m_LocMonTable");
            foreach (DataRow dr in table.Rows)
            {
                // Every row with that id is set; a monitor listed in several groups has one row
                // per group.
                if ((string)dr["SystemID"] == systemid)
                    dr[column] = value;
            }
        }

        [Fact]
        public void GroupsGetOneNodeRowEachWithTheirSumsAndCollapseOnDoubleClick()
        {
            WithMonitors((mv, grid) =>
            {
                // Group A holds M1 and M3, so its node shows 2.5 + 1 = 3.5 kW; group B holds only
                // M2, so its node shows 4 kW.
                SetValue("M1", "TotalKW", 2.5f);
                SetValue("M2", "TotalKW", 4f);
                SetValue("M3", "TotalKW", 1f);
                SetValue("M1", "TotalKVA", 3f);
                // Level 0 subtotals, with one call for each summed column; both calls share the
                // same node rows.
                Call(mv, "AddSubtotals", 0, "TotalKW");
                Call(mv, "AddSubtotals", 0, "TotalKVA");

                // Node rows come out in group order, A before B, each directly above its group's
                // data rows.
                List<int> nodes = Enumerable.Range(1, grid.Rows.Count - 1).Where(r => grid.Rows[r].IsNode).ToList();
                Assert.Equal(2, nodes.Count);
                Assert.Equal(nodes[0] + 1, Math.Min(RowOf(grid, "M1"), RowOf(grid, "M3")));
                Assert.Equal(nodes[1] + 1, RowOf(grid, "M2"));
                Assert.Equal(3.5f, grid.Rows[nodes[0]]["TotalKW"]);
                Assert.Equal(4f, grid.Rows[nodes[1]]["TotalKW"]);
                // M3's kVA is still the not-available marker and is left out of the sum.
                Assert.Equal(3f, grid.Rows[nodes[0]]["TotalKVA"]);

                // Column 1 of group A's node row; the click makes it the current row, so the
                // double-click acts on it.
                Point node = Cell(grid, nodes[0], 1);
                Click(grid, node);
                On(grid, "OnDoubleClick", EventArgs.Empty);
                Assert.True(grid.Rows[nodes[0]].Node.Collapsed);
                // Once A collapses, its data rows take no space, so the point one node-row height
                // below A's node falls on B's node.
                Assert.Equal(nodes[1], grid.HitTest(node.X, node.Y + grid.Rows[nodes[0]].Height).Row);
            }, new[] { "M1", "A", "Sampling" }, new[] { "M2", "B", "Sampling" }, new[] { "M3", "A", "Sampling" });
        }

        [Fact]
        public void HeaderClickSortsTheRowsAndTogglesTheOrder()
        {
            WithMonitors((mv, grid) =>
            {
                // Joins the SystemIDs of the data rows from top to bottom, skipping node rows.
                Func<string> order = () => string.Join(",", Enumerable.Range(1, grid.Rows.Count - 1)
                    .Where(r => !grid.Rows[r].IsNode).Select(r => (string)grid.Rows[r]["SystemID"]));
                Point header = Cell(grid, 0, 1);
                Click(grid, header);
                string first = order();
                Assert.Equal(1, Get(mv, "m_MVSortCol"));
                // An m_MVSortOrder of 0 is taken as ascending; the direction of the first click is
                // read back rather than assumed.
                Assert.Equal((int)Get(mv, "m_MVSortOrder") == 0 ? "M1,M2,M3" : "M3,M2,M1", first);
                Click(grid, header);
                // A second click on the same header reverses whatever order the first gave.
                Assert.Equal(string.Join(",", Enumerable.Reverse(first.Split(','))), order());

                // Column 4 holds the status text. Ascending order is Halted (M1), Logs Full (M3),
                // Sampling (M2), so M1,M3,M2, or the reverse.
                Click(grid, Cell(grid, 0, 4));
                Assert.Equal(4, Get(mv, "m_MVSortCol"));
                Assert.Equal((int)Get(mv, "m_MVSortOrder") == 0 ? "M1,M3,M2" : "M2,M3,M1", order());
            }, new[] { "M2", " ", "Sampling" }, new[] { "M1", " ", "Halted" }, new[] { "M3", " ", "Logs Full" });
        }

        [Fact]
        public void OwnerDrawColoursStatusCellsAndBlanksMissingReadings()
        {
            WithMonitors((mv, grid) =>
            {
                SetValue("M1", "L1L2Volts", 480.25f);
                // CreateImage renders the whole grid to a bitmap, so owner-drawn colours and text
                // are checked as pixels without showing the window.
                Bitmap image = (Bitmap)grid.CreateImage();
                Func<int, int, Rectangle> bounds = (row, col) =>
                {
                    Point p = Cell(grid, row, col);
                    return new Rectangle(p.X - grid.Cols[col].Width / 2, p.Y - grid.Rows[row].Height / 2, grid.Cols[col].Width, grid.Rows[row].Height);
                };
                // Looks for any dark pixel, meaning drawn text, inside the cell, one pixel in from
                // the left and top and clear of the right and bottom edges. Example: a 60 by 18
                // cell scans x offsets 1 to 57 and y offsets 1 to 15.
                Func<Rectangle, bool> hasText = b => Enumerable.Range(b.Left + 1, b.Width - 3)
                    .Any(x => Enumerable.Range(b.Top + 1, b.Height - 3).Any(y => image.GetPixel(x, y).GetBrightness() < 0.5f));
                Rectangle sampling = bounds(RowOf(grid, "M1"), 4);
                Rectangle halted = bounds(RowOf(grid, "M2"), 4);
                // One pixel in from the corner avoids the grid lines and reads the fill: green for
                // Sampling, red for Halted.
                Assert.Equal(Color.Green.ToArgb(), image.GetPixel(sampling.Left + 1, sampling.Top + 1).ToArgb());
                Assert.Equal(Color.Red.ToArgb(), image.GetPixel(halted.Left + 1, halted.Top + 1).ToArgb());
                // Column 5 is L1L2Volts: M1's reading is drawn, while M2's never-set value is left
                // blank.
                Assert.True(hasText(bounds(RowOf(grid, "M1"), 5)));
                Assert.False(hasText(bounds(RowOf(grid, "M2"), 5)));
                // The display text keeps both decimals of 480.25.
                Assert.Equal("480.25", grid.GetDataDisplay(RowOf(grid, "M1"), 5));
            }, new[] { "M1", " ", "Sampling" }, new[] { "M2", " ", "Halted" });
        }

        [Fact]
        public void TickingSelectAppliesToEveryHighlightedRowAndDoubleClickToTheGroup()
        {
            WithMonitors((mv, grid) =>
            {
                // The centre of a monitor's column 0, the Selected check box.
                Func<string, Point> box = m => Cell(grid, RowOf(grid, m), 0);
                // The Selected column's values (the ticks), as distinct from row highlighting
                // (Rows[r].Selected).
                Func<object[]> ticks = () => new[] { "M1", "M2", "M3" }.Select(m => grid.Rows[RowOf(grid, m)]["Selected"]).ToArray();
                // A plain click on a data cell highlights that row alone.
                Click(grid, Cell(grid, RowOf(grid, "M2"), 1));
                Assert.Equal(new[] { false, true, false }, new[] { "M1", "M2", "M3" }.Select(m => grid.Rows[RowOf(grid, m)].Selected));

                grid.Rows[RowOf(grid, "M2")].Selected = false;
                grid.Rows[RowOf(grid, "M1")].Selected = true;
                grid.Rows[RowOf(grid, "M3")].Selected = true;
                // M1 and M3 are both highlighted, so ticking M1's box ticks both rows.
                Click(grid, box("M1"));
                Assert.Equal(new object[] { true, false, true }, ticks());

                // M2 is not highlighted, so clicking its box ticks M2 only and moves the highlight
                // to M2 alone.
                Click(grid, box("M2"));
                Assert.Equal(new object[] { true, true, true }, ticks());
                Assert.Equal(new[] { false, true, false }, new[] { "M1", "M2", "M3" }.Select(m => grid.Rows[RowOf(grid, m)].Selected));

                // A double-click on M1's box unticks it once and gives its state to its group (M3).
                Click(grid, box("M1"));
                // The second press carries a click count of 2, and OnDoubleClick then raises the
                // double-click itself.
                Click(grid, box("M1"), 2);
                On(grid, "OnDoubleClick", EventArgs.Empty);
                Assert.Equal(new object[] { false, true, false }, ticks());
            }, new[] { "M1", "A", "Sampling" }, new[] { "M2", "B", "Sampling" }, new[] { "M3", "A", "Sampling" });
        }

        [Fact]
        public void DraggingTheSiteHeaderEdgeKeepsTheNewWidth()
        {
            WithMonitors((mv, grid) =>
            {
                // Column 3 is taken to be SiteID, since Cell is called with index 3 while the
                // width is read by name.
                int width = grid.Cols["SiteID"].Width;
                Point p = Cell(grid, 0, 3);
                // p.X is the column's left edge plus width / 2, so edge is left + width - 1, the
                // column's last pixel. Example: width 81 gives p.X = left + 40 and edge = left +
                // 40 + 81 - 40 - 1 = left + 80.
                int edge = p.X + width - width / 2 - 1;
                On(grid, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, edge, p.Y, 0));
                // The button stays held while the pointer moves 30 pixels right, then is released
                // there.
                On(grid, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, edge + 30, p.Y, 0));
                On(grid, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, edge + 30, p.Y, 0));
                Assert.Equal(width + 30, grid.Cols["SiteID"].Width);
                // The new width is also kept in m_MVSiteIDWidth, not only in the grid column.
                Assert.Equal(width + 30, Get(mv, "m_MVSiteIDWidth"));
            }, new[] { "M1", " ", "Sampling" });
        }

        [Fact]
        public void DoubleClickWithNoCurrentRowDoesNothing()
        {
            WithMonitors((mv, grid) =>
            {
                // An empty or freshly reloaded grid has no current row.
                grid.Row = -1;
                // Record.Exception returns null when the call throws nothing.
                Assert.Null(Record.Exception(() => On(grid, "OnDoubleClick", EventArgs.Empty)));
            });
        }

        [Fact]
        public void ClickBelowTheLoadBankRowsInTheAlarmColumnOpensNoDialog()
        {
            WithMonitors((mv, grid) =>
            {
                C1FlexGrid banks = (C1FlexGrid)Get(mv, "gridLoadbanks");
                // Column 15 is the alarm column. One row height below the centre of the grid's
                // last row is the empty space under the rows.
                Point last = Cell(banks, banks.Rows.Count - 1, 15);
                Assert.Null(Record.Exception(() => Click(banks, new Point(last.X, last.Y + banks.Rows[banks.Rows.Count - 1].Height))));
            });
        }
    }
}
