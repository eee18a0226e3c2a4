/*
 * Edits a measurement sequence in place. Setting Sequence stores an XML snapshot of it, which
 * HasChanges later compares against. The controls are built with resource keys and enum member
 * names. UserLoad localizes them and then calls dataToView to copy the sequence into the controls.
 * On OK, viewToData checks the entries and writes them back. A failed check writes nothing and
 * keeps the dialog open, so after Cancel or a refused OK the sequence is unchanged. Combo box
 * indexes and enum values are used as the same number throughout, which holds while each enum's
 * members are numbered 0, 1, 2 … in order.
 */
namespace ZenraVex.ViewClasses
{
    using System;
    using System.Globalization;
    using System.Windows.Forms;
    using DataClasses;
    using Utilities;

    /// <summary>
    /// Edits a measurement sequence: device, kind of measurement, view, files, when it starts and
    /// stops, and the desktop link. The fields are written into Sequence on OK.
    /// </summary>
    public class DlgSequence : Form
    {
        /// <summary>
        /// Set by the constructor to a new Sequence and replaced when a caller assigns Sequence.
        /// </summary>
        private Sequence m_sequence;
        /// <summary>
        /// XML form of the sequence as it was handed in, for HasChanges.
        /// </summary>
        private string m_changeDetectionCopy;

        private TableLayoutPanel tableLayoutPanelMain;
        private FlowLayoutPanel flowLayoutPanelButtons;
        private FlowLayoutPanel flowLayoutPanelDays;
        private Button buttonOK;
        private Button buttonCancel;
        private TextBox textBoxName;
        private ComboBox comboBoxDevice;
        private ComboBox comboBoxProjectType;
        private TextBox textBoxProjectFile;
        private NumericUpDown numericUpDownRate;
        private ComboBox comboBoxView;
        private TextBox textBoxViewTemplate;
        private TextBox textBoxAutoSaveFile;
        private CheckBox checkBoxAutoRepeat;
        private CheckBox checkBoxAutoPrint;
        private ComboBox comboBoxIntervall;
        private CheckBox[] checkBoxDays = new CheckBox[7];
        private DateTimePicker dateTimePickerTime;
        private CheckBox checkBoxContinueWeek;
        private CheckBox checkBoxAutoStart;
        private NumericUpDown numericUpDownStopTime;
        private CheckBox checkBoxDesktopLink;
        private ErrorProvider errorProvider;

        public DlgSequence()
        {
            this.InitializeComponent();
            this.Sequence = new Sequence();
        }

        /// <summary>
        /// The sequence edited; the dialog changes it in place on OK.
        /// </summary>
        public Sequence Sequence
        {
            get { return m_sequence; }
            set
            {
                m_sequence = value;
                // The snapshot is taken at the moment of assignment, so HasChanges compares
                // against that state, not against the constructed default.
                m_changeDetectionCopy = SerializationHelper.SerializeObject(m_sequence);
            }
        }

        /// <summary>
        /// True when a field of the sequence differs from what was handed in.
        /// </summary>
        public bool HasChanges()
        {
            // viewToData only writes after all checks pass, so this is true only after a
            // successful OK that actually altered a field.
            return !m_changeDetectionCopy.Equals(SerializationHelper.SerializeObject(m_sequence));
        }

        private Label AddRow(string key, Control control, Control extra)
        {
            // The post-increment returns the old count as this row's index and also grows the
            // table by one row, so each call appends below the previous one.
            int row = this.tableLayoutPanelMain.RowCount++;
            Label label = new Label();
            label.AutoSize = true;
            label.Anchor = AnchorStyles.Left;
            // An empty key gives an empty label, which UserLoad leaves empty instead of
            // localizing.
            label.Text = key;
            this.tableLayoutPanelMain.Controls.Add(label, 0, row);
            this.tableLayoutPanelMain.Controls.Add(control, 1, row);
            if (extra != null)
            {
                this.tableLayoutPanelMain.Controls.Add(extra, 2, row);
            }
            return label;
        }

