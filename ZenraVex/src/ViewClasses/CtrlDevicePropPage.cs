using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Khendys.Controls;
using ZenraVex.Utilities;

namespace ZenraVex.ViewClasses
{
    /// <summary>
    /// Common layout of the device property pages: a group box holding a two-column table of
    /// caption/editor rows that each page rebuilds in its dataToView (as CtrlDevicePropSMPRecord
    /// does), number parsing that marks a refused entry, and the summary lines of FillProjectView.
    /// </summary>
    public abstract class CtrlDevicePropPage : UserControl
    {
        protected const String CRLF = "\r\n";

        protected readonly GroupBox groupBox;
        protected readonly TableLayoutPanel table;
        private readonly ToolTip m_toolTip;

        protected CtrlDevicePropPage()
        {
            groupBox = new GroupBox();
            table = new TableLayoutPanel();
            m_toolTip = new ToolTip();
            groupBox.Dock = DockStyle.Fill;
            // The table is only as high as its rows (a filled table would stretch its last row);
            // the panel around it scrolls.
            Panel panel = new Panel();
            panel.Dock = DockStyle.Fill;
            panel.AutoScroll = true;
            table.Dock = DockStyle.Top;
            table.AutoSize = true;
            table.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            table.Padding = new Padding(20, 5, 20, 5);
            panel.Controls.Add(table);
            groupBox.Controls.Add(panel);
            Controls.Add(groupBox);
            Size = new Size(768, 454);
        }

        /// <summary>
        /// Empties the table and sets the number of columns (caption plus editors).
        /// </summary>
        protected void ClearRows(string titleKey, int columns)
        {
            groupBox.Text = StringLoader.getInstance().LoadString(titleKey);
            table.SuspendLayout();
            table.Controls.Clear();
            table.ColumnStyles.Clear();
            table.RowStyles.Clear();
            table.ColumnCount = columns;
            table.RowCount = 0;
            for (int i = 0; i < columns; i++)
                table.ColumnStyles.Add(i == 0 ? new ColumnStyle(SizeType.AutoSize) : new ColumnStyle(SizeType.Percent, 100F / (columns - 1)));
            table.ResumeLayout();
        }

        /// <summary>
        /// Adds a row: a caption (a string key, or a plain text when it is no key) and its editors.
        /// </summary>
        protected void AddRow(string caption, params Control[] editors)
        {
            int row = table.RowCount++;
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            Label label = new Label();
            label.AutoSize = true;
            label.TextAlign = ContentAlignment.MiddleLeft;
            label.Anchor = AnchorStyles.Left;
            label.Text = StringLoader.getInstance().LoadString(caption);
            table.Controls.Add(label, 0, row);
            for (int i = 0; i < editors.Length; i++)
            {
                if (editors[i] == null)
                    continue;
                editors[i].Anchor = (editors[i] is CheckBox) ? AnchorStyles.Left : AnchorStyles.Left | AnchorStyles.Right;
                table.Controls.Add(editors[i], i + 1, row);
            }
        }

        protected static TextBox NewText(string text, bool readOnly = false)
        {
            TextBox textBox = new TextBox();
            textBox.Text = text ?? "";
            textBox.ReadOnly = readOnly;
            return textBox;
        }

        protected static TextBox NewNumber(double value)
        {
            TextBox textBox = NewText(value.ToString(CultureInfo.CurrentCulture));
            textBox.Tag = textBox.Text;
            return textBox;
        }

        /// <summary>
        /// True when the text of a box made by NewNumber differs from the number it showed, so
        /// an untouched number is not rounded through its text.
        /// </summary>
        protected static bool Edited(TextBox textBox)
        {
            return textBox.Text != (string)textBox.Tag;
        }

        protected static CheckBox NewCheck(bool value)
        {
            CheckBox checkBox = new CheckBox();
            checkBox.AutoSize = true;
            checkBox.Checked = value;
            return checkBox;
        }

        /// <summary>
        /// A drop-down list of the members of an enum, each shown by its localized name.
        /// </summary>
        protected static ComboBox NewEnumCombo(Enum value)
        {
            ComboBox combo = NewCombo();
            foreach (Enum member in Enum.GetValues(value.GetType()))
            {
                int index = combo.Items.Add(new ComboBoxIntItem(StringLoader.getInstance().LoadEnumString(member.ToString()), Convert.ToInt32(member)));
                if (member.Equals(value))
                    combo.SelectedIndex = index;
            }
            return combo;
        }

        protected static ComboBox NewCombo()
        {
            ComboBox combo = new ComboBox();
            combo.DropDownStyle = ComboBoxStyle.DropDownList;
            combo.DisplayMember = "Text";
            return combo;
        }

        /// <summary>
        /// The enum member picked in a combo made by NewEnumCombo.
        /// </summary>
        protected static T EnumValue<T>(ComboBox combo)
        {
            return (T)Enum.ToObject(typeof(T), ((ComboBoxIntItem)combo.SelectedItem).ID);
        }

        /// <summary>
        /// Reads a number from a text box (current culture) that lies in [min, max]. Otherwise the
        /// box is marked and false is returned.
        /// </summary>
        protected bool ReadNumber(TextBox textBox, double min, double max, out double value)
        {
            if (double.TryParse(textBox.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out value)
                && value >= min && value <= max)
            {
                textBox.BackColor = SystemColors.Window;
                return true;
            }
            return Refuse(textBox, string.Format(StringLoader.getInstance().LoadString("KEY_DLG_DEVICE_PROP_INVALID_NUMBER"), min, max));
        }

        /// <summary>
        /// Marks a control whose entry is refused (red, the reason as its tool tip); always
        /// returns false.
        /// </summary>
        protected bool Refuse(Control control, string message)
        {
            control.BackColor = Color.MistyRose;
            m_toolTip.SetToolTip(control, message);
            return false;
        }

        protected static void AppendHead(ExRichTextBox box, string titleKey)
        {
            box.InsertTextAsRtf(CRLF + StringLoader.getInstance().LoadString(titleKey) + CRLF, new Font("Arial", 12f, FontStyle.Bold));
        }

        protected static void AppendLine(ExRichTextBox box, string captionKey, string value)
        {
            box.InsertTextAsRtf(StringLoader.getInstance().LoadString(captionKey) + ": ", new Font("Arial", 10f, FontStyle.Bold));
            box.InsertTextAsRtf(value + CRLF, new Font("Arial", 10f));
        }

        protected static string YesNo(bool value)
        {
            return StringLoader.getInstance().LoadString(value ? "KEY_YES" : "KEY_NO");
        }
    }
}
