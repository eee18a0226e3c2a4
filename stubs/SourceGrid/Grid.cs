// Stand-in for the outside grid control SourceGrid (Grid, positions, selection, rows and columns):
// a WinForms control that draws its cells, with column spans, fixed rows and columns, scroll bars,
// click controllers and in-place editors.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SourceGrid.Cells;

namespace SourceGrid
{
    public enum CellOptimizeMode
    {
        Default,
        ForRows,
        ForColumns,
    }

    public enum GridSelectionMode
    {
        Cell,
        Row,
        Column,
    }

    public struct Position
    {
        public static readonly Position Empty = new Position(-1, -1);

        public Position(int row, int column)
            : this()
        {
            Row = row;
            Column = column;
        }

        public int Row { get; private set; }
        public int Column { get; private set; }

        public bool IsEmpty()
        {
            return Row < 0 || Column < 0;
        }
    }

    public struct CellContext
    {
        public CellContext(GridVirtual grid, Position position, ICell cell)
            : this()
        {
            Grid = grid;
            Position = position;
            Cell = cell;
        }

        public GridVirtual Grid { get; private set; }
        public Position Position { get; private set; }
        public ICell Cell { get; private set; }
    }

    public class Selection
    {
        private Position m_activePosition = Position.Empty;

        public Position ActivePosition
        {
            get { return m_activePosition; }
            internal set { m_activePosition = value; }
        }
    }

    public class RowInfo
    {
        internal RowInfo(int index, int height)
        {
            Index = index;
            Height = height;
        }

        public int Index { get; internal set; }
        public int Height { get; set; }
    }

    public class ColumnInfo
    {
        internal int AutoWidth;

        internal ColumnInfo(int index, int width)
        {
            Index = index;
            Width = width;
            AutoWidth = width;
        }

        public int Index { get; internal set; }
        public int Width { get; set; }
    }

    public class RowInfoCollection
    {
        private readonly Grid m_grid;

        internal RowInfoCollection(Grid grid)
        {
            m_grid = grid;
        }

        public int Count
        {
            get { return m_grid.RowsCount; }
        }

        public void SetCount(int count)
        {
            m_grid.Redim(count, m_grid.ColumnsCount);
        }

        public void Clear()
        {
            SetCount(0);
        }
    }

    public class ColumnInfoCollection
    {
        private readonly Grid m_grid;

        internal ColumnInfoCollection(Grid grid)
        {
            m_grid = grid;
        }

        public int Count
        {
            get { return m_grid.ColumnsCount; }
        }

        public void Clear()
        {
            m_grid.Redim(m_grid.RowsCount, 0);
        }
    }

    /// <summary>
    /// Base of the grid: the selection.
    /// </summary>
    public class GridVirtual : UserControl
    {
        private readonly Selection m_selection = new Selection();

        public Selection Selection
        {
            get { return m_selection; }
        }
    }

    public class Grid : GridVirtual
    {
        private const int DefaultWidth = 80;
        private static int s_maxSpan = 10;

        private readonly List<RowInfo> m_rows = new List<RowInfo>();
        private readonly List<ColumnInfo> m_columns = new List<ColumnInfo>();
        private readonly List<ICell[]> m_cells = new List<ICell[]>();
        private readonly RowInfoCollection m_rowCollection;
        private readonly ColumnInfoCollection m_columnCollection;
        private readonly HScrollBar m_hScrollBar = new HScrollBar();
        private readonly VScrollBar m_vScrollBar = new VScrollBar();
        private readonly ToolTip m_toolTip = new ToolTip();
        private string m_toolTipText = "";
        private int m_fixedRows;
        private int m_fixedColumns;
        private bool m_autoStretch;
        private Cell m_editCell;
        private Cells.Editors.EditorBase m_editEditor;