        /// <summary>
        /// A "..." button that fills the box from a file dialog with the filter of the key.
        /// </summary>
        private Button BrowseButton(TextBox box, string filterKey, bool save)
        {
            Button button = new Button();
            button.AutoSize = true;
            button.Text = "...";
            button.Click += delegate(object sender, EventArgs e)
            {
                FileDialog dialog = save ? (FileDialog)new SaveFileDialog() : new OpenFileDialog();
                // A null key picks the filter when the button is clicked, so it follows the device
                // chosen at that moment.
                dialog.Filter = StringLoader.getInstance().LoadString(filterKey == null ? this.AutoSaveFilterKey() : filterKey);
                dialog.InitialDirectory = BasicSettings.getInstance().measureDir;
                dialog.FileName = box.Text;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    box.Text = dialog.FileName;
                }
            };
            return button;
        }

        /// <summary>
        /// Online measurements are saved in the file type of the device chosen.
        /// </summary>
        private string AutoSaveFilterKey()
        {
            // With no device chosen (index -1) or any device other than the two listed, the
            // project-file filter is used.
            switch (this.comboBoxDevice.SelectedIndex)
            {
                case (int)Sequence.SeqDeviceType.eSME: return "KEY_FILE_FILTER_SCEO";
                case (int)Sequence.SeqDeviceType.eSM: return "KEY_FILE_FILTER_SCMO";
                default: return "KEY_FILE_FILTER_SCPO";
            }
        }

        private static ComboBox NewCombo(string name, Type enumType)
        {
            ComboBox combo = new ComboBox();
            combo.DropDownStyle = ComboBoxStyle.DropDownList;
            combo.Name = name;
            combo.Width = 220;
            // The items are the enum's member names, in its order, until the dialog loads.
            combo.Items.AddRange(Enum.GetNames(enumType));
            return combo;
        }

        private static CheckBox NewCheckBox(string name, string key)
        {
            CheckBox box = new CheckBox();
            box.AutoSize = true;
            box.Name = name;
            box.Text = key;
            return box;
        }

