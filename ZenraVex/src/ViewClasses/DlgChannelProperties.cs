/*
 * measurementList must be set before the form loads, because the Load handler reads it directly.
 * Load flattens the channels of all measurements into the parallel lists m_channels, m_options and
 * m_names, whose indexes match the items of comboBoxChannel. Switching channels first stores the
 * controls into the previous index with ViewToData, then shows the new one with DataToView;
 * m_current holds the index the controls belong to. WriteBack copies every edited option into its
 * channel, and Apply then asks the graph to redraw.
 */
namespace ZenraVex.ViewClasses
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using ZenraVex.DataClasses;
    using ZenraVex.Utilities;

    /// <summary>
    /// Channel properties: name, colour, line width, visibility, plot mode, y axis, priority and
    /// offsets of each channel. The dialog edits copies of the channels' viewing options and writes
    /// them into the given list on OK (or Apply), so the list object itself stays the same; an
    /// online list keeps receiving data meanwhile. Names are edited offline only.
    /// </summary>
    public class DlgChannelProperties : Form
    {
        private MeasurementList m_measurementList;
        private CtrlGraph m_graph;
        private bool m_isOnlineMode;
        /// <summary>
        /// With the default empty name the first channel is shown, unless some channel has an empty
        /// short name.
        /// </summary>
        private string m_selectedChannel = "";
        private Form m_callingForm;

        /// <summary>
        /// Parallel lists: index i in each one refers to the same channel and to item i of
        /// comboBoxChannel.
        /// </summary>
        private List<Channel> m_channels = new List<Channel>();
        private List<ChannelViewingOptions> m_options = new List<ChannelViewingOptions>();
        private List<string> m_names = new List<string>();
        /// <summary>
        /// The value -1 means no channel is shown yet, so the first SelectedIndexChanged has
        /// nothing to take back.
        /// </summary>
        private int m_current = -1;

        private ComboBox comboBoxChannel;
        private TextBox textBoxName;
        private Button buttonColor;
        private NumericUpDown numericWidth;
        private CheckBox checkBoxVisible;
        private ComboBox comboBoxPlotMode;
        private ComboBox comboBoxYAxis;
        private NumericUpDown numericPriority;
        private TextBox textBoxYOffset;
        private TextBox textBoxTimeOffset;
        private Button buttonOK;
        private Button buttonCancel;
        private Button buttonApply;

        public DlgChannelProperties()
        {
            this.InitializeComponent();
        }

        #region Properties

        public MeasurementList measurementList
        {
            get { return m_measurementList; }
            set { m_measurementList = value; }
        }

        public CtrlGraph graph
        {
            set { m_graph = value; }
        }

        public bool isOnlineMode
        {
            set { m_isOnlineMode = value; }
        }

        /// <summary>
        /// Short name of the channel shown first.
        /// </summary>
        public string selectedChannel
        {
            set { m_selectedChannel = value; }
        }

        /// <summary>
        /// The form that opened this dialog; the dialog is placed over it.
        /// </summary>
        public Form callingForm
        {
            set { m_callingForm = value; }
        }

        #endregion

        private void InitializeComponent()
        {
            StringLoader sl = StringLoader.getInstance();
            TableLayoutPanel table = new TableLayoutPanel();
            table.ColumnCount = 2;
            table.AutoSize = true;
            table.Dock = DockStyle.Fill;
            table.Padding = new Padding(10);

            this.comboBoxChannel = new ComboBox();
            this.comboBoxChannel.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxChannel.Width = 220;
            this.comboBoxChannel.SelectedIndexChanged += new EventHandler(this.comboBoxChannel_SelectedIndexChanged);
            this.textBoxName = new TextBox();
            this.textBoxName.Width = 220;
            this.buttonColor = new Button();
            this.buttonColor.Width = 60;
            this.buttonColor.Click += new EventHandler(this.buttonColor_Click);
            this.numericWidth = new NumericUpDown();
            this.numericWidth.Minimum = ChannelViewingOptions.MinChannelWidth;
            this.numericWidth.Maximum = ChannelViewingOptions.MaxChannelWidth;
            this.checkBoxVisible = new CheckBox();
            this.comboBoxPlotMode = new ComboBox();
            this.comboBoxPlotMode.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxYAxis = new ComboBox();
            this.comboBoxYAxis.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxYAxis.Width = 220;
            this.numericPriority = new NumericUpDown();
            this.numericPriority.Maximum = ChannelViewingOptions.MaxPriority;
            this.textBoxYOffset = new TextBox();
            this.textBoxTimeOffset = new TextBox();

            AddRow(table, sl.LoadString("KEY_CHANNEL"), this.comboBoxChannel);
            AddRow(table, sl.LoadString("KEY_NAME"), this.textBoxName);
            AddRow(table, sl.LoadString("KEY_COLOR"), this.buttonColor);
            AddRow(table, sl.LoadString("KEY_LINE_WIDTH"), this.numericWidth);
            AddRow(table, sl.LoadString("KEY_VISIBLE"), this.checkBoxVisible);
            AddRow(table, sl.LoadString("KEY_DLG_CHANNEL_PLOT_MODE"), this.comboBoxPlotMode);
            AddRow(table, sl.LoadString("KEY_YAXIS"), this.comboBoxYAxis);
            AddRow(table, sl.LoadString("KEY_DLG_CHANNEL_PRIORITY"), this.numericPriority);
            AddRow(table, sl.LoadString("KEY_Y_OFFSET"), this.textBoxYOffset);
            AddRow(table, sl.LoadString("KEY_TIME_OFFSET") + " [" + sl.LoadString("KEY_UNIT_TIME_S") + "]", this.textBoxTimeOffset);

            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.AutoSize = true;
            this.buttonOK = new Button();
            this.buttonOK.Text = sl.LoadString("KEY_OK");
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            this.buttonCancel = new Button();
            this.buttonCancel.Text = sl.LoadString("KEY_CANCEL");
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonApply = new Button();
            this.buttonApply.Text = sl.LoadString("KEY_APPLY");
            this.buttonApply.Click += new EventHandler(this.buttonApply_Click);
            buttons.Controls.AddRange(new Control[] { this.buttonOK, this.buttonCancel, this.buttonApply });
            table.Controls.Add(buttons, 0, table.RowCount);
            table.SetColumnSpan(buttons, 2);

            this.Controls.Add(table);
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = sl.LoadString("KEY_DLG_CHANNEL_PROP_TITEL");
            this.Load += new EventHandler(this.DlgChannelProperties_Load);
        }

        /// <summary>
        /// Reads RowCount and raises it by one, so rows fill from 0 upward. InitializeComponent
        /// then places the button panel at the resulting RowCount, the row after the last pair.
        /// </summary>
        internal static void AddRow(TableLayoutPanel table, string label, Control control)
        {
            Label l = new Label();
            l.Text = label;
            l.AutoSize = true;
            l.Anchor = AnchorStyles.Left;
            int row = table.RowCount;
            table.RowCount = row + 1;
            table.Controls.Add(l, 0, row);
            table.Controls.Add(control, 1, row);
        }

        private void DlgChannelProperties_Load(object sender, EventArgs e)
        {
            if (m_callingForm != null)
            {
                this.StartPosition = FormStartPosition.Manual;
                // A fixed offset of 40 pixels from the caller's corner replaces CenterParent.
                this.Location = new Point(m_callingForm.Left + 40, m_callingForm.Top + 40);
            }

            StringLoader sl = StringLoader.getInstance();
            foreach (YAxisProperties axis in m_measurementList.viewingOptions.yAxisProperties)
            {
                // Items are numbered from 1 in list order, so combo index i is the y axis index i
                // stored in opt.yAxis.
                this.comboBoxYAxis.Items.Add(String.Format("{0}: {1}", this.comboBoxYAxis.Items.Count + 1, axis.unit));
            }
            int select = 0;
            foreach (Measurement m in m_measurementList.measurements)
            {
                foreach (Channel ch in m.channels)
                {
                    // When several channels share the short name, the last match wins; with no
                    // match, index 0 stays selected.
                    if (ch.short_name == m_selectedChannel)
                        select = m_channels.Count;
                    m_channels.Add(ch);
                    // Edits go into clones, so Cancel leaves the channels' own options untouched.
                    m_options.Add((ChannelViewingOptions)ch.viewingOptions.Clone());
                    m_names.Add(ch.name);
                    this.comboBoxChannel.Items.Add(ch.short_name + " " + ch.name);
                }
            }
            // Online, names are read-only, and WriteBack skips them too.
            this.textBoxName.ReadOnly = m_isOnlineMode;
            if (m_channels.Count > 0)
                this.comboBoxChannel.SelectedIndex = select;
            else
                this.buttonOK.Enabled = this.buttonApply.Enabled = false;
        }

        private void comboBoxChannel_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The entries of the previously shown channel are stored before switching; if they do
            // not parse, the combo is set back to that channel.
            if (m_current >= 0 && !ViewToData(m_current))
            {
                // stay on the channel with the invalid entry
                int bad = m_current;
                // With m_current at -1, the nested SelectedIndexChanged skips validation and runs
                // DataToView for the bad channel, so the invalid text is replaced by the stored
                // values.
                m_current = -1;
                this.comboBoxChannel.SelectedIndex = bad;
                m_current = bad;
                return;
            }
            m_current = this.comboBoxChannel.SelectedIndex;
            DataToView(m_current);
        }

        /// <summary>
        /// Plot modes offered are those the channel has values for (as in the legend).
        /// </summary>
        private void DataToView(int index)
        {
            Channel ch = m_channels[index];
            ChannelViewingOptions opt = m_options[index];
            this.textBoxName.Text = m_names[index];
            // Alpha is forced to 255, so the button shows the colour opaque.
            this.buttonColor.BackColor = Color.FromArgb(255, opt.color);
            this.numericWidth.Value = opt.width;
            this.checkBoxVisible.Checked = opt.visible;

            this.comboBoxPlotMode.Items.Clear();
            // viwingTypeName is derived from the options object, so each type is set on it just
            // long enough to read its name, and the saved type is restored afterwards.
            ChannelViewingOptions.ViewingType saved = opt.viwingType;
            foreach (ChannelViewingOptions.ViewingType type in Enum.GetValues(typeof(ChannelViewingOptions.ViewingType)))
            {
                if (HasValuesFor(ch, type))
                {
                    opt.viwingType = type;
                    this.comboBoxPlotMode.Items.Add(new PlotModeItem(type, opt.viwingTypeName));
                }
            }
            opt.viwingType = saved;
            // When the saved type has no values, no item is selected, and ViewToData then keeps
            // the old type.
            foreach (PlotModeItem item in this.comboBoxPlotMode.Items)
            {
                if (item.type == saved)
                    this.comboBoxPlotMode.SelectedItem = item;
            }

            // An out-of-range axis clears the selection, and ViewToData then leaves yAxis
            // unchanged.
            this.comboBoxYAxis.SelectedIndex = (opt.yAxis >= 0 && opt.yAxis < this.comboBoxYAxis.Items.Count) ? opt.yAxis : -1;
            // The value is clamped to 0..MaxPriority, because NumericUpDown rejects values outside
            // its range.
            this.numericPriority.Value = Math.Max(0, Math.Min(ChannelViewingOptions.MaxPriority, opt.priority));
            this.textBoxYOffset.Text = opt.yOffset.ToString();
            // Shown in seconds to match the label's unit and the TimeSpan.FromSeconds call in
            // ViewToData.
            this.textBoxTimeOffset.Text = opt.timeOffset.TotalSeconds.ToString();
        }

        private static bool HasValuesFor(Channel ch, ChannelViewingOptions.ViewingType type)
        {
            switch (type)
            {
                case ChannelViewingOptions.ViewingType.ACT:
                    return ch.actValues.Count > 0;
                case ChannelViewingOptions.ViewingType.MIN:
                    return ch.minValues.Count > 0;
                case ChannelViewingOptions.ViewingType.MAX:
                    return ch.maxValues.Count > 0;
                default:
                    // Any other type needs both min and max values.
                    return ch.minValues.Count > 0 && ch.maxValues.Count > 0;
            }
        }

        /// <summary>
        /// Takes the entries of the shown channel; false (with a message) when an offset is no
        /// number.
        /// </summary>
        private bool ViewToData(int index)
        {
            ChannelViewingOptions opt = m_options[index];
            double yOffset, timeOffset;
            // Both offsets are parsed before any field changes, so a failed parse leaves the
            // options untouched.
            if (!double.TryParse(this.textBoxYOffset.Text, out yOffset) || !double.TryParse(this.textBoxTimeOffset.Text, out timeOffset))
            {
                MessageBox.Show(StringLoader.getInstance().LoadString("KEY_ERROR_INVALID_NUMBER"),
                    StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
                return false;
            }
            // A blank name is ignored, and the previous name is kept.
            if (this.textBoxName.Text.Trim().Length > 0)
                m_names[index] = this.textBoxName.Text.Trim();
            opt.color = this.buttonColor.BackColor;
            opt.width = (int)this.numericWidth.Value;
            opt.visible = this.checkBoxVisible.Checked;
            if (this.comboBoxPlotMode.SelectedItem != null)
                opt.viwingType = ((PlotModeItem)this.comboBoxPlotMode.SelectedItem).type;
            if (this.comboBoxYAxis.SelectedIndex >= 0)
                opt.yAxis = this.comboBoxYAxis.SelectedIndex;
            opt.priority = (int)this.numericPriority.Value;
            opt.yOffset = yOffset;
            opt.timeOffset = TimeSpan.FromSeconds(timeOffset);
            return true;
        }

        private bool WriteBack()
        {
            // The shown channel's entries are taken first; an invalid number stops the whole
            // write.
            if (m_current >= 0 && !ViewToData(m_current))
                return false;
            for (int i = 0; i < m_channels.Count; i++)
            {
                // Cloning again keeps later edits in the dialog, after an Apply, away from the
                // channel until the next Apply or OK.
                m_channels[i].viewingOptions = (ChannelViewingOptions)m_options[i].Clone();
                if (!m_isOnlineMode)
                    m_channels[i].name = m_names[i];
            }
            return true;
        }

        private void buttonColor_Click(object sender, EventArgs e)
        {
            ColorDialog dlg = new ColorDialog();
            dlg.Color = this.buttonColor.BackColor;
            if (dlg.ShowDialog(this) == DialogResult.OK)
                this.buttonColor.BackColor = dlg.Color;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // On invalid input the dialog stays open with the message shown.
            if (WriteBack())
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        private void buttonApply_Click(object sender, EventArgs e)
        {
            // Apply writes back but keeps the dialog open; without a graph nothing is redrawn.
            if (WriteBack() && m_graph != null)
                m_graph.updateView();
        }

        /// <summary>
        /// The combo shows ToString, so the user sees the name while ViewToData reads the type.
        /// </summary>
        private class PlotModeItem
        {
            public ChannelViewingOptions.ViewingType type;
            private string m_text;

            public PlotModeItem(ChannelViewingOptions.ViewingType type, string text)
            {
                this.type = type;
                m_text = text;
            }

            public override string ToString()
            {
                return m_text;
            }
        }
    }
}
