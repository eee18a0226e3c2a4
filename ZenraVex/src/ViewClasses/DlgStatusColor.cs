/*
 * Lets the user pick five band colours and six band edges for each channel, working on clones of
 * each channel's statusColor and statusRange arrays taken on load. Load fills the copy lists and
 * the channel combo in the same order, so one index addresses a channel, its copies and its combo
 * entry. Switching channels first checks the shown edges and converts them from the viewing unit
 * back into the channel's unit; an invalid entry keeps the old channel selected. OK checks the
 * shown channel once more and then hands every copied array to its channel, so Cancel leaves the
 * channels untouched.
 */
namespace ZenraVex.ViewClasses
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using DataClasses;
    using Utilities;

    /// <summary>
    /// Edits the status bands of the channels (the coloured ranges of the bar graph view): five
    /// colours and their six edges, shown in the viewing unit of each channel. The edits are kept
    /// per channel and written into the channels only on OK.
    /// </summary>
    public class DlgStatusColor : Form
    {
        private List<Channel> m_channels = new List<Channel>();
        /// <summary>
        /// May stay null; edges are then shown in the channel's own unit and no conversion changes
        /// them.
        /// </summary>
        private MeasurementViewingOptions m_viewingOptions;
        /// <summary>
        /// Working copies per channel, in the order of m_channels; edges in the channel's unit.
        /// </summary>
        private List<Color[]> m_colors = new List<Color[]>();
        /// <summary>
        /// Six edges per channel: edge i is the lower edge and edge i+1 the upper edge of band i.
        /// </summary>
        private List<double[]> m_ranges = new List<double[]>();
        /// <summary>
        /// Index of the channel whose copies are in the controls; it stays -1 until the first
        /// channel is shown, which keeps viewToData from running before anything was displayed.
        /// </summary>
        private int m_shownChannel = -1;

        private TableLayoutPanel tableLayoutPanelMain;
        private FlowLayoutPanel flowLayoutPanelButtons;
        private Button buttonOK;
        private Button buttonCancel;
        private Label labelChannel;
        private ComboBox comboBoxChannel;
        private Label labelUnit;
        private Button[] buttonColors = new Button[ChannelViewingOptions.CountStatusIntervals];
        private TextBox[] textBoxEdges = new TextBox[ChannelViewingOptions.CountStatusIntervals + 1];
        private ErrorProvider errorProvider;

        public DlgStatusColor()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Channels to edit; the caller fills the list before showing the dialog.
        /// </summary>
        public List<Channel> channels
        {
            get { return m_channels; }
            set { m_channels = value; }
        }

        public MeasurementViewingOptions viewingOptions
        {
            get { return m_viewingOptions; }
            set { m_viewingOptions = value; }
        }

        /// <summary>
        /// Builds the grid so that the button of band i sits in the same row as edge i, with band 0
        /// at the bottom; the button's Tag holds i, which buttonColor_Click uses to find the colour
        /// to change.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanelMain = new TableLayoutPanel();
            this.flowLayoutPanelButtons = new FlowLayoutPanel();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.labelChannel = new Label();
            this.comboBoxChannel = new ComboBox();
            this.labelUnit = new Label();
            this.errorProvider = new ErrorProvider();
            this.tableLayoutPanelMain.SuspendLayout();
            base.SuspendLayout();

            this.labelChannel.AutoSize = true;
            this.labelChannel.Anchor = AnchorStyles.Left;
            this.labelChannel.Text = "KEY_CHANNEL";
            this.comboBoxChannel.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxChannel.Name = "comboBoxChannel";
            this.comboBoxChannel.Width = 200;
            this.comboBoxChannel.SelectedIndexChanged += new EventHandler(this.comboBoxChannel_SelectedIndexChanged);
            this.labelUnit.AutoSize = true;
            this.labelUnit.Anchor = AnchorStyles.Left;
            this.tableLayoutPanelMain.AutoSize = true;
            this.tableLayoutPanelMain.ColumnCount = 2;
            this.tableLayoutPanelMain.Dock = DockStyle.Fill;
            this.tableLayoutPanelMain.Padding = new Padding(10);
            this.tableLayoutPanelMain.Controls.Add(this.labelChannel, 0, 0);
            this.tableLayoutPanelMain.Controls.Add(this.comboBoxChannel, 1, 0);
            this.tableLayoutPanelMain.Controls.Add(this.labelUnit, 1, 1);
            // The bands are listed top down: the upper edge first, then each band's colour
            // button beside its lower edge.
            int row = 2;
            this.textBoxEdges[this.textBoxEdges.Length - 1] = new TextBox();
            this.tableLayoutPanelMain.Controls.Add(this.textBoxEdges[this.textBoxEdges.Length - 1], 1, row++);
            for (int i = this.buttonColors.Length - 1; i >= 0; i--)
            {
                this.buttonColors[i] = new Button();
                this.buttonColors[i].FlatStyle = FlatStyle.Flat;
                this.buttonColors[i].Tag = i;
                this.buttonColors[i].Click += new EventHandler(this.buttonColor_Click);
                this.textBoxEdges[i] = new TextBox();
                this.tableLayoutPanelMain.Controls.Add(this.buttonColors[i], 0, row);
                this.tableLayoutPanelMain.Controls.Add(this.textBoxEdges[i], 1, row++);
            }
            for (int i = 0; i < this.textBoxEdges.Length; i++)
            {
                this.textBoxEdges[i].Name = "textBoxEdge" + i;
            }
            this.tableLayoutPanelMain.Controls.Add(this.flowLayoutPanelButtons, 0, row);
            this.tableLayoutPanelMain.SetColumnSpan(this.flowLayoutPanelButtons, 2);
            this.tableLayoutPanelMain.RowCount = row + 1;

            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Text = "KEY_OK";
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Text = "KEY_CANCEL";
            this.flowLayoutPanelButtons.AutoSize = true;
            this.flowLayoutPanelButtons.Dock = DockStyle.Fill;
            this.flowLayoutPanelButtons.FlowDirection = FlowDirection.RightToLeft;
            this.flowLayoutPanelButtons.Controls.Add(this.buttonCancel);
            this.flowLayoutPanelButtons.Controls.Add(this.buttonOK);

            base.AcceptButton = this.buttonOK;
            base.CancelButton = this.buttonCancel;
            base.AutoScaleMode = AutoScaleMode.Font;
            base.AutoSize = true;
            base.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            base.Controls.Add(this.tableLayoutPanelMain);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "DlgStatusColor";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "KEY_DLG_STATUS_COLOR_TITEL";
            base.Load += new EventHandler(this.UserLoad);
            this.tableLayoutPanelMain.ResumeLayout(false);
            this.tableLayoutPanelMain.PerformLayout();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        private void UserLoad(object sender, EventArgs e)
        {
            StringLoader loader = StringLoader.getInstance();
            // The designer texts are resource keys that are replaced here by localized strings.
            this.Text = loader.LoadString(this.Text);
            this.labelChannel.Text = loader.LoadString(this.labelChannel.Text);
            this.buttonOK.Text = loader.LoadString(this.buttonOK.Text);
            this.buttonCancel.Text = loader.LoadString(this.buttonCancel.Text);
            // Edits go into these clones, so the channels' own arrays change only when OK assigns
            // the copies.
            foreach (Channel channel in m_channels)
            {
                m_colors.Add((Color[])channel.viewingOptions.statusColor.Clone());
                m_ranges.Add((double[])channel.viewingOptions.statusRange.Clone());
                this.comboBoxChannel.Items.Add(channel.short_name + " " + channel.name);
            }
            if (m_channels.Count > 0)
            {
                this.comboBoxChannel.SelectedIndex = 0;
            }
            else
            {
                // With no channel there is nothing to show or write, so only Cancel can close the
                // dialog.
                this.buttonOK.Enabled = false;
            }
        }

        private string viewingUnit(int channel)
        {
            // Without viewing options the channel's own unit is returned, and every conversion
            // between the viewing unit and the channel unit then converts to the same unit.
            return (m_viewingOptions == null) ? m_channels[channel].unit : m_viewingOptions.getViewingUnit(m_channels[channel]);
        }

        private void comboBoxChannel_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Resetting the index after a failed check raises this event again; this test ends
            // that second call at once.
            if (this.comboBoxChannel.SelectedIndex == m_shownChannel)
            {
                return;
            }
            // The shown channel must hold valid edges before another one is shown.
            if (m_shownChannel >= 0 && !this.viewToData())
            {
                this.comboBoxChannel.SelectedIndex = m_shownChannel;
                return;
            }
            m_shownChannel = this.comboBoxChannel.SelectedIndex;
            string unit = this.viewingUnit(m_shownChannel);
            this.labelUnit.Text = unit;
            for (int i = 0; i < this.buttonColors.Length; i++)
            {
                this.buttonColors[i].BackColor = m_colors[m_shownChannel][i];
            }
            for (int i = 0; i < this.textBoxEdges.Length; i++)
            {
                // Stored edges are in the channel's unit and are converted to the viewing unit
                // only for display.
                this.textBoxEdges[i].Text = UnitConverter.convertValue(m_ranges[m_shownChannel][i], m_channels[m_shownChannel].unit, unit).ToString();
            }
        }

        private void buttonColor_Click(object sender, EventArgs e)
        {
            Button button = (Button)sender;
            ColorDialog dialog = new ColorDialog();
            dialog.Color = button.BackColor;
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                button.BackColor = dialog.Color;
                // The Tag gives the band index, so the colour lands in the shown channel's copy at
                // the button's band.
                m_colors[m_shownChannel][(int)button.Tag] = dialog.Color;
            }
        }

        /// <summary>
        /// Reads the edges of the shown channel; they must be numbers rising from the lowest.
        /// </summary>
        private bool viewToData()
        {
            // Clears marks from an earlier attempt; only the first bad box is marked. Equal
            // neighbours pass and only a fall fails: 0, 10, 10, 20 is accepted, while 0, 10, 5
            // marks the third box.
            this.errorProvider.Clear();
            string unit = this.viewingUnit(m_shownChannel);
            double[] edges = new double[this.textBoxEdges.Length];
            for (int i = 0; i < edges.Length; i++)
            {
                if (!double.TryParse(this.textBoxEdges[i].Text, out edges[i]) || (i > 0 && edges[i] < edges[i - 1]))
                {
                    this.errorProvider.SetError(this.textBoxEdges[i], StringLoader.getInstance().LoadString("KEY_DLG_ERROR_INVALID_VALUE"));
                    return false;
                }
            }
            // The copy changes only after all six edges have parsed, so a rejected entry leaves
            // the stored edges as they were.
            for (int i = 0; i < edges.Length; i++)
            {
                m_ranges[m_shownChannel][i] = UnitConverter.convertValue(edges[i], unit, m_channels[m_shownChannel].unit);
            }
            return true;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (!this.viewToData())
            {
                return;
            }
            for (int i = 0; i < m_channels.Count; i++)
            {
                // The copies themselves become the channels' arrays; every channel other than the
                // shown one was already checked when the user left it.
                m_channels[i].viewingOptions.statusColor = m_colors[i];
                m_channels[i].viewingOptions.statusRange = m_ranges[i];
            }
            base.DialogResult = DialogResult.OK;
            base.Close();
        }
    }
}