        public Grid()
        {
            m_rowCollection = new RowInfoCollection(this);
            m_columnCollection = new ColumnInfoCollection(this);
            DefaultHeight = 20;
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            BackColor = SystemColors.Window;
            m_hScrollBar.Dock = DockStyle.Bottom;
            m_vScrollBar.Dock = DockStyle.Right;
            m_hScrollBar.Visible = false;
            m_vScrollBar.Visible = false;
            m_hScrollBar.ValueChanged += ScrollBar_ValueChanged;
            m_vScrollBar.ValueChanged += ScrollBar_ValueChanged;
            Controls.Add(m_vScrollBar);
            Controls.Add(m_hScrollBar);
        }

        #region structure

        /// <summary>
        /// How many columns back a covered position looks for the cell spanning it.
        /// </summary>
        public static int MaxSpan
        {
            get { return s_maxSpan; }
            set { s_maxSpan = value; }
        }

        public int RowsCount
        {
            get { return m_rows.Count; }
        }

        public int ColumnsCount
        {
            get { return m_columns.Count; }
        }

        public RowInfoCollection Rows
        {
            get { return m_rowCollection; }
        }

        public ColumnInfoCollection Columns
        {
            get { return m_columnCollection; }
        }

        public int FixedRows
        {
            get { return m_fixedRows; }
            set { m_fixedRows = Math.Max(0, value); UpdateScrollBars(); }
        }

        public int FixedColumns
        {
            get { return m_fixedColumns; }
            set { m_fixedColumns = Math.Max(0, value); UpdateScrollBars(); }
        }

        public int DefaultHeight { get; set; }

        public bool AutoStretchColumnsToFitWidth
        {
            get { return m_autoStretch; }
            set { m_autoStretch = value; StretchColumns(); }
        }

        public CellOptimizeMode OptimizeMode { get; set; }

        public GridSelectionMode SelectionMode { get; set; }

        public string ToolTipText
        {
            get { return m_toolTipText; }
            set
            {
                m_toolTipText = value ?? "";
                m_toolTip.SetToolTip(this, m_toolTipText.Length > 0 ? m_toolTipText : null);
            }
        }

        public HScrollBar HScrollBar
        {
            get { return m_hScrollBar; }
        }

        public VScrollBar VScrollBar
        {
            get { return m_vScrollBar; }
        }

        /// <summary>
        /// Sets the row and column count; cells inside the new bounds are kept.
        /// </summary>
        public void Redim(int rows, int cols)
        {
            EndEdit(true);
            rows = Math.Max(0, rows);
            cols = Math.Max(0, cols);
            while (m_rows.Count > rows)
            {
                m_rows.RemoveAt(m_rows.Count - 1);
                m_cells.RemoveAt(m_cells.Count - 1);
            }
            while (m_rows.Count < rows)
            {
                m_rows.Add(new RowInfo(m_rows.Count, DefaultHeight));
                m_cells.Add(new ICell[cols]);
            }
            if (m_columns.Count != cols)
            {
                while (m_columns.Count > cols)
                    m_columns.RemoveAt(m_columns.Count - 1);
                while (m_columns.Count < cols)
                    m_columns.Add(new ColumnInfo(m_columns.Count, DefaultWidth));
                for (int r = 0; r < m_cells.Count; r++)
                {
                    ICell[] row = m_cells[r];
                    if (row.Length != cols)
                    {
                        Array.Resize(ref row, cols);
                        m_cells[r] = row;
                    }
                }
            }
            Position active = Selection.ActivePosition;
            if (active.Row >= rows || active.Column >= cols)
                Selection.ActivePosition = Position.Empty;
            UpdateScrollBars();
            Invalidate();
        }

