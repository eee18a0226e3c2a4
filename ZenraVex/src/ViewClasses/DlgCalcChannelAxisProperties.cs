/*
 * Lets the user edit the Y axes, each channel's axis, offsets and display details, the X-axis base
 * and the grid settings of a measurement list, all on a clone. Setting measurementList clones the
 * list and collects references to the clone's channels. On Load, UserLoad loads the control texts
 * and dataToView builds the SourceGrid and the X and grid controls from the clone. The X-axis,
 * Y-axis, new-axis and channel sub-dialogs edit the clone, and the grid is rebuilt after the
 * Y-axis, new-axis and channel dialogs return OK. viewToData reads the grid and controls back into
 * the clone, and OK passes the result to the original.
 */
namespace ZenraVex.ViewClasses
{
    using ZenraVex.DataClasses;
    using ZenraVex.Utilities;
    using SourceGrid;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Resources;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    /// <summary>
    /// Edits a cloned working copy of a measurement list and writes it back to the original only on
    /// OK. The grid is indexed grid[row, column]. Row 0 holds the new-axis button and the
    /// connect-points checkbox, rows 1 to 5 describe the Y axes, and each channel has a row from
    /// row 6 on. Columns 1 to Count belong to the Y axes in reverse order, so column c shows axis
    /// index Count - c.
    /// </summary>
    public class DlgCalcChannelAxisProperties : Form
    {
        private Button buttonCancel;
        private Button buttonHelp;
        private Button buttonOK;
        private Button buttonXAxis;
        private ComboBox comboBoxMeasureA;
        private ComboBox comboBoxMeasureB;
        private ComboBox comboBoxMeasureC;
        private ComboBox comboBoxWidth;
        private ComboBox comboBoxYAxis;
        private IContainer components;
        /// <summary>
        /// One label column plus six per-channel columns: the channel button, name, viewing format,
        /// priority, time offset and Y offset. Added to the axis count, this gives the grid's
        /// column count.
        /// </summary>
        private const int ColsForChannels = 7;
        /// <summary>
        /// References into the working clone, in measurement order and then channel order. Channel
        /// N maps to grid row 6 + N in both dataToView and viewToData.
        /// </summary>
        private List<Channel> m_channelsWork = new List<Channel>();
        /// <summary>
        /// Supplies the online flag and the graph whose zoom is reset after axis edits. It is read
        /// in UserLoad's grid build and by every button handler, so it must be set before the
        /// dialog is shown.
        /// </summary>
        private MDIChild m_mdiChild;
        /// <summary>
        /// The list handed in by the caller, returned by the measurementList getter.
        /// </summary>
        private ZenraVex.DataClasses.MeasurementList m_measurementListOrg;
        /// <summary>
        /// The clone that every handler edits and that dataToView displays.
        /// </summary>
        private ZenraVex.DataClasses.MeasurementList m_measurementListWork;
        private Grid grid;
        private GroupBox groupBoxGrid;
        private GroupBox groupBoxXAxis;
        private GroupBox groupBoxYAxis;
        private HelpProvider helpProvider;
        private Label labelMeasureA;
        private Label labelMeasureB;
        private Label labelMeasureC;
        private Label labelWidth;
        private Label labelYArrange;
        private RadioButton radioButtonChannel;
        private RadioButton radioButtonTime;
        /// <summary>
        /// One header row plus five axis rows (button, from, to, split, unit). It is also the index
        /// of the first channel row, which viewToData starts from.
        /// </summary>
        private const int RowsForYAxis = 6;
        private TableLayoutPanel tableLayoutPanel1;
        private TableLayoutPanel tableLayoutPanel2;
        private TableLayoutPanel tableLayoutPanel3;
        private TableLayoutPanel tableLayoutPanel4;
        private TableLayoutPanel tableLayoutPanel5;
        private TableLayoutPanel tableLayoutPanel6;

        /// <summary>
        /// Only builds the controls. The grid stays empty until Load, by which time mdiChild and
        /// measurementList must be assigned.
        /// </summary>
        public DlgCalcChannelAxisProperties()
        {
            this.InitializeComponent();
        }

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            // Opens the help file with the namespace, navigator and keyword that UserLoad stored
            // in the HelpProvider.
            Help.ShowHelp(this, this.helpProvider.HelpNamespace, this.helpProvider.GetHelpNavigator(this), this.helpProvider.GetHelpKeyword(this));
        }

