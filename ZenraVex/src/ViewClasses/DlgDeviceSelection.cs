/*
 * Lets the user pick one device from a supplied list through a drop-down. On load, the designer
 * texts, which are string keys, are translated and the help topic is set. The combo box is then
 * filled with each device's identification, in list order. The entry matching the last used device
 * name is preselected, otherwise the first. GetSelectedDevice maps the combo index back into the
 * list.
 */
namespace ZenraVex.ViewClasses
{
    using Communication;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Utilities;

    public class DlgDeviceSelection : Form
    {
        private ComboBox comboBox1;
        private System.ComponentModel.IContainer components;
        private Button buttonCancel;
        private Button buttonHelp;
        private Button buttonOK;
        private HelpProvider helpProvider;
        private Label labelDeviceNr;
        private TableLayoutPanel tableLayoutPanel1;
        private TableLayoutPanel tableLayoutPanel3;
        private List<DeviceInfo> m_devices;

        /// <summary>
        /// The button's DialogResult.Cancel is what the caller receives; nothing else happens here.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
        }

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            Help.ShowHelp(this, this.helpProvider.HelpNamespace, this.helpProvider.GetHelpNavigator(this), this.helpProvider.GetHelpKeyword(this));
        }

        /// <summary>
        /// The button carries DialogResult.OK, which a ShowDialog caller receives after the form
        /// closes.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        public DlgDeviceSelection(List<DeviceInfo> devices)
        {
            this.InitializeComponent();
            this.m_devices = devices;
        }

        public DeviceInfo GetSelectedDevice()
        {
            // The index equals the list position because UserLoad adds exactly one item per device
            // in list order.
            return this.m_devices[this.comboBox1.SelectedIndex];
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DlgDeviceSelection));
            this.buttonOK = new Button();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.tableLayoutPanel3 = new TableLayoutPanel();
            this.buttonHelp = new Button();
            this.buttonCancel = new Button();
            this.comboBox1 = new ComboBox();
            this.labelDeviceNr = new Label();
            this.helpProvider = new HelpProvider();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            base.SuspendLayout();
            this.buttonOK.AutoSize = true;
            this.buttonOK.DialogResult = DialogResult.OK;
            this.buttonOK.Location = new Point(3, 3);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new Size(0x3b, 0x1b);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "KEY_OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 49.06667f));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50.93333f));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20f));
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel3, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.comboBox1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.labelDeviceNr, 0, 0);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.Padding = new Padding(30, 0, 30, 0);
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 42.62295f));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 57.37705f));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 39f));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 8f));
            this.tableLayoutPanel1.Size = new Size(0x13b, 0x6a);
            this.tableLayoutPanel1.TabIndex = 2;
            this.tableLayoutPanel3.ColumnCount = 3;
            this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333f));
            this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333f));
            this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333f));
            this.tableLayoutPanel3.Controls.Add(this.buttonHelp, 2, 0);
            this.tableLayoutPanel3.Controls.Add(this.buttonCancel, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.buttonOK, 0, 0);
            this.tableLayoutPanel3.Dock = DockStyle.Fill;
            this.tableLayoutPanel3.Location = new Point(30, 0x3d);
            this.tableLayoutPanel3.Margin = new Padding(0, 3, 0, 3);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 1;
            this.tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            this.tableLayoutPanel3.Size = new Size(0xff, 0x21);
            this.tableLayoutPanel3.TabIndex = 6;
            this.buttonHelp.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonHelp.AutoSize = true;
            this.buttonHelp.Location = new Point(180, 3);
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.Size = new Size(0x48, 0x1b);
            this.buttonHelp.TabIndex = 5;
            this.buttonHelp.Text = "KEY_HELP";
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new EventHandler(this.buttonHelp_Click);
            this.buttonCancel.Anchor = AnchorStyles.Top;
            this.buttonCancel.AutoSize = true;
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(88, 3);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(0x4f, 0x1b);
            this.buttonCancel.TabIndex = 4;
            this.buttonCancel.Text = "KEY_CANCEL";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            this.comboBox1.Dock = DockStyle.Top;
            this.comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Location = new Point(0x21, 0x1c);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new Size(0xf9, 0x15);
            this.comboBox1.TabIndex = 7;
            this.labelDeviceNr.AutoSize = true;
            this.labelDeviceNr.Location = new Point(0x21, 10);
            this.labelDeviceNr.Margin = new Padding(3, 10, 3, 3);
            this.labelDeviceNr.Name = "labelDeviceNr";
            this.labelDeviceNr.Size = new Size(240, 12);
            this.labelDeviceNr.TabIndex = 8;
            this.labelDeviceNr.Text = "KEY_DLG_DEVICE_SELECTION_LABEL_TEXT";
            this.labelDeviceNr.TextAlign = ContentAlignment.MiddleLeft;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.AutoSize = true;
            base.ClientSize = new Size(0x13b, 0x6a);
            base.Controls.Add(this.tableLayoutPanel1);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = (Icon) resources.GetObject("$this.Icon");
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "DlgDeviceSelection";
            this.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "KEY_DLG_DEVICE_SELECTION_TITEL";
            base.Load += new EventHandler(this.UserLoad);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        private void UserLoad(object sender, EventArgs e)
        {
            StringLoader loader = StringLoader.getInstance();
            base.Text = loader.LoadString(base.Text);
            this.buttonOK.Text = loader.LoadString(this.buttonOK.Text);
            this.buttonCancel.Text = loader.LoadString(this.buttonCancel.Text);
            this.buttonHelp.Text = loader.LoadString(this.buttonHelp.Text);
            this.labelDeviceNr.Text = loader.LoadString(this.labelDeviceNr.Text);
            BasicSettings settings = BasicSettings.getInstance();
            this.helpProvider.HelpNamespace = settings.helpFile;
            this.helpProvider.SetHelpNavigator(this, HelpNavigator.Topic);
            this.helpProvider.SetHelpKeyword(this, "EINSTELLUNGEN_KOMMUNIKATION.htm");
            string lastUsedDeviceName = settings.LastUsedDeviceName;
            int width = 0;
            int textWidth = 0;
            foreach (DeviceInfo item in this.m_devices)
            {
                string identification = item.GetIdentification();
                this.comboBox1.Items.Add(identification);
                // If identifications repeat, IndexOf selects the first matching item.
                if (identification == lastUsedDeviceName)
                {
                    this.comboBox1.SelectedIndex = this.comboBox1.Items.IndexOf(identification);
                }
                textWidth = TextRenderer.MeasureText(identification, this.comboBox1.Font).Width;
                if (textWidth > width)
                {
                    width = textWidth;
                }
            }
            // The width fits the widest identification, plus room for a vertical scroll bar.
            this.comboBox1.Width = width + SystemInformation.VerticalScrollBarWidth;
            // When no item matches the last used name, the first device is selected, so the device
            // list must not be empty.
            if (this.comboBox1.SelectedIndex < 0)
            {
                this.comboBox1.SelectedIndex = 0;
            }
        }
    }
}