        /// <summary>
        /// The cell at a position; a position covered by a spanning cell gives that cell, an empty
        /// one gives null.
        /// </summary>
        public ICell this[int row, int col]
        {
            // Spans run across columns only in this stub, whereas SourceGrid cells also have a
            // RowSpan, which this lookup does not consider.
            get
            {
                ICell cell = m_cells[row][col];
                if (cell != null)
                    return cell;
                for (int c = col - 1; c >= 0 && c > col - MaxSpan; c--)
                {
                    cell = m_cells[row][c];
                    if (cell != null)
                        return c + cell.ColumnSpan > col ? cell : null;
                }
                return null;
            }
            set
            {
                ICell old = m_cells[row][col];
                if (old != null && old == m_editCell)
                    EndEdit(true);
                Cell cell = value as Cell;
                if (cell != null)
                {
                    cell.Grid = this;
                    cell.Row = m_rows[row];
                    cell.Column = m_columns[col];
                }
                m_cells[row][col] = value;
                Invalidate();
            }
        }

        private Position OwnerPosition(int row, int col)
        {
            ICell cell = this[row, col];
            if (cell == null)
                return Position.Empty;
            while (m_cells[row][col] != cell)
                col--;
            return new Position(row, col);
        }

        #endregion

        #region sizes

        /// <summary>
        /// Sizes every column to its widest content and every row to its tallest, then stretches
        /// the columns to the grid's width when AutoStretchColumnsToFitWidth is set.
        /// </summary>
        public void AutoSizeCells()
        {
            using (Graphics g = CreateGraphics())
            {
                int[] widths = new int[ColumnsCount];
                for (int c = 0; c < ColumnsCount; c++)
                    widths[c] = 20;
                for (int r = 0; r < RowsCount; r++)
                {
                    int height = DefaultHeight;
                    for (int c = 0; c < ColumnsCount; c++)
                    {
                        ICell cell = m_cells[r][c];
                        if (cell == null)
                            continue;
                        Size size = MeasureCell(g, cell);
                        height = Math.Max(height, size.Height);
                        int span = Math.Min(cell.ColumnSpan, ColumnsCount - c);
                        if (span == 1)
                            widths[c] = Math.Max(widths[c], size.Width);
                    }
                    m_rows[r].Height = height;
                }
                // Spanning cells widen the last column they cover when their columns are too narrow.
                for (int r = 0; r < RowsCount; r++)
                {
                    for (int c = 0; c < ColumnsCount; c++)
                    {
                        ICell cell = m_cells[r][c];
                        if (cell == null || cell.ColumnSpan == 1)
                            continue;
                        int last = Math.Min(c + cell.ColumnSpan, ColumnsCount) - 1;
                        int sum = 0;
                        for (int i = c; i <= last; i++)
                            sum += widths[i];
                        int need = MeasureCell(g, cell).Width;
                        if (need > sum)
                            widths[last] += need - sum;
                    }
                }
                for (int c = 0; c < ColumnsCount; c++)
                {
                    m_columns[c].AutoWidth = widths[c];
                    m_columns[c].Width = widths[c];
                }
            }
            StretchColumns();
            UpdateScrollBars();
            Invalidate();
        }

        private Size MeasureCell(Graphics g, ICell cell)
        {
            Size text = TextRenderer.MeasureText(g, cell.DisplayText, Font);
            int width = text.Width + 6;
            int height = text.Height + 4;
            Cell c = cell as Cell;
            if (c != null && c.Image != null)
            {
                width += c.Image.Width + 4;
                height = Math.Max(height, c.Image.Height + 4);
            }
            if (cell is Cells.CheckBox)
                width += 18;
            return new Size(width, height);
        }

        private void StretchColumns()
        {
            if (ColumnsCount == 0)
                return;
            int total = 0;
            foreach (ColumnInfo column in m_columns)
            {
                column.Width = column.AutoWidth;
                total += column.AutoWidth;
            }
            int extra = DataArea().Width - total;
            if (m_autoStretch && extra > 0)
            {
                int share = extra / ColumnsCount;
                foreach (ColumnInfo column in m_columns)
                    column.Width += share;
                m_columns[ColumnsCount - 1].Width += extra - share * ColumnsCount;
            }
        }

