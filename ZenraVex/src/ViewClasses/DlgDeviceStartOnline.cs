/*
 * Collects how an online measurement on one device starts and keeps the choices as defaults in
 * BasicSettings. The constructor builds the form and loads the rate and both options from the
 * settings. The caller then sets AsPrjMeasure to choose which rows show, shows the dialog, and
 * after OK reads AutoSave, AutoRepeat, GetTransmissionRate, GetMeasurementList and
 * SMPprojectProperties. Only a project measurement reads a file on OK; the template file is read
 * each time GetMeasurementList is called. Texts hold string keys until UserLoad replaces them on
 * Load.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ZenraVex.Communication;
using ZenraVex.DataClasses;
using ZenraVex.Utilities;

namespace ZenraVex.ViewClasses
{
    /// <summary>
    /// Asks how an online measurement on a device starts: the transmission rate, auto save and
    /// auto repeat, a view template (a measurement file whose views are taken over) and, for a
    /// project measurement, the SMP project (.scpd, or a measurement file holding one).
    /// A point measurement asks only for the view template.
    /// </summary>
    public class DlgDeviceStartOnline : Form
    {
        public enum DlgType { OnlineMeasure, OnlineProjectMeasure, OnlinePointMeasure }

        private readonly DeviceInfo m_device;
        /// <summary>
        /// Stays OnlineMeasure until AsPrjMeasure is set; that setter is the only place the row
        /// visibility changes.
        /// </summary>
        private DlgType m_type = DlgType.OnlineMeasure;
        /// <summary>
        /// Null until OK reads a project; every OK for a project measurement sets it to null before
        /// reading again.
        /// </summary>
        private SMPProjectProperties m_projectProperties;
        private TableLayoutPanel table;
        private NumericUpDown numericUpDownRate;
        private CheckBox checkBoxAutoSave, checkBoxAutoRepeat;
        private TextBox textBoxTemplate, textBoxProject;
        private Button buttonTemplate, buttonProject, buttonOK, buttonCancel;
        private Label labelDevice, labelRate, labelTemplate, labelProject;

        public DlgDeviceStartOnline(DeviceInfo device)
        {
            m_device = device;
            InitializeComponent();
            BasicSettings settings = BasicSettings.getInstance();
            // The stored rate is clamped into the control's range of 1 to 3600000, because
            // NumericUpDown throws when Value is set outside Minimum and Maximum; e.g. a stored 0
            // becomes 1.
            numericUpDownRate.Value = Math.Max(numericUpDownRate.Minimum, Math.Min(numericUpDownRate.Maximum, settings.transmissionRate));
            checkBoxAutoSave.Checked = settings.AutoSave;
            checkBoxAutoRepeat.Checked = settings.AutoRepeat;
        }

        private void InitializeComponent()
        {
            labelDevice = new Label();
            labelRate = NewLabel("KEY_DLG_START_ONLINE_RATE");
            numericUpDownRate = new NumericUpDown();
            numericUpDownRate.Minimum = 1;
            numericUpDownRate.Maximum = 3600000;
            checkBoxAutoSave = new CheckBox();
            checkBoxAutoSave.Text = "KEY_DLG_START_ONLINE_AUTOSAVE";
            checkBoxAutoRepeat = new CheckBox();
            checkBoxAutoRepeat.Text = "KEY_DLG_START_ONLINE_AUTOREPEAT";
            labelTemplate = NewLabel("KEY_DLG_START_ONLINE_TEMPLATE");
            textBoxTemplate = new TextBox();
            buttonTemplate = NewBrowseButton(textBoxTemplate, "KEY_FILE_FILTER_ALL_MEASURE");
            labelProject = NewLabel("KEY_DLG_START_ONLINE_PROJECT");
            textBoxProject = new TextBox();
            buttonProject = NewBrowseButton(textBoxProject, "KEY_FILE_FILTER_SCPD");

            table = new TableLayoutPanel();
            table.Dock = DockStyle.Fill;
            table.Padding = new Padding(10);
            table.ColumnCount = 3;
            table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            labelDevice.AutoSize = true;
            table.Controls.Add(labelDevice, 0, 0);
            table.SetColumnSpan(labelDevice, 3);
            AddRow(1, labelRate, numericUpDownRate, null);
            AddRow(2, null, checkBoxAutoSave, null);
            AddRow(3, null, checkBoxAutoRepeat, null);
            AddRow(4, labelTemplate, textBoxTemplate, buttonTemplate);
            AddRow(5, labelProject, textBoxProject, buttonProject);

            buttonOK = new Button();
            buttonOK.Text = "KEY_OK";
            buttonOK.AutoSize = true;
            buttonOK.Click += new EventHandler(buttonOK_Click);
            buttonCancel = new Button();
            buttonCancel.Text = "KEY_CANCEL";
            buttonCancel.AutoSize = true;
            buttonCancel.DialogResult = DialogResult.Cancel;
            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.Dock = DockStyle.Bottom;
            buttons.AutoSize = true;
            buttons.FlowDirection = FlowDirection.RightToLeft;
            buttons.Controls.Add(buttonCancel);
            buttons.Controls.Add(buttonOK);

            Controls.Add(table);
            Controls.Add(buttons);
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            ClientSize = new Size(520, 230);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "KEY_DLG_START_ONLINE_TITLE";
            Load += new EventHandler(UserLoad);
        }

        private static Label NewLabel(string key)
        {
            Label label = new Label();
            label.Text = key;
            label.AutoSize = true;
            label.Anchor = AnchorStyles.Left;
            return label;
        }

        /// <summary>
        /// Every row sizes to its content. A null label or button leaves that cell empty.
        /// </summary>
        private void AddRow(int row, Control label, Control editor, Control button)
        {
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            if (label != null)
                table.Controls.Add(label, 0, row);
            // Check boxes sit at the left at their own size; other editors stretch across the
            // middle column.
            editor.Anchor = (editor is CheckBox) ? AnchorStyles.Left : AnchorStyles.Left | AnchorStyles.Right;
            if (editor is CheckBox)
                ((CheckBox)editor).AutoSize = true;
            table.Controls.Add(editor, 1, row);
            if (button != null)
                table.Controls.Add(button, 2, row);
        }

        private Button NewBrowseButton(TextBox target, string filterKey)
        {
            Button button = new Button();
            button.Text = "...";
            button.AutoSize = true;
            button.Click += delegate
            {
                OpenFileDialog dialog = new OpenFileDialog();
                // The picker starts in the folder of the path already in the box, or in the
                // measurement folder when the box is empty.
                dialog.InitialDirectory = target.Text.Length > 0 ? Path.GetDirectoryName(target.Text) : BasicSettings.getInstance().measureDir;
                // The project box also offers measurement files, which buttonOK_Click can take a
                // project from.
                dialog.Filter = StringLoader.getInstance().LoadString(filterKey)
                    + (filterKey == "KEY_FILE_FILTER_SCPD" ? "|" + StringLoader.getInstance().LoadString("KEY_FILE_FILTER_ALL_SCP_MEASURE") : "");
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    target.Text = dialog.FileName;
            };
            return button;
        }

        private void UserLoad(object sender, EventArgs e)
        {
            StringLoader loader = StringLoader.getInstance();
            Text = loader.LoadString(Text);
            foreach (Control c in new Control[] { labelRate, checkBoxAutoSave, checkBoxAutoRepeat, labelTemplate, labelProject, buttonOK, buttonCancel })
                c.Text = loader.LoadString(c.Text);
            // The device line is not a key; it is built here from the device's identification.
            labelDevice.Text = loader.LoadString("KEY_DLG_START_ONLINE_DEVICE") + ": " + m_device.GetIdentification();
        }

        /// <summary>
        /// Sets which start the dialog asks for; the rows it does not need are hidden.
        /// </summary>
        public DlgType AsPrjMeasure
        {
            get { return m_type; }
            set
            {
                m_type = value;
                // For example, OnlinePointMeasure hides the rate, both check boxes and the project
                // row, leaving only the template row.
                bool project = value == DlgType.OnlineProjectMeasure;
                bool point = value == DlgType.OnlinePointMeasure;
                labelProject.Visible = textBoxProject.Visible = buttonProject.Visible = project;
                labelRate.Visible = numericUpDownRate.Visible = !point;
                checkBoxAutoSave.Visible = checkBoxAutoRepeat.Visible = !point;
            }
        }

        public bool AutoSave
        {
            // For a point measurement both options read false, whatever the hidden boxes show.
            get { return m_type != DlgType.OnlinePointMeasure && checkBoxAutoSave.Checked; }
        }

        public bool AutoRepeat
        {
            get { return m_type != DlgType.OnlinePointMeasure && checkBoxAutoRepeat.Checked; }
        }

        /// <summary>
        /// The transmission rate in milliseconds.
        /// </summary>
        public int GetTransmissionRate()
        {
            return (int)numericUpDownRate.Value;
        }

        /// <summary>
        /// The measurements of the view template file, or null without one (or when it cannot be
        /// read).
        /// </summary>
        public MeasurementList GetMeasurementList()
        {
            // A blank path means no template.
            if (textBoxTemplate.Text.Trim().Length == 0)
                return null;
            try
            {
                // Any read failure gives null, the same as having no template.
                return (MeasurementList)SerializationHelper.DeserializeObject(typeof(MeasurementList), textBoxTemplate.Text.Trim(), false, true, true);
            }
            catch (System.Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// The project of a project measurement, read when OK was pressed.
        /// </summary>
        public SMPProjectProperties SMPprojectProperties
        {
            get { return m_projectProperties; }
        }

        /// <summary>
        /// A project measurement needs a readable project: an .scpd file, or a measurement file
        /// whose first measurement carries one. Otherwise the dialog stays open.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (m_type == DlgType.OnlineProjectMeasure)
            {
                m_projectProperties = null;
                string file = textBoxProject.Text.Trim();
                try
                {
                    // The extension, compared in lower case, decides: .scpd is read as a project,
                    // any other non-empty name as a measurement list. An empty name reads nothing
                    // and fails below.
                    if (Path.GetExtension(file).ToLower() == ".scpd")
                    {
                        m_projectProperties = (SMPProjectProperties)SerializationHelper.DeserializeObject(typeof(SMPProjectProperties), file, false, true, true);
                    }
                    else if (file.Length > 0)
                    {
                        MeasurementList list = (MeasurementList)SerializationHelper.DeserializeObject(typeof(MeasurementList), file, false, true, true);
                        // An empty list, or a first measurement without a project, leaves the
                        // project null and gives the same message.
                        if (list.measurements.Count >= 1)
                            m_projectProperties = list.measurements[0].SMPProjectProperties;
                    }
                }
                catch (System.Exception)
                {
                    // Every read error ends in the same message as a missing project.
                    m_projectProperties = null;
                }
                if (m_projectProperties == null)
                {
                    MessageBox.Show(this, StringLoader.getInstance().LoadString("KEY_ERROR_READ_PROPERTIES"), StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
                    return;
                }
            }
            // The choices are the defaults of the next start.
            BasicSettings settings = BasicSettings.getInstance();
            // A point measurement stores nothing, because its rate and option rows were hidden.
            if (m_type != DlgType.OnlinePointMeasure)
            {
                settings.transmissionRate = GetTransmissionRate();
                settings.AutoSave = checkBoxAutoSave.Checked;
                settings.AutoRepeat = checkBoxAutoRepeat.Checked;
            }
            // buttonOK has no DialogResult of its own, so the dialog closes with OK only after the
            // checks above pass.
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
