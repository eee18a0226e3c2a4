/*
 * Modal settings form built in code. AddRow fills a three-column table with a label, an editor and
 * an optional extra control, and the Load handler localizes the key texts before it loads the
 * values from the BasicSettings singleton. The language combo maps by index to m_languages, and
 * each enum combo maps by index to the Enum.GetValues order, so the item lists and those arrays
 * must keep the same order. Only OK writes the values back and serializes the settings; Cancel and
 * Escape only close the form.
 */
namespace ZenraVex.ViewClasses
{
    using System;
    using System.Globalization;
    using System.Windows.Forms;
    using Utilities;

    /// <summary>
    /// Edits the basic settings that no other dialog edits: the program language, how new Y axes
    /// are scaled and combined, decimal places, the maximum measuring time and the measurement
    /// folder. OK saves the settings.
    /// </summary>
    public class DlgBasicSettings : Form
    {
        private TableLayoutPanel tableLayoutPanelMain;
        private FlowLayoutPanel flowLayoutPanelButtons;
        private Button buttonOK;
        private Button buttonCancel;
        private ComboBox comboBoxLanguage;
        private ComboBox comboBoxYSkalMode;
        private ComboBox comboBoxYCombineMode;
        private CheckBox checkBoxShowDecimalPlaces;
        private CheckBox checkBoxIgnoreMaxMeasureTime;
        private TextBox textBoxMeasureDir;
        private Button buttonMeasureDir;
        /// <summary>
        /// Language file names in the order of comboBoxLanguage.
        /// </summary>
        private string[] m_languages = new string[0];

        public DlgBasicSettings()
        {
            this.InitializeComponent();
        }

        private void AddRow(string key, Control control, Control extra)
        {
            // RowCount++ returns the old count, so each call takes the next free row and grows the
            // table by one; with RowCount reset to 0, the first call lands in row 0.
            int row = this.tableLayoutPanelMain.RowCount++;
            Label label = new Label();
            label.AutoSize = true;
            label.Anchor = AnchorStyles.Left;
            // The key text stays here until UserLoad localizes it; an empty key gives an empty
            // label, which UserLoad skips.
            label.Text = key;
            this.tableLayoutPanelMain.Controls.Add(label, 0, row);
            this.tableLayoutPanelMain.Controls.Add(control, 1, row);
            if (extra != null)
            {
                // Column 2 is the third column; only the measurement folder row passes an extra
                // control, the "..." button.
                this.tableLayoutPanelMain.Controls.Add(extra, 2, row);
            }
        }

        private static ComboBox NewCombo(string name)
        {
            ComboBox combo = new ComboBox();
            // DropDownList allows only the listed items, which buttonOK_Click maps back by index.
            combo.DropDownStyle = ComboBoxStyle.DropDownList;
            combo.Name = name;
            combo.Width = 250;
            return combo;
        }

        /// <summary>
        /// The order matters: RowCount is reset to 0 before the six AddRow calls, and the button
        /// panel takes the row after them and spans all three columns.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanelMain = new TableLayoutPanel();
            this.flowLayoutPanelButtons = new FlowLayoutPanel();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.comboBoxLanguage = NewCombo("comboBoxLanguage");
            this.comboBoxYSkalMode = NewCombo("comboBoxYSkalMode");
            this.comboBoxYCombineMode = NewCombo("comboBoxYCombineMode");
            this.checkBoxShowDecimalPlaces = new CheckBox();
            this.checkBoxIgnoreMaxMeasureTime = new CheckBox();
            this.textBoxMeasureDir = new TextBox();
            this.buttonMeasureDir = new Button();
            this.tableLayoutPanelMain.SuspendLayout();
            base.SuspendLayout();
            this.checkBoxShowDecimalPlaces.AutoSize = true;
            this.checkBoxShowDecimalPlaces.Name = "checkBoxShowDecimalPlaces";
            this.checkBoxShowDecimalPlaces.Text = "KEY_DLG_BASIC_SETTINGS_DECIMAL_PLACES";
            this.checkBoxIgnoreMaxMeasureTime.AutoSize = true;
            this.checkBoxIgnoreMaxMeasureTime.Name = "checkBoxIgnoreMaxMeasureTime";
            this.checkBoxIgnoreMaxMeasureTime.Text = "KEY_DLG_BASIC_SETTINGS_IGNORE_MAX_TIME";
            this.textBoxMeasureDir.Name = "textBoxMeasureDir";
            this.textBoxMeasureDir.Width = 250;
            this.buttonMeasureDir.AutoSize = true;
            this.buttonMeasureDir.Text = "...";
            this.buttonMeasureDir.Click += new EventHandler(this.buttonMeasureDir_Click);