        /// <summary>
        /// Row indices shown on screen: the fixed rows, then the scrolled rows that fit, including
        /// a partly shown last row when partial is set.
        /// </summary>
        public List<int> GetVisibleRows(bool partial)
        {
            List<int> rows = new List<int>();
            Rectangle area = DataArea();
            int y = area.Top;
            for (int r = 0; r < RowsCount; r++)
            {
                if (r >= FixedRows && r < FixedRows + m_vScrollBar.Value)
                    continue;
                if (y >= area.Bottom || (!partial && y + m_rows[r].Height > area.Bottom))
                    break;
                rows.Add(r);
                y += m_rows[r].Height;
            }
            return rows;
        }

        private List<int> GetVisibleColumns()
        {
            List<int> cols = new List<int>();
            Rectangle area = DataArea();
            int x = area.Left;
            for (int c = 0; c < ColumnsCount && x < area.Right; c++)
            {
                if (c >= FixedColumns && c < FixedColumns + m_hScrollBar.Value)
                    continue;
                cols.Add(c);
                x += m_columns[c].Width;
            }
            return cols;
        }

        private Rectangle DataArea()
        {
            Rectangle area = ClientRectangle;
            if (m_vScrollBar.Visible)
                area.Width -= m_vScrollBar.Width;
            if (m_hScrollBar.Visible)
                area.Height -= m_hScrollBar.Height;
            return area;
        }

        private void UpdateScrollBars()
        {
            Rectangle client = ClientRectangle;
            int height = 0, width = 0;
            foreach (RowInfo row in m_rows)
                height += row.Height;
            foreach (ColumnInfo column in m_columns)
                width += column.Width;
            bool needV = height > client.Height && RowsCount > FixedRows;
            bool needH = width > client.Width - (needV ? m_vScrollBar.Width : 0) && ColumnsCount > FixedColumns;
            SetScrollBar(m_vScrollBar, needV, RowsCount - FixedRows);
            SetScrollBar(m_hScrollBar, needH, ColumnsCount - FixedColumns);
        }

        private static void SetScrollBar(ScrollBar bar, bool needed, int count)
        {
            if (needed)
            {
                bar.Minimum = 0;
                bar.LargeChange = 1;
                bar.SmallChange = 1;
                bar.Maximum = Math.Max(0, count - 1);
            }
            else
            {
                bar.Value = 0;
            }
            if (bar.Visible != needed)
                bar.Visible = needed;
        }

        private void ScrollBar_ValueChanged(object sender, EventArgs e)
        {
            EndEdit(false);
            Invalidate();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            StretchColumns();
            UpdateScrollBars();
            base.OnSizeChanged(e);
        }

        /// <summary>
        /// The grid keeps the size it is given; its content scrolls.
        /// </summary>
        public override Size GetPreferredSize(Size proposedSize)
        {
            return Size;
        }

        #endregion

        #region layout and painting

        /// <summary>
        /// The screen rectangle of the cell owning a position (its whole span), empty when not shown.
        /// </summary>
        private Rectangle CellRectangle(Position pos)
        {
            List<int> rows = GetVisibleRows(true);
            List<int> cols = GetVisibleColumns();
            Rectangle area = DataArea();
            int y = area.Top;
            foreach (int r in rows)
            {
                if (r == pos.Row)
                {
                    int x = area.Left;
                    ICell cell = m_cells[pos.Row][pos.Column];
                    int last = pos.Column + (cell == null ? 1 : cell.ColumnSpan) - 1;
                    int left = -1, right = -1;
                    foreach (int c in cols)
                    {
                        if (c >= pos.Column && c <= last)
                        {
                            if (left < 0)
                                left = x;
                            right = x + m_columns[c].Width;
                        }
                        x += m_columns[c].Width;
                    }
                    return left < 0 ? Rectangle.Empty : new Rectangle(left, y, right - left, m_rows[r].Height);
                }
                y += m_rows[r].Height;
            }
            return Rectangle.Empty;
        }

