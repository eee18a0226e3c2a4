/*
 * Shows the communication settings dialog. The constructor copies the BasicSettings singleton's
 * values into the controls. OK copies them back, saves, and closes with OK. Cancel closes without
 * touching the settings. Captions are localized while the controls are built.
 */
namespace ZenraVex.ViewClasses
{
    using System;
    using System.Windows.Forms;
    using Utilities;

    /// <summary>
    /// Edits the communication settings of BasicSettings: which transports the device search uses,
    /// the Ethernet address and ports, and whether the address is asked for before each search.
    /// OK stores them and saves the settings file.
    /// </summary>
    public class DlgCommunication : Form
    {
        private CheckBox checkBoxUSBActive;
        private CheckBox checkBoxEthernetActive;
        private CheckBox checkBoxEthernetAskAdr;
        private TextBox textBoxEthernetIPAdr;
        private NumericUpDown numericEthernetPort1;
        private NumericUpDown numericEthernetPort2;
        private Button buttonOK;
        private Button buttonCancel;

        public DlgCommunication()
        {
            // This must run first so that the port boxes' Maximum of ushort.MaxValue is already
            // set; a Value outside Minimum..Maximum throws.
            this.InitializeComponent();
            BasicSettings settings = BasicSettings.getInstance();
            this.checkBoxUSBActive.Checked = settings.USBActive;
            this.checkBoxEthernetActive.Checked = settings.EthernetActive;
            this.checkBoxEthernetAskAdr.Checked = settings.EthernetAskAdr;
            this.textBoxEthernetIPAdr.Text = settings.EthernetIPAdr;
            this.numericEthernetPort1.Value = settings.EthernetPort1;
            this.numericEthernetPort2.Value = settings.EthernetPort2;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            BasicSettings settings = BasicSettings.getInstance();
            settings.USBActive = this.checkBoxUSBActive.Checked;
            settings.EthernetActive = this.checkBoxEthernetActive.Checked;
            settings.EthernetAskAdr = this.checkBoxEthernetAskAdr.Checked;
            // Only surrounding spaces are removed, so " host " is stored as "host".
            settings.EthernetIPAdr = this.textBoxEthernetIPAdr.Text.Trim();
            // The cast cannot overflow, because the box only allows whole numbers from 0 to
            // ushort.MaxValue.
            settings.EthernetPort1 = (ushort)this.numericEthernetPort1.Value;
            settings.EthernetPort2 = (ushort)this.numericEthernetPort2.Value;
            BasicSettings.SerializeObject(settings);
            // Setting DialogResult makes ShowDialog return OK to the caller.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void InitializeComponent()
        {
            StringLoader strings = StringLoader.getInstance();
            TableLayoutPanel table = new TableLayoutPanel();
            FlowLayoutPanel buttons = new FlowLayoutPanel();
            this.checkBoxUSBActive = new CheckBox();
            this.checkBoxEthernetActive = new CheckBox();
            this.checkBoxEthernetAskAdr = new CheckBox();
            this.textBoxEthernetIPAdr = new TextBox();
            this.numericEthernetPort1 = new NumericUpDown();
            this.numericEthernetPort2 = new NumericUpDown();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();

            table.ColumnCount = 2;
            table.Dock = DockStyle.Fill;
            table.Padding = new Padding(8);
            table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));

            this.checkBoxUSBActive.Text = strings.LoadString("KEY_DLG_COM_USB_ACTIVE");
            this.checkBoxUSBActive.AutoSize = true;
            this.checkBoxEthernetActive.Text = strings.LoadString("KEY_DLG_COM_ETHERNET_ACTIVE");
            this.checkBoxEthernetActive.AutoSize = true;
            this.checkBoxEthernetAskAdr.Text = strings.LoadString("KEY_DLG_COM_ETHERNET_ASK_ADR");
            this.checkBoxEthernetAskAdr.AutoSize = true;
            this.textBoxEthernetIPAdr.Dock = DockStyle.Fill;
            this.numericEthernetPort1.Maximum = ushort.MaxValue;
            this.numericEthernetPort2.Maximum = ushort.MaxValue;

            table.Controls.Add(this.checkBoxUSBActive, 0, 0);
            table.SetColumnSpan(this.checkBoxUSBActive, 2);
            table.Controls.Add(this.checkBoxEthernetActive, 0, 1);
            table.SetColumnSpan(this.checkBoxEthernetActive, 2);
            table.Controls.Add(NewLabel(strings.LoadString("KEY_DLG_COM_ETHERNET_IP_ADR")), 0, 2);
            table.Controls.Add(this.textBoxEthernetIPAdr, 1, 2);
            table.Controls.Add(this.checkBoxEthernetAskAdr, 0, 3);
            table.SetColumnSpan(this.checkBoxEthernetAskAdr, 2);
            table.Controls.Add(NewLabel(strings.LoadString("KEY_DLG_COM_ETHERNET_PORT1")), 0, 4);
            table.Controls.Add(this.numericEthernetPort1, 1, 4);
            table.Controls.Add(NewLabel(strings.LoadString("KEY_DLG_COM_ETHERNET_PORT2")), 0, 5);
            table.Controls.Add(this.numericEthernetPort2, 1, 5);

            this.buttonOK.Text = strings.LoadString("KEY_OK");
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            this.buttonCancel.Text = strings.LoadString("KEY_CANCEL");
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            buttons.FlowDirection = FlowDirection.RightToLeft;
            buttons.Dock = DockStyle.Bottom;
            buttons.AutoSize = true;
            buttons.Controls.Add(this.buttonCancel);
            buttons.Controls.Add(this.buttonOK);

            this.Controls.Add(table);
            this.Controls.Add(buttons);
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(360, 230);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = strings.LoadString("KEY_MENU_SETTINGS_COM");
        }

        /// <summary>
        /// The left anchor keeps the label at the left edge of its cell and centres it vertically
        /// beside the input.
        /// </summary>
        private static Label NewLabel(string text)
        {
            Label label = new Label();
            label.Text = text;
            label.AutoSize = true;
            label.Anchor = AnchorStyles.Left;
            return label;
        }
    }
}