            this.tableLayoutPanelMain.AutoSize = true;
            this.tableLayoutPanelMain.ColumnCount = 3;
            this.tableLayoutPanelMain.Dock = DockStyle.Fill;
            this.tableLayoutPanelMain.Padding = new Padding(10);
            this.tableLayoutPanelMain.RowCount = 0;
            this.AddRow("KEY_DLG_BASIC_SETTINGS_LANGUAGE", this.comboBoxLanguage, null);
            this.AddRow("KEY_DLG_BASIC_SETTINGS_YSKAL_MODE", this.comboBoxYSkalMode, null);
            this.AddRow("KEY_DLG_BASIC_SETTINGS_YCOMBINE_MODE", this.comboBoxYCombineMode, null);
            this.AddRow("", this.checkBoxShowDecimalPlaces, null);
            this.AddRow("", this.checkBoxIgnoreMaxMeasureTime, null);
            this.AddRow("KEY_DLG_BASIC_SETTINGS_MEASURE_DIR", this.textBoxMeasureDir, this.buttonMeasureDir);
            this.tableLayoutPanelMain.Controls.Add(this.flowLayoutPanelButtons, 0, this.tableLayoutPanelMain.RowCount++);
            this.tableLayoutPanelMain.SetColumnSpan(this.flowLayoutPanelButtons, 3);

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
            base.Name = "DlgBasicSettings";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "KEY_DLG_BASIC_SETTINGS_TITEL";
            base.Load += new EventHandler(this.UserLoad);
            this.tableLayoutPanelMain.ResumeLayout(false);
            this.tableLayoutPanelMain.PerformLayout();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// "LangResource_de.resx" is shown as the language's own name, e.g. "Deutsch".
        /// </summary>
        private static string LanguageName(string file)
        {
            int start = file.LastIndexOf('_') + 1;
            int end = file.LastIndexOf('.');
            // For "LangResource_de.resx", start is the position after the last '_' and end is the
            // position of the last '.', so id is "de". Without an underscore, or with the '.'
            // before it, the whole file name is used.
            string id = (start > 0 && end > start) ? file.Substring(start, end - start) : file;
            try
            {
                return new CultureInfo(id).NativeName;
            }
            catch (ArgumentException)
            {
                // An id that is not a culture name makes CultureInfo throw an ArgumentException,
                // and the raw id is shown instead.
                return id;
            }
        }

        private void UserLoad(object sender, EventArgs e)
        {
            StringLoader loader = StringLoader.getInstance();
            BasicSettings settings = BasicSettings.getInstance();
            // The designer texts are resource keys that are replaced here by localized strings.
            this.Text = loader.LoadString(this.Text);
            // Only labels and checkboxes with text hold keys. The loop does not descend into the
            // nested button panel, so OK and Cancel are localized separately below.
            foreach (Control control in this.tableLayoutPanelMain.Controls)
            {
                if ((control is Label || control is CheckBox) && control.Text.Length > 0)
                {
                    control.Text = loader.LoadString(control.Text);
                }
            }
            this.buttonOK.Text = loader.LoadString(this.buttonOK.Text);
            this.buttonCancel.Text = loader.LoadString(this.buttonCancel.Text);

            // When the saved language is missing from the list, a new array puts it first and
            // copies the whole list after it; list {a, b} and language c give {c, a, b}.
            m_languages = settings.languageList;
            // The current language stays selectable even when its file is missing.
            if (Array.IndexOf(m_languages, settings.language) < 0)
            {
                m_languages = new string[] { settings.language };
                Array.Resize(ref m_languages, 1 + settings.languageList.Length);
                settings.languageList.CopyTo(m_languages, 1);
            }
            foreach (string language in m_languages)
            {
                this.comboBoxLanguage.Items.Add(LanguageName(language));
            }
            // After that merge the current language is always in m_languages, so this index is
            // found.
            this.comboBoxLanguage.SelectedIndex = Array.IndexOf(m_languages, settings.language);
            foreach (string name in Enum.GetNames(typeof(BasicSettings.YSkalMode)))
            {
                this.comboBoxYSkalMode.Items.Add(loader.LoadEnumString(name));
            }
            // Enum.GetNames and Enum.GetValues list the values in the same order, so item i of the
            // combo matches value i here.
            this.comboBoxYSkalMode.SelectedIndex = Array.IndexOf(Enum.GetValues(typeof(BasicSettings.YSkalMode)), settings.ySkalMode);
            foreach (string name in Enum.GetNames(typeof(BasicSettings.YCombineMode)))
            {
                this.comboBoxYCombineMode.Items.Add(loader.LoadEnumString(name));
            }
            this.comboBoxYCombineMode.SelectedIndex = Array.IndexOf(Enum.GetValues(typeof(BasicSettings.YCombineMode)), settings.yCombineMode);
            this.checkBoxShowDecimalPlaces.Checked = settings.ShowDecimalPlaces;
            this.checkBoxIgnoreMaxMeasureTime.Checked = settings.IgnoreMaxMeasureTime;
            this.textBoxMeasureDir.Text = settings.measureDir;
        }

        private void buttonMeasureDir_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            // The browser opens at the typed folder, and the text box changes only when the user
            // confirms with OK.
            dialog.SelectedPath = this.textBoxMeasureDir.Text;
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                this.textBoxMeasureDir.Text = dialog.SelectedPath;
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            BasicSettings settings = BasicSettings.getInstance();
            // Each combo index maps back through the array that filled it in UserLoad.
            settings.language = m_languages[this.comboBoxLanguage.SelectedIndex];
            settings.ySkalMode = (BasicSettings.YSkalMode)Enum.GetValues(typeof(BasicSettings.YSkalMode)).GetValue(this.comboBoxYSkalMode.SelectedIndex);
            settings.yCombineMode = (BasicSettings.YCombineMode)Enum.GetValues(typeof(BasicSettings.YCombineMode)).GetValue(this.comboBoxYCombineMode.SelectedIndex);
            settings.ShowDecimalPlaces = this.checkBoxShowDecimalPlaces.Checked;
            settings.IgnoreMaxMeasureTime = this.checkBoxIgnoreMaxMeasureTime.Checked;
            settings.measureDir = this.textBoxMeasureDir.Text;
            // The settings are serialized before the dialog closes, so the caller gets them
            // already written.
            BasicSettings.SerializeObject(settings);
            // buttonOK has no DialogResult of its own, so the result is set here, after the
            // settings have been saved.
            base.DialogResult = DialogResult.OK;
            base.Close();
        }
    }
}
