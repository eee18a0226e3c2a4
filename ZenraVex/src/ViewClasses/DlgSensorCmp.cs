/*
 * Decides, before a project measurement, whether the device's sensors match what the project
 * expects. The constructor only stores the device and the project properties. Nothing is read
 * until the form loads: UserLoad localizes the texts, then reads the device's measurement header
 * at the saved transmission rate. It passes that header to Compare, which fills the list and
 * returns whether all inputs fit. That result alone sets the result label and whether OK is
 * enabled, so a failed read leaves the dialog with an empty list and only Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZenraVex.Communication;
using ZenraVex.DataClasses;
using ZenraVex.Utilities;

namespace ZenraVex.ViewClasses
{
    /// <summary>
    /// Before a project measurement: lists each sensor input of the project beside the sensor the
    /// device has on that input (its channels as OnlineMeasurementHandler.ReadMeasurmentHeaderInfos
    /// reads them). OK is possible only when every input of the project has a fitting sensor: the
    /// same input, a unit of the same kind and the same measuring range.
    /// </summary>
    public class DlgSensorCmp : Form
    {
        /// <summary>
        /// Device whose header is read in UserLoad; the dialog never writes to it.
        /// </summary>
        private readonly DeviceInfo m_device;
        private readonly SMPProjectProperties m_projectProperties;
        private ListView listView;
        private Label labelResult;
        private Button buttonOK, buttonCancel;

        public DlgSensorCmp(DeviceInfo device, SMPProjectProperties projectProperties)
        {
            m_device = device;
            m_projectProperties = projectProperties;
            InitializeComponent();
        }

        /// <summary>
        /// Texts start as resource keys and UserLoad swaps them for localized strings. The Fill
        /// list is added before the label and the button panel, so those two claim their edges
        /// first and the list takes the rest.
        /// </summary>
        private void InitializeComponent()
        {
            listView = new ListView();
            listView.Dock = DockStyle.Fill;
            listView.View = View.Details;
            listView.FullRowSelect = true;
            foreach (string key in new string[] { "KEY_DLG_DEVICE_PROP_INPUT", "KEY_DLG_SENSOR_CMP_PROJECT", "KEY_DLG_SENSOR_CMP_DEVICE", "KEY_DLG_SENSOR_CMP_STATE" })
                listView.Columns.Add(key, key == "KEY_DLG_DEVICE_PROP_INPUT" ? 80 : 190);
            labelResult = new Label();
            labelResult.Dock = DockStyle.Top;
            labelResult.Height = 30;
            labelResult.TextAlign = ContentAlignment.MiddleLeft;
            buttonOK = new Button();
            buttonOK.Text = "KEY_OK";
            buttonOK.AutoSize = true;
            buttonOK.DialogResult = DialogResult.OK;
            buttonOK.Enabled = false;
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
            Controls.Add(listView);
            Controls.Add(labelResult);
            Controls.Add(buttons);
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            ClientSize = new Size(680, 320);
            MinimizeBox = false;
            MaximizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "KEY_DLG_SENSOR_CMP_TITLE";
            Load += new EventHandler(UserLoad);
        }

        private void UserLoad(object sender, EventArgs e)
        {
            StringLoader loader = StringLoader.getInstance();
            Text = loader.LoadString(Text);
            buttonOK.Text = loader.LoadString(buttonOK.Text);
            buttonCancel.Text = loader.LoadString(buttonCancel.Text);
            foreach (ColumnHeader column in listView.Columns)
                column.Text = loader.LoadString(column.Text);

            Measurement deviceMeasurement;
            // The header read blocks the UI thread, so the wait cursor marks that time and is
            // reset before the result is checked.
            Cursor = Cursors.WaitCursor;
            ConnectionStatus status = new OnlineMeasurementHandler().ReadMeasurmentHeaderInfos(m_device, BasicSettings.getInstance().transmissionRate, out deviceMeasurement);
            Cursor = Cursors.Default;
            // A status other than OK, or OK without a header, stops here with the list empty and
            // OK still disabled. Only NO_SENSOR_ERROR gets its own message; every other status
            // shows the generic read error.
            if (status != ConnectionStatus.OK || deviceMeasurement == null)
            {
                labelResult.Text = loader.LoadString(status == ConnectionStatus.NO_SENSOR_ERROR ? "KEY_ERROR_NO_SENSOR_CONNECTED" : "KEY_ERROR_READ_PROPERTIES");
                return;
            }
            bool allFit = Compare(deviceMeasurement);
            labelResult.Text = loader.LoadString(allFit ? "KEY_DLG_SENSOR_CMP_FIT" : "KEY_DLG_SENSOR_CMP_NO_FIT");
            buttonOK.Enabled = allFit;
        }

        /// <summary>
        /// Fills the list, one row per input of the project; true when every input fits.
        /// </summary>
        private bool Compare(Measurement deviceMeasurement)
        {
            StringLoader loader = StringLoader.getInstance();
            bool allFit = true;
            // Clearing first keeps a repeated call from adding a second set of rows.
            listView.Items.Clear();
            foreach (SMPInputDescription input in m_projectProperties.InputDescriptions)
            {
                Channel deviceChannel = null;
                // The first device channel with the project input's type is taken and later ones
                // are ignored. When none matches, deviceChannel stays null and the row is marked
                // as missing.
                foreach (Channel channel in deviceMeasurement.channels)
                {
                    if (channel.inputType == input.inputType)
                    {
                        deviceChannel = channel;
                        break;
                    }
                }
                string projectText = SensorText(input.Name, input.LowerRange, input.UpperRange, input.Unit);
                string deviceText = "-";
                bool fits = false;
                if (deviceChannel != null)
                {
                    // The device range is asked for in the channel's own unit, so it has to be
                    // converted into the project's unit before SameValue compares it.
                    double lower = deviceMeasurement.GetSensorStartVal(input.inputType, deviceChannel.unit);
                    double upper = deviceMeasurement.GetSensorEndVal(input.inputType, deviceChannel.unit);
                    deviceText = SensorText(deviceChannel.name, lower, upper, deviceChannel.unit);
                    // Digital inputs have no range: being there is enough.
                    fits = SMPInputDescription.IsDigital(input.inputType)
                        || (UnitConverter.IsSameType(input.Unit, deviceChannel.unit)
                            && SameValue(UnitConverter.convertValue(lower, deviceChannel.unit, input.Unit), input.LowerRange)
                            && SameValue(UnitConverter.convertValue(upper, deviceChannel.unit, input.Unit), input.UpperRange));
                }
                ListViewItem item = new ListViewItem(input.inputType);
                item.SubItems.Add(projectText);
                item.SubItems.Add(deviceText);
                // State column: OK when it fits, missing when no channel was found, and other when
                // a channel exists but its unit kind or range differs.
                item.SubItems.Add(loader.LoadString(fits ? "KEY_DLG_SENSOR_CMP_OK" : (deviceChannel == null ? "KEY_DLG_SENSOR_CMP_MISSING" : "KEY_DLG_SENSOR_CMP_OTHER")));
                if (!fits)
                    item.ForeColor = Color.Red;
                listView.Items.Add(item);
                // For a project with no inputs, allFit stays true, so OK is enabled.
                allFit &= fits;
            }
            return allFit;
        }

        private static string SensorText(string name, double lower, double upper, string unit)
        {
            // For example, a name, lower 0, upper 10 and unit bar give "name (0 - 10 bar)", with
            // the numbers formatted by ValFormat.StdFormat.
            return string.Format("{0} ({1} - {2} {3})", name, ValFormat.StdFormat(lower), ValFormat.StdFormat(upper), unit);
        }

        private static bool SameValue(double a, double b)
        {
            // The tolerance is relative to the larger magnitude, but never below 1e-6 absolute.
            // For 1000 against 1000.0005 the difference 0.0005 is within 0.001, so they are equal.
            // For 0 against 0.0000005 the floor of 1e-6 applies, so they are also equal. This
            // keeps conversion rounding from turning a matching range into a mismatch.
            return Math.Abs(a - b) <= 1e-6 * Math.Max(1.0, Math.Max(Math.Abs(a), Math.Abs(b)));
        }
    }
}