        /// <summary>
        /// Commits the edits. If viewToData throws and returns false, Close is not called here and
        /// the original list is not touched.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (this.viewToData())
            {
                // Online, the original object is kept and only its viewing options are
                // overwritten. Offline, it is replaced by a new clone, so callers must read
                // measurementList again after closing.
                if (this.m_mdiChild.isOnlineMode)
                {
                    this.m_measurementListOrg.CopyViewingOptions(this.m_measurementListWork);
                }
                else
                {
                    this.m_measurementListOrg = (ZenraVex.DataClasses.MeasurementList) this.m_measurementListWork.Clone();
                }
                base.Close();
            }
        }

        private void buttonXAxis_Click(object sender, EventArgs e)
        {
            // The dialog gets the working copy's X-axis object, and on OK its axisProp is stored
            // back into the working copy.
            DlgXAxisProperties properties = new DlgXAxisProperties();
            properties.axisProp = this.m_measurementListWork.viewingOptions.xAxisProperties;
            // The current X axis title is passed as the unit only when the X base is a channel.
            if (this.m_measurementListWork.viewingOptions.xAxisProperties.baseMode == XAxisProperties.BaseMode.eChannel)
            {
                properties.XYunit = this.m_mdiChild.graph.Graph.GraphPane.XAxis.Title.Text;
            }
            properties.isOnline = this.m_mdiChild.isOnlineMode;
            // Only OK resets the zoom and stores the result. The grid is not rebuilt here.
            if (properties.ShowDialog(this) == DialogResult.OK)
            {
                this.mdiChild.graph.zoomReset();
                this.m_measurementListWork.viewingOptions.xAxisProperties = properties.axisProp;
            }
        }

        private void ChannelCellButton_Click(object sender, EventArgs e)
        {
            // The channel dialog receives the working copy together with the graph, the online
            // flag and this form.
            DlgChannelProperties properties = new DlgChannelProperties();
            properties.measurementList = this.m_measurementListWork;
            properties.graph = this.mdiChild.graph;
            properties.isOnlineMode = this.mdiChild.isOnlineMode;
            properties.callingForm = this;
            // The button's value is the channel's short name, set in dataToView.
            properties.selectedChannel = ((SourceGrid.Cells.Button) ((CellContext) sender).Cell).Value.ToString();
            // Pending grid edits, such as axis checkboxes or offsets, are written into the working
            // copy first, so the channel dialog sees them and the rebuild on OK keeps them. The
            // return value is not checked.
            this.viewToData();
            // The dialog is shown with this form's Owner as its parent rather than this form.
            if (properties.ShowDialog(this.Owner) == DialogResult.OK)
            {
                if (this.mdiChild.isOnlineMode)
                {
                    this.m_measurementListWork.CopyViewingOptions(properties.measurementList);
                }
                else
                {
                    // The setter also replaces the original, clones again and rebuilds
                    // m_channelsWork, so the grid is rebuilt right after.
                    this.measurementList = properties.measurementList;
                }
                this.dataToView();
            }
        }

        private SourceGrid.Cells.ColumnHeader createColHeader(string text)
        {
            // Header text is looked up by key, and automatic sorting is off, so clicking a header
            // cannot reorder the rows.
            return new SourceGrid.Cells.ColumnHeader(StringLoader.getInstance().LoadString(text)) { AutomaticSortEnabled = false };
        }

        private void dataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
        }

        /// <summary>
        /// Rebuilds every cell from the working copy, so anything typed into the grid and not yet
        /// read back by viewToData is lost. Callers run viewToData first where the edits must
        /// survive.
        /// </summary>
        private void dataToView()
        {
            StringLoader loader = StringLoader.getInstance();
            // Sizing to zero first drops every cell and controller from the previous build.
            this.grid.Redim(0, 0);
            // There are 6 header rows plus one per channel, and one label column plus one per axis
            // plus six channel columns. For example, 2 axes and 4 channels give 10 rows and 9
            // columns.
            this.grid.Redim(this.m_channelsWork.Count + RowsForYAxis, this.m_measurementListWork.viewingOptions.yAxisProperties.Count + ColsForChannels);
            // The first grid index is the row, so position_column is used as the row and
            // position_row as the column throughout this method.
            int position_column = 0;
            int position_row = 0;
            // Row 0, column 1 holds the button that appends a new Y axis. Its controller calls
            // NewYAxisCellButton_Click.
            SourceGrid.Cells.Button pCell = new SourceGrid.Cells.Button(loader.LoadString("KEY_DLG_CHANNEL_AXIS_PROP_NEW_Y"));
            pCell.Image = Properties.Resources.YAchse;
            SourceGrid.Cells.Controllers.Button button = new SourceGrid.Cells.Controllers.Button();
            button.Executed += new EventHandler(this.NewYAxisCellButton_Click);
            pCell.Controller.AddController(button);
            this.grid[position_column, 1] = pCell;
            this.grid[position_column, 1].ColumnSpan = this.m_measurementListWork.viewingOptions.yAxisProperties.Count;
            // ColumnsCount - 2 is the time-offset column (Count + 5), and the checkbox spans it
            // and the Y-offset column. viewToData reads the value back from this cell.
            this.grid[position_column, this.grid.ColumnsCount - 2] = new SourceGrid.Cells.CheckBox(loader.LoadString("KEY_DLG_CHANNEL_AXIS_PROP_CONNECT_POINTS"), this.m_measurementListWork.viewingOptions.pointsConnected);
            this.grid[position_column, this.grid.ColumnsCount - 2].ColumnSpan = 2;
            position_column++;
            // Column 0 of rows 1 to 5 labels the axis rows.
            this.grid[position_column++, position_row] = this.createColHeader("KEY_DLG_CHANNEL_AXIS_PROP_Y_NR");
            this.grid[position_column++, position_row] = this.createColHeader("KEY_FROM");
            this.grid[position_column++, position_row] = this.createColHeader("KEY_TO");
            this.grid[position_column++, position_row] = this.createColHeader("KEY_SPLIT");
            this.grid[position_column++, position_row] = this.createColHeader("KEY_UNIT");
            // Reverse order puts the last axis in column 1 and the first in column Count.
            for (int i = this.m_measurementListWork.viewingOptions.yAxisProperties.Count - 1; i >= 0; i--)
            {
                // For example, with 3 axes the loop visits index 2, 1 and 0, and these fill
                // columns 1, 2 and 3.
                YAxisProperties properties = (YAxisProperties) this.m_measurementListWork.viewingOptions.yAxisProperties[i];
                position_column = 1;
                position_row++;
                // The label is one-based, so axis index 0 shows "Y1". Its controller calls
                // YAxisCellButton_Click.
                SourceGrid.Cells.Button button3 = new SourceGrid.Cells.Button("Y" + ((i + 1)).ToString());
                SourceGrid.Cells.Controllers.Button button2 = new SourceGrid.Cells.Controllers.Button();
                button2.Executed += new EventHandler(this.YAxisCellButton_Click);
                button3.Controller.AddController(button2);
                this.grid[position_column++, position_row] = button3;
                // An auto-scaled axis shows the loaded "auto" text in its from, to and split rows
                // instead of numbers.
                if (properties.autoSkal)
                {
                    this.grid[position_column++, position_row] = new SourceGrid.Cells.Cell(loader.LoadString("KEY_AUTO"));
                    this.grid[position_column++, position_row] = new SourceGrid.Cells.Cell(loader.LoadString("KEY_AUTO"));
                    this.grid[position_column++, position_row] = new SourceGrid.Cells.Cell(loader.LoadString("KEY_AUTO"));
                }
                else
                {
                    this.grid[position_column++, position_row] = new SourceGrid.Cells.Cell(properties.from.ToString());
                    this.grid[position_column++, position_row] = new SourceGrid.Cells.Cell(properties.to.ToString());
                    this.grid[position_column++, position_row] = new SourceGrid.Cells.Cell(properties.split.ToString());
                }
                // The unit goes into row 5 of the axis column.
                this.grid[position_column, position_row] = new SourceGrid.Cells.Cell(properties.unit);
            }
            // position_column is still on row 5 here, or on row 6 when there are no axes. The
            // channel headers fill columns Count + 1 to Count + 6 of that row.
            position_row++;
            this.grid[position_column, position_row++] = this.createColHeader("KEY_CHANNEL");
            this.grid[position_column, position_row++] = this.createColHeader("KEY_NAME");
            this.grid[position_column, position_row++] = this.createColHeader("KEY_VIEWING_FORMAT");
            this.grid[position_column, position_row++] = this.createColHeader("KEY_DLG_CHANNEL_PRIORITY");
            this.grid[position_column, position_row++] = this.createColHeader("KEY_TIME_OFFSET");
            this.grid[position_column, position_row++] = this.createColHeader("KEY_Y_OFFSET");
            position_column++;
            // Each channel row starts at column 1. For a channel with yAxis 0 among 3 axes, the
            // checked box lands in column 3, the column of axis 0.
            foreach (Channel channel in this.m_channelsWork)
            {
                position_row = 1;
                SourceGrid.Cells.Controllers.Button button4 = new SourceGrid.Cells.Controllers.Button();
                // One controller is shared by all axis checkboxes of this channel's row.
                button4.Executed += new EventHandler(this.yAxisCheckBox_Click);
                for (int j = this.m_measurementListWork.viewingOptions.yAxisProperties.Count - 1; j >= 0; j--)
                {
                    // A channel whose yAxis matches no axis index gets no checked box in its row.
                    SourceGrid.Cells.CheckBox box = new SourceGrid.Cells.CheckBox("", channel.viewingOptions.yAxis == j);
                    box.Controller.AddController(button4);
                    this.grid[position_column, position_row++] = box;
                }
                // The button shows the short name as its value, which ChannelCellButton_Click
                // reads back to pick the channel.
                SourceGrid.Cells.Button button5 = new SourceGrid.Cells.Button(channel.short_name);
                Color color = channel.viewingOptions.color;
                // This is a 12-pixel-wide swatch as tall as the line width. A width of zero or
                // less makes the Bitmap constructor throw.
                Bitmap bitmap = new Bitmap(12, channel.viewingOptions.width);
                // Every pixel is set to the channel colour, so the swatch is one solid block.
                for (int k = 0; k < bitmap.Width; k++)
                {
                    for (int m = 0; m < bitmap.Height; m++)
                    {
                        bitmap.SetPixel(k, m, color);
                    }
                }
                button5.Image = bitmap;
                SourceGrid.Cells.Controllers.Button button6 = new SourceGrid.Cells.Controllers.Button();
                button6.Executed += new EventHandler(this.ChannelCellButton_Click);
                button5.Controller.AddController(button6);
                this.grid[position_column, position_row++] = button5;
                // The name, viewing format and priority cells are written here and never read back
                // by viewToData.
                this.grid[position_column, position_row++] = new SourceGrid.Cells.Cell(channel.name);
                this.grid[position_column, position_row++] = new SourceGrid.Cells.Cell(channel.viewingOptions.viwingTypeName);
                this.grid[position_column, position_row++] = new SourceGrid.Cells.Cell(channel.viewingOptions.priority.ToString());
                // The typed double cell lets viewToData recognise an edited value by its type.
                this.grid[position_column, position_row++] = new SourceGrid.Cells.Cell(channel.viewingOptions.timeOffset.TotalSeconds, typeof(double));
                this.grid[position_column, position_row++] = new SourceGrid.Cells.Cell(channel.viewingOptions.yOffset, typeof(double));
                position_column++;
            }
            // The cells are sized to their contents only after all of them exist.
            this.grid.AutoSizeCells();
            // These are set from baseMode. A mode that is neither time nor channel leaves both
            // buttons unchecked.
            this.radioButtonTime.Checked = this.m_measurementListWork.viewingOptions.xAxisProperties.baseMode == XAxisProperties.BaseMode.eTime;
            this.radioButtonChannel.Checked = this.m_measurementListWork.viewingOptions.xAxisProperties.baseMode == XAxisProperties.BaseMode.eChannel;
            // The three boxes are cleared first because dataToView runs again after each
            // sub-dialog.
            this.comboBoxMeasureA.Items.Clear();
            this.comboBoxMeasureB.Items.Clear();
            this.comboBoxMeasureC.Items.Clear();
            // Channels go into the X-base boxes by the first letter of their short name. Other
            // letters appear in none, and an empty short name throws.
            foreach (Channel channel2 in this.m_channelsWork)
            {
                if (channel2.short_name[0] == 'A')
                {
                    this.comboBoxMeasureA.Items.Add(channel2.short_name);
                }
                else if (channel2.short_name[0] == 'B')
                {
                    this.comboBoxMeasureB.Items.Add(channel2.short_name);
                }
                else if (channel2.short_name[0] == 'C')
                {
                    this.comboBoxMeasureC.Items.Add(channel2.short_name);
                }
            }
            // xBaseChannels needs at least three entries.
            this.comboBoxMeasureA.Text = this.m_measurementListWork.viewingOptions.xAxisProperties.xBaseChannels[0];
            this.comboBoxMeasureB.Text = this.m_measurementListWork.viewingOptions.xAxisProperties.xBaseChannels[1];
            this.comboBoxMeasureC.Text = this.m_measurementListWork.viewingOptions.xAxisProperties.xBaseChannels[2];
            // The list only holds 1 to 5. Any other width leaves the text empty, and viewToData
            // then keeps the old width because parsing fails.
            this.comboBoxWidth.Text = this.m_measurementListWork.viewingOptions.gridWidth.ToString();
        }

        /// <summary>
        /// Disposes the designer's component container along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. The button, form and radio texts set here are string keys or
        /// placeholders that UserLoad replaces. comboBoxYAxis starts disabled and is not filled,
        /// and comboBoxWidth is a drop-down list offering only the widths 1 to 5.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DlgCalcChannelAxisProperties));
            this.buttonOK = new Button();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.tableLayoutPanel2 = new TableLayoutPanel();
            this.buttonHelp = new Button();
            this.buttonCancel = new Button();
            this.tableLayoutPanel3 = new TableLayoutPanel();
            this.groupBoxXAxis = new GroupBox();
            this.tableLayoutPanel5 = new TableLayoutPanel();
            this.comboBoxMeasureC = new ComboBox();
            this.comboBoxMeasureB = new ComboBox();
            this.radioButtonTime = new RadioButton();
            this.radioButtonChannel = new RadioButton();
            this.labelMeasureA = new Label();
            this.labelMeasureB = new Label();
            this.labelMeasureC = new Label();
            this.comboBoxMeasureA = new ComboBox();
            this.buttonXAxis = new Button();
            this.groupBoxGrid = new GroupBox();
            this.tableLayoutPanel4 = new TableLayoutPanel();
            this.comboBoxYAxis = new ComboBox();
            this.labelYArrange = new Label();
            this.labelWidth = new Label();
            this.comboBoxWidth = new ComboBox();
            this.groupBoxYAxis = new GroupBox();
            this.tableLayoutPanel6 = new TableLayoutPanel();
            this.grid = new Grid();
            this.helpProvider = new HelpProvider();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.groupBoxXAxis.SuspendLayout();
            this.tableLayoutPanel5.SuspendLayout();
            this.groupBoxGrid.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.groupBoxYAxis.SuspendLayout();
            this.tableLayoutPanel6.SuspendLayout();
            base.SuspendLayout();
            //
            // buttonOK
            //
            this.buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.buttonOK.AutoSize = true;
            this.buttonOK.DialogResult = DialogResult.OK;
            this.buttonOK.Location = new Point(3, 3);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new Size(0x5e, 0x1a);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "KEY_OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            //
            // tableLayoutPanel1
            //
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 49.06667f));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50.93333f));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20f));
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel3, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.groupBoxYAxis, 0, 0);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 50.99778f));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 98f));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 38f));
            this.tableLayoutPanel1.Size = new Size(0x2bd, 0x1d2);
            this.tableLayoutPanel1.TabIndex = 2;
            //
            // tableLayoutPanel2
            //
            this.tableLayoutPanel2.ColumnCount = 3;
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33334f));
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33334f));
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33334f));
            this.tableLayoutPanel2.Controls.Add(this.buttonHelp, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.buttonOK, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.buttonCancel, 1, 0);
            this.tableLayoutPanel2.Dock = DockStyle.Fill;
            this.tableLayoutPanel2.Location = new Point(3, 0x1af);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            this.tableLayoutPanel2.Size = new Size(0x2b7, 0x20);
            this.tableLayoutPanel2.TabIndex = 5;
            //
            // buttonHelp
            //
            this.buttonHelp.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonHelp.AutoSize = true;
            this.buttonHelp.Location = new Point(0x250, 3);
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.Size = new Size(100, 0x1a);
            this.buttonHelp.TabIndex = 5;
            this.buttonHelp.Text = "KEY_HELP";
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new EventHandler(this.buttonHelp_Click);
            //
            // buttonCancel
            //
            this.buttonCancel.Anchor = AnchorStyles.Bottom;
            this.buttonCancel.AutoSize = true;
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(0x12a, 3);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(0x60, 0x1a);
            this.buttonCancel.TabIndex = 4;
            this.buttonCancel.Text = "KEY_CANCEL";
            this.buttonCancel.UseVisualStyleBackColor = true;
            //
            // tableLayoutPanel3
            //
            this.tableLayoutPanel3.AutoSize = true;
            this.tableLayoutPanel3.ColumnCount = 2;
            this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 70f));
            this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 30f));
            this.tableLayoutPanel3.Controls.Add(this.groupBoxXAxis, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.groupBoxGrid, 1, 0);
            this.tableLayoutPanel3.Dock = DockStyle.Fill;
            this.tableLayoutPanel3.Location = new Point(3, 0x14d);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 1;
            this.tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            this.tableLayoutPanel3.Size = new Size(0x2b7, 92);
            this.tableLayoutPanel3.TabIndex = 6;
            //
            // groupBoxXAxis
            //
            this.groupBoxXAxis.Controls.Add(this.tableLayoutPanel5);
            this.groupBoxXAxis.Dock = DockStyle.Fill;
            this.groupBoxXAxis.Location = new Point(3, 3);
            this.groupBoxXAxis.Name = "groupBoxXAxis";
            this.groupBoxXAxis.Size = new Size(0x1e0, 0x56);
            this.groupBoxXAxis.TabIndex = 0;
            this.groupBoxXAxis.TabStop = false;
            this.groupBoxXAxis.Text = "groupBox1";
            //
            // tableLayoutPanel5
            //
            this.tableLayoutPanel5.AutoSize = true;
            this.tableLayoutPanel5.ColumnCount = 5;
            this.tableLayoutPanel5.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel5.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25f));
            this.tableLayoutPanel5.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25f));
            this.tableLayoutPanel5.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25f));
            this.tableLayoutPanel5.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25f));
            this.tableLayoutPanel5.Controls.Add(this.comboBoxMeasureC, 3, 1);
            this.tableLayoutPanel5.Controls.Add(this.comboBoxMeasureB, 2, 1);
            this.tableLayoutPanel5.Controls.Add(this.radioButtonTime, 0, 0);
            this.tableLayoutPanel5.Controls.Add(this.radioButtonChannel, 0, 1);
            this.tableLayoutPanel5.Controls.Add(this.labelMeasureA, 1, 0);
            this.tableLayoutPanel5.Controls.Add(this.labelMeasureB, 2, 0);
            this.tableLayoutPanel5.Controls.Add(this.labelMeasureC, 3, 0);
            this.tableLayoutPanel5.Controls.Add(this.comboBoxMeasureA, 1, 1);
            this.tableLayoutPanel5.Controls.Add(this.buttonXAxis, 4, 1);
            this.tableLayoutPanel5.Dock = DockStyle.Fill;
            this.tableLayoutPanel5.Location = new Point(3, 0x10);
            this.tableLayoutPanel5.Name = "tableLayoutPanel5";
            this.tableLayoutPanel5.RowCount = 3;
            this.tableLayoutPanel5.RowStyles.Add(new RowStyle(SizeType.Absolute, 27f));
            this.tableLayoutPanel5.RowStyles.Add(new RowStyle(SizeType.Absolute, 27f));
            this.tableLayoutPanel5.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel5.Size = new Size(0x1da, 0x43);
            this.tableLayoutPanel5.TabIndex = 0;
            //
            // comboBoxMeasureC
            //
            this.comboBoxMeasureC.Anchor = (AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right;
            this.comboBoxMeasureC.FormattingEnabled = true;
            this.comboBoxMeasureC.Location = new Point(0x11c, 30);
            this.comboBoxMeasureC.Name = "comboBoxMeasureC";
            this.comboBoxMeasureC.Size = new Size(0x59, 0x15);
            this.comboBoxMeasureC.TabIndex = 7;
            //
            // comboBoxMeasureB
            //
            this.comboBoxMeasureB.Anchor = (AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right;
            this.comboBoxMeasureB.FormattingEnabled = true;
            this.comboBoxMeasureB.Location = new Point(0xbd, 30);
            this.comboBoxMeasureB.Name = "comboBoxMeasureB";
            this.comboBoxMeasureB.Size = new Size(0x59, 0x15);
            this.comboBoxMeasureB.TabIndex = 6;
            //
            // radioButtonTime
            //
            this.radioButtonTime.AutoSize = true;
            this.radioButtonTime.Location = new Point(3, 3);
            this.radioButtonTime.Name = "radioButtonTime";
            this.radioButtonTime.Size = new Size(0x55, 0x11);
            this.radioButtonTime.TabIndex = 0;
            this.radioButtonTime.TabStop = true;
            this.radioButtonTime.Text = "radioButton1";
            this.radioButtonTime.UseVisualStyleBackColor = true;
            //
            // radioButtonChannel
            //
            this.radioButtonChannel.AutoSize = true;
            this.radioButtonChannel.Location = new Point(3, 0x1e);
            this.radioButtonChannel.Name = "radioButtonChannel";
            this.radioButtonChannel.Size = new Size(0x55, 0x11);
            this.radioButtonChannel.TabIndex = 1;
            this.radioButtonChannel.TabStop = true;
            this.radioButtonChannel.Text = "radioButton2";
            this.radioButtonChannel.UseVisualStyleBackColor = true;
            //
            // labelMeasureA
            //
            this.labelMeasureA.Anchor = AnchorStyles.Left;
            this.labelMeasureA.AutoSize = true;
            this.labelMeasureA.Location = new Point(94, 7);
            this.labelMeasureA.Name = "labelMeasureA";
            this.labelMeasureA.Size = new Size(0x3a, 13);
            this.labelMeasureA.TabIndex = 2;
            this.labelMeasureA.Text = "Messung x";
            //
            // labelMeasureB
            //
            this.labelMeasureB.Anchor = AnchorStyles.Left;
            this.labelMeasureB.AutoSize = true;
            this.labelMeasureB.Location = new Point(0xbd, 7);
            this.labelMeasureB.Name = "labelMeasureB";
            this.labelMeasureB.Size = new Size(0x3a, 13);
            this.labelMeasureB.TabIndex = 3;
            this.labelMeasureB.Text = "Messung x";
            //
            // labelMeasureC
            //
            this.labelMeasureC.Anchor = AnchorStyles.Left;
            this.labelMeasureC.AutoSize = true;
            this.labelMeasureC.Location = new Point(0x11c, 7);
            this.labelMeasureC.Name = "labelMeasureC";
            this.labelMeasureC.Size = new Size(0x3a, 13);
            this.labelMeasureC.TabIndex = 4;
            this.labelMeasureC.Text = "Messung x";
            //
            // comboBoxMeasureA
            //
            this.comboBoxMeasureA.Anchor = (AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right;
            this.comboBoxMeasureA.FormattingEnabled = true;
            this.comboBoxMeasureA.Location = new Point(94, 30);
            this.comboBoxMeasureA.Name = "comboBoxMeasureA";
            this.comboBoxMeasureA.Size = new Size(0x59, 0x15);
            this.comboBoxMeasureA.TabIndex = 5;
            //
            // buttonXAxis
            //
            this.buttonXAxis.Dock = DockStyle.Fill;
            this.buttonXAxis.Location = new Point(0x17e, 30);
            this.buttonXAxis.Margin = new Padding(6, 3, 6, 3);
            this.buttonXAxis.Name = "buttonXAxis";
            this.buttonXAxis.Size = new Size(0x56, 0x15);
            this.buttonXAxis.TabIndex = 8;
            this.buttonXAxis.Text = "button1";
            this.buttonXAxis.UseVisualStyleBackColor = true;
            this.buttonXAxis.Click += new EventHandler(this.buttonXAxis_Click);
            //
            // groupBoxGrid
            //
            this.groupBoxGrid.AutoSize = true;
            this.groupBoxGrid.Controls.Add(this.tableLayoutPanel4);
            this.groupBoxGrid.Dock = DockStyle.Fill;
            this.groupBoxGrid.Location = new Point(0x1e9, 3);
            this.groupBoxGrid.Name = "groupBoxGrid";
            this.groupBoxGrid.Size = new Size(0xcb, 0x56);
            this.groupBoxGrid.TabIndex = 1;
            this.groupBoxGrid.TabStop = false;
            this.groupBoxGrid.Text = "groupBox1";
            //
            // tableLayoutPanel4
            //
            this.tableLayoutPanel4.AutoSize = true;
            this.tableLayoutPanel4.ColumnCount = 2;
            this.tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            this.tableLayoutPanel4.Controls.Add(this.comboBoxYAxis, 1, 0);
            this.tableLayoutPanel4.Controls.Add(this.labelYArrange, 0, 0);
            this.tableLayoutPanel4.Controls.Add(this.labelWidth, 0, 1);
            this.tableLayoutPanel4.Controls.Add(this.comboBoxWidth, 1, 1);
            this.tableLayoutPanel4.Dock = DockStyle.Fill;
            this.tableLayoutPanel4.Location = new Point(3, 0x10);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            this.tableLayoutPanel4.RowCount = 3;
            this.tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Absolute, 27f));
            this.tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Absolute, 27f));
            this.tableLayoutPanel4.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel4.Size = new Size(0xc5, 0x43);
            this.tableLayoutPanel4.TabIndex = 0;
            //
            // comboBoxYAxis
            //
            this.comboBoxYAxis.Anchor = (AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right;
            this.comboBoxYAxis.Enabled = false;
            this.comboBoxYAxis.FormattingEnabled = true;
            this.comboBoxYAxis.Location = new Point(0x2c, 3);
            this.comboBoxYAxis.Name = "comboBoxYAxis";
            this.comboBoxYAxis.Size = new Size(150, 0x15);
            this.comboBoxYAxis.TabIndex = 3;
            //
            // labelYArrange
            //
            this.labelYArrange.Anchor = AnchorStyles.Left;
            this.labelYArrange.AutoSize = true;
            this.labelYArrange.Location = new Point(3, 7);
            this.labelYArrange.Name = "labelYArrange";
            this.labelYArrange.Size = new Size(0x23, 13);
            this.labelYArrange.TabIndex = 0;
            this.labelYArrange.Text = "label1";
            //
            // labelWidth
            //
            this.labelWidth.Anchor = AnchorStyles.Left;
            this.labelWidth.AutoSize = true;
            this.labelWidth.Location = new Point(3, 0x22);
            this.labelWidth.Name = "labelWidth";
            this.labelWidth.Size = new Size(0x23, 13);
            this.labelWidth.TabIndex = 1;
            this.labelWidth.Text = "label1";
            //
            // comboBoxWidth
            //
            this.comboBoxWidth.Anchor = (AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right;
            this.comboBoxWidth.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxWidth.FormattingEnabled = true;
            this.comboBoxWidth.Items.AddRange(new object[] { "1", "2", "3", "4", "5" });
            this.comboBoxWidth.Location = new Point(0x2c, 30);
            this.comboBoxWidth.Name = "comboBoxWidth";
            this.comboBoxWidth.Size = new Size(150, 0x15);
            this.comboBoxWidth.TabIndex = 2;
            //
            // groupBoxYAxis
            //
            this.groupBoxYAxis.Controls.Add(this.tableLayoutPanel6);
            this.groupBoxYAxis.Dock = DockStyle.Fill;
            this.groupBoxYAxis.Location = new Point(3, 3);
            this.groupBoxYAxis.Name = "groupBoxYAxis";
            this.groupBoxYAxis.Size = new Size(0x2b7, 0x144);
            this.groupBoxYAxis.TabIndex = 7;
            this.groupBoxYAxis.TabStop = false;
            this.groupBoxYAxis.Text = "groupBox1";
            //
            // tableLayoutPanel6
            //
            this.tableLayoutPanel6.ColumnCount = 1;
            this.tableLayoutPanel6.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            this.tableLayoutPanel6.Controls.Add(this.grid, 0, 0);
            this.tableLayoutPanel6.Dock = DockStyle.Fill;
            this.tableLayoutPanel6.Location = new Point(3, 0x10);
            this.tableLayoutPanel6.Name = "tableLayoutPanel6";
            this.tableLayoutPanel6.RowCount = 1;
            this.tableLayoutPanel6.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            this.tableLayoutPanel6.Size = new Size(0x2b1, 0x131);
            this.tableLayoutPanel6.TabIndex = 0;
            //
            // grid
            //
            this.grid.AutoStretchColumnsToFitWidth = true;
            this.grid.BorderStyle = BorderStyle.Fixed3D;
            this.grid.Dock = DockStyle.Fill;
            this.grid.Location = new Point(3, 3);
            this.grid.Name = "grid";
            this.grid.OptimizeMode = CellOptimizeMode.ForRows;
            this.grid.SelectionMode = GridSelectionMode.Cell;
            this.grid.Size = new Size(0x2ab, 0x12b);
            this.grid.TabIndex = 2;
            this.grid.TabStop = true;
            this.grid.ToolTipText = "";
            //
            // DlgCalcChannelAxisProperties
            //
            base.AcceptButton = this.buttonOK;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            base.CancelButton = this.buttonCancel;
            base.ClientSize = new Size(0x2bd, 0x1d2);
            base.Controls.Add(this.tableLayoutPanel1);
            this.Icon = (Icon) resources.GetObject("$this.Icon");
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "DlgCalcChannelAxisProperties";
            this.helpProvider.SetShowHelp(this, true);
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "KEY_DLG_CHANNEL_AXIS_PROP_TITEL";
            base.Load += new EventHandler(this.UserLoad);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.groupBoxXAxis.ResumeLayout(false);
            this.groupBoxXAxis.PerformLayout();
            this.tableLayoutPanel5.ResumeLayout(false);
            this.tableLayoutPanel5.PerformLayout();
            this.groupBoxGrid.ResumeLayout(false);
            this.groupBoxGrid.PerformLayout();
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tableLayoutPanel4.PerformLayout();
            this.groupBoxYAxis.ResumeLayout(false);
            this.tableLayoutPanel6.ResumeLayout(false);
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        private void NewYAxisCellButton_Click(object sender, EventArgs e)
        {
            // The dialog opens on a new list that holds the existing axes followed by the new
            // default axis.
            DlgYAxisProperties properties = new DlgYAxisProperties();
            List<YAxisProperties> list = new List<YAxisProperties>();
            list.AddRange(this.m_measurementListWork.viewingOptions.yAxisProperties);
            // The axes are copied into a new list with a default axis appended, so cancelling
            // leaves the working list unchanged. The new axis is last and so appears in column 1
            // after the rebuild.
            list.Add(new YAxisProperties());
            properties.axisProp = list;
            // The appended axis is preselected. With 2 existing axes this is index 2.
            properties.indexSelAxis = list.Count - 1;
            if (properties.ShowDialog(this) == DialogResult.OK)
            {
                // On OK the zoom is reset and the dialog's list replaces the working axis list.
                // Channels keep their stored axis indexes.
                this.mdiChild.graph.zoomReset();
                this.m_measurementListWork.viewingOptions.yAxisProperties = properties.axisProp;
                this.dataToView();
            }
        }

        private void UserLoad(object sender, EventArgs e)
        {
            // Runs once on the form's Load event.
            StringLoader loader = StringLoader.getInstance();
            // The designer texts are string keys and are replaced here by the loaded strings.
            this.Text = loader.LoadString(this.Text);
            this.buttonOK.Text = loader.LoadString(this.buttonOK.Text);
            this.buttonCancel.Text = loader.LoadString(this.buttonCancel.Text);
            this.buttonHelp.Text = loader.LoadString(this.buttonHelp.Text);
            this.buttonXAxis.Text = loader.LoadString("KEY_MENU_EDIT_GRAPHVIEW_XAXIS");
            this.groupBoxYAxis.Text = loader.LoadString("KEY_YAXIS");
            this.groupBoxXAxis.Text = loader.LoadString("KEY_XAXIS");
            this.groupBoxGrid.Text = loader.LoadString("KEY_DLG_CHANNEL_AXIS_PROP_GRID");
            this.labelYArrange.Text = loader.LoadString("KEY_DLG_CHANNEL_AXIS_PROP_GRID_Y");
            this.labelWidth.Text = loader.LoadString("KEY_DLG_CHANNEL_AXIS_PROP_GRID_WIDTH");
            this.radioButtonChannel.Text = loader.LoadString("KEY_CHANNEL");
            this.radioButtonTime.Text = loader.LoadString("KEY_TIME");
            this.labelMeasureA.Text = loader.LoadString("KEY_MEASURE_A");
            this.labelMeasureB.Text = loader.LoadString("KEY_MEASURE_B");
            this.labelMeasureC.Text = loader.LoadString("KEY_MEASURE_C");
            BasicSettings instance = BasicSettings.getInstance();
            // The help file path comes from the basic settings, and the topic page is fixed, for
            // use by buttonHelp_Click.
            this.helpProvider.HelpNamespace = instance.helpFile;
            this.helpProvider.SetHelpNavigator(this, HelpNavigator.Topic);
            this.helpProvider.SetHelpKeyword(this, "BEARBEITEN_KANAELE_UND_ACHSEN.htm");
            // The grid is built on load, so measurementList and mdiChild must be set before the
            // dialog is shown.
            this.dataToView();
        }

        /// <summary>
        /// Makes a row's axis checkboxes behave like radio buttons. The clicked box stays checked
        /// and the row's other axis columns are cleared, so a channel sits on exactly one axis.
        /// </summary>
        private void yAxisCheckBox_Click(object sender, EventArgs e)
        {
            // Only clicks on checkbox cells are handled. Other senders are ignored.
            if ((sender is SourceGrid.CellContext) && (((SourceGrid.CellContext)sender).Cell is SourceGrid.Cells.CheckBox))
            {
                SourceGrid.Cells.CheckBox cell = (SourceGrid.Cells.CheckBox)((SourceGrid.CellContext)sender).Cell;
                // Forcing the value to true means that clicking a checked box cannot uncheck it.
                cell.Value = true;
                // Only the axis columns 1 to Count are cleared. For example, with 3 axes and a
                // click in column 2, columns 1 and 3 are set to false.
                for (int i = 1; i <= this.m_measurementListWork.viewingOptions.yAxisProperties.Count; i++)
                {
                    if (i != cell.Column.Index)
                    {
                        this.grid[cell.Row.Index, i].Value = !((bool) cell.Value);
                    }
                }
            }
        }

        private void YAxisCellButton_Click(object sender, EventArgs e)
        {
            // The working axis list itself is handed over, unlike NewYAxisCellButton_Click, which
            // passes a new list.
            DlgYAxisProperties properties = new DlgYAxisProperties();
            properties.axisProp = this.m_measurementListWork.viewingOptions.yAxisProperties;
            // Converts the grid column back to an axis index. For example, with 3 axes column 1
            // gives index 2.
            properties.indexSelAxis = this.m_measurementListWork.viewingOptions.yAxisProperties.Count - ((SourceGrid.CellContext)sender).Position.Column;
            // Grid edits go into the working copy before the dialog opens, so the rebuild after OK
            // does not discard them. The return value is ignored.
            this.viewToData();
            if (properties.ShowDialog(this) == DialogResult.OK)
            {
                // On OK the zoom is reset, the dialog's list is stored and the grid is rebuilt.
                this.mdiChild.graph.zoomReset();
                this.m_measurementListWork.viewingOptions.yAxisProperties = properties.axisProp;
                this.dataToView();
            }
        }

        /// <summary>
        /// Writes the grid and the X and grid controls back into the working copy. It returns true
        /// when no exception occurred. It does not touch the original list.
        /// </summary>
        private bool viewToData()
        {
            StringLoader.getInstance();
            bool applied = true;
            try
            {
                // First channel row.
                int row = RowsForYAxis;
                // Rows follow the order of m_channelsWork, the same order dataToView used, so row
                // 6 + N belongs to channel N.
                foreach (Channel channel in this.m_channelsWork)
                {
                    int axis = 0;
                    // Walking from column Count down to 1 makes axis equal Count - column, the
                    // inverse of the layout. If no box in the row is checked, the channel keeps
                    // its axis.
                    for (int j = this.m_measurementListWork.viewingOptions.yAxisProperties.Count; j >= 1; j--)
                    {
                        // With 3 axes, a check in column 3 gives axis 0 and a check in column 1
                        // gives axis 2. A checkbox value that is not a bool throws here and ends
                        // the whole apply.
                        if (((this.grid[row, j] != null) && (this.grid[row, j] is SourceGrid.Cells.CheckBox)) && ((bool) this.grid[row, j].Value))
                        {
                            channel.viewingOptions.yAxis = axis;
                            break;
                        }
                        axis++;
                    }
                    // Count + 5 is the time-offset column and Count + 6 the Y-offset column.
                    int offsetColumn = this.m_measurementListWork.viewingOptions.yAxisProperties.Count + 5;
                    // The cast throws if that cell is not a SourceGrid Cell, and the apply fails.
                    SourceGrid.Cells.Cell offsetCell = (SourceGrid.Cells.Cell)this.grid[row, offsetColumn];
                    // A cell whose value is not a double is skipped, and the previous offset
                    // stays.
                    if (offsetCell.Value is double)
                    {
                        // Seconds are converted to 100 ns ticks, so 1.5 s gives 15,000,000 ticks.
                        channel.viewingOptions.timeOffset = new TimeSpan((long)(((double)offsetCell.Value) * 10000000.0));
                    }
                    offsetCell = (SourceGrid.Cells.Cell)this.grid[row, offsetColumn + 1];
                    if (offsetCell.Value is double)
                    {
                        channel.viewingOptions.yOffset = (double)offsetCell.Value;
                    }
                    row++;
                }
                // The connect-points checkbox sits in row 0 at column ColumnsCount - 2, where
                // dataToView placed it.
                this.m_measurementListWork.viewingOptions.pointsConnected = (bool) this.grid[0, this.grid.ColumnsCount - 2].Value;
                // If neither radio button is checked, the base mode stays as it was.
                if (this.radioButtonTime.Checked)
                {
                    this.m_measurementListWork.viewingOptions.xAxisProperties.baseMode = XAxisProperties.BaseMode.eTime;
                }
                // This check runs after the time check, so if both buttons were checked, channel
                // mode would win.
                if (this.radioButtonChannel.Checked)
                {
                    this.m_measurementListWork.viewingOptions.xAxisProperties.baseMode = XAxisProperties.BaseMode.eChannel;
                }
                // A new array is always stored, holding whatever text the three boxes show, which
                // may be empty or typed in by the user.
                this.m_measurementListWork.viewingOptions.xAxisProperties.xBaseChannels = new string[] { this.comboBoxMeasureA.Text, this.comboBoxMeasureB.Text, this.comboBoxMeasureC.Text };
                int result = 0;
                // A failed parse, such as empty text, leaves the previous grid width in place.
                if (int.TryParse(this.comboBoxWidth.Text, out result))
                {
                    this.m_measurementListWork.viewingOptions.gridWidth = result;
                }
            }
            catch (Exception)
            {
                // Any exception, such as a failed cast of a grid value, makes the apply fail.
                // Fields written before it stay changed in the working copy.
                applied = false;
            }
            return applied;
        }

        /// <summary>
        /// Holds the owning MDI child. It must be assigned before the dialog loads, because every
        /// handler and the grid build read it.
        /// </summary>
        public MDIChild mdiChild
        {
            get
            {
                return this.m_mdiChild;
            }
            set
            {
                this.m_mdiChild = value;
            }
        }

        /// <summary>
        /// Before OK, or after Cancel, the getter returns the object the caller passed in. After OK
        /// offline, it returns a fresh clone of the working copy.
        /// </summary>
        public ZenraVex.DataClasses.MeasurementList measurementList
        {
            get
            {
                return this.m_measurementListOrg;
            }
            set
            {
                this.m_measurementListOrg = value;
                // Edits go to this clone, and the original is touched only on OK. A null value
                // throws here.
                this.m_measurementListWork = (ZenraVex.DataClasses.MeasurementList) value.Clone();
                // The channel list is emptied first, so assigning a list again does not keep
                // channels from the previous clone.
                this.m_channelsWork.Clear();
                foreach (ZenraVex.DataClasses.Measurement measurement in this.m_measurementListWork.measurements)
                {
                    foreach (Channel channel in measurement.channels)
                    {
                        // These are references into the clone, so viewToData writes each channel's
                        // axis and offsets straight into the working copy.
                        this.m_channelsWork.Add(channel);
                    }
                }
            }
        }
    }
}
