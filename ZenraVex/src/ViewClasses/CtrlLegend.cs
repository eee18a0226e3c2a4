/*
 * Shows a measurement's channels as an editable legend in a SourceGrid, and writes cell edits back
 * to the channels, the measurement, the viewing options or BasicSettings. updateView clears the
 * grid and rebuilds it from m_measurement, m_mdiChild and m_channels: three fixed header rows,
 * then channel rows, plus a scope-file row in scope view. It does nothing until those three are
 * set. Most edit handlers find their channel by reading the button's short name a fixed number of
 * columns to the left, then ask mdiChild to refresh. In online mode updateViewData only rewrites
 * the header and the value cells, so it relies on the row layout that updateView built.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

using SourceGrid.Cells;
using DevAge.Windows.Forms;
using SourceGrid.Cells.Controllers;
using SourceGrid;
using System.IO;

using ZenraVex.DataClasses;
using ZenraVex.Utilities;
using ZenraVex.Properties;

using Button = SourceGrid.Cells.Button;
using CheckBox = SourceGrid.Cells.CheckBox;
using ColumnHeader = SourceGrid.Cells.ColumnHeader;
using ComboBox = SourceGrid.Cells.Editors.ComboBox;
using TextBox = SourceGrid.Cells.Editors.TextBox;
using Controller = SourceGrid.Cells.Controllers.Button;

namespace ZenraVex.ViewClasses
{
    public class CtrlLegend : UserControl, IChannelListView, IComparer<string>
    {
        /// <summary>
        /// Container that Dispose releases; InitializeComponent never assigns it, so it stays null
        /// unless set elsewhere.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// The only child control; every legend row and cell lives here and is recreated on each
        /// updateView.
        /// </summary>
        private PrintableGrid grid;

        /// <summary>
        /// Set by Editor_Validated around its call to mdiChild.updateView, so any updateView
        /// reached during that call returns at once instead of rebuilding the grid under the name
        /// editor.
        /// </summary>
        bool m_isUpdatingFromNameChange;
        /// <summary>
        /// Source of the header date/time and of the editable name cell; updateView draws nothing
        /// while it is null.
        /// </summary>
        Measurement m_measurement;
        bool m_isOnlineMode;
        MDIChild m_mdiChild;
        /// <summary>
        /// Name cell built in updateView; Editor_Validated writes the accepted name back into it so
        /// the grid shows it without a rebuild.
        /// </summary>
        Cell measurementNameCell;
        /// <summary>
        /// Channels in display order; handlers match grid text against each channel's short_name to
        /// find the one being edited.
        /// </summary>
        List<Channel> m_channels;
        /// <summary>
        /// Gives each channel's display unit and the selected scope file; addScopeSelectionRow and
        /// ScopeFile_SelectedIndexChanged read and write its ScopeMeasurementFile.
        /// </summary>
        MeasurementViewingOptions m_viewingOptions;

        /// <summary>
        /// Text placed after the date and time in the row 0 header.
        /// </summary>
        string m_shortComment = "";

        /// <summary>
        /// Reference file name that Compare matches prefixes against; addScopeSelectionRow sets it
        /// right before sorting, so the sort order depends on it.
        /// </summary>
        string m_ComparePrimaryString = "";

        /// <summary>
        /// Only builds the grid; the Load handler builds the first legend, and that build does
        /// nothing if the data properties are not yet set.
        /// </summary>
        public CtrlLegend()
        {
            InitializeComponent();
        }

        #region Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The grid fills the control and selects whole rows. Load triggers the first updateView,
        /// and every size change re-fits the cells.
        /// </summary>
        private void InitializeComponent()
        {
            this.grid = new PrintableGrid();
            this.SuspendLayout();
            // 
            // grid
            // 
            this.grid.AutoStretchColumnsToFitWidth = true;
            this.grid.Dock = DockStyle.Fill;
            this.grid.Location = new Point(0, 0);
            this.grid.Name = "grid";
            this.grid.OptimizeMode = SourceGrid.CellOptimizeMode.ForRows;
            this.grid.SelectionMode = SourceGrid.GridSelectionMode.Row;
            this.grid.Size = new System.Drawing.Size(247, 90);
            this.grid.TabIndex = 0;
            this.grid.TabStop = true;
            this.grid.ToolTipText = "";
            // 
            // CtrlLegend
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Controls.Add(this.grid);
            this.Name = "CtrlLegend";
            this.Size = new System.Drawing.Size(247, 90);
            this.Load += new EventHandler(this.CtrlLegendOnline_Load);
            this.SizeChanged += new EventHandler(this.CtrlLegend_SizeChanged);
            this.ResumeLayout(false);
        }

        #endregion Designer

        #region Properties

        /// <summary>
        /// Setting this does not refresh the grid; call updateView or updateViewData afterwards.
        /// </summary>
        public Measurement measurement
        {
            get
            {
                return m_measurement;
            }
            set
            {
                m_measurement = value;
            }
        }

        /// <summary>
        /// Write-only; takes effect in the header on the next updateView or updateViewData.
        /// </summary>
        public string shortComment
        {
            set
            {
                m_shortComment = value;
            }
        }

        /// <summary>
        /// Chooses the layout: online adds Act/Min/Max/Reset columns and a filter combo, offline
        /// adds a legend button and optional side-by-side channel columns. Changing it needs a full
        /// updateView.
        /// </summary>
        public bool isOnlineMode
        {
            get
            {
                return m_isOnlineMode;
            }
            set
            {
                m_isOnlineMode = value;
            }
        }

        /// <summary>
        /// Host window that supplies the view type, scope folder, file name, graph and measurement
        /// list, and is asked to refresh after edits.
        /// </summary>
        public MDIChild mdiChild
        {
            get
            {
                return m_mdiChild;
            }
            set
            {
                m_mdiChild = value;
            }
        }

        #endregion Properties

        #region Events

        /// <summary>
        /// First build when the control is shown; a no-op if the properties are still unset.
        /// </summary>
        void CtrlLegendOnline_Load(object sender, EventArgs e)
        {
            updateView();
        }

        #region View Update

        /// <summary>
        /// Rebuilds the whole grid, including its editors and event hookups, so anything held in
        /// cells is discarded. It returns early while a name change is being applied, or when
        /// measurement, mdiChild or channels is null.
        /// </summary>
        public void updateView()
        {
            if (m_isUpdatingFromNameChange)
                return;

            if (m_measurement == null || m_mdiChild == null || m_channels == null)
                return;

            StringLoader strLoader = StringLoader.getInstance();

            // Also used later as a one-shot flag: it is cleared once the scope selection row has
            // been inserted.
            bool isScopeView = (m_mdiChild.GetCurrentViewType() == MDIChild.ViewType.eScope);

            // Extra columns after the six base ones. Online there are always 4 (Act, Min, Max,
            // Reset at columns 6..9). Offline there are 6, for a second channel per row, only if
            // there is more than one channel (more than two in scope view); otherwise there are
            // none. Example: offline, not scope, 3 channels gives 6, so the grid has 12 columns.
            int compareOptionsWidth = 4;

            if (!m_isOnlineMode)
            {
                if (isScopeView)
                {
                    compareOptionsWidth = m_channels.Count > 2 ? 6 : 0;
                }
                else
                {
                    compareOptionsWidth = m_channels.Count > 1 ? 6 : 0;
                }
            }

            int rows = 3;                           // 3 standard rows
            // One row per channel, plus one for the scope selection row in scope view; when
            // channels are paired side by side, rows past the last filled one stay without cells.
            int channelRows = m_channels.Count;

            if (m_mdiChild.GetCurrentViewType() == MDIChild.ViewType.eScope)
            {
                channelRows += 1;
            }

            // remove old controls
            foreach (Control c in grid.Controls)
            {
                // Editor controls from the previous build can still be hosted by the grid;
                // detaching them keeps stale combos and text boxes from remaining over the new
                // cells.
                if (c is System.Windows.Forms.ComboBox || c is System.Windows.Forms.TextBox)
                {
                    c.Parent = null;
                }
            }

            // clear columns and rows
            grid.Columns.Clear();
            grid.Rows.Clear();
            
            // setup
            grid.Redim(rows + channelRows, 6 + compareOptionsWidth);
            grid.FixedRows = rows;
            // MaxSpan is a static limit shared by all grids; it is only raised, never lowered, so
            // a header can span the full width (e.g. 12 columns).
            if (Grid.MaxSpan < grid.ColumnsCount)
            {
                Grid.MaxSpan = grid.ColumnsCount;
            }

            // row 0
            {
                int row = 0;

                string header = strLoader.LoadString("KEY_LEGEND");
                if (measurement != null)
                {
                    // Header reads legend title, short date, long time and the short comment,
                    // separated by two spaces.
                    header += "  " + measurement.dateTime.ToShortDateString () + "  " + measurement.dateTime.ToLongTimeString() + "  " + m_shortComment;
                }

                grid[row, 0] = new ColumnHeader(header);
                (grid[row, 0] as ColumnHeader).AutomaticSortEnabled = false;
                // Online, the title covers the six channel columns and a value-view header covers
                // the four value columns from column 6; offline the title spans the whole row.
                if (isOnlineMode)
                {
                    grid[row, 0].ColumnSpan = 6;

                    grid[row, 6] = new ColumnHeader(strLoader.LoadString("KEY_LEGEND_VALUE_VIEW"));
                    (grid[row, 6] as ColumnHeader).AutomaticSortEnabled = false;
                    grid[row, 6].ColumnSpan = compareOptionsWidth;
                }
                else
                {
                    grid[row, 0].ColumnSpan = 6 + compareOptionsWidth;
                }

                // row 1
                ++row;

                grid[row, 0] = new ColumnHeader(strLoader.LoadString("KEY_MEASUREMENT_NAME"));
                (grid[row, 0] as ColumnHeader).AutomaticSortEnabled = false;
                // Label spans 3 columns when extra columns exist, else 2; the name cell starts
                // right after it.
                grid[row, 0].ColumnSpan = compareOptionsWidth > 0 ? 3 : 2;
                { 
                    if (measurement != null)
                    {
                        measurementNameCell = new Cell(measurement.name);

                        TextBox editor = new TextBox(typeof(string));
                        measurementNameCell.Editor = editor;
                        // Validated fires when the editor loses focus after a valid edit;
                        // Editor_Validated then stores the new name.
                        editor.Control.Validated += new EventHandler(Editor_Validated);

                        grid[row, grid[row, 0].ColumnSpan] = measurementNameCell;
                    }
                    else
                    {
                        grid[row, grid[row, 0].ColumnSpan] = new Cell(strLoader.LoadString("KEY_NOT_AVAILABLE"));
                    }

                    // Name cell ends at column 6. Example: label span 3 gives the name cell at
                    // column 3 with span 3; the offline branch below widens it again.
                    grid[row, grid[row, 0].ColumnSpan].ColumnSpan = 6 - grid[row, 0].ColumnSpan;

                    {
                        {
                            {
                                {
                                    // Online: the filter label starts at column 6 and spans 2 (4
                                    // minus 2), and the filter combo takes the last two columns, 8
                                    // and 9.
                                    if (isOnlineMode)
                                    {
                                        grid[row, 6] = new ColumnHeader(strLoader.LoadString("KEY_VALUE_FILTER"));
                                        (grid[row, 6] as ColumnHeader).AutomaticSortEnabled = false;
                                        grid[row, 6].ColumnSpan = compareOptionsWidth - 2;

                                        // filter values
                                        string[] filterValues = new string[]{
                                        string.Format ("{0} {1}" , 0,   strLoader.LoadString ("KEY_UNIT_TIME_MS")),
                                        string.Format ("{0} {1}" , 100, strLoader.LoadString ("KEY_UNIT_TIME_MS")),
                                        string.Format ("{0} {1}" , 300, strLoader.LoadString ("KEY_UNIT_TIME_MS")),
                                        string.Format ("{0} {1}" , 1000,strLoader.LoadString ("KEY_UNIT_TIME_MS"))                                        
                                    };

                                        // Choices are 0, 100, 300 and 1000 ms; picking one stores
                                        // the leading number via Control_SelectedIndexChanged.
                                        ComboBox filterComboBoxEditor = new ComboBox(typeof(string), filterValues, true);

                                        filterComboBoxEditor.Control.SelectedIndexChanged += new EventHandler(Control_SelectedIndexChanged);
                                        // Shows the stored filter setting in the same "number
                                        // unit" form as the choices.
                                        grid[row, 6 + compareOptionsWidth - 2] = new Cell(string.Format("{0} {1}", BasicSettings.getInstance().onlineFilter, strLoader.LoadString("KEY_UNIT_TIME_MS")));
                                        grid[row, 6 + compareOptionsWidth - 2].ColumnSpan = 2;
                                        grid[row, 6 + compareOptionsWidth - 2].Editor = filterComboBoxEditor;
                                        filterComboBoxEditor.Control.DropDownStyle = ComboBoxStyle.DropDownList;
                                    }
                                    else
                                    {
                                        // Offline: the name cell is widened to stop two columns
                                        // before the right edge, where the legend button goes.
                                        // Example: with 6 extra columns, the label spans 3 and the
                                        // name cell spans 6+6-3-2=7 (columns 3..9), leaving the
                                        // button at 10..11. With none, the name cell spans 2
                                        // (columns 2..3) and the button is at 4..5.
                                        grid[row, grid[row, 0].ColumnSpan].ColumnSpan = 6 + compareOptionsWidth - grid[row, 0].ColumnSpan - 2;

                                        Button b = new Button(strLoader.LoadString("KEY_BUTTON_VIEW_LEGEND"));
                                        b.Image = Resources.Kanalinformationen;
                                        Controller buttonController = new Controller();
                                        buttonController.Executed += new EventHandler(LegendCellButton_Click);
                                        b.Controller.AddController(buttonController);
                                        // Opens the legend dialog through LegendCellButton_Click.
                                        grid[row, grid.ColumnsCount - 2] = b;
                                        grid[row, grid.ColumnsCount - 2].ColumnSpan = 2;
                                    }

                                    // row 2
                                    ++row;

                                    // Column order here fixes the offsets the handlers use:
                                    // channel button, then +1 input, +2 name, +3 view type, +4
                                    // unit, +5 visible.
                                    grid[row, 0] = new ColumnHeader(strLoader.LoadString("KEY_CHANNEL"));
                                    grid[row, 1] = new ColumnHeader(strLoader.LoadString("KEY_INPUT"));
                                    grid[row, 2] = new ColumnHeader(strLoader.LoadString("KEY_NAME"));
                                    grid[row, 3] = new ColumnHeader(strLoader.LoadString("KEY_VIEWING_FORMAT"));
                                    grid[row, 4] = new ColumnHeader(strLoader.LoadString("KEY_UNIT"));
                                    grid[row, 5] = new ColumnHeader(strLoader.LoadString("KEY_VISIBLE"));

                                    if (isOnlineMode)
                                    {
                                        grid[row, 6] = new ColumnHeader(strLoader.LoadString("KEY_DATA_VIEW_TYPE_ACT"));
                                        // The "*" marks the Min and Max columns, which the reset
                                        // button in column 9 clears.
                                        grid[row, 7] = new ColumnHeader(strLoader.LoadString("KEY_DATA_VIEW_TYPE_MIN") + " *");
                                        grid[row, 8] = new ColumnHeader(strLoader.LoadString("KEY_DATA_VIEW_TYPE_MAX") + " *");

                                        grid[row, 9] = new ColumnHeader(strLoader.LoadString("KEY_RESET"));
                                    }
                                    else if (compareOptionsWidth >= 6)
                                    {
                                        // Second copy of the six headers for the right-hand
                                        // channel of each pair, at offset 6.
                                        grid[row, 6] = new ColumnHeader(strLoader.LoadString("KEY_CHANNEL"));
                                        grid[row, 7] = new ColumnHeader(strLoader.LoadString("KEY_INPUT"));
                                        grid[row, 8] = new ColumnHeader(strLoader.LoadString("KEY_NAME"));
                                        grid[row, 9] = new ColumnHeader(strLoader.LoadString("KEY_VIEWING_FORMAT"));
                                        grid[row, 10] = new ColumnHeader(strLoader.LoadString("KEY_UNIT"));
                                        grid[row, 11] = new ColumnHeader(strLoader.LoadString("KEY_VISIBLE"));
                                    }

                                    // Turns off header-click sorting for every header in this row,
                                    // so channel rows stay in the list order that updateViewData
                                    // walks.
                                    for (int col = 0; col < grid.ColumnsCount; col++)
                                    {
                                        if (grid[row, col] is ColumnHeader)
                                        {
                                            (grid[row, col] as ColumnHeader).AutomaticSortEnabled = false;
                                        }
                                    }

                                    // row 3
                                    ++row;

                                    {
                                        {
                                            // One controller is shared by all visibility check
                                            // boxes; the handler works out the channel from the
                                            // clicked cell's position.
                                            Controller visibleCheckBox = new Controller();
                                            visibleCheckBox.Executed += new EventHandler(visibleCheckBox_Click);

                                            // Column offset of the current channel block: 0 for
                                            // the left block, 6 for the right block in the offline
                                            // side-by-side layout.
                                            int altFg = 0;
                                            {
                                                // A single view-type editor is shared by every
                                                // view-type cell, and each channel's current type
                                                // name is added to its items.
                                                ViewTypeCombo viewTypeComboBoxEditor = new ViewTypeCombo(typeof(string), m_channels);
                                                viewTypeComboBoxEditor.Control.DropDownStyle = ComboBoxStyle.DropDownList;
                                                viewTypeComboBoxEditor.Control.SelectedIndexChanged += new EventHandler(ViewType_SelectedIndexChanged);;
                                                {
                                                    // Becomes false once the scope row is inserted;
                                                    // channel buttons after it get no click controller,
                                                    // so they open no properties dialog.
                                                    bool addViewingCombos = true;

                                                    // create entries for each channel.
                                                    foreach (Channel c in m_channels)
                                                    {
                                                        // switch to scope mode?
                                                        if (isScopeView && c.short_name[0] == 'S')
                                                        {
                                                            isScopeView = false;

                                                            if (altFg > 0)
                                                            {
                                                                altFg = 0;
                                                                row += 1;
                                                            }

                                                            addScopeSelectionRow(row, compareOptionsWidth > 0 ? 3 : 2);

                                                            addViewingCombos = false;

                                                            ++row;
                                                        }

                                                        // The button's value is the channel short name,
                                                        // which the click handlers and the column-offset
                                                        // lookups read back.
                                                        Button chButton = new Button(c.short_name);

                                                        // create chButton image
                                                        Color chColor = c.viewingOptions.color;
                                                        // A colour swatch 12 pixels wide and as tall as the
                                                        // channel's line width, filled pixel by pixel with
                                                        // its colour.
                                                        Bitmap chImage = new Bitmap(12, c.viewingOptions.width);
                                                        for (int x = 0; x < chImage.Width; x++)
                                                        {
                                                            for (int y = 0; y < chImage.Height; y++)
                                                            {
                                                                chImage.SetPixel(x, y, chColor);
                                                            }
                                                        }

                                                        chButton.Image = chImage;

                                                        if (addViewingCombos)
                                                        {
                                                            Controller buttonController = new Controller();
                                                            buttonController.Executed += new EventHandler(ChannelCellButton_Click);
                                                            chButton.Controller.AddController(buttonController);
                                                        }

                                                        grid[row, altFg] = chButton;

                                                        grid[row, 1 + altFg] = new Cell(c.inputTypeName);
                                                        grid[row, 2 + altFg] = new Cell(c.name);
                                                        grid[row, 3 + altFg] = new Cell(c.viewingOptions.viwingTypeName);
                                                        // Adds this channel's current type name to the
                                                        // shared editor's list.
                                                        viewTypeComboBoxEditor.Control.Items.Add(grid[row, 3 + altFg].DisplayText);
                                                        grid[row, 3 + altFg].Editor = viewTypeComboBoxEditor;
                                                        // Shows the display unit the viewing options choose
                                                        // for this channel, not necessarily the channel's
                                                        // own unit.
                                                        grid[row, 4 + altFg] = new Cell(m_viewingOptions.getViewingUnit(c));

                                                        // add "Visible CheckBox" AFTER the value
                                                        CheckBox visibleCheckBox2 = new CheckBox("", c.viewingOptions.visible);
                                                        visibleCheckBox2.Controller.AddController(visibleCheckBox);
                                                        grid[row, 5 + altFg] = visibleCheckBox2;

                                                        // Online, altFg is always 0, so the value cells use
                                                        // fixed columns 6..8 and start at 0 until
                                                        // updateViewData fills them. The reset button is in
                                                        // column 9, and each channel gets its own row.
                                                        if (isOnlineMode)
                                                        {
                                                            grid[row, 6] = new Cell(0);
                                                            grid[row, 7] = new Cell(0);
                                                            grid[row, 8] = new Cell(0);

                                                            Button minMaxButtonReset = new Button(strLoader.LoadString("KEY_RESET_MIN_MAX"));
                                                            Controller minMaxButtonClickController = new Controller();
                                                            minMaxButtonClickController.Executed += new EventHandler(minMaxButtonClickEvent_Executed);
                                                            minMaxButtonReset.Controller.AddController(minMaxButtonClickController);

                                                            grid[row, 9] = minMaxButtonReset;

                                                            row += 1;
                                                            altFg = 0;
                                                        }
                                                        else if (altFg == 0 && compareOptionsWidth >= 6)
                                                        {
                                                            altFg = 6;
                                                        }
                                                        else
                                                        {
                                                            row += 1;
                                                            altFg = 0;
                                                        }
                                                    }

                                                    // if background curves are available, but no scope file selected, create scope comparison row
                                                    if (isScopeView)
                                                    {
                                                        // Runs only when no 'S' channel triggered the row
                                                        // inside the loop; the half-filled pair row is
                                                        // closed first, as above.
                                                        isScopeView = false;

                                                        if (altFg > 0)
                                                        {
                                                            altFg = 0;
                                                            row += 1;
                                                        }

                                                        addScopeSelectionRow(row, compareOptionsWidth > 0 ? 3 : 2);

                                                        ++row;
                                                    }

                                                    // hack to resize and repaint the control
                                                    {
                                                        // Growing by one pixel and back leaves the size
                                                        // unchanged, but each change fires SizeChanged,
                                                        // which re-fits the grid cells, and the Invalidate
                                                        // calls force a repaint.
                                                        Size chartControlSize = Size;
                                                        chartControlSize.Height += 1;
                                                        Size = chartControlSize;
                                                        Invalidate();
                                                        chartControlSize.Height -= 1;
                                                        Size = chartControlSize;
                                                        Invalidate();
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills a row with a header of the given span and a combo cell covering the remaining
        /// columns. The combo's first entry stands for the last saved measurement and is selected
        /// by default, followed by the sorted scope files. A file equal to the stored
        /// ScopeMeasurementFile becomes selected and is shown in the cell.
        /// </summary>
        void addScopeSelectionRow(int row, int span)
        {
            StringLoader strLoader = StringLoader.getInstance();

            // add headline
            grid[row, 0] = new ColumnHeader(strLoader.LoadString("KEY_SCOPE_MEASUREMENT"));
            (grid[row, 0] as ColumnHeader).AutomaticSortEnabled = false;
            grid[row, 0].ColumnSpan = span;

            ComboBox filterScopeMeasurementComboBox = new ComboBox(typeof(string));
            filterScopeMeasurementComboBox.Control.SelectedIndexChanged += new EventHandler(ScopeFile_SelectedIndexChanged);
            filterScopeMeasurementComboBox.Control.DropDownStyle = ComboBoxStyle.DropDownList;

            // add last measurement view text
            string scopeViewValue = strLoader.LoadString("KEY_SCOPE_LAST_SAVED_MEASUREMENT");
            filterScopeMeasurementComboBox.Control.Items.Add(scopeViewValue);
            filterScopeMeasurementComboBox.Control.SelectedIndex = 0;

            // add scope measurements
            String path = m_mdiChild.GetScopeFilePath();
            List<string> measurementArray = new List<string>();

            // A scope folder that does not exist gives no files. Only file names, not full paths,
            // are kept for display and comparison.
            if (Directory.Exists(path))
            {
                measurementArray.AddRange(Directory.GetFiles(path, "*.scem"));
                measurementArray.AddRange(Directory.GetFiles(path, "*.sceo"));
                measurementArray.AddRange(Directory.GetFiles(path, "*.scpm"));
                measurementArray.AddRange(Directory.GetFiles(path, "*.scpo"));
            }

            for (int i = 0; i < measurementArray.Count; i++)
            {
                // Keeps only file names, e.g. a full path becomes "x.scem", so the names match the
                // stored ScopeMeasurementFile and the host file name.
                measurementArray[i] = Path.GetFileName(measurementArray[i]);
            }

            // Compare ranks files by how many leading characters they share with the host's
            // current file name.
            m_ComparePrimaryString = Path.GetFileName(m_mdiChild.filename);

            // sort
            filterScopeMeasurementComboBox.Control.Sorted = false;
            measurementArray.Sort(this);

            foreach (string file in measurementArray)
            {
                int index = filterScopeMeasurementComboBox.Control.Items.Add(file);
                if (index == 0 || file == m_viewingOptions.ScopeMeasurementFile)
                {
                    filterScopeMeasurementComboBox.Control.SelectedIndex = index;
                    scopeViewValue = file;
                }
            }

            grid[row, grid[row, 0].ColumnSpan] = new Cell(scopeViewValue);
            // Example: span 2 in a 6-column grid gives the combo cell column 2 with span 4.
            grid[row, grid[row, 0].ColumnSpan].ColumnSpan = grid.Columns.Count - grid[row, 0].ColumnSpan;
            grid[row, grid[row, 0].ColumnSpan].Editor = filterScopeMeasurementComboBox;
        }

        /// <summary>
        /// Acts only while a grid cell is active and the combo has a value. The last-saved entry is
        /// stored as an empty file name. Only a real change detaches the combo and asks the host to
        /// refresh, which is when the grid is rebuilt with the new choice.
        /// </summary>
        void ScopeFile_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!grid.Selection.ActivePosition.IsEmpty())
            {
                String scopeFile = "";
                if ((sender as DevAgeComboBox).Value != null)
                {
                    scopeFile = (sender as DevAgeComboBox).Value.ToString();
                }
                else
                {
                    return;
                }

                string oldScopeFile = m_viewingOptions.ScopeMeasurementFile;
                if (scopeFile != StringLoader.getInstance().LoadString("KEY_SCOPE_LAST_SAVED_MEASUREMENT"))
                {
                    m_viewingOptions.ScopeMeasurementFile = scopeFile;
                }
                else
                {
                    m_viewingOptions.ScopeMeasurementFile = "";
                }

                if (oldScopeFile != m_viewingOptions.ScopeMeasurementFile)
                {
                    (sender as Control).Parent = null;
                    mdiChild.updateView();
                }
            }
        }

        /// <summary>
        /// The active cell is a view-type cell at offset +3, so three columns to its left is the
        /// channel button holding the short name. A type is accepted only if the channel has the
        /// data it needs, e.g. MIN_MAX needs both min and max values. Otherwise the combo shows the
        /// current type again and the channel is unchanged.
        /// </summary>
        void ViewType_SelectedIndexChanged(object sender, EventArgs e)
        {
            StringLoader strLoader = StringLoader.getInstance();

            if (!grid.Selection.ActivePosition.IsEmpty())
            {
                string ch_name = (string)grid[grid.Selection.ActivePosition.Row, grid.Selection.ActivePosition.Column - 3].Value;

                // Get Correct Channel from channelList
                Channel channel = GetChannelByName(ch_name);

                if (channel != null && (sender as DevAgeComboBox).Value != null)
                {
                    string viewDataType = (sender as DevAgeComboBox).Value.ToString();
                    if (viewDataType == strLoader.LoadString("KEY_DATA_VIEW_TYPE_ACT") && channel.actValues.Count > 0)
                    {
                        channel.viewingOptions.viwingType = ChannelViewingOptions.ViewingType.ACT;
                    }
                    else if (viewDataType == strLoader.LoadString("KEY_DATA_VIEW_TYPE_MIN") && channel.minValues.Count > 0)
                    {
                        channel.viewingOptions.viwingType = ChannelViewingOptions.ViewingType.MIN;
                    }
                    else if (viewDataType == strLoader.LoadString("KEY_DATA_VIEW_TYPE_MAX") && channel.maxValues.Count > 0)
                    {
                        channel.viewingOptions.viwingType = ChannelViewingOptions.ViewingType.MAX;
                    }
                    else if (viewDataType == strLoader.LoadString("KEY_DATA_VIEW_TYPE_MIN_MAX") && channel.minValues.Count > 0 && channel.maxValues.Count > 0)
                    {
                        channel.viewingOptions.viwingType = ChannelViewingOptions.ViewingType.MIN_MAX;
                    }
                    else if (viewDataType == strLoader.LoadString("KEY_DATA_VIEW_TYPE_MID") && channel.minValues.Count > 0 && channel.maxValues.Count > 0)
                    {
                        channel.viewingOptions.viwingType = ChannelViewingOptions.ViewingType.MIDDLE;
                    }
                    else
                    {
                        (sender as DevAgeComboBox).SelectedItem = channel.viewingOptions.viwingTypeName;
                    }

                    // The graph is redrawn in every case, including when the choice was refused.
                    mdiChild.graph.updateView();
                }
            }
        }

        /// <summary>
        /// Stores the edited text as the measurement name and refreshes the host. The flag keeps
        /// this legend from rebuilding during that refresh, and it is cleared afterwards so later
        /// updates run normally.
        /// </summary>
        void Editor_Validated(object sender, EventArgs e)
        {
            m_isUpdatingFromNameChange = true;

            if (m_measurement != null)
            {
                m_measurement.name = (sender as Control).Text;
                measurementNameCell.Value = m_measurement.name;
            }

            mdiChild.updateView();

            m_isUpdatingFromNameChange = false;
        }

        /// <summary>
        /// The reset button sits in column 9, so nine columns to its left, column 0, holds the
        /// channel short name. After the reset, only the value cells are refreshed.
        /// </summary>
        void minMaxButtonClickEvent_Executed(object sender, EventArgs e)
        {
            string ch_name = grid[((CellContext)sender).Position.Row, ((CellContext)sender).Position.Column - 9].Value.ToString();

            // Get Correct Channel from channelList
            Channel channel = GetChannelByName(ch_name);

            if (channel != null)
            {
                channel.resetFilterMinMax();

                updateViewData();
            }
        }

        /// <summary>
        /// Reads the leading number of the chosen text, e.g. "300 ms" gives 300, stores it as the
        /// online filter and saves the settings. Text without a leading integer is ignored.
        /// </summary>
        void Control_SelectedIndexChanged(object sender, EventArgs e)
        {
            if ((sender as DevAgeComboBox).SelectedItem != null)
            {
                string value = (sender as DevAgeComboBox).SelectedItem.ToString();
                string[] v = value.Split(new char[] { ' ' });
                int filterValue;
                if (v.Length >= 1 && int.TryParse(v[0], out filterValue))
                {
                    BasicSettings.getInstance().onlineFilter = filterValue;
                    BasicSettings.SerializeObject(BasicSettings.getInstance());
                }
            }
        }

        #endregion View update

        /// <summary>
        /// Online only: rewrites the header and the value cells in place, without rebuilding or
        /// touching editors. It expects the layout from the last updateView, with channels in list
        /// order starting at the first row after the fixed rows.
        /// </summary>
        public void updateViewData()
        {
            if (!m_isOnlineMode || m_channels == null || m_viewingOptions == null)
                return;

            StringLoader strLoader = StringLoader.getInstance();

            string header = strLoader.LoadString("KEY_LEGEND");
            if (measurement != null)
            {
                header += "  " + measurement.dateTime.ToShortDateString() + "  " + measurement.dateTime.ToLongTimeString() + "  " + m_shortComment;
            }           

            grid[0, 0].Value = header;

            int row = grid.FixedRows;
            foreach (Channel ch in m_channels)
            {
                // A row whose first cell spans more than one column is the scope selection row; it
                // is stepped over so each channel still reaches its own row.
                if (grid[row, 0].ColumnSpan > 1)
                {
                    ++row;
                }

                // Values are converted from the channel's own unit to the unit shown in its unit
                // column.
                string unit = m_viewingOptions.getViewingUnit(ch);
                
                grid[row, 6].Value = ValFormat.StdFormat(UnitConverter.convertValue(ch.filteredACT, ch.unit, unit));
                // Analog inputs show filtered min and max. Digital inputs show 0 as min and the
                // last recorded max value as max, or 0 when there is none.
                if (!SMPInputDescription.IsDigital(ch.inputType))
                {
                    grid[row, 7].Value = ValFormat.StdFormat(UnitConverter.convertValue(ch.filteredMIN, ch.unit, unit));
                    grid[row, 8].Value = ValFormat.StdFormat(UnitConverter.convertValue(ch.filteredMAX, ch.unit, unit));
                }
                else
                {
                    grid[row, 7].Value = ValFormat.StdFormat(UnitConverter.convertValue(0.0, ch.unit, unit));
                    double val = 0.0;
                    if (ch.maxValues.Count > 0)
                    {
                        val = ch.maxValues[ch.maxValues.Count - 1];
                    }
                    grid[row, 8].Value = ValFormat.StdFormat(UnitConverter.convertValue(val, ch.unit, unit));
                }
                  
                row++;
            }
        }

        /// <summary>
        /// Opens the properties dialog for the channel named on the clicked button. Only on OK is
        /// the edited measurement list copied back to the host and the view refreshed.
        /// </summary>
        void ChannelCellButton_Click(object sender, EventArgs e)
        {
            DlgChannelProperties dlg = new DlgChannelProperties();
            dlg.measurementList = mdiChild.measurementList;
            dlg.graph = mdiChild.graph;
            dlg.isOnlineMode = mdiChild.isOnlineMode;
            dlg.selectedChannel = (((CellContext)sender).Cell as Button).Value.ToString();

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                mdiChild.measurementList = dlg.measurementList;

                mdiChild.updateView();
            }
        }

        /// <summary>
        /// The dialog's result is not used; it only displays the legend for the host's measurement
        /// list.
        /// </summary>
        void LegendCellButton_Click(object sender, EventArgs e)
        {
            DlgLegendView dlg = new DlgLegendView();
            dlg.measurementList = mdiChild.measurementList;

            dlg.ShowDialog();
        }

        void CtrlLegend_SizeChanged(object sender, EventArgs e)
        {
            grid.AutoSizeCells();
        }

        /// <summary>
        /// Prints only when nextRow is 0: first the three header rows, then the visible rows after
        /// them in the space left below. It returns -1 for any input, and with a non-zero nextRow
        /// it prints nothing.
        /// </summary>
        public int PrintView(PrintPageEventArgs e, Rectangle bounds, int nextRow, MeasurementList measurementList)
        {
            if (nextRow == 0)
            {
                //print column header
                int nextY = 0;
                int columnHeaderCount = 3;
                grid.PrintView(e, bounds,
                    0, columnHeaderCount,
                    0, -1,
                    measurementList,
                    out nextY);

                //get visible rows
                List<int> visibleRows = grid.GetVisibleRows(true);
                //Print other rows...
                if (visibleRows.Count > columnHeaderCount)
                {
                    grid.PrintView(e,
                        new Rectangle(bounds.X, bounds.Y + nextY, bounds.Width, bounds.Height - nextY),
                        visibleRows[columnHeaderCount], visibleRows.Count - columnHeaderCount,
                        0, -1,
                        measurementList);
                }
            }

            return -1; //ended.        
        }
        
         /// <summary>
         /// The check box is at offset +5 in its block, so five columns to its left is the channel
         /// button with the short name. The new checked state becomes the channel's visibility, and
         /// the host refreshes its data view.
         /// </summary>
         void visibleCheckBox_Click(object sender, EventArgs e)
        {
            if (sender is CellContext && ((CellContext)sender).Cell is CheckBox)
            {
                CheckBox thisCheckBox = (((CellContext)sender).Cell as CheckBox);
                
                string ch_name = (string)grid[thisCheckBox.Row.Index, thisCheckBox.Column.Index - 5].Value;

                // Get Correct Channel from channelList
                Channel channel = GetChannelByName(ch_name);

                if (channel != null)
                {
                    channel.viewingOptions.visible = (bool)thisCheckBox.Value;
                    mdiChild.updateViewData();
                }
            }
        }        

        #endregion Events

        #region IComparer implementation
        /// <summary>
        /// Prefixes each name with one 'Z' per leading character it shares with
        /// m_ComparePrimaryString, then compares y to x, which gives a descending order. Example:
        /// with primary "ab1.scem", x = "ab2.scem" becomes "ZZab2.scem" and y = "cd.scem" is
        /// unchanged. y.CompareTo(x) is negative, so x comes first.
        /// </summary>
        public int Compare(string x, string y)
        {
            string str1 = "";
            string str2 = "";

            for (int i = 0; i < x.Length && i < m_ComparePrimaryString.Length; i++) 
            {
                if (x[i] != m_ComparePrimaryString[i])
                {
                    break;
                }

                str1 += "Z";
            }

            for (int i = 0; i < y.Length && i < m_ComparePrimaryString.Length; i++)
            {
                if (y[i] != m_ComparePrimaryString[i])
                {
                    break;
                }

                str2 += "Z";
            }

            x = str1 + x;
            y = str2 + y;

            return y.CompareTo(x);
        }
        #endregion

        #region Private Methods        
        /// <summary>
        /// Linear search returning the first channel whose short_name equals the text, or null when
        /// none does.
        /// </summary>
        Channel GetChannelByName(string ch_name)
        {
            foreach (Channel ch in m_channels)
            {
                if (ch.short_name == ch_name)
                {
                    return ch;
                }
            }

            return null;
        }

        #endregion Private methods

        #region IChannelList

        /// <summary>
        /// Setting the list does not refresh the grid; updateView must run to show it.
        /// </summary>
        public List<Channel> channels
        {
            get
            {
                return m_channels;
            }
            set
            {
                m_channels = value;
            }
        }

        /// <summary>
        /// Used for display units and the scope file choice; set it before updateView builds
        /// channel rows, which read units from it.
        /// </summary>
        public MeasurementViewingOptions viewingOptions
        {
            get
            {
                return m_viewingOptions;
            }
            set
            {
                m_viewingOptions = value;
            }
        }

        #endregion IChannelList
    }
}
