/*
 * Shows a TextItem in a form and writes it back only when OK is pressed; the caller sets textItem
 * and fills channels before the form loads. Load copies the item into the controls, keeps font and
 * colour in fields that the pickers change, and selects the channel whose short name matches the
 * item. The anchor combo decides which value boxes are usable, and it is held at the free position
 * when the graph has no time axis. OK maps the selections back: channel entries lose their unit
 * part, and combo indexes are cast to the anchor and analyse enums.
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
    /// Text of the graph: text, font, colour, frame, and where it stands (free, at a channel's
    /// curve, at one or between two reference lines) with the values it shows. The item is written
    /// on OK; an existing item (edit) can also be deleted, which ends with DialogResult.Abort.
    /// </summary>
    public class DlgTextPropertiesEx : Form
    {
        private bool m_edit;
        private TextItem m_textItem;
        private bool m_assignPossible;
        private List<string> m_channels = new List<string>();
        private Font m_font;
        private Color m_color;

        private TextBox textBoxText;
        private Button buttonFont;
        private Button buttonColor;
        private CheckBox checkBoxTransparent;
        private ComboBox comboBoxAnchor;
        private ComboBox comboBoxChannel;
        private CheckBox checkBoxMeasureData;
        private CheckBox checkBoxTime;
        private CheckBox checkBoxTimeDiff;
        private CheckBox checkBoxAnalyse;
        private ComboBox comboBoxAnalyse;
        private Button buttonOK;
        private Button buttonCancel;
        private Button buttonDelete;

        /// <summary>
        /// edit: the item is already in the graph (it may be deleted). Assigning a text to the
        /// curves needs a time axis.
        /// </summary>
        public DlgTextPropertiesEx(bool edit, CtrlGraph graph)
        {
            // Must be set before InitializeComponent, which reads it to decide whether the delete
            // button is visible.
            m_edit = edit;
            // Only a time base allows anchoring; a missing graph or missing viewing options leave
            // only the free position.
            m_assignPossible = graph != null && graph.viewingOptions != null
                && graph.viewingOptions.xAxisProperties.baseMode == XAxisProperties.BaseMode.eTime;
            this.InitializeComponent();
        }

        public TextItem textItem
        {
            get { return m_textItem; }
            set { m_textItem = value; }
        }

        public bool assignPossible
        {
            get { return m_assignPossible; }
            set { m_assignPossible = value; }
        }

        /// <summary>
        /// Channels to choose from, as "short name [unit]".
        /// </summary>
        public List<string> channels
        {
            get { return m_channels; }
        }

        /// <summary>
        /// The anchor and analyse combos get their items in enum order, because Load and OK map
        /// between list index and enum value by a plain cast. The delete button closes the form
        /// with Abort through its DialogResult and writes nothing into the item.
        /// </summary>
        private void InitializeComponent()
        {
            StringLoader sl = StringLoader.getInstance();
            TableLayoutPanel table = new TableLayoutPanel();
            table.ColumnCount = 2;
            table.AutoSize = true;
            table.Dock = DockStyle.Fill;
            table.Padding = new Padding(10);

            this.textBoxText = new TextBox();
            this.textBoxText.Multiline = true;
            this.textBoxText.AcceptsReturn = true;
            this.textBoxText.Size = new Size(260, 70);
            this.buttonFont = new Button();
            this.buttonFont.AutoSize = true;
            this.buttonFont.Click += new EventHandler(this.buttonFont_Click);
            this.buttonColor = new Button();
            this.buttonColor.Click += new EventHandler(this.buttonColor_Click);
            this.checkBoxTransparent = new CheckBox();
            this.comboBoxAnchor = new ComboBox();
            this.comboBoxAnchor.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxAnchor.Width = 200;
            foreach (string key in new string[] { "KEY_TEXT_ANCHOR_FREE", "KEY_TEXT_ANCHOR_CHANNEL", "KEY_TEXT_ANCHOR_REF_LINE", "KEY_TEXT_ANCHOR_TWO_REF_LINES" })
                this.comboBoxAnchor.Items.Add(sl.LoadString(key));
            this.comboBoxAnchor.SelectedIndexChanged += new EventHandler(this.comboBoxAnchor_SelectedIndexChanged);
            this.comboBoxChannel = new ComboBox();
            this.comboBoxChannel.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxChannel.Width = 200;
            this.checkBoxMeasureData = new CheckBox();
            this.checkBoxTime = new CheckBox();
            this.checkBoxTimeDiff = new CheckBox();
            this.checkBoxAnalyse = new CheckBox();
            this.comboBoxAnalyse = new ComboBox();
            this.comboBoxAnalyse.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxAnalyse.Width = 200;
            foreach (Analyse.Type type in Enum.GetValues(typeof(Analyse.Type)))
                this.comboBoxAnalyse.Items.Add(CtrlChannelAnalyse.FunctionName(type));

            DlgChannelProperties.AddRow(table, sl.LoadString("KEY_TEXT"), this.textBoxText);
            DlgChannelProperties.AddRow(table, sl.LoadString("KEY_FONT"), this.buttonFont);
            DlgChannelProperties.AddRow(table, sl.LoadString("KEY_COLOR"), this.buttonColor);
            DlgChannelProperties.AddRow(table, sl.LoadString("KEY_TRANSPARENT"), this.checkBoxTransparent);
            DlgChannelProperties.AddRow(table, sl.LoadString("KEY_TEXT_ANCHOR"), this.comboBoxAnchor);
            DlgChannelProperties.AddRow(table, sl.LoadString("KEY_CHANNEL"), this.comboBoxChannel);
            DlgChannelProperties.AddRow(table, sl.LoadString("KEY_TEXT_SHOW_VALUE"), this.checkBoxMeasureData);
            DlgChannelProperties.AddRow(table, sl.LoadString("KEY_TEXT_SHOW_TIME"), this.checkBoxTime);
            DlgChannelProperties.AddRow(table, sl.LoadString("KEY_TEXT_SHOW_TIME_DIFF"), this.checkBoxTimeDiff);
            DlgChannelProperties.AddRow(table, sl.LoadString("KEY_TEXT_SHOW_ANALYSE"), this.checkBoxAnalyse);
            DlgChannelProperties.AddRow(table, "", this.comboBoxAnalyse);

            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.AutoSize = true;
            this.buttonOK = new Button();
            this.buttonOK.Text = sl.LoadString("KEY_OK");
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            this.buttonCancel = new Button();
            this.buttonCancel.Text = sl.LoadString("KEY_CANCEL");
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonDelete = new Button();
            this.buttonDelete.Text = sl.LoadString("KEY_DELETE");
            this.buttonDelete.DialogResult = DialogResult.Abort;
            this.buttonDelete.Visible = m_edit;
            buttons.Controls.AddRange(new Control[] { this.buttonOK, this.buttonCancel, this.buttonDelete });
            table.Controls.Add(buttons, 0, table.RowCount);
            table.SetColumnSpan(buttons, 2);

            this.Controls.Add(table);
            this.CancelButton = this.buttonCancel;
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = sl.LoadString("KEY_MENU_EDIT_INSERT_TEXT");
            this.Load += new EventHandler(this.DlgTextPropertiesEx_Load);
        }

        /// <summary>
        /// Cuts an entry at " [": "T1 [V]" gives "T1"; an entry without " [" is returned whole.
        /// </summary>
        private static string ShortName(string entry)
        {
            int pos = entry.IndexOf(" [");
            return (pos >= 0) ? entry.Substring(0, pos) : entry;
        }

        private void DlgTextPropertiesEx_Load(object sender, EventArgs e)
        {
            // Turns stored line breaks into the \r\n that a multiline TextBox needs to show
            // separate lines.
            this.textBoxText.Text = (m_textItem.text == null) ? "" : m_textItem.text.Replace("\n", "\r\n");
            m_font = m_textItem.font;
            m_color = m_textItem.color;
            this.buttonFont.Text = m_font.Name + " " + m_font.Size;
            this.buttonColor.BackColor = m_color;
            this.checkBoxTransparent.Checked = m_textItem.transparent;
            foreach (string entry in m_channels)
            {
                this.comboBoxChannel.Items.Add(entry);
                // If several entries match, the last one stays selected; if none matches, the
                // first entry is chosen below.
                if (ShortName(entry) == m_textItem.channel)
                    this.comboBoxChannel.SelectedIndex = this.comboBoxChannel.Items.Count - 1;
            }
            if (this.comboBoxChannel.SelectedIndex < 0 && this.comboBoxChannel.Items.Count > 0)
                this.comboBoxChannel.SelectedIndex = 0;
            this.comboBoxAnchor.Enabled = m_assignPossible;
            // Without a time axis the free position (index 0) is shown and the combo is disabled,
            // so OK writes the free anchor.
            this.comboBoxAnchor.SelectedIndex = m_assignPossible ? (int)m_textItem.Anchor : 0;
            this.checkBoxMeasureData.Checked = m_textItem.showMeasureData;
            this.checkBoxTime.Checked = m_textItem.showTime;
            this.checkBoxTimeDiff.Checked = m_textItem.showTimeDiff;
            this.checkBoxAnalyse.Checked = m_textItem.showAnalyse;
            // The analyse type's numeric value serves as the list index, which matches the
            // Enum.GetValues order used to fill the list.
            this.comboBoxAnalyse.SelectedIndex = (int)m_textItem.analyseType;
            // Called directly so the enabled states match the loaded anchor even when setting
            // SelectedIndex raised no change event.
            comboBoxAnchor_SelectedIndexChanged(this, EventArgs.Empty);
        }

        private void comboBoxAnchor_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 is the free position; any other position ties the text to a curve or
            // reference lines, which makes value and time usable. The time difference needs two
            // reference lines, and the analyse box stays enabled in every position.
            bool assigned = this.comboBoxAnchor.SelectedIndex > 0;
            this.checkBoxMeasureData.Enabled = assigned;
            this.checkBoxTime.Enabled = assigned;
            this.checkBoxTimeDiff.Enabled = this.comboBoxAnchor.SelectedIndex == (int)TextItem.AnchorType.eTwiceRefLine;
        }

        private void buttonFont_Click(object sender, EventArgs e)
        {
            FontDialog dlg = new FontDialog();
            dlg.Font = m_font;
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                m_font = dlg.Font;
                this.buttonFont.Text = m_font.Name + " " + m_font.Size;
            }
        }

        private void buttonColor_Click(object sender, EventArgs e)
        {
            ColorDialog dlg = new ColorDialog();
            dlg.Color = m_color;
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                m_color = dlg.Color;
                this.buttonColor.BackColor = m_color;
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            m_textItem.text = this.textBoxText.Text;
            m_textItem.font = m_font;
            m_textItem.color = m_color;
            m_textItem.transparent = this.checkBoxTransparent.Checked;
            // the channel first: its setter upgrades the anchor of old items
            m_textItem.channel = (this.comboBoxChannel.SelectedItem != null) ? ShortName((string)this.comboBoxChannel.SelectedItem) : "";
            // Math.Max turns an empty selection (-1) into the free position.
            m_textItem.Anchor = (TextItem.AnchorType)Math.Max(0, this.comboBoxAnchor.SelectedIndex);
            m_textItem.assignedToChannel = m_textItem.Anchor == TextItem.AnchorType.eChannel;
            m_textItem.showMeasureData = this.checkBoxMeasureData.Checked;
            m_textItem.showTime = this.checkBoxTime.Checked;
            m_textItem.showTimeDiff = this.checkBoxTimeDiff.Checked;
            m_textItem.showAnalyse = this.checkBoxAnalyse.Checked;
            // Without a selection the item keeps its earlier analyse type.
            if (this.comboBoxAnalyse.SelectedIndex >= 0)
                m_textItem.analyseType = (Analyse.Type)this.comboBoxAnalyse.SelectedIndex;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
