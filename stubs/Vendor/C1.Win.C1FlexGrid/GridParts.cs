// Stands in for the ComponentOne FlexGrid control's parts (columns, rows, nodes, styles, event
// arguments): a replacement written from its callers in the main window.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;

namespace C1.Win.C1FlexGrid
{
    /// <summary>
    /// Each of these enums holds only the members the callers use, while the C1FlexGrid enums of
    /// the same names define more values.
    /// </summary>
    public enum AggregateEnum { Clear, Sum }
    [Flags]
    public enum SortFlags { Ascending = 1, Descending = 2 }
    [Flags]
    public enum DrawCellFlags { Background = 1, Border = 2, Content = 4, All = 7 }
    public enum AllowSortingEnum { None, SingleColumn }
    public enum SelectionModeEnum { Default, ListBox }
    public enum DrawModeEnum { Normal, OwnerDraw }
    public enum TextAlignEnum { LeftCenter, CenterCenter }

    public delegate void RowColEventHandler(object sender, RowColEventArgs e);
    public delegate void SortColEventHandler(object sender, SortColEventArgs e);
    public delegate void OwnerDrawCellEventHandler(object sender, OwnerDrawCellEventArgs e);

    public class RowColEventArgs : EventArgs
    {
        public RowColEventArgs(int row, int col)
        {
            Row = row;
            Col = col;
        }
        public int Row { get; }
        public int Col { get; }
    }

    public class SortColEventArgs : EventArgs
    {
        public SortColEventArgs(int col, SortFlags order)
        {
            Col = col;
            Order = order;
        }
        public int Col { get; }
        public SortFlags Order { get; }
    }

    public class OwnerDrawCellEventArgs : EventArgs
    {
        private readonly C1FlexGrid m_Grid;

        internal OwnerDrawCellEventArgs(C1FlexGrid grid, Graphics graphics, int row, int col, Rectangle bounds, string text, CellStyle style)
        {
            m_Grid = grid;
            Graphics = graphics;
            Row = row;
            Col = col;
            Bounds = bounds;
            Text = text;
            Style = style;
        }
        public Graphics Graphics { get; }
        public int Row { get; }
        public int Col { get; }
        public Rectangle Bounds { get; }
        public string Text { get; set; }
        public CellStyle Style { get; }
        public bool Handled { get; set; }

        public void DrawCell(DrawCellFlags flags)
        {
            m_Grid.DrawCellParts(Graphics, Row, Col, Bounds, Text, Style, flags);
        }
    }

    public class HitTestInfo
    {
        internal HitTestInfo(int row, int column)
        {
            Row = row;
            Column = column;
        }
        public int Row { get; }
        public int Column { get; }
    }

    /// <summary>
    /// Only row bounds are kept here, whereas the CellRange of C1FlexGrid also carries the column
    /// bounds c1 and c2.
    /// </summary>
    public struct CellRange
    {
        public int r1;
        public int r2;
    }

    public class CellStyle
    {
        private readonly C1FlexGrid m_Grid;
        internal Font m_Font;
        internal TextAlignEnum? m_TextAlign;

        internal CellStyle(C1FlexGrid grid)
        {
            m_Grid = grid;
        }
        public Font Font
        {
            get { return m_Font ?? m_Grid.Font; }
            set { m_Font = value; m_Grid.Changed(); }
        }
        public TextAlignEnum TextAlign
        {
            get { return m_TextAlign ?? TextAlignEnum.LeftCenter; }
            set { m_TextAlign = value; m_Grid.Changed(); }
        }
    }

    public class Column
    {
        private readonly C1FlexGrid m_Grid;
        private string m_Caption;
        private int m_Width = 60;
        private bool m_Visible = true;
        private string m_Format = "";
        private CellStyle m_Style;
        internal readonly DataColumn m_DataColumn;

        internal Column(C1FlexGrid grid, DataColumn dc)
        {
            m_Grid = grid;
            m_DataColumn = dc;
            m_Caption = dc.Caption;
        }
        public string Name
        {
            get { return m_DataColumn.ColumnName; }
        }
        public string Caption
        {
            get { return m_Caption; }
            set { m_Caption = value; m_Grid.Changed(); }
        }
        public int Width
        {
            get { return m_Width; }
            set { m_Width = Math.Max(0, value); m_Grid.Changed(); }
        }
        public bool Visible
        {
            get { return m_Visible; }
            set { m_Visible = value; m_Grid.Changed(); }
        }
        public string Format
        {
            get { return m_Format; }
            set { m_Format = value ?? ""; m_Grid.Changed(); }
        }
        public bool AllowEditing { get; set; } = true;
        public bool AllowSorting { get; set; } = true;
        public CellStyle StyleDisplay
        {
            get { return m_Style ?? (m_Style = new CellStyle(m_Grid)); }
        }
        internal CellStyle StyleOrNull
        {
            get { return m_Style; }
        }
    }