        private void InitializeComponent()
        {
            this.tableLayoutPanelMain = new TableLayoutPanel();
            this.flowLayoutPanelButtons = new FlowLayoutPanel();
            this.flowLayoutPanelDays = new FlowLayoutPanel();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.errorProvider = new ErrorProvider();
            this.tableLayoutPanelMain.SuspendLayout();
            base.SuspendLayout();

            this.textBoxName = new TextBox();
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Width = 220;
            this.comboBoxDevice = NewCombo("comboBoxDevice", typeof(Sequence.SeqDeviceType));
            this.comboBoxProjectType = NewCombo("comboBoxProjectType", typeof(Sequence.SeqProjectType));
            this.textBoxProjectFile = new TextBox();
            this.textBoxProjectFile.Name = "textBoxProjectFile";
            this.textBoxProjectFile.Dock = DockStyle.Fill;
            this.numericUpDownRate = new NumericUpDown();
            this.numericUpDownRate.Name = "numericUpDownRate";
            this.numericUpDownRate.Minimum = 1;
            this.numericUpDownRate.Maximum = 3600000;
            this.comboBoxView = NewCombo("comboBoxView", typeof(Sequence.SeqViewingType));
            this.textBoxViewTemplate = new TextBox();
            this.textBoxViewTemplate.Name = "textBoxViewTemplate";
            this.textBoxViewTemplate.Dock = DockStyle.Fill;
            this.textBoxAutoSaveFile = new TextBox();
            this.textBoxAutoSaveFile.Name = "textBoxAutoSaveFile";
            this.textBoxAutoSaveFile.Dock = DockStyle.Fill;
            this.checkBoxAutoRepeat = NewCheckBox("checkBoxAutoRepeat", "KEY_DLG_SEQ_AUTO_REPEAT");
            this.checkBoxAutoPrint = NewCheckBox("checkBoxAutoPrint", "KEY_DLG_SEQ_AUTO_PRINT");
            this.comboBoxIntervall = NewCombo("comboBoxIntervall", typeof(Sequence.SeqIntervallType));
            this.comboBoxIntervall.SelectedIndexChanged += new EventHandler(this.comboBoxIntervall_SelectedIndexChanged);
            // Monday first, as in the bits of SeqIntervallDaysType.
            string[] dayNames = CultureInfo.CurrentCulture.DateTimeFormat.AbbreviatedDayNames;
            this.flowLayoutPanelDays.AutoSize = true;
            for (int i = 0; i < this.checkBoxDays.Length; i++)
            {
                this.checkBoxDays[i] = NewCheckBox("checkBoxDay" + i, dayNames[(i + 1) % 7]);
                this.flowLayoutPanelDays.Controls.Add(this.checkBoxDays[i]);
            }
            this.dateTimePickerTime = new DateTimePicker();
            this.dateTimePickerTime.Name = "dateTimePickerTime";
            this.dateTimePickerTime.Format = DateTimePickerFormat.Time;
            this.dateTimePickerTime.ShowUpDown = true;
            this.checkBoxContinueWeek = NewCheckBox("checkBoxContinueWeek", "KEY_DLG_SEQ_CONTINUE_WEEK");
            this.checkBoxAutoStart = NewCheckBox("checkBoxAutoStart", "KEY_DLG_SEQ_AUTO_START");
            this.numericUpDownStopTime = new NumericUpDown();
            this.numericUpDownStopTime.Name = "numericUpDownStopTime";
            this.numericUpDownStopTime.Maximum = int.MaxValue;
            this.checkBoxDesktopLink = NewCheckBox("checkBoxDesktopLink", "KEY_DLG_SEQ_DESKTOP_LINK");

            this.tableLayoutPanelMain.AutoSize = true;
            this.tableLayoutPanelMain.ColumnCount = 3;
            this.tableLayoutPanelMain.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            this.tableLayoutPanelMain.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 300f));
            this.tableLayoutPanelMain.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            this.tableLayoutPanelMain.Dock = DockStyle.Fill;
            this.tableLayoutPanelMain.Padding = new Padding(10);
            this.tableLayoutPanelMain.RowCount = 0;
            this.AddRow("KEY_NAME", this.textBoxName, null);
            this.AddRow("KEY_DLG_SEQ_DEVICE", this.comboBoxDevice, null);
            this.AddRow("KEY_MEASURE_TYPE", this.comboBoxProjectType, null);
            this.AddRow("KEY_DLG_SEQ_PROJECT_FILE", this.textBoxProjectFile,
                this.BrowseButton(this.textBoxProjectFile, "KEY_FILE_FILTER_SCPD", false));
            this.AddRow("KEY_DLG_SEQ_TRANSMISSION_RATE", this.numericUpDownRate, null);
            this.AddRow("KEY_VIEWING_FORMAT", this.comboBoxView, null);
            this.AddRow("KEY_DLG_SEQ_VIEW_TEMPLATE", this.textBoxViewTemplate,
                this.BrowseButton(this.textBoxViewTemplate, "KEY_FILE_FILTER_ALL_MEASURE", false));
            this.AddRow("KEY_DLG_SEQ_AUTO_SAVE_FILE", this.textBoxAutoSaveFile, this.BrowseButton(this.textBoxAutoSaveFile, null, true));
            this.AddRow("", this.checkBoxAutoRepeat, null);
            this.AddRow("", this.checkBoxAutoPrint, null);
            this.AddRow("KEY_DLG_SEQ_START", this.comboBoxIntervall, null);
            this.AddRow("KEY_DLG_SEQ_DAYS", this.flowLayoutPanelDays, null);
            this.tableLayoutPanelMain.SetColumnSpan(this.flowLayoutPanelDays, 2);
            this.AddRow("KEY_TIME", this.dateTimePickerTime, null);
            this.AddRow("", this.checkBoxContinueWeek, null);
            this.AddRow("", this.checkBoxAutoStart, null);
            this.AddRow("KEY_DLG_SEQ_STOP_TIME", this.numericUpDownStopTime, null);
            this.AddRow("", this.checkBoxDesktopLink, null);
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
            base.Name = "DlgSequence";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "KEY_DLG_SEQ_TITEL";
            base.Load += new EventHandler(this.UserLoad);
            this.tableLayoutPanelMain.ResumeLayout(false);
            this.tableLayoutPanelMain.PerformLayout();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        private void UserLoad(object sender, EventArgs e)
        {
            StringLoader loader = StringLoader.getInstance();
            // The designer texts are resource keys and the combo items enum member names; both are
            // replaced here by localized strings.
            this.Text = loader.LoadString(this.Text);
            foreach (Control control in this.tableLayoutPanelMain.Controls)
            {
                if ((control is Label || control is CheckBox) && control.Text.Length > 0)
                {
                    control.Text = loader.LoadString(control.Text);
                }
                ComboBox combo = control as ComboBox;
                // The combo check sits in the loop condition, so controls that aren't combo boxes
                // skip the loop.
                for (int i = 0; combo != null && i < combo.Items.Count; i++)
                {
                    // Items are replaced at the same position, so an index still equals its enum
                    // value after localization.
                    combo.Items[i] = loader.LoadEnumString((string)combo.Items[i]);
                }
            }
            this.buttonOK.Text = loader.LoadString(this.buttonOK.Text);
            this.buttonCancel.Text = loader.LoadString(this.buttonCancel.Text);
            // Data is loaded last, so the selections land on the final, localized items.
            this.dataToView();
        }

        private void dataToView()
        {
            this.textBoxName.Text = m_sequence.Name;
            this.comboBoxDevice.SelectedIndex = (int)m_sequence.DeviceType;
            this.comboBoxProjectType.SelectedIndex = (int)m_sequence.ProjectType;
            this.textBoxProjectFile.Text = m_sequence.ProjectFile;
            // TransmissionRate is clamped to the box's limits; for example, a stored 0 is shown as
            // 1, because setting Value outside its range would throw.
            this.numericUpDownRate.Value = Math.Max(this.numericUpDownRate.Minimum, Math.Min(this.numericUpDownRate.Maximum, m_sequence.TransmissionRate));
            this.comboBoxView.SelectedIndex = (int)m_sequence.ViewingType;
            this.textBoxViewTemplate.Text = m_sequence.ViewTemplateFile;
            this.textBoxAutoSaveFile.Text = m_sequence.AutoSaveFile;
            this.checkBoxAutoRepeat.Checked = m_sequence.AutoRepeat;
            this.checkBoxAutoPrint.Checked = m_sequence.AutoPrint;
            // Moving from the initial index -1 raises comboBoxIntervall_SelectedIndexChanged, so
            // the enabled state of the day, time and continue-week controls is set here for the
            // first time.
            this.comboBoxIntervall.SelectedIndex = (int)m_sequence.IntervallType;
            for (int i = 0; i < this.checkBoxDays.Length; i++)
            {
                // Box i shows bit i. For example, IntervallDays 5 (binary 101) checks boxes 0 and
                // 2, Monday and Wednesday.
                this.checkBoxDays[i].Checked = ((int)m_sequence.IntervallDays & (1 << i)) != 0;
            }
            // Only the time of day is used; the picker gets today's date so any date range holds.
            this.dateTimePickerTime.Value = DateTime.Today + m_sequence.IntervallTime.TimeOfDay;
            this.checkBoxContinueWeek.Checked = m_sequence.ContinueWeekIntervall;
            this.checkBoxAutoStart.Checked = m_sequence.AutoStart;
            // Mono's number box takes the first change of the 0 it starts with as its own, not as
            // typed (a stop time typed in one go was lost); a value set before ends that.
            this.numericUpDownStopTime.Value = 1;
            // A negative stored stop time is shown as 0.
            this.numericUpDownStopTime.Value = Math.Max(0, m_sequence.StopTime);
            this.checkBoxDesktopLink.Checked = m_sequence.DesktopLink;
        }

        /// <summary>
        /// The day choice matters only for interval measurements.
        /// </summary>
        private void comboBoxIntervall_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Any choice other than interval measurement, including no selection, disables the
            // day, time and continue-week controls.
            bool intervall = this.comboBoxIntervall.SelectedIndex == (int)Sequence.SeqIntervallType.eIntervallMeasure;
            this.flowLayoutPanelDays.Enabled = intervall;
            this.dateTimePickerTime.Enabled = intervall;
            this.checkBoxContinueWeek.Enabled = intervall;
        }

        /// <summary>
        /// Checks the view and writes it into the sequence. A sequence needs a name and a file to
        /// save its measurements to, a project measurement its project file, and an interval
        /// measurement at least one day.
        /// </summary>
        private bool viewToData()
        {
            string error = StringLoader.getInstance().LoadString("KEY_DLG_ERROR_INVALID_VALUE");
            this.errorProvider.Clear();
            // Each checked box sets its bit; Monday and Friday checked (boxes 0 and 4) give 1 + 16
            // = 17.
            int days = 0;
            for (int i = 0; i < this.checkBoxDays.Length; i++)
            {
                days |= this.checkBoxDays[i].Checked ? (1 << i) : 0;
            }
            bool intervall = this.comboBoxIntervall.SelectedIndex == (int)Sequence.SeqIntervallType.eIntervallMeasure;
            Control invalid = null;
            // Only the first failing field is marked, in this order: name, project file (only for
            // a project measurement), save file, then days (only for an interval measurement).
            if (this.textBoxName.Text.Trim().Length == 0)
                invalid = this.textBoxName;
            else if (this.comboBoxProjectType.SelectedIndex == (int)Sequence.SeqProjectType.eProjectMeasure && this.textBoxProjectFile.Text.Trim().Length == 0)
                invalid = this.textBoxProjectFile;
            else if (this.textBoxAutoSaveFile.Text.Trim().Length == 0)
                invalid = this.textBoxAutoSaveFile;
            else if (intervall && days == 0)
                invalid = this.flowLayoutPanelDays;
            if (invalid != null)
            {
                this.errorProvider.SetError(invalid, error);
                return false;
            }
            m_sequence.Name = this.textBoxName.Text.Trim();
            m_sequence.DeviceType = (Sequence.SeqDeviceType)this.comboBoxDevice.SelectedIndex;
            m_sequence.ProjectType = (Sequence.SeqProjectType)this.comboBoxProjectType.SelectedIndex;
            m_sequence.ProjectFile = this.textBoxProjectFile.Text.Trim();
            m_sequence.TransmissionRate = (int)this.numericUpDownRate.Value;
            m_sequence.ViewingType = (Sequence.SeqViewingType)this.comboBoxView.SelectedIndex;
            m_sequence.ViewTemplateFile = this.textBoxViewTemplate.Text.Trim();
            // A save file is required above, so auto save is always switched on.
            m_sequence.AutoSave = true;
            m_sequence.AutoSaveFile = this.textBoxAutoSaveFile.Text.Trim();
            m_sequence.AutoRepeat = this.checkBoxAutoRepeat.Checked;
            m_sequence.AutoPrint = this.checkBoxAutoPrint.Checked;
            // Every selection other than interval measurement is stored as a single measurement.
            m_sequence.IntervallType = intervall ? Sequence.SeqIntervallType.eIntervallMeasure : Sequence.SeqIntervallType.eSingleMeasure;
            // Day bits are stored even for a single measurement, where they are not checked
            // against.
            m_sequence.IntervallDays = (Sequence.SeqIntervallDaysType)days;
            // A fixed date plus the picker's time of day makes the stored value depend only on the
            // time chosen. HasChanges then sees no change just because the picker held a different
            // date.
            m_sequence.IntervallTime = new DateTime(2000, 1, 1) + this.dateTimePickerTime.Value.TimeOfDay;
            m_sequence.ContinueWeekIntervall = this.checkBoxContinueWeek.Checked;
            m_sequence.AutoStart = this.checkBoxAutoStart.Checked;
            // With the default of no decimal places the value is whole, and the maximum keeps the
            // cast within int.
            m_sequence.StopTime = (int)this.numericUpDownStopTime.Value;
            m_sequence.DesktopLink = this.checkBoxDesktopLink.Checked;
            return true;
        }

        /// <summary>
        /// buttonOK has no DialogResult of its own, so clicking it never closes the form unless
        /// this handler does.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            // An invalid entry keeps the dialog open with the field marked.
            if (this.viewToData())
            {
                base.DialogResult = DialogResult.OK;
                base.Close();
            }
        }
    }
}
