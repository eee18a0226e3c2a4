/*
 * Shows a dialog that lists language files for one device type. The constructor takes the list
 * from BasicSettings, builds the controls and fills the combo box in list order. Captions are
 * resource keys that are localized on Load. After OK, the caller reads GetSelectedLanguageFile.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZenraVex.Communication;
using ZenraVex.Utilities;

namespace ZenraVex.ViewClasses
{
    /// <summary>
    /// Picks the language file to send to a device: SME firmware texts (*.s19), SMP
    /// (LangResource_*.xml) or SMM (LanguageResourceSM_*.xml) files next to the program.
    /// </summary>
    public class DlgDeviceLanguage : Form
    {
        private ComboBox comboBox;
        private Button buttonOK, buttonCancel;
        private Label label;
        private string[] m_files;

        public DlgDeviceLanguage(DeviceInfo.DeviceType deviceType)
        {
            BasicSettings settings = BasicSettings.getInstance();
            switch (deviceType)
            {
                case DeviceInfo.DeviceType.SME:
                    m_files = settings.deviceSMELanguageList;
                    break;
                case DeviceInfo.DeviceType.SMP:
                    m_files = settings.deviceSMPLanguageList;
                    break;
                case DeviceInfo.DeviceType.SMM:
                    m_files = settings.deviceSMLanguageList;
                    break;
                default:
                    // Any other device type gets an empty list, which leaves OK disabled.
                    m_files = new string[0];
                    break;
            }
            InitializeComponent();
            // An SMP/SMM entry is "path (name)"; the list shows the file name and the name.
            foreach (string entry in m_files)
                comboBox.Items.Add(System.IO.Path.GetFileName(entry));
            // The first file is preselected so that OK has something to return.
            if (comboBox.Items.Count > 0)
                comboBox.SelectedIndex = 0;
            buttonOK.Enabled = comboBox.Items.Count > 0;
        }

        private void InitializeComponent()
        {
            label = new Label();
            label.Text = "KEY_DLG_DEVICE_LANGUAGE_LABEL";
            label.Dock = DockStyle.Top;
            label.Height = 24;
            comboBox = new ComboBox();
            comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox.Dock = DockStyle.Top;
            buttonOK = new Button();
            buttonOK.Text = "KEY_OK";
            buttonOK.DialogResult = DialogResult.OK;
            buttonCancel = new Button();
            buttonCancel.Text = "KEY_CANCEL";
            buttonCancel.DialogResult = DialogResult.Cancel;
            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.Dock = DockStyle.Bottom;
            buttons.AutoSize = true;
            buttons.FlowDirection = FlowDirection.RightToLeft;
            buttonOK.AutoSize = true;
            buttonCancel.AutoSize = true;
            buttons.Controls.Add(buttonCancel);
            buttons.Controls.Add(buttonOK);
            Controls.Add(comboBox);
            Controls.Add(label);
            Controls.Add(buttons);
            Padding = new Padding(10);
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            ClientSize = new Size(400, 110);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "KEY_DLG_DEVICE_LANGUAGE_TITLE";
            Load += delegate
            {
                StringLoader loader = StringLoader.getInstance();
                Text = loader.LoadString(Text);
                label.Text = loader.LoadString(label.Text);
                buttonOK.Text = loader.LoadString(buttonOK.Text);
                buttonCancel.Text = loader.LoadString(buttonCancel.Text);
            };
        }

        /// <summary>
        /// The path of the chosen file (the " (name)" of an SMP/SMM entry removed), or null.
        /// </summary>
        public string GetSelectedLanguageFile()
        {
            // The index is -1 when the list is empty.
            if (comboBox.SelectedIndex < 0)
                return null;
            // The combo items were added in m_files order, so the same index picks the full entry.
            string entry = m_files[comboBox.SelectedIndex];
            int suffix = entry.LastIndexOf(" (", StringComparison.Ordinal);
            // "LangResource_de.xml (German)" becomes "LangResource_de.xml". An entry that already
            // names an existing file is kept whole, even if it ends in "(…)", and a " (" at the
            // very start is never cut.
            if (suffix > 0 && entry.EndsWith(")") && !System.IO.File.Exists(entry))
                entry = entry.Substring(0, suffix);
            return entry;
        }
    }
}