    public class ColumnCollection
    {
        internal readonly List<Column> m_List = new List<Column>();

        public int Fixed { get; set; } = 1;
        public int Count
        {
            get { return m_List.Count; }
        }
        public Column this[int index]
        {
            get { return m_List[index]; }
        }
        public Column this[string name]
        {
            get { return m_List[IndexOf(name)]; }
        }
        public int IndexOf(string name)
        {
            return m_List.FindIndex(c => c.Name == name);
        }
    }

    public class Node
    {
        internal readonly Row m_Row;
        internal bool m_Collapsed;

        internal Node(Row row, int level)
        {
            m_Row = row;
            Level = level;
        }
        public int Level { get; }
        public bool Collapsed
        {
            get { return m_Collapsed; }
            set { m_Collapsed = value; m_Row.m_Grid.Changed(); }
        }

        public CellRange GetCellRange()
        {
            List<Row> rows = m_Row.m_Grid.Rows.m_List;
            CellRange range = new CellRange();
            range.r1 = rows.IndexOf(m_Row);
            range.r2 = range.r1;
            while (range.r2 + 1 < rows.Count && (rows[range.r2 + 1].Node == null || rows[range.r2 + 1].Node.Level > Level))
            {
                range.r2++;
            }
            return range;
        }
    }

    public class Row
    {
        internal readonly C1FlexGrid m_Grid;
        internal readonly DataRow m_DataRow;
        internal readonly object[] m_Values;
        internal string m_Key;
        internal string m_Caption;
        internal int m_GroupCol = -1;
        internal bool m_Selected;
        private int m_Height = -1;
        private CellStyle m_Style;

        internal Row(C1FlexGrid grid, DataRow dataRow, int level)
        {
            m_Grid = grid;
            m_DataRow = dataRow;
            if (level >= 0)
            {
                m_Values = new object[grid.Cols.Count];
                Node = new Node(this, level);
            }
        }
        public Node Node { get; }
        public bool IsNode
        {
            get { return Node != null; }
        }
        public object this[int col]
        {
            get
            {
                if (m_Values != null)
                    return m_Values[col];
                if (m_DataRow == null)
                    return m_Grid.Cols[col].Caption;
                if (m_DataRow.RowState == DataRowState.Detached || m_DataRow.RowState == DataRowState.Deleted)
                    return null;
                object val = m_DataRow[m_Grid.Cols[col].m_DataColumn];
                return val == DBNull.Value ? null : val;
            }
            set
            {
                if (m_Values != null)
                    m_Values[col] = value;
                else if (m_DataRow != null)
                    m_DataRow[m_Grid.Cols[col].m_DataColumn] = value ?? DBNull.Value;
                else
                    m_Grid.Cols[col].Caption = Convert.ToString(value);
                m_Grid.Changed();
            }
        }
        public object this[string col]
        {
            get { return this[m_Grid.Cols.IndexOf(col)]; }
            set { this[m_Grid.Cols.IndexOf(col)] = value; }
        }
        public int Height
        {
            get { return m_Height >= 0 ? m_Height : m_Grid.Font.Height + 4; }
            set { m_Height = value; m_Grid.Changed(); }
        }
        public bool Selected
        {
            get { return m_Selected; }
            set { m_Selected = value; m_Grid.Changed(); }
        }
        public CellStyle StyleDisplay
        {
            get { return m_Style ?? (m_Style = new CellStyle(m_Grid)); }
        }
        internal CellStyle StyleOrNull
        {
            get { return m_Style; }
        }
    }

    public class RowCollection
    {
        private readonly C1FlexGrid m_Grid;
        internal List<Row> m_List = new List<Row>();

        internal RowCollection(C1FlexGrid grid)
        {
            m_Grid = grid;
        }
        /// <summary>
        /// This stub always reports one fixed row and has no setter, whereas C1FlexGrid lets
        /// Rows.Fixed be set.
        /// </summary>
        public int Fixed
        {
            get { return 1; }
        }
        public int Count
        {
            get { m_Grid.Sync(); return m_List.Count; }
        }
        public Row this[int index]
        {
            get { m_Grid.Sync(); return m_List[index]; }
        }
    }
}

namespace C1.Win.C1FlexGrid.Util.BaseControls
{
    public enum BorderStyleEnum { None, FixedSingle }
}