        private Position HitTest(Point point)
        {
            Rectangle area = DataArea();
            if (!area.Contains(point))
                return Position.Empty;
            int y = area.Top;
            foreach (int r in GetVisibleRows(true))
            {
                if (point.Y < y + m_rows[r].Height)
                {
                    int x = area.Left;
                    foreach (int c in GetVisibleColumns())
                    {
                        if (point.X < x + m_columns[c].Width)
                            return OwnerPosition(r, c);
                        x += m_columns[c].Width;
                    }
                    return Position.Empty;
                }
                y += m_rows[r].Height;
            }
            return Position.Empty;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            Rectangle area = DataArea();
            List<int> cols = GetVisibleColumns();
            Position active = Selection.ActivePosition;
            int y = area.Top;
            foreach (int r in GetVisibleRows(true))
            {
                int x = area.Left;
                ICell drawn = null;
                foreach (int c in cols)
                {
                    ICell cell = this[r, c];
                    int width = m_columns[c].Width;
                    if (cell != null && cell != drawn)
                    {
                        // A spanning cell is drawn once over all its shown columns.
                        Position owner = OwnerPosition(r, c);
                        int last = owner.Column + cell.ColumnSpan - 1;
                        int spanWidth = 0;
                        foreach (int c2 in cols)
                            if (c2 >= c && c2 <= last)
                                spanWidth += m_columns[c2].Width;
                        bool selected = !active.IsEmpty() && (SelectionMode == GridSelectionMode.Row ? active.Row == r
                            : SelectionMode == GridSelectionMode.Column ? active.Column == owner.Column
                            : active.Row == r && active.Column == owner.Column);
                        DrawCell(g, cell, new Rectangle(x, y, spanWidth, m_rows[r].Height), selected);
                        drawn = cell;
                    }
                    else if (cell == null)
                    {
                        g.DrawRectangle(SystemPens.ControlLight, x, y, width - 1, m_rows[r].Height - 1);
                    }
                    x += width;
                }
                y += m_rows[r].Height;
            }
        }

        private void DrawCell(Graphics g, ICell cell, Rectangle rect, bool selected)
        {
            Cell c = cell as Cell;
            Rectangle inner = Rectangle.Inflate(rect, -2, -1);
            if (cell is Cells.ColumnHeader || cell is Cells.Button)
            {
                ControlPaint.DrawButton(g, rect, ButtonState.Normal);
                if (selected && cell is Cells.ColumnHeader)
                    g.FillRectangle(SystemBrushes.ControlLight, Rectangle.Inflate(rect, -2, -2));
            }
            else
            {
                g.FillRectangle(selected ? SystemBrushes.Highlight : SystemBrushes.Window, rect);
                g.DrawRectangle(SystemPens.ControlDark, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
            }
            if (cell is Cells.CheckBox)
            {
                int size = Math.Min(13, rect.Height - 4);
                bool? isChecked = ((Cells.CheckBox)cell).Checked;
                ControlPaint.DrawCheckBox(g, inner.X + 2, inner.Y + (inner.Height - size) / 2, size, size,
                    isChecked == true ? ButtonState.Checked : ButtonState.Normal);
                inner.X += size + 6;
                inner.Width -= size + 6;
            }
            if (c != null && c.Image != null)
            {
                g.DrawImage(c.Image, inner.X + 1, inner.Y + (inner.Height - c.Image.Height) / 2, c.Image.Width, c.Image.Height);
                inner.X += c.Image.Width + 4;
                inner.Width -= c.Image.Width + 4;
            }
            Color textColor = selected && !(cell is Cells.ColumnHeader || cell is Cells.Button) ? SystemColors.HighlightText : SystemColors.ControlText;
            TextFormatFlags flags = TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine
                | (cell is Cells.Button ? TextFormatFlags.HorizontalCenter : TextFormatFlags.Left);
            TextRenderer.DrawText(g, cell.DisplayText, Font, inner, textColor, flags);
        }

        #endregion

        #region mouse, keys and editing

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            EndEdit(false);
            Focus();
            Position pos = HitTest(e.Location);
            if (pos.IsEmpty() || e.Button != MouseButtons.Left)
                return;
            Activate(pos);
        }

