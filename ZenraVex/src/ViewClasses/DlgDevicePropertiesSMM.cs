/*
 * Dialog for editing an SMM device's project properties, held in one SMProjectProperties object
 * that three tab controls (device unit, display, aux sensor) read through dataToView and write
 * back through viewToData. InitView builds the tabs, the source and destination choices and the
 * first baseline. LoadSrcComboEntry replaces the properties from a .scmd file, from the first
 * measurement of a measurement file, or from the device's "CurrentProject" file.
 * SendDestComboEntry writes them to a .scmd file or back to the device. After each successful load
 * or send an XML snapshot is stored, and HasChanges compares a fresh snapshot against it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO;
using ZenraVex.DataClasses;
using ZenraVex.Communication;
using ZenraVex.Utilities;

namespace ZenraVex.ViewClasses
{
    /// <summary>
    /// Dialog window for editing the device properties of an SMM device
    /// </summary>
    /// <remarks>
    /// Documented by Dev09, 2009-06-22
    /// </remarks>
    public class DlgDevicePropertiesSMM : DlgDevicePropertiesBase
    {
        #region Members

        /// <summary>
        /// Project properties
        /// </summary>
        private SMProjectProperties m_projectProperties = new SMProjectProperties();

        /// <summary>
        /// Control for editing device unit properties
        /// </summary>
        private CtrlDevicePropSMMDeviceUnit m_CtrlDevicePropSMMDeviceUnit;

        /// <summary>
        /// Control for editing display properties
        /// </summary>
        private CtrlDevicePropSMMDisplay m_CtrlDevicePropSMMDisplay;

        /// <summary>
        /// Control for editing aux sensor properties
        /// </summary>
        private CtrlDevicePropSMMAuxSensor m_CtrlDevicePropSMMAuxSensor;

        /// <summary>
        /// Holds an XML-string of the last saved or loaded properties to detect changes in the properties
        /// </summary>
        private string m_changeDetectionCopy;

        #endregion

        #region Life cycle

        /// <summary>
        /// Constructor
        /// </summary>
        public DlgDevicePropertiesSMM()
            : base()
        {
        }
        #endregion

        #region Overrides of base class DlgDevicePropertiesBase

        /// <summary>
        /// Initialisation of view (title bars, combo boxes, texts of label and buttons)
        /// </summary>
        protected override void InitView()
        {
            helpProvider.SetHelpKeyword(this, "MESSGERAET_GERAETEEINSTELLUNGEN_VERWALTEN_HM1.htm");
            // dynamic image
            int canType = 4;
            // The CAN type and baud rate both start at 4 and keep that value unless the
            // SMM_CAN_SENOR_TYPE string passes the format check below.
            int canBaudRate = 4;
            StringLoader strLoader = StringLoader.getInstance();
            string strCANSetting = strLoader.LoadString("SMM_CAN_SENOR_TYPE");
            int intTemp;
            int intTemp1;
            // Accepted only with exactly five characters: a digit, 'S', a digit, 'C', 'H'. For
            // example "2S3CH" gives canType 2 and canBaudRate 3, while a longer string or a letter
            // in a digit position falls to the defaults.
            if (strCANSetting.Length == 5
                && (strCANSetting[1] == 'S') && (strCANSetting[3] == 'C') && (strCANSetting[4] == 'H')
                && Int32.TryParse(strCANSetting.Substring(0, 1), out intTemp)
                && Int32.TryParse(strCANSetting.Substring(2, 1), out intTemp1))
            {
                canType = intTemp;
                canBaudRate = intTemp1;
            }
            else
            {   // default
                canType = 4;
                canBaudRate = 4;
            }
            // The device unit and display controls both receive the parsed CAN settings; the aux
            // sensor control is built without them.
            m_CtrlDevicePropSMMDeviceUnit = new CtrlDevicePropSMMDeviceUnit(canType, canBaudRate);
            m_CtrlDevicePropSMMDisplay = new CtrlDevicePropSMMDisplay(canType, canBaudRate);
            m_CtrlDevicePropSMMAuxSensor = new CtrlDevicePropSMMAuxSensor();
            // The SMM name is formatted into each of the four source and destination entry texts
            // below.
            string device = StringLoader.getInstance().LoadString("KEY_SMM");

            // titles of tabs
            string strFromFile = string.Format(strLoader.LoadString("KEY_DLG_DEVICE_PROP_SCM_SOURCE_FILE"), device);
            // Entry order must match the indices LoadSrcComboEntry switches on: 0 loads from a
            // file, 1 from the device.
            AddSrcComboEntry(strFromFile);
            string strFromDevice = string.Format(strLoader.LoadString("KEY_DLG_DEVICE_PROP_SCM_SOURCE_DEVICE"), device);
            AddSrcComboEntry(strFromDevice);
            SelectSrcComboEntry(1); // default: from device

            // The destination entries line up with SendDestComboEntry in the same way: 0 writes to
            // a file, 1 to the device.
            string strToFile = string.Format(strLoader.LoadString("KEY_DLG_DEVICE_PROP_SCM_DEST_FILE"), device);
            AddDestComboEntry(strToFile);
            string strToDevice = string.Format(strLoader.LoadString("KEY_DLG_DEVICE_PROP_SCM_DEST_DEVICE"), device);
            AddDestComboEntry(strToDevice);
            SelectDestComboEntry(1);    // default: to device

            // Each page is inserted at index 0, ahead of the pages inserted before it, so the
            // device unit page, inserted last, comes first.
            TabPage tabPrjView = new TabPage(strLoader.LoadString("KEY_DLG_DEVICE_PROP_SCM_DISPLAY"));
            tabPrjView.Controls.Add(m_CtrlDevicePropSMMDisplay);
            // Controls[0] is the control just added, since each new TabPage holds only that one
            // control; Fill docking sizes it to the page.
            tabPrjView.Controls[0].Dock = DockStyle.Fill;
            this.InsertPage(0, tabPrjView);

            tabPrjView = new TabPage(strLoader.LoadString("KEY_DLG_DEVICE_PROP_SCM_AUX_SENSOR"));
            tabPrjView.Controls.Add(m_CtrlDevicePropSMMAuxSensor);
            tabPrjView.Controls[0].Dock = DockStyle.Fill;
            this.InsertPage(0, tabPrjView);

            tabPrjView = new TabPage(strLoader.LoadString("KEY_DLG_DEVICE_PROP_SCM_DEVICE_UNIT"));
            tabPrjView.Controls.Add(m_CtrlDevicePropSMMDeviceUnit);
            tabPrjView.Controls[0].Dock = DockStyle.Fill;
            this.InsertPage(0, tabPrjView);

            // disable edit box for target file
            DisableDestText();

            // The controls sit in their pages by now, so dataToView fills all three and the
            // summary; the baseline snapshot follows, so only edits made after this point count as
            // changes.
            dataToView();
            this.CreateChangeDetectionCopy();
        }

        /// <summary>
        /// Loads device data (properties from an scmd or scmm file of measurements or from an SMM device).
        /// </summary>
        /// <param name="index"></param>
        /// <remarks>
        /// Documented by Dev08, 2008-02-10
        /// </remarks>
        /// <remarks>
        /// Documented by Dev09, 2009-07-21
        /// </remarks>
        protected override void LoadSrcComboEntry(int index)
        {
            // The index follows the source combo order set in InitView; any index other than 0 or
            // 1 does nothing.
            StringLoader strLoader = StringLoader.getInstance();

            switch (index)
            {
                case 0: // from file
                    OpenFileDialog openFileDialog = new OpenFileDialog();
                    // With no current source path the dialog opens in the measurement directory
                    // from BasicSettings; otherwise it starts in that file's folder with its name,
                    // minus extension, prefilled.
                    if (String.IsNullOrEmpty(this.SrcText))
                    {
                        openFileDialog.InitialDirectory = BasicSettings.getInstance().measureDir;
                    }
                    else
                    {
                        openFileDialog.FileName = Path.GetFileNameWithoutExtension(this.SrcText);
                        openFileDialog.InitialDirectory = Path.GetDirectoryName(this.SrcText);
                    }
                    openFileDialog.Filter = strLoader.LoadString("KEY_FILE_FILTER_SCMD") + "|"
                        + strLoader.LoadString("KEY_FILE_FILTER_ALL_SCM_MEASURE") + "|"
                        + strLoader.LoadString("KEY_FILE_FILTER_SCMO") + "|"
                        + strLoader.LoadString("KEY_FILE_FILTER_SCMM");

                    if (openFileDialog.ShowDialog() == DialogResult.OK)
                    {
                        try
                        {
                            // Only a .scmd extension, in any letter case, is read as
                            // SMProjectProperties; every other file chosen is read as a
                            // MeasurementList.
                            if (Path.GetExtension(openFileDialog.FileName).ToLower() == ".scmd")
                            {
                                m_projectProperties = (SMProjectProperties)(SerializationHelper.DeserializeObject(
                                    typeof(SMProjectProperties), openFileDialog.FileName, false, true, true));
                            }
                            else
                            {
                                MeasurementList josTemp = (MeasurementList)(SerializationHelper.DeserializeObject(typeof(MeasurementList), openFileDialog.FileName, false, true, true));
                                // The first measurement's SMM project properties are shown. With no
                                // measurements, or none on the first one, nothing is shown.
                                // SrcText, the view and the baseline stay as they were.
                                if (josTemp.measurements.Count < 1 || josTemp.measurements[0].SMProjectProperties == null)
                                {
                                    return;
                                }
                                m_projectProperties = josTemp.measurements[0].SMProjectProperties;
                            }
                            // Reached only after a successful read, so SrcText then names the
                            // loaded file, which the summary shows along with that file's last
                            // write date.
                            this.SrcText = openFileDialog.FileName;
                            dataToView();
                            // The view is written straight back into m_projectProperties before
                            // the snapshot, so the baseline comes from the same control-to-data
                            // pass that HasChanges repeats; values the controls store differently
                            // from the file would otherwise count as changes at once.
                            viewToData();
                            this.CreateChangeDetectionCopy();
                        }
                        catch (Exception exc)
                        {
                            // If reading or casting the file throws, its message is shown, and
                            // m_projectProperties, SrcText and the baseline keep their previous
                            // values.
                            MessageBox.Show(exc.Message, strLoader.LoadString("KEY_APPLICATION_TITLE"));
                        }
                    }
                    break;
                case 1: // from device
                    {
                        // A null DeviceInfo from the parent window ends the load without a
                        // message.
                        DeviceInfo deviceInfo = MDIParent.DetermineSelectedDevice(DeviceInfo.DeviceType.SMM, DeviceInfo.DeviceType.unkown);
                        if (deviceInfo != null)
                        {
                            SMConnection smConnection = new ZenraVex.Communication.SMConnection();
                            if (smConnection.Open(deviceInfo) != ConnectionStatus.OK)
                            {
                                MessageBox.Show(strLoader.LoadString("KEY_ERROR_OPEN_CONNECTION"), strLoader.LoadString("KEY_APPLICATION_TITLE"));
                            }
                            else
                            {
                                if (smConnection != null)
                                {
                                    string strPropertyFile;
                                    // The project is fetched as the text of the device's
                                    // "CurrentProject" file; the connection is closed on both the
                                    // failure and the success path before anything else happens.
                                    if (smConnection.ReceiveFile("CurrentProject", out strPropertyFile) != ConnectionStatus.OK)
                                    {
                                        smConnection.Close();
                                        MessageBox.Show(strLoader.LoadString("KEY_ERROR_READ_PROPERTIES"), strLoader.LoadString("KEY_APPLICATION_TITLE"));
                                    }
                                    else
                                    {
                                        smConnection.Close();
                                        strPropertyFile = strPropertyFile.Replace("%&#x0", "???");
                                        try
                                        {
                                            // The received text is deserialized as a string rather
                                            // than a path; a parse error shows its message and
                                            // returns before SrcText, the view or the baseline
                                            // change.
                                            m_projectProperties = (SMProjectProperties)(SerializationHelper.DeserializeObject(typeof(SMProjectProperties), strPropertyFile, true));
                                        }
                                        catch (Exception e)
                                        {
                                            MessageBox.Show(e.Message, strLoader.LoadString("KEY_APPLICATION_TITLE"));
                                            return;
                                        }
                                        // A device load has no file behind it, so SrcText is
                                        // cleared and the summary's file line stays empty.
                                        this.SrcText = "";
                                        dataToView();
                                        viewToData();
                                        this.CreateChangeDetectionCopy();
                                    }
                                }
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Sends device data to a file or an SMM device.
        /// </summary>
        /// <param name="index"></param>
        /// <remarks>
        /// Documented by Dev08, 2008-02-10
        /// </remarks>
        /// <remarks>
        /// Documented by Dev09, 2009-06-22
        /// </remarks>
        protected override void SendDestComboEntry(int index)
        {
            // The index follows the destination combo order from InitView; other values do
            // nothing.
            switch (index)
            {
                case 0: // to file
                    {
                        SaveFileDialog saveFileDialog = new SaveFileDialog();
                        // The save dialog proposes the current source file name without extension;
                        // when SrcText is empty it proposes no name and opens in the measurement
                        // directory.
                        string fileName = Path.GetFileNameWithoutExtension(this.SrcText);
                        int fileNameLength = fileName.Length;
                        if (String.IsNullOrEmpty(this.SrcText))
                        {
                            saveFileDialog.InitialDirectory = BasicSettings.getInstance().measureDir;
                        }
                        else
                        {
                            saveFileDialog.InitialDirectory = Path.GetDirectoryName(this.SrcText);
                        }
                        saveFileDialog.FileName = fileName;
                        saveFileDialog.Filter = StringLoader.getInstance().LoadString("KEY_FILE_FILTER_SCMD");
                        if (saveFileDialog.ShowDialog() == DialogResult.OK)
                        {
                            // After a successful write the chosen file becomes SrcText and the new
                            // baseline, so later change checks compare against what was saved.
                            SerializationHelper.SerializeObject(m_projectProperties, saveFileDialog.FileName, true, false);
                            this.SrcText = saveFileDialog.FileName;
                            this.CreateChangeDetectionCopy();
                        }
                    }
                    break;
                case 1: // to devices
                    {
                        // Device selection works as on the load path; with no device nothing is
                        // sent.
                        DeviceInfo deviceInfo = MDIParent.DetermineSelectedDevice(DeviceInfo.DeviceType.SMM, DeviceInfo.DeviceType.unkown);
                        if (deviceInfo != null)
                        {
                            SMConnection smConnection = new ZenraVex.Communication.SMConnection();
                            if (smConnection.Open(deviceInfo, 0u) != ConnectionStatus.OK)
                            {
                                MessageBox.Show(StringLoader.getInstance().LoadString("KEY_ERROR_OPEN_CONNECTION"), StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
                            }
                            else
                            {
                                if (smConnection != null)
                                {
                                    // cs is recomputed before serializing so the sent XML carries
                                    // it; since this changes m_projectProperties itself, a
                                    // snapshot taken after a successful send includes the new
                                    // value.
                                    m_projectProperties.cs = SerializationHelper.calcCS(m_projectProperties);
                                    ConnectionStatus status = smConnection.SendFile("CurrentProject", SerializationHelper.SerializeObject(m_projectProperties));
                                    // The connection is closed whatever the send status, before
                                    // that status is examined.
                                    smConnection.Close();
                                    // Only OK moves the baseline; a wrong-device status and every
                                    // other failure show their own messages and leave the baseline
                                    // where it was, so the unsent edits still count as changes.
                                    if (status == ConnectionStatus.OK)
                                    {
                                        this.CreateChangeDetectionCopy();
                                    }
                                    else
                                        if (ConnectionStatus.WRONG_SM_TYPE_ERROR == status)
                                        {
                                            MessageBox.Show(StringLoader.getInstance().LoadString("KEY_ERROR_SM_WRONG_DEVICE"),
                                                StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
                                        }
                                        else
                                        {
                                            MessageBox.Show(StringLoader.getInstance().LoadString("KEY_ERROR_WRITE_PROPERTIES"),
                                                StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
                                        }
                                }
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Handles the selection of a tab page
        /// </summary>
        /// <remarks>
        /// Documented by Dev09, 2009-07-28
        /// </remarks>
        protected override void PageSelected(int index)
        {
            // Commits every tab's edits into m_projectProperties and then redraws all controls and
            // the summary, so a value edited on one tab shows on the others; the result of
            // viewToData is not checked here.
            this.viewToData();
            dataToView();
        }

        /// <summary>
        /// Shows the project properties in the controls of this dialog and fills the summary.
        /// </summary>
        /// <remarks>
        /// Documented by Dev09, 2009-06-23
        /// </remarks>
        protected override void dataToView()
        {
            // A control not yet placed in a parent is skipped; the summary needs all three placed,
            // because FillPrjView asks each of them for its section.
            if (m_CtrlDevicePropSMMDeviceUnit.Parent != null)
            {
                m_CtrlDevicePropSMMDeviceUnit.dataToView(m_projectProperties);
            }
            if (m_CtrlDevicePropSMMDisplay.Parent != null)
            {
                m_CtrlDevicePropSMMDisplay.dataToView(m_projectProperties);
            }
            if (m_CtrlDevicePropSMMAuxSensor.Parent != null)
            {
                m_CtrlDevicePropSMMAuxSensor.dataToView(m_projectProperties);
            }
            if (m_CtrlDevicePropSMMDeviceUnit.Parent != null
                && m_CtrlDevicePropSMMDisplay.Parent != null
                && m_CtrlDevicePropSMMAuxSensor.Parent != null)
            {
                FillPrjView();
            }
        }

        /// <summary>
        /// Stores the values of the controls of this dialog in the project properties.
        /// </summary>
        /// <remarks>
        /// Documented by Dev09, 2009-06-23
        /// </remarks>
        protected override bool viewToData()
        {
            // The && chain runs device unit, display, aux sensor and stops at the first control
            // that returns false, so the controls after it write nothing and the whole call
            // returns false.
            return (
                m_CtrlDevicePropSMMDeviceUnit.viewToData(m_projectProperties)
                && m_CtrlDevicePropSMMDisplay.viewToData(m_projectProperties)
                && m_CtrlDevicePropSMMAuxSensor.viewToData(m_projectProperties));
        }
        #endregion

        #region Implementation

        /// <summary>
        /// Fills the project view in a readable summary. Only called by dataToView();
        /// </summary>
        private void FillPrjView()
        {
            // Clears the rich text box and rebuilds it: a bold file label with SrcText, a date
            // line, then each control's own section in the order device unit, display, aux sensor.
            StringLoader strLoader = StringLoader.getInstance();
            float headlinesize = 14;
            float textsize = 12;
            float labelsize = 10;
            Font fontHeadline = new Font("Arial", headlinesize, ((FontStyle.Bold)));
            Font fontCaption = new Font("Arial", textsize);
            Font fontLabel = new Font("Arial", labelsize, ((FontStyle.Bold)));
            Font fontText = new Font("Arial", labelsize);

            this.ExRichTextBoxPrjView.Text = "";
            //label 1 : from file
            this.ExRichTextBoxPrjView.InsertTextAsRtf(strLoader.LoadString("KEY_DLG_DEVICE_PROP_FILE") + ": ", fontLabel);
            this.ExRichTextBoxPrjView.InsertTextAsRtf(this.SrcText + CRLF, fontText);

            //label 3 : date of modification
            this.ExRichTextBoxPrjView.InsertTextAsRtf(strLoader.LoadString("KEY_CSV_DATE") + ": ", fontLabel);
            // The date is the file's last write time when SrcText names an existing file,
            // otherwise the current date; after a device load SrcText is empty, File.Exists is
            // false, and today's date is shown.
            DateTime lastChange = DateTime.Now;
            if (System.IO.File.Exists(this.SrcText))
            {
                lastChange = System.IO.File.GetLastWriteTime(this.SrcText);
            }
            this.ExRichTextBoxPrjView.InsertTextAsRtf(lastChange.ToShortDateString() + CRLF, fontText);

            m_CtrlDevicePropSMMDeviceUnit.FillProjectView(this.ExRichTextBoxPrjView);
            m_CtrlDevicePropSMMDisplay.FillProjectView(this.ExRichTextBoxPrjView);
            m_CtrlDevicePropSMMAuxSensor.FillProjectView(this.ExRichTextBoxPrjView);
        }

        /// <summary>
        /// Serializes m_projectProperties with an XmlSerializer for its runtime type into a string
        /// and stores it as the baseline for HasChanges; it is called after InitView's first fill
        /// and after each successful load or send.
        /// </summary>
        private void CreateChangeDetectionCopy()
        {
            System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(m_projectProperties.GetType());
            System.IO.StringWriter sw = new System.IO.StringWriter();
            ser.Serialize(sw, m_projectProperties);
            // Schreibe Objekt-Inhalt in 'sw'
            m_changeDetectionCopy = sw.GetStringBuilder().ToString();
        }

        /// <summary>
        /// Pushes the controls into m_projectProperties first, then serializes it the same way as
        /// CreateChangeDetectionCopy and compares the two XML strings exactly, so any difference in
        /// the serialized text counts as a change.
        /// </summary>
        protected override bool HasChanges()
        {
            bool hasChanges = false;
            if (this.viewToData())
            {
                System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(m_projectProperties.GetType());
                System.IO.StringWriter sw = new System.IO.StringWriter();
                ser.Serialize(sw, m_projectProperties);
                // Schreibe Objekt-Inhalt in 'sw'
                String newSwString = sw.GetStringBuilder().ToString();
                hasChanges = !m_changeDetectionCopy.Equals(newSwString);
            }
            else
            {
                // viewToData may have stopped partway, leaving m_projectProperties only partly
                // updated, so no comparison is attempted.
                hasChanges = true;   // will fail at save anyway, so assume changes
            }
            return hasChanges;
        }
        #endregion
    }
}
