/*
 * Shows a dialog for cursor settings. The caller sets graph before showing it. On Load, the
 * controls are filled from BasicSettings and from the graph's channels. OK writes the shared
 * settings back and saves them, then stores the chosen channel index in the graph's viewing
 * options. The colour button's BackColor holds the colour being edited until OK reads it.
 */
namespace ZenraVex.ViewClasses
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using ZenraVex.DataClasses;
    using ZenraVex.Utilities;

    /// <summary>
    /// Cursor settings: shown or not, small or big cross, free y direction, width and colour are
    /// kept in BasicSettings for all windows; the channel the cursors follow belongs to the graph's
    /// viewing options (cursorProperties.channel, an index into graph.channels).
    /// </summary>
    public class DlgCursor : Form
    {
        /// <summary>
        /// This may be null; Load then leaves the channel list empty and disabled.
        /// </summary>
        private CtrlGraph m_graph;

        private CheckBox checkBoxVisible;
        private RadioButton radioSmall;
        private RadioButton radioBig;
        private CheckBox checkBoxYDirFree;
        private NumericUpDown numericWidth;
        private Button buttonColor;
        private ComboBox comboBoxChannel;
        private Button buttonOK;
        private Button buttonCancel;

        public DlgCursor()
        {
            this.InitializeComponent();
        }

        public CtrlGraph graph
        {
            get { return m_graph; }
            set { m_graph = value; }
        }

        private void InitializeComponent()
        {
            StringLoader sl = StringLoader.getInstance();
            TableLayoutPanel table = new TableLayoutPanel();
            table.ColumnCount = 2;
            table.AutoSize = true;
            table.Dock = DockStyle.Fill;
            table.Padding = new Padding(10);

            this.checkBoxVisible = new CheckBox();
            this.radioSmall = new RadioButton();
            this.radioSmall.Text = sl.LoadString("KEY_CURSOR_SMALL");
            this.radioSmall.AutoSize = true;
            this.radioBig = new RadioButton();
            this.radioBig.Text = sl.LoadString("KEY_CURSOR_BIG");
            this.radioBig.AutoSize = true;
            FlowLayoutPanel cross = new FlowLayoutPanel();
            cross.AutoSize = true;
            cross.Controls.AddRange(new Control[] { this.radioSmall, this.radioBig });
            this.checkBoxYDirFree = new CheckBox();
            this.numericWidth = new NumericUpDown();
            this.numericWidth.Minimum = CursorProperties.MinCursorWidth;
            this.numericWidth.Maximum = CursorProperties.MaxCursorWidth;
            this.buttonColor = new Button();
            this.buttonColor.Click += new EventHandler(this.buttonColor_Click);
            this.comboBoxChannel = new ComboBox();
            this.comboBoxChannel.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxChannel.Width = 200;

            DlgChannelProperties.AddRow(table, sl.LoadString("KEY_VISIBLE"), this.checkBoxVisible);
            DlgChannelProperties.AddRow(table, sl.LoadString("KEY_CURSOR_CROSS"), cross);
            DlgChannelProperties.AddRow(table, sl.LoadString("KEY_CURSOR_Y_DIR_FREE"), this.checkBoxYDirFree);
            DlgChannelProperties.AddRow(table, sl.LoadString("KEY_LINE_WIDTH"), this.numericWidth);
            DlgChannelProperties.AddRow(table, sl.LoadString("KEY_COLOR"), this.buttonColor);
            DlgChannelProperties.AddRow(table, sl.LoadString("KEY_CHANNEL"), this.comboBoxChannel);

            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.AutoSize = true;
            this.buttonOK = new Button();
            this.buttonOK.Text = sl.LoadString("KEY_OK");
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            this.buttonCancel = new Button();
            this.buttonCancel.Text = sl.LoadString("KEY_CANCEL");
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            buttons.Controls.AddRange(new Control[] { this.buttonOK, this.buttonCancel });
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
            this.Text = sl.LoadString("KEY_MENU_EDIT_INSERT_CURSOR");
            this.Load += new EventHandler(this.DlgCursor_Load);
        }

        private void DlgCursor_Load(object sender, EventArgs e)
        {
            BasicSettings bs = BasicSettings.getInstance();
            this.checkBoxVisible.Checked = bs.cursorVisible;
            // Both radio buttons are set explicitly, so exactly one of them starts checked.
            this.radioBig.Checked = bs.cursorBigCross;
            this.radioSmall.Checked = !bs.cursorBigCross;
            this.checkBoxYDirFree.Checked = bs.cursorYDirFree;
            // Clamping is needed because a stored width outside Min..Max would throw when assigned
            // to Value; a width above MaxCursorWidth shows as MaxCursorWidth.
            this.numericWidth.Value = Math.Max(CursorProperties.MinCursorWidth, Math.Min(CursorProperties.MaxCursorWidth, bs.cursorWidth));
            this.buttonColor.BackColor = bs.cursorColor;

            if (m_graph != null && m_graph.channels != null && m_graph.viewingOptions != null)
            {
                // Items are added in the order of graph.channels, so a combo index is also a
                // channel index.
                foreach (Channel ch in m_graph.channels)
                    this.comboBoxChannel.Items.Add(ch.short_name + " " + ch.name);
                int channel = m_graph.viewingOptions.cursorProperties.channel;
                if (this.comboBoxChannel.Items.Count > 0)
                    this.comboBoxChannel.SelectedIndex = (channel >= 0 && channel < this.comboBoxChannel.Items.Count) ? channel : 0;
            }
            this.comboBoxChannel.Enabled = this.comboBoxChannel.Items.Count > 0;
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
            BasicSettings bs = BasicSettings.getInstance();
            bs.cursorVisible = this.checkBoxVisible.Checked;
            bs.cursorBigCross = this.radioBig.Checked;
            bs.cursorYDirFree = this.checkBoxYDirFree.Checked;
            bs.cursorWidth = (int)this.numericWidth.Value;
            bs.cursorColor = this.buttonColor.BackColor;
            BasicSettings.SerializeObject(bs);
            // The list only has items when the graph, its channels and its viewing options are all
            // set, so a selection here means m_graph can be used. The channel is not part of the
            // saved settings file.
            if (this.comboBoxChannel.SelectedIndex >= 0)
                m_graph.viewingOptions.cursorProperties.channel = this.comboBoxChannel.SelectedIndex;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
