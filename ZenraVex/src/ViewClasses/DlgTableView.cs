/*
 * Shows the values of one measurement as a grid that can be scrolled and edited. Column 0 holds
 * the point number or time, and each checked channel gets one column per value list it has (act,
 * min, max), or a single "no data" column. The grid holds only the rows that fit on screen:
 * vScrollBar sets TopIndex and updateData rewrites the data rows from the working clone, while
 * updateHeader writes the three header rows. Cell edits go back into the clone through
 * editor_Validated, and an OK close hands the clone back through measurementList. The caller must
 * set measurementList and the other options before the form loads, because UserLoad reads them at
 * once.
 */
using ZenraVex.Utilities;
using SourceGrid.Cells;
using SourceGrid.Cells.Editors;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ZenraVex.ViewClasses
{
    public partial class DlgTableView : System.Windows.Forms.Form
    {
        /// <summary>
        /// Header rows above the data: in column 0 the channel, view type and point/time labels,
        /// and in channel columns the name, value kind and unit. Data row r shows sample TopIndex +
        /// r - 3.
        /// </summary>
        const int HeaderCount = 3;

        /// <summary>
        /// The list given by the caller; FormClosing replaces it with m_measurementListWork on OK,
        /// so Cancel leaves the caller's list as it was.
        /// </summary>
        private DataClasses.MeasurementList m_measurementListOrg;
        /// <summary>
        /// The clone that every grid read and every edit works on.
        /// </summary>
        private DataClasses.MeasurementList m_measurementListWork;
        /// <summary>
        /// Sample index shown in the first data row, taken from vScrollBar.Value.
        /// </summary>
        private int TopIndex;
        /// <summary>
        /// Grid rows that fit in the grid's height, header rows included; set by grid_SizeChanged.
        /// </summary>
        private int VisibleRowsCount;
        /// <summary>
        /// Column total computed in updateHeader; it must equal the number of columns that
        /// channelToView writes.
        /// </summary>
        private int VisibleColsCount;
        /// <summary>
        /// Sample count used as the scroll bar maximum.
        /// </summary>
        private int DataCount;
        private string m_selectedMeasure;
        /// <summary>
        /// The channel being built in new-channel mode; its act values start as Double.MinValue,
        /// which marks an empty slot.
        /// </summary>
        private DataClasses.Channel m_newChannel;
        private bool m_editingNewChannel;
        private bool m_readOnly = true;
        /// <summary>
        /// Set only by buttonOK_Click, so FormClosing commits only when OK was pressed.
        /// </summary>
        private bool m_isClosingWithOK;

        public DlgTableView()
        {
            InitializeComponent();
        }

        # region public methods

        /// <summary>
        /// The setter clones the given list at once, so it must be set before the form is shown.
        /// After an OK close the getter returns the edited clone, not the object that was passed
        /// in.
        /// </summary>
        public DataClasses.MeasurementList measurementList
        {
            get
            {
                return m_measurementListOrg;
            }

            set
            {
                m_measurementListOrg = value;
                m_measurementListWork = (DataClasses.MeasurementList)m_measurementListOrg.Clone();
            }
        }

        /// <summary>
        /// Matched against Measurement.short_name in dataToView to preselect a measurement.
        /// </summary>
        public string selectedMeasure
        {
            get
            {
                return m_selectedMeasure;
            }
            set
            {
                m_selectedMeasure = value;
            }
        }

        /// <summary>
        /// Defaults to true; cells become editable only when this is set to false before loading.
        /// </summary>
        public bool readOnly
        {
            get
            {
                return m_readOnly;
            }
            set
            {
                m_readOnly = value;
            }
        }

        /// <summary>
        /// When true, dataToView creates m_newChannel, shows it as column 1 and enables
        /// interpolation, and FormClosing tries to append it.
        /// </summary>
        public bool editingNewChannel
        {
            get
            {
                return m_editingNewChannel;
            }
            set
            {
                m_editingNewChannel = value;
            }
        }

        /// <summary>
        /// Null unless new-channel mode was active when the form loaded.
        /// </summary>
        public DataClasses.Channel GetNewChannel()
        {
            return m_newChannel;
        }
        # endregion

        # region private methods

        /// <summary>
        /// The designer texts are resource keys, so each is swapped for its loaded string here. The
        /// help topic depends on the mode. The grid's own scroll bar is hidden because the grid
        /// holds only one screen of rows and vScrollBar does the scrolling.
        /// </summary>
        private void UserLoad(object sender, System.EventArgs e)
        {
            StringLoader sl = StringLoader.getInstance();
            this.Text = sl.LoadString(this.Text);
            this.buttonOK.Text = sl.LoadString(this.buttonOK.Text);
            this.buttonCancel.Text = sl.LoadString(this.buttonCancel.Text);
            this.buttonHelp.Text = sl.LoadString(this.buttonHelp.Text);
            this.buttonInterpol.Text = sl.LoadString(this.buttonInterpol.Text);
            this.labelMeasure.Text = sl.LoadString("KEY_MEASURE");
            this.labelChannel.Text = sl.LoadString("KEY_CHANNEL");

            BasicSettings bs = BasicSettings.getInstance();
            this.helpProvider.HelpNamespace = bs.helpFile;
            this.helpProvider.SetHelpNavigator(this, HelpNavigator.Topic);
            if (!editingNewChannel)
            {
                this.helpProvider.SetHelpKeyword(this, "ANSICHT_TABELLENDARSTELLUNG.htm");
            }
            else
            {
                this.helpProvider.SetHelpKeyword(this, "BEARBEITEN_EINFUEGEN_NEUER_KANAL_AUS_TABELLE.htm");
            }
            grid.VScrollBar.Visible = false;
            dataToView();
        }

        /// <summary>
        /// Writes the three header rows only (first = -1). It first counts the columns with the
        /// same tests channelToView applies: a checked channel with act and max values adds 2
        /// columns, and one with no value lists adds 1. The new channel adds 1, and column 0 is
        /// always there.
        /// </summary>
        private void updateHeader()
        {
            // updateHeader wird nur aufgerufen, wenn sich ein Kanal ändert
            VisibleColsCount = 1;
            if (editingNewChannel && m_newChannel != null) // 101P 6936 C 2014-06-16
            {
                VisibleColsCount++;
            }
            // Checked items are found by their display text "short_name name", so this loop and
            // channelToView must visit channels in the same order for the column count to match.
            foreach (DataClasses.Channel ch in m_measurementListWork.measurements[comboBoxMeasure.SelectedIndex].channels)
            {
                string name = ch.short_name + " " + ch.name;
                if (checkedListBoxChannel.CheckedItems.Contains(name))
                {
                    int col = VisibleColsCount;
                    if (ch.actValues.Count > 0)
                    {
                        VisibleColsCount++;
                    }
                    if (ch.minValues.Count > 0)
                    {
                        VisibleColsCount++;
                    }
                    if (ch.maxValues.Count > 0)
                    {
                        VisibleColsCount++;
                    }
                    if (col == VisibleColsCount) // weder Mittel-, Min- noch Maximalwerte => max c-Spalte ausgeben
                    {
                        VisibleColsCount++;
                    }
                }
            }
            // Redim only when the shape changes, so unchanged cells are not rebuilt.
            if (VisibleRowsCount != grid.Rows.Count
                || VisibleColsCount != grid.Columns.Count)
            {
                grid.Redim(VisibleRowsCount, VisibleColsCount);
            }
            int col2 = 0;
            if (comboBoxMeasure.SelectedIndex >= 0)
            {
                // col2 is passed by reference so that each call starts where the previous
                // channel's columns ended.
                channelToView(null, ref col2, -1, 0, m_measurementListWork.measurements[comboBoxMeasure.SelectedIndex]);
                // 101P 6936 A 2014-06-16
                if (editingNewChannel && m_newChannel != null)
                {
                    channelToView(m_newChannel, ref col2, -1, 0, m_measurementListWork.measurements[comboBoxMeasure.SelectedIndex]);
                }
                foreach (DataClasses.Channel ch in m_measurementListWork.measurements[comboBoxMeasure.SelectedIndex].channels)
                {
                    string name = ch.short_name + " " + ch.name;
                    if (checkedListBoxChannel.CheckedItems.Contains(name))
                    {
                        channelToView(ch, ref col2, -1, 0, m_measurementListWork.measurements[comboBoxMeasure.SelectedIndex]);
                    }
                }
            }
        }

        /// <summary>
        /// Rewrites the data rows for samples TopIndex onward, one screen at a time, in the same
        /// column order as updateHeader.
        /// </summary>
        private void updateData()
        {
            if (VisibleRowsCount != grid.Rows.Count
                || VisibleColsCount != grid.Columns.Count)
            {
                grid.Redim(VisibleRowsCount, VisibleColsCount);
            }
            int col = 0;
            if (comboBoxMeasure.SelectedIndex >= 0)
            {
                channelToView(null, ref col, TopIndex, VisibleRowsCount - HeaderCount, m_measurementListWork.measurements[comboBoxMeasure.SelectedIndex]);
                // 101P 6936 A 2014-06-16
                if (editingNewChannel && m_newChannel != null)
                {
                    channelToView(m_newChannel, ref col, TopIndex, VisibleRowsCount - HeaderCount, m_measurementListWork.measurements[comboBoxMeasure.SelectedIndex]);
                }
                if (comboBoxMeasure.SelectedIndex >= 0)
                {
                    foreach (DataClasses.Channel ch in m_measurementListWork.measurements[comboBoxMeasure.SelectedIndex].channels)
                    {
                        string name = ch.short_name + " " + ch.name;
                        if (checkedListBoxChannel.CheckedItems.Contains(name))
                        {
                            channelToView(ch, ref col, TopIndex, VisibleRowsCount - HeaderCount, m_measurementListWork.measurements[comboBoxMeasure.SelectedIndex]);
                        }
                    }
                }
            }
            grid.Invalidate();
        }

        /// <summary>
        /// Fills the measurement combo box and selects the measurement whose short_name equals
        /// selectedMeasure, falling back to the first. At least one measurement is needed, as the
        /// selected index is used directly to compute DataCount.
        /// </summary>
        private void dataToView()
        {
            // fill combo box with measure lines
            this.comboBoxMeasure.Items.Clear();
            foreach (DataClasses.Measurement ms in m_measurementListWork.measurements)
            {
                comboBoxMeasure.Items.Add(ms.short_name + " " + ms.name);
                if (ms.short_name == selectedMeasure)
                {
                    // Setting SelectedIndex here already raises
                    // comboBoxMeasure_SelectedIndexChanged, which builds the grid once before
                    // m_newChannel exists.
                    comboBoxMeasure.SelectedIndex = comboBoxMeasure.Items.Count - 1;
                }
            }
            if (comboBoxMeasure.SelectedIndex < 0
                && comboBoxMeasure.Items.Count > 0)
            {
                comboBoxMeasure.SelectedIndex = 0;
            }

            // One sample per interval, both ends included: a duration of 1000 with an interval of
            // 100 gives 11 samples.
            DataCount = (int)(m_measurementListWork.measurements[comboBoxMeasure.SelectedIndex].duration / m_measurementListWork.measurements[comboBoxMeasure.SelectedIndex].interval + 1);
            if (!m_editingNewChannel)
            {
                buttonInterpol.Enabled = false;
            }
            else if (m_newChannel == null)
            {
                m_newChannel = new DataClasses.Channel();
                DataClasses.Measurement mst = m_measurementListWork.measurements[comboBoxMeasure.SelectedIndex];
                int num;
                // Reads the digits after the first character of the last channel's short name. If
                // that name is "x7", the new name is the measurement's short name followed by "8".
                // When parsing fails, the new channel keeps its default short name.
                if (Int32.TryParse(mst.channels[mst.channels.Count - 1].short_name.Substring(1), out num))
                {
                    m_newChannel.short_name = mst.short_name + string.Format("{0}", num + 1);
                }
                m_newChannel.name = StringLoader.getInstance().LoadString("KEY_NEW_CHANNEL");
                m_newChannel.interval = mst.interval;              // 101S 55074-1dEe
                m_newChannel.viewingOptions.color = mst.nextColor;
                m_newChannel.actValues.Capacity = DataCount;
                m_newChannel.inputType = "TABLE";
                // One empty slot per sample, so the new column has a cell for each point, waiting
                // for typed or interpolated values.
                for (int ii = 0; ii < DataCount; ii++)
                {
                    m_newChannel.actValues.Add(Double.MinValue);
                }
            }
            // fill listbox with channel
            this.checkedListBoxChannel.Items.Clear();
            if (comboBoxMeasure.SelectedIndex >= 0)
            {
                foreach (DataClasses.Channel ch in m_measurementListWork.measurements[comboBoxMeasure.SelectedIndex].channels)
                {
                    checkedListBoxChannel.Items.Add(ch.short_name + " " + ch.name, true);
                }
            }
            this.checkedListBoxChannel_SelectedIndexChanged(this, null);
        }

        /// <summary>
        /// Writes one block of columns and advances col past it. ch null with col 0 gives the
        /// point/time column. first &lt; 0 writes the header rows; otherwise it writes maxCount
        /// data rows starting at grid row HeaderCount for samples first onward. All value cells of
        /// one call share a single ValueEditor whose Validated event leads to editor_Validated.
        /// </summary>
        private void channelToView(DataClasses.Channel ch, ref int col, int first, int maxCount, DataClasses.Measurement measurement)
        {
            int row = 0;
            if (first >= 0)
            {
                row = HeaderCount;
            }
            int colb = col;
            ValueEditor editor = new ValueEditor();
            editor.EnableEdit = !this.readOnly;
            editor.Control.Validated += new EventHandler(editor_Validated);
            editor.AllowNull = true;
            bool isPointMeasure = measurement.IsPointMeasure();
            // Spaltenüberschriften mit min- und maximalwerten
            if (col == 0) // Spalte mit Key_Punktewerten
            {
                if (row == 0) // Überschriften
                {
                    grid[row++, col] = createColHeader("KEY_CHANNEL");
                    grid[row++, col] = createColHeader("KEY_DATA_VIEW_TYPE");
                    if (isPointMeasure)
                    {
                        grid[row++, col] = createColHeader("KEY_POINT");
                    }
                    else
                    {
                        grid[row++, col] = createColHeader("KEY_TIME");
                    }
                }
                else //                     Punktewerte
                {
                    // Point numbers count from 1. Relative time is sample index times interval in
                    // milliseconds.
                    for (int ii = first; ii < first + maxCount; ii++, row++)
                    {
                        if (isPointMeasure)
                        {
                            grid[row, col] = createColHeader(string.Format("{0}", ii + 1));
                        }
                        else
                        {
                            double milliSec = ii * measurement.interval;
                            string preTxt = "";
                            if (this.m_measurementListWork.viewingOptions.xAxisProperties.TimeScalAbsolute)
                            {
                                // When the start day differs from the day after adding the first
                                // measurement's duration, each time label also carries the date.
                                if (measurement.dateTime.DayOfYear != measurement.dateTime.AddMilliseconds(m_measurementListWork.measurements[0].duration).DayOfYear)
                                {
                                    preTxt = measurement.dateTime.AddMilliseconds(milliSec).ToShortDateString() + " ";
                                }
                                // Absolute time adds the start time of day and wraps at one day.
                                // With a start of 23:59:00, an interval of 1000 and ii = 90,
                                // 90,000 + 86,340,000 ms wraps to 30,000, shown as 00:00:30.
                                milliSec += measurement.dateTime.TimeOfDay.TotalSeconds * 1000.0;
                                milliSec %= 86400000d;
                            }
                            grid[row, col] = createColHeader(preTxt + ValFormat.StdTimeFormat(milliSec));
                        }
                    }
                }
                col++;
            }
            else // Spalten mit Werten
            {
                string unitViewing;
                unitViewing = this.m_measurementListWork.viewingOptions.getViewingUnit(ch);
                if (row == 0) // Überschrift
                {
                    grid[row++, col] = createColHeader(ch.short_name + " " + ch.name);
                    // At column 1 with a new channel present, an act column is written even while
                    // that channel's list is empty.
                    if (ch.actValues.Count > 0 || (col == 1 && m_newChannel != null))
                    {
                        grid[row, col++] = createColHeader("KEY_DATA_VIEW_TYPE_ACT");
                    }
                    if (ch.minValues.Count > 0)
                    {
                        grid[row, col++] = createColHeader("KEY_DATA_VIEW_TYPE_MIN");
                    }
                    if (ch.maxValues.Count > 0)
                    {
                        grid[row, col++] = createColHeader("KEY_DATA_VIEW_TYPE_MAX");
                    }
                    if (col == colb) // weder Mittel-, Min- noch Maximalwerte => max c-Spalte ausgeben
                    {
                        grid[row, col++] = createColHeader("KEY_NO_DATA_AVAILABLE");
                    }
                    // The name cell in row 0 spans all kind columns of this channel.
                    grid[row - 1, colb].ColumnSpan = col - colb;
                    if (editingNewChannel
                        && m_newChannel != null
                        && colb == 1) // 101P 6936 C 2014-06-16
                    {
                        // The new channel's unit is typed into row 2, and editor_Validated_Unit
                        // copies it back.
                        SourceGrid.Cells.Editors.TextBox textbox = new SourceGrid.Cells.Editors.TextBox(typeof(String));
                        textbox.Control.Validated += new EventHandler(editor_Validated_Unit);
                        grid[++row, colb] = new Cell(m_newChannel.unit, typeof(String));
                        grid[row, colb].Editor = textbox;
                    }
                    else
                    {
                        grid[++row, colb] = createColHeader(unitViewing);
                        grid[row++, colb].ColumnSpan = col - colb;
                    }
                }
                else //Werte
                {
                    // The row guard stops at the end of the grid. Samples past a list's end show
                    // as empty cells, because col2 is checked against each list's count.
                    for (int ii = first; ii < maxCount + first && row < grid.RowsCount; row++, ii++)
                    {
                        col = colb;
                        // A channel sampled more coarsely than the measurement fills one row in
                        // fact. With intervals of 500 and 100, fact is 5: sample 10 shows value 2
                        // and sample 11 shows an empty cell.
                        int fact = (int)(ch.interval / measurement.interval);
                        if (fact <= 0)
                        {
                            fact = 1;
                        }
                        int col2 = ii / fact;
                        if (ch.actValues.Count > 0 || (col == 1 && m_newChannel != null))
                        {
                            if (ii % fact == 0 && col2 < ch.actValues.Count
                                && ch.actValues[col2] > Double.MinValue)
                            {
                                // Stored values are in the channel's unit and are converted to the
                                // viewing unit for display. Double.MinValue is shown as empty.
                                grid[row, col] = new Cell(UnitConverter.convertValue(ch.actValues[col2], ch.unit, unitViewing), typeof(double));
                            }
                            else
                            {
                                grid[row, col] = new Cell(null, typeof(double));
                            }
                            grid[row, col++].Editor = editor;
                        }
                        if (ch.minValues.Count > 0)
                        {
                            if (ii % fact == 0 && col2 < ch.minValues.Count
                                && ch.minValues[col2] > Double.MinValue)
                            {
                                grid[row, col] = new Cell(UnitConverter.convertValue(ch.minValues[col2], ch.unit, unitViewing), typeof(double));
                            }
                            else
                            {
                                grid[row, col] = new Cell(null, typeof(double));
                            }
                            grid[row, col++].Editor = editor;
                        }
                        if (ch.maxValues.Count > 0)
                        {
                            if (ii % fact == 0 && col2 < ch.maxValues.Count
                                && ch.maxValues[col2] > Double.MinValue)
                            {
                                grid[row, col] = new Cell(UnitConverter.convertValue(ch.maxValues[col2], ch.unit, unitViewing), typeof(double));
                            }
                            else
                            {
                                grid[row, col] = new Cell(null, typeof(double));
                            }
                            grid[row, col++].Editor = editor;
                        }
                        // With no value lists, this keeps one editable empty cell under the "no
                        // data" header.
                        if (col == colb)
                        {
                            grid[row, col] = new Cell(null, typeof(double));
                            grid[row, col++].Editor = editor;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Validated is raised by the unit text box, so its text goes into the new channel's unit.
        /// </summary>
        private void editor_Validated_Unit(object sender, EventArgs e)
        {
            if (m_newChannel != null
                && sender is DevAge.Windows.Forms.DevAgeTextBox)
            {
                m_newChannel.unit = ((DevAge.Windows.Forms.DevAgeTextBox)sender).Text;
            }
        }

        /// <summary>
        /// Finds where an edited value belongs from the headers of its column. The row 0 text gives
        /// the channel, checking the new channel first and then the first channel of any
        /// measurement with that name. The row 1 text gives the act, min or max list. Cells that
        /// are not double, such as a cleared cell, are not written back.
        /// </summary>
        private void editor_Validated(object sender, EventArgs e)
        {
            double val = 0;

            if (this.grid.Selection.ActivePosition.IsEmpty())
            {
                return;
            }
            if (sender is DevAge.Windows.Forms.DevAgeTextBox)
            {
                if (((DevAge.Windows.Forms.DevAgeTextBox)sender).Value is double)
                {
                    val = (double)((DevAge.Windows.Forms.DevAgeTextBox)sender).Value;
                }
                else
                {
                    return;
                }
            }
            else
            {
                return;
            }
            SourceGrid.Position pos = (this.grid.Selection.ActivePosition);
            int col = pos.Column;
            int row = 0;
            DataClasses.Channel ch = null;
            // 101P 6936 A 2014-06-16
            if (m_newChannel != null)
            {
                if (grid[row, col].Value.ToString() == m_newChannel.short_name + " " + m_newChannel.name)
                {
                    ch = m_newChannel;
                }
            }
            foreach (ZenraVex.DataClasses.Measurement ms in m_measurementListWork.measurements)
            {
                if (ch != null)
                {
                    break;
                }
                foreach (ZenraVex.DataClasses.Channel ch1 in ms.channels)
                {
                    if (grid[row, col].Value.ToString() == ch1.short_name + " " + ch1.name)
                    {
                        ch = ch1;
                        break;
                    }
                }
            }
            List<double> chValue = null;
            row++;
            // The header cells hold loaded strings, so the comparison loads the same keys again.
            if (grid[row, col].Value.ToString() == StringLoader.getInstance().LoadString("KEY_DATA_VIEW_TYPE_ACT"))
            {
                chValue = ch.actValues;
            }
            else if (grid[row, col].Value.ToString() == StringLoader.getInstance().LoadString("KEY_DATA_VIEW_TYPE_MIN"))
            {
                chValue = ch.minValues;
            }
            else if (grid[row, col].Value.ToString() == StringLoader.getInstance().LoadString("KEY_DATA_VIEW_TYPE_MAX"))
            {
                chValue = ch.maxValues;
            }
            string unitViewing = this.m_measurementListWork.viewingOptions.getViewingUnit(ch);
            row = ((SourceGrid.GridVirtual)this.grid).Selection.ActivePosition.Row;
            try
            {
                // A grid row maps to sample index row - HeaderCount + TopIndex; with TopIndex 40,
                // row 5 writes index 42. A channel sampled more coarsely holds one value per fact
                // rows, as channelToView shows it, so the index is divided by fact, and a row
                // between its values has none to write. The typed value is converted back from the
                // viewing unit to the channel unit. Any failure, such as no matching list or an
                // index out of range, leaves the list unchanged.
                int fact = Math.Max(1, (int)(ch.interval / m_measurementListWork.measurements[comboBoxMeasure.SelectedIndex].interval));
                int index = row - HeaderCount + TopIndex;
                if (index % fact != 0)
                {
                    return;
                }
                chValue[index / fact] = UnitConverter.convertValue(val, unitViewing, ch.unit);
            }
            catch (Exception)
            {
                return;
            }
        }

        /// <summary>
        /// Header cells show the loaded string for a key. Sorting is turned off so that a header
        /// click cannot reorder the rows of the visible screen.
        /// </summary>
        private static SourceGrid.Cells.ColumnHeader createColHeader(String text)
        {
            SourceGrid.Cells.ColumnHeader tmp = new SourceGrid.Cells.ColumnHeader(StringLoader.getInstance().LoadString(text));
            tmp.AutomaticSortEnabled = false;
            return tmp;
        }

        /// <summary>
        /// Setting DialogResult closes the form and raises FormClosing, which commits the edits.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            // FormClosing commits and checks only when this flag is set. The button has no
            // DialogResult of its own, as Mono raises FormClosing before Click for such a button.
            this.m_isClosingWithOK = true;
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Goes back to the top and rebuilds the headers. Here DataCount is duration / interval, 10
        /// for 1000 / 100. VisibleRowsCount is reset to HeaderCount so that grid_SizeChanged sees a
        /// change and fills the data rows.
        /// </summary>
        private void checkedListBoxChannel_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.grid.Rows.Clear();
            TopIndex = 0;
            VisibleRowsCount = HeaderCount;
            DataCount = (int)(m_measurementListWork.measurements[comboBoxMeasure.SelectedIndex].duration / m_measurementListWork.measurements[comboBoxMeasure.SelectedIndex].interval);
            updateHeader();
            grid_SizeChanged(null, null);
        }

        /// <summary>
        /// Fills the empty slots of the new channel's act values by linear interpolation between
        /// the known values around each slot, and extends the line beyond the first or last known
        /// value. [2, empty, empty, 8] becomes [2, 4, 6, 8]. The grid is then rebuilt from the top.
        /// </summary>
        private void buttonInterpol_Click(object sender, EventArgs e)
        {
            int interpol1 = -1, interpol2 = -1;
            if (m_newChannel != null)
            { // 101P 6936 A 2014-06-16
                for (int ii = 0; ii < m_newChannel.actValues.Count; ii++)
                {
                    if (m_newChannel.actValues[ii] == Double.MinValue)
                    {
                        // The points are searched again only when the gap has run past interpol2,
                        // so all slots of one gap share one pair of points.
                        if (interpol2 < ii)
                        {
                            searchInterpolPoints(ii, ref interpol1, ref interpol2);
                        }
                        // With no known value at all, both indexes stay -1 and nothing is filled.
                        if (interpol1 < 0
                            || interpol2 < 0)
                        {
                            break;
                        }
                        if (interpol1 < interpol2)
                        {
                            double val1 = m_newChannel.actValues[interpol1];
                            double val2 = m_newChannel.actValues[interpol2];
                            m_newChannel.actValues[ii] = val1 + ((ii - interpol1) * (val2 - val1) / (interpol2 - interpol1));
                        }
                        else
                        {
                            for (int jj = HeaderCount; jj < grid.RowsCount; jj++)
                            {
                                m_newChannel.actValues[ii] = m_newChannel.actValues[interpol1];
                            }
                            break;
                        }
                    }
                }
                dataToView();
            }
        }

        /// <summary>
        /// Sets interpol2 to the first known value after from, or to the last known value when none
        /// follows. interpol1 becomes the nearest known value before interpol2. If there is none,
        /// interpol1 takes interpol2 and interpol2 moves to the next known value after it, so a gap
        /// at the start is filled by extending the first two values. [empty, 5, empty, 9] gives
        /// points 1 and 3, and slot 0 becomes 3.
        /// </summary>
        private void searchInterpolPoints(int from, ref int interpol1, ref int interpol2)
        {
            bool gotInterPol2 = false;
            for (int i = from + 1; i < m_newChannel.actValues.Count; i++)
            {
                if (m_newChannel.actValues[i] > Double.MinValue)
                {
                    interpol2 = i;
                    gotInterPol2 = true;
                    break;
                }
            }
            if (!gotInterPol2) // es gibt keinen Wert nach from
            {
                for (int i = m_newChannel.actValues.Count - 1; i >= 0; i--)
                {
                    if (m_newChannel.actValues[i] > Double.MinValue)
                    {
                        interpol2 = i;
                        break;
                    }
                }
            }
            interpol1 = interpol2;
            bool gotInterpol1 = false;  // es sollte einen gültigen Wert vor dem ersten interpol2 geben
            for (int i = interpol2 - 1; i >= 0; i--)
            {
                if (m_newChannel.actValues[i] > Double.MinValue)
                {
                    interpol1 = i;
                    gotInterpol1 = true;
                    break;
                }
            }
            if (!gotInterpol1)  //es gibt keinen Wert vor interpol2
            {
                for (int i = interpol1 + 1; i < m_newChannel.actValues.Count; i++)
                {
                    if (m_newChannel.actValues[i] > Double.MinValue)
                    {
                        interpol2 = i;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// A new measurement lists all of its channels as checked, and the grid is rebuilt.
        /// </summary>
        private void comboBoxMeasure_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.checkedListBoxChannel.Items.Clear();
            if (comboBoxMeasure.SelectedIndex >= 0)
            {
                foreach (DataClasses.Channel ch in m_measurementListWork.measurements[comboBoxMeasure.SelectedIndex].channels)
                {
                    checkedListBoxChannel.Items.Add(ch.short_name + " " + ch.name, true);
                }
            }
            this.checkedListBoxChannel_SelectedIndexChanged(this, null);
        }

        /// <summary>
        /// Runs its checks only for an OK close; other closes keep the caller's list. The clone
        /// becomes the result. A new channel is appended only when its count of filled values
        /// equals the longest value list of the selected measurement's channels: with 11 values in
        /// the longest list, all 11 slots must be filled. Otherwise the close is cancelled and an
        /// error is shown.
        /// </summary>
        private void DlgTableView_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!m_isClosingWithOK) return;
            bool retAllOk = true;
            m_measurementListOrg = m_measurementListWork;

            if (editingNewChannel)
            { // 101P 6936 A 2014-06-16
                ZenraVex.DataClasses.Measurement mst = m_measurementListOrg.measurements[comboBoxMeasure.SelectedIndex];
                int maxCountOrg = 0; // Anzahl des längsten Kanals
                foreach (DataClasses.Channel ch in mst.channels)
                {
                    if (ch.actValues.Count > maxCountOrg)
                    {
                        maxCountOrg = ch.actValues.Count;
                    }
                    if (ch.minValues.Count > maxCountOrg)
                    {
                        maxCountOrg = ch.minValues.Count;
                    }
                    if (ch.maxValues.Count > maxCountOrg)
                    {
                        maxCountOrg = ch.maxValues.Count;
                    }
                }
                int maxNewCh = 0;
                foreach (double vall in m_newChannel.actValues)
                {
                    if (vall > Double.MinValue)
                    {
                        maxNewCh++;
                    }
                }
                if (maxNewCh == maxCountOrg)
                {
                    mst.channels.Add(m_newChannel);
                    // The appended channel gets its own y axis in the viewing options.
                    m_measurementListOrg.viewingOptions.createYAxis(m_newChannel, mst);
                }
                else
                {
                    retAllOk = false;
                }
            }
            if (!retAllOk)
            {
                e.Cancel = true;
                MessageBox.Show(StringLoader.getInstance().LoadString("KEY_DLG_TABLE_VIEW_ERROR_VALUES"),
                    StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
            // Cleared so that a later close through Cancel or the title bar does not run the
            // commit.
            m_isClosingWithOK = false;
        }

        /// <summary>
        /// Opens the help file and topic that UserLoad set on the help provider.
        /// </summary>
        private void buttonHelp_Click(object sender, EventArgs e)
        {
            Help.ShowHelp(this, this.helpProvider.HelpNamespace, this.helpProvider.GetHelpNavigator(this), this.helpProvider.GetHelpKeyword(this));
        }

        /// <summary>
        /// Counts the rows that fit: a height of 280, a scroll bar of 17 and a row height of 20
        /// give 262 / 20 = 13 rows, 10 of them data rows. Work is done only when the count changes.
        /// </summary>
        private void grid_SizeChanged(object sender, EventArgs e)
        {
            int visibleRowsOldCnt = VisibleRowsCount;
            VisibleRowsCount = (grid.Height - grid.HScrollBar.Height - 1) / grid.DefaultHeight;
            if (VisibleRowsCount != visibleRowsOldCnt)
            {
                // A page is the number of data rows. As usual for scroll bars, the value a user
                // can reach is at most Maximum - LargeChange + 1.
                vScrollBar.LargeChange = VisibleRowsCount - HeaderCount;
                vScrollBar.Maximum = DataCount;
                // Capped because a Value above Maximum is rejected by the scroll bar. A changed
                // value also raises vScrollBar_ValueChanged.
                vScrollBar.Value = Math.Min(TopIndex, vScrollBar.Maximum);
                updateData();
                grid.AutoSizeCells();
                grid.Invalidate();
            }
        }

        private void vScrollBar_ValueChanged(object sender, EventArgs e)
        {
            // Only the data rows are rewritten; the header rows stay as they are.
            TopIndex = vScrollBar.Value;
            updateData();
        }
#endregion
    }
}