        /// <summary>
        /// Makes a cell the active one; a click toggles a check box, runs the cell's controllers
        /// and starts its editor.
        /// </summary>
        private void Activate(Position pos)
        {
            Selection.ActivePosition = pos;
            Invalidate();
            ICell cell = this[pos.Row, pos.Column];
            Cell c = cell as Cell;
            if (c != null)
            {
                if (c is Cells.CheckBox)
                    ((Cells.CheckBox)c).Checked = !(((Cells.CheckBox)c).Checked ?? false);
                c.Controller.OnClick(new CellContext(this, pos, c));
            }
            // A controller may have rebuilt the grid: edit only a cell that is still in place.
            if (pos.Row < RowsCount && pos.Column < ColumnsCount && m_cells[pos.Row][pos.Column] == cell)
                BeginEdit(pos);
        }

        private void BeginEdit(Position pos)
        {
            Cell cell = m_cells[pos.Row][pos.Column] as Cell;
            if (cell == null || cell.Editor == null || !cell.Editor.EnableEdit)
                return;
            Rectangle rect = CellRectangle(pos);
            if (rect.IsEmpty)
                return;
            Control control = cell.Editor.EditControl;
            m_editCell = cell;
            m_editEditor = cell.Editor;
            cell.Editor.StartingEdit(new CellContext(this, pos, cell));
            control.Bounds = Rectangle.Inflate(rect, -1, -1);
            control.KeyDown -= EditControl_KeyDown;
            control.KeyDown += EditControl_KeyDown;
            control.LostFocus -= EditControl_LostFocus;
            control.LostFocus += EditControl_LostFocus;
            Controls.Add(control);
            control.BringToFront();
            control.Visible = true;
            control.Focus();
        }

        /// <summary>
        /// Ends an edit: the edited value goes into the cell (unless cancelled), the edit control is
        /// taken off the grid, then the editor reports the change.
        /// </summary>
        private void EndEdit(bool cancel)
        {
            Cell cell = m_editCell;
            Cells.Editors.EditorBase editor = m_editEditor;
            if (cell == null)
                return;
            m_editCell = null;
            m_editEditor = null;
            object value = null;
            bool take = !cancel && editor.TryGetEditedValue(out value);
            if (take)
                cell.Value = value;
            Control control = editor.EditControl;
            if (control.Parent == this)
            {
                if (control.Focused)
                    Focus();
                Controls.Remove(control);
            }
            if (take)
                editor.EditEnded();
            Invalidate();
        }

        private void EditControl_LostFocus(object sender, EventArgs e)
        {
            // An open drop-down list is still part of the edit.
            System.Windows.Forms.ComboBox combo = sender as System.Windows.Forms.ComboBox;
            if (m_editEditor != null && m_editEditor.EditControl == sender && (combo == null || !combo.DroppedDown))
                EndEdit(false);
        }

        private void EditControl_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Escape)
            {
                EndEdit(e.KeyCode == Keys.Escape);
                e.Handled = true;
            }
        }

        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData)
            {
                case Keys.Up:
                case Keys.Down:
                case Keys.Left:
                case Keys.Right:
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            Position pos = Selection.ActivePosition;
            if (pos.IsEmpty())
                return;
            int row = pos.Row, col = pos.Column;
            switch (e.KeyCode)
            {
                case Keys.Up: row--; break;
                case Keys.Down: row++; break;
                case Keys.Left: col--; break;
                case Keys.Right:
                    ICell cell = this[row, col];
                    col += cell == null ? 1 : cell.ColumnSpan;
                    break;
                case Keys.F2:
                case Keys.Enter:
                    BeginEdit(pos);
                    e.Handled = true;
                    return;
                default:
                    return;
            }
            if (row >= 0 && row < RowsCount && col >= 0 && col < ColumnsCount)
            {
                Position next = OwnerPosition(row, col);
                Selection.ActivePosition = next.IsEmpty() ? new Position(row, col) : next;
                Invalidate();
            }
            e.Handled = true;
        }

        #endregion
    }
}
