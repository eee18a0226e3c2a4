/*
 * Builds a text table of cursor values and cursor evaluations for each visible channel, then draws
 * it either on screen with scrolling or across printed pages. updateView builds the rows once only
 * to size the scroll area. OnPaint and PrintView both go through DrawTable, which builds the rows
 * again from the current cursors on every call, so no table text is kept between paints. Nothing
 * is drawn, and the scroll size stays zero, until the channel list, the viewing options and the
 * Analyse object are all set. The context menu flips flags in the viewing options'
 * analyseFncVisible array and then calls updateView, so the row count and the scroll size follow
 * the new choice.
 */
namespace ZenraVex.ViewClasses
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Printing;
    using System.Windows.Forms;
    using ZenraVex.DataClasses;
    using ZenraVex.Utilities;

    /// <summary>
    /// Cursor analysis beside the legend: for each visible channel the values at the cursors A and
    /// B, their difference, and the evaluations between the cursors that the viewing options'
    /// analyseFncVisible switches on (its context menu switches them). Screen and print draw the
    /// same table.
    /// </summary>
    public class CtrlChannelAnalyse : UserControl
    {
        /// <summary>Rows before the evaluation rows: header, cursor A, cursor B, B - A.</summary>
        private const int FixedRows = 4;
        /// <summary>
        /// Pixel widths for the screen only; PrintView works out its own widths from the page
        /// bounds.
        /// </summary>
        private const int NameColumnWidth = 150;
        private const int ValueColumnWidth = 100;

        private Analyse m_analyseObj;
        private List<Channel> m_channels;
        private MDIChild m_mdiChild;
        private MeasurementViewingOptions m_viewingOptions;
        /// <summary>
        /// Its items are rebuilt every time the menu opens, so their check marks always match
        /// analyseFncVisible.
        /// </summary>
        private ContextMenuStrip m_functionMenu = new ContextMenuStrip();

        public CtrlChannelAnalyse()
        {
            // The whole table is redrawn on every Invalidate, and double buffering keeps those
            // repaints from flickering.
            this.DoubleBuffered = true;
            this.BackColor = Color.White;
            this.Name = "CtrlChannelAnalyse";
            this.ContextMenuStrip = m_functionMenu;
            m_functionMenu.Opening += new System.ComponentModel.CancelEventHandler(this.functionMenu_Opening);
        }

        #region Properties

        public Analyse analyseObj
        {
            get { return m_analyseObj; }
            set { m_analyseObj = value; }
        }

        public List<Channel> channels
        {
            get { return m_channels; }
            set { m_channels = value; }
        }

        public MDIChild mdiChild
        {
            get { return m_mdiChild; }
            set { m_mdiChild = value; }
        }

        public MeasurementViewingOptions viewingOptions
        {
            get { return m_viewingOptions; }
            set { m_viewingOptions = value; }
        }

        #endregion

        public void updateView()
        {
            Size size = new Size(0, 0);
            // BuildRows reads all three objects, so sizing waits until every one of them is set.
            if (m_channels != null && m_viewingOptions != null && m_analyseObj != null)
            {
                List<string[]> rows = BuildRows();
                // Row 0, the header, is always present, so rows[0].Length is one more than the
                // number of visible channels. For example, 3 channels and two switched-on
                // evaluations give a width of 150 + 3 × 100 = 450 and a height of 6 rows × (font
                // height + 4).
                size = new Size(NameColumnWidth + (rows[0].Length - 1) * ValueColumnWidth, rows.Count * RowHeight(this.Font));
            }
            // A zero size removes the scroll bars while the data is incomplete.
            this.AutoScrollMinSize = size;
            this.Invalidate();
        }

        /// <summary>
        /// The cursors moved or new values came in.
        /// </summary>
        public void updateViewData()
        {
            // This only repaints. OnPaint builds the rows again with the current cursors, while
            // the scroll size stays at what the last updateView set.
            this.Invalidate();
        }

        private static int RowHeight(Font font)
        {
            // The 4 pixels of padding leave room for the text, which DrawTable places 2 pixels
            // below the cell top in a box 2 pixels shorter than the row.
            return font.Height + 4;
        }

        private List<Channel> VisibleChannels()
        {
            List<Channel> list = new List<Channel>();
            foreach (Channel ch in m_channels)
            {
                // Hidden channels and the channel placed on the X axis get no column.
                if (ch.viewingOptions.visible && !ch.onXAxis)
                    list.Add(ch);
            }
            return list;
        }

        /// <summary>
        /// Name of an evaluation (text of its enum member name).
        /// </summary>
        public static string FunctionName(Analyse.Type type)
        {
            // The key is the enum member's name as text, so renaming a member of Analyse.Type
            // changes which string is loaded.
            return StringLoader.getInstance().LoadEnumString(type.ToString());
        }

        /// <summary>
        /// Value of an evaluation with its unit, in the channel's viewing unit where it is a
        /// measured value.
        /// </summary>
        public static string ResultText(Analyse analyse, Analyse.Type type, Channel ch, MeasurementViewingOptions viewingOptions)
        {
            // Only eEffiency, eCursorAPlusB and the default case use this unit; the other cases
            // use seconds or the channel's own unit.
            string unit = viewingOptions.getViewingUnit(ch);
            string sec = StringLoader.getInstance().LoadString("KEY_UNIT_TIME_S");
            switch (type)
            {
                case Analyse.Type.eF1:
                    return ValFormat.StdFormat(analyse.Evaluate(type, ch)) + " Hz";
                case Analyse.Type.eThreshold:
                    // negative: the curve does not cross the threshold between the cursors
                    double crossing = analyse.Evaluate(type, ch);
                    // A negative result shows as "-" rather than as a time.
                    return (crossing < 0) ? "-" : ValFormat.StdFormat(crossing) + " " + sec;
                case Analyse.Type.eDelayTime:
                case Analyse.Type.eAbove:
                case Analyse.Type.eBelow:
                    return ValFormat.StdFormat(analyse.Evaluate(type, ch)) + " " + sec;
                case Analyse.Type.eGradient:
                    // The gradient is not converted, so its unit is built from the channel's own
                    // unit, not from the viewing unit.
                    return ValFormat.StdFormat(analyse.Evaluate(type, ch)) + " " + ch.unit + "/" + sec;
                case Analyse.Type.eEffiency:
                    string integralUnit;
                    // The integral runs over analyse.From to analyse.To, and the called method
                    // returns its unit through the out parameter.
                    double integral = ch.getIntegrateValue(analyse.From, analyse.To, out integralUnit, unit);
                    return ValFormat.StdFormat(integral) + " " + integralUnit;
                case Analyse.Type.eCursorAPlusB:
                    return ValueAt(ch, analyse.cursorA, unit) + " / " + ValueAt(ch, analyse.cursorB, unit);
                default:
                    double value = analyse.Evaluate(type, ch);
                    // Only this branch treats MaxValue or MinValue as having no result and shows
                    // "-".
                    if (value == double.MaxValue || value == double.MinValue)
                        return "-";
                    // Evaluate gives the value in the channel's unit, which is converted here to
                    // the viewing unit.
                    return ValFormat.StdFormat(UnitConverter.convertValue(value, ch.unit, unit)) + " " + unit;
            }
        }

        /// <summary>
        /// "Name: value unit", as text items of the graph show it.
        /// </summary>
        public static string FormatResult(Analyse analyse, Analyse.Type type, Channel ch, MeasurementViewingOptions viewingOptions)
        {
            return FunctionName(type) + ": " + ResultText(analyse, type, ch, viewingOptions);
        }

        private static string ValueAt(Channel ch, double x, string unit)
        {
            double y = ch.GetValueAt(x, unit);
            // MinValue from GetValueAt means the channel has no value at x.
            return (y == double.MinValue) ? "-" : ValFormat.StdFormat(y) + " " + unit;
        }

        /// <summary>
        /// The table as text: row 0 the channel names, then cursor A, cursor B, B - A and the
        /// switched-on evaluations; column 0 the row names.
        /// </summary>
        private List<string[]> BuildRows()
        {
            StringLoader sl = StringLoader.getInstance();
            List<Channel> list = VisibleChannels();
            List<string[]> rows = new List<string[]>();
            double a = m_analyseObj.cursorA;
            double b = m_analyseObj.cursorB;

            string[] header = new string[list.Count + 1];
            string[] rowA = new string[list.Count + 1];
            string[] rowB = new string[list.Count + 1];
            string[] rowDiff = new string[list.Count + 1];
            header[0] = sl.LoadString("KEY_CHANNEL");
            // Cursor positions are multiplied by 1000 before StdTimeFormat; for example, cursor A
            // at 0.25 is passed as 250.
            rowA[0] = sl.LoadString("KEY_CURSOR_A") + " " + ValFormat.StdTimeFormat(a * 1000);
            rowB[0] = sl.LoadString("KEY_CURSOR_B") + " " + ValFormat.StdTimeFormat(b * 1000);
            // The absolute difference does not depend on which cursor comes first: A = 0.3 and B =
            // 0.1 both pass 200.
            rowDiff[0] = sl.LoadString("KEY_CURSOR_DIFF") + " " + ValFormat.StdTimeFormat(Math.Abs(b - a) * 1000);
            for (int i = 0; i < list.Count; i++)
            {
                Channel ch = list[i];
                string unit = m_viewingOptions.getViewingUnit(ch);
                header[i + 1] = ch.short_name;
                rowA[i + 1] = ValueAt(ch, a, unit);
                rowB[i + 1] = ValueAt(ch, b, unit);
                double ya = ch.GetValueAt(a, unit);
                double yb = ch.GetValueAt(b, unit);
                // The difference is signed B − A in the viewing unit (ya 2, yb 5 gives "3 unit"),
                // and it is "-" if either cursor has no value.
                rowDiff[i + 1] = (ya == double.MinValue || yb == double.MinValue) ? "-" : ValFormat.StdFormat(yb - ya) + " " + unit;
            }
            rows.Add(header);
            rows.Add(rowA);
            rows.Add(rowB);
            rows.Add(rowDiff);

            bool[] visible = m_viewingOptions.analyseFncVisible;
            // Array position f is cast to Analyse.Type, so index f must match enum value f, and
            // the evaluation rows appear in enum order.
            for (int f = 0; f < visible.Length; f++)
            {
                if (!visible[f])
                    continue;
                Analyse.Type type = (Analyse.Type)f;
                string[] row = new string[list.Count + 1];
                row[0] = FunctionName(type);
                for (int i = 0; i < list.Count; i++)
                    row[i + 1] = ResultText(m_analyseObj, type, list[i], m_viewingOptions);
                rows.Add(row);
            }
            return rows;
        }

        /// <summary>
        /// Draws rows from firstRow on (the header row always first) into bounds; returns the
        /// first row that did not fit, or -1 when all did.
        /// </summary>
        private int DrawTable(Graphics g, Rectangle bounds, int firstRow, Font font, int nameWidth, int valueWidth)
        {
            // The row list and the channel list are built in the same order, so list[c - 1]
            // belongs to the column of row[c].
            List<string[]> rows = BuildRows();
            List<Channel> list = VisibleChannels();
            int height = RowHeight(font);
            int y = bounds.Y;
            StringFormat format = new StringFormat(StringFormatFlags.NoWrap);
            format.Trimming = StringTrimming.EllipsisCharacter;
            List<int> order = new List<int>();
            // The header goes first on every page. The value rows start at max(1, firstRow), so a
            // firstRow of 0 or 1 both start at cursor A.
            order.Add(0);
            for (int r = Math.Max(1, firstRow); r < rows.Count; r++)
                order.Add(r);
            for (int i = 0; i < order.Count; i++)
            {
                int rowIndex = order[i];
                // Example: with rows 0 to 7, firstRow 4 and room for three rows, this draws rows
                // 0, 4 and 5, then returns 6 for the next page.
                if (y + height > bounds.Bottom)
                {
                    // a page that takes no value row would repeat for ever
                    return (i < 2) ? -1 : rowIndex;
                }
                string[] row = rows[rowIndex];
                int x = bounds.X;
                for (int c = 0; c < row.Length; c++)
                {
                    int w = (c == 0) ? nameWidth : valueWidth;
                    Rectangle cell = new Rectangle(x, y, w, height);
                    if (rowIndex == 0)
                        g.FillRectangle(SystemBrushes.Control, cell);
                    // Header cells after the first are drawn in the channel's colour with alpha
                    // forced to 255; every other cell is black.
                    Color color = (rowIndex == 0 && c > 0) ? Color.FromArgb(255, list[c - 1].viewingOptions.color) : Color.Black;
                    using (Brush brush = new SolidBrush(color))
                        g.DrawString(row[c], font, brush, new RectangleF(x + 2, y + 2, w - 4, height - 2), format);
                    g.DrawRectangle(Pens.LightGray, cell);
                    x += w;
                }
                y += height;
            }
            return -1;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (m_channels == null || m_viewingOptions == null || m_analyseObj == null)
                return;
            // The origin is the scroll position, which is negative once scrolled, so the table
            // moves with the scroll bars. The size is at least AutoScrollMinSize, which updateView
            // sets to the full table, so the fit check in DrawTable keeps every row.
            Rectangle bounds = new Rectangle(this.AutoScrollPosition.X, this.AutoScrollPosition.Y,
                Math.Max(this.AutoScrollMinSize.Width, this.ClientSize.Width), Math.Max(this.AutoScrollMinSize.Height, this.ClientSize.Height));
            DrawTable(e.Graphics, bounds, 0, this.Font, NameColumnWidth, ValueColumnWidth);
        }

        /// <summary>
        /// Prints the table into bounds from nextRow on; returns the next row for the following
        /// page, or -1 when all is printed (as CtrlLegend.PrintView).
        /// </summary>
        public int PrintView(PrintPageEventArgs e, Rectangle bounds, int nextRow, MeasurementList measurementList)
        {
            if (m_channels == null || m_viewingOptions == null || m_analyseObj == null)
                return -1;
            int columns = VisibleChannels().Count;
            // The name column gets two of (columns + 2) equal shares, using integer division. With
            // a width of 600 and 4 channels, the name column is 600 / 6 × 2 = 200, and each value
            // column is 400 / 4 = 100.
            int nameWidth = bounds.Width / (columns + 2) * 2;
            // With no visible channels the value width is 0, which avoids dividing by zero.
            int valueWidth = (columns > 0) ? (bounds.Width - nameWidth) / columns : 0;
            // The 7-point print font is disposed once the page's rows are drawn.
            using (Font font = new Font(this.Font.FontFamily, 7f))
            {
                return DrawTable(e.Graphics, bounds, nextRow, font, nameWidth, valueWidth);
            }
        }

        private void functionMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            m_functionMenu.Items.Clear();
            if (m_viewingOptions == null)
            {
                // With no viewing options the menu stays closed and has no items.
                e.Cancel = true;
                return;
            }
            bool[] visible = m_viewingOptions.analyseFncVisible;
            for (int f = 0; f < visible.Length; f++)
            {
                ToolStripMenuItem item = new ToolStripMenuItem(FunctionName((Analyse.Type)f));
                item.Checked = visible[f];
                // The Tag holds the array index that functionItem_Click reads back.
                item.Tag = f;
                item.Click += new EventHandler(this.functionItem_Click);
                m_functionMenu.Items.Add(item);
            }
            e.Cancel = false;
        }

        private void functionItem_Click(object sender, EventArgs e)
        {
            int f = (int)((ToolStripMenuItem)sender).Tag;
            // The flag is flipped in the viewing options' own array, so every reader of those
            // options sees the change; updateView then resizes and repaints the table.
            m_viewingOptions.analyseFncVisible[f] = !m_viewingOptions.analyseFncVisible[f];
            updateView();
        }
    }
}
