/*
 * Edits one set of SMP project properties through five tab controls. It loads that object from a
 * local file, from the device's current project, or from a file in a device directory, and writes
 * it to an .scpd file or to a device directory. dataToView pushes the object into every tab
 * control that is already hosted; viewToData reads it back and stops at the first control that
 * returns false. After each successful load or save, an XML snapshot is stored, and HasChanges
 * compares a fresh serialization against it. Device operations get a connection from
 * OpenSMPConnection and close it themselves before returning.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ZenraVex.Utilities;
using ZenraVex.DataClasses;
using System.IO;
using System.Drawing;
using System.Xml.Serialization;

namespace ZenraVex.ViewClasses
{
    public class DlgDevicePropertiesSMP : DlgDevicePropertiesBase
    {
        /// <summary>
        /// The single properties instance shared by all tabs. Each load replaces it, so every
        /// dataToView, viewToData and save call passes the instance current at that moment.
        /// </summary>
        private SMPProjectProperties m_ProjectProperties = new SMPProjectProperties();
        private CtrlDevicePropSMPProject m_CtrlDevicePropSMPProject;
        private CtrlDevicePropSMPUnitDisplay m_CtrlDevicePropSMPUnitDisplay;
        private CtrlDevicePropSMPRecord m_CtrlDevicePropSMPRecord;
        private CtrlDevicePropSMPMemory m_CtrlDevicePropSMPMemory;
        private CtrlDevicePropSMPAuxSensor m_CtrlDevicePropSMPAuxSensor;
        /// <summary>
        /// XML text of m_ProjectProperties as of the last load or save. It stays null until
        /// InitView calls CreateChangeDetectionCopy.
        /// </summary>
        private string m_changeDetectionCopy = null;

        public DlgDevicePropertiesSMP()
        {
        }

        protected override void InitView()
        {
            // Sets the help keyword for the dialog and builds the five tab controls. It adds the
            // source and destination entries in the order that the switch cases of
            // LoadSrcComboEntry and SendDestComboEntry expect, then shows the initial data.
            helpProvider.SetHelpKeyword(this, "MESSGERAET_GERAETEEINSTELLUNGEN_VERWALTEN_HM3.htm");

            StringLoader loader = StringLoader.getInstance();
            m_CtrlDevicePropSMPProject = new CtrlDevicePropSMPProject();
            m_CtrlDevicePropSMPUnitDisplay = new CtrlDevicePropSMPUnitDisplay();
            m_CtrlDevicePropSMPRecord = new CtrlDevicePropSMPRecord();
            m_CtrlDevicePropSMPMemory = new CtrlDevicePropSMPMemory();
            m_CtrlDevicePropSMPAuxSensor = new CtrlDevicePropSMPAuxSensor();

            // The device name is formatted into every combo entry text. The source entries are 0
            // file, 1 current device project and 2 file in a device directory.
            string SMP = loader.LoadString("KEY_SMP");
            AddSrcComboEntry(string.Format(loader.LoadString("KEY_DLG_DEVICE_PROP_FILE_PROP_MEASURE"), SMP));
            AddSrcComboEntry(string.Format(loader.LoadString("KEY_DLG_DEVICE_PROP_DEVICE_CURRENT"), SMP));
            AddSrcComboEntry(string.Format(loader.LoadString("KEY_DLG_DEVICE_PROP_DEVICE_FILE"), SMP));
            // The current-device entry is preselected as the default source.
            SelectSrcComboEntry(1);

            // The destination entries are 0 local .scpd file, 1 device FLASH, 2 device SD and 3
            // device USB, matching the cases in SendDestComboEntry.
            AddDestComboEntry(string.Format(loader.LoadString("KEY_DLG_DEVICE_PROP_FILE_PROP"), SMP));
            AddDestComboEntry(string.Format(loader.LoadString("KEY_DLG_DEVICE_PROP_DEVICE_DIR_DEVICE"), SMP));
            AddDestComboEntry(string.Format(loader.LoadString("KEY_DLG_DEVICE_PROP_DEVICE_DIR_SD"), SMP));
            AddDestComboEntry(string.Format(loader.LoadString("KEY_DLG_DEVICE_PROP_DEVICE_DIR_USB"), SMP));
            SelectDestComboEntry(0);

            // Each page is inserted at position 0, so the page added last comes first. The
            // resulting order is Project, Unit display, Record, Memory, Aux sensor.
            TabPage tab = new TabPage(loader.LoadString("KEY_DLG_DEVICE_PROP_AUX_SENS"));
            tab.Controls.Add(m_CtrlDevicePropSMPAuxSensor);
            // Controls[0] is the control just added, because each TabPage is new and holds only
            // that one control.
            tab.Controls[0].Dock = DockStyle.Fill;
            InsertPage(0, tab);

            tab = new TabPage(loader.LoadString("KEY_DLG_DEVICE_PROP_MEM"));
            tab.Controls.Add(m_CtrlDevicePropSMPMemory);
            tab.Controls[0].Dock = DockStyle.Fill;
            InsertPage(0, tab);

            tab = new TabPage(loader.LoadString("KEY_DLG_DEVICE_PROP_RECORD"));
            tab.Controls.Add(m_CtrlDevicePropSMPRecord);
            tab.Controls[0].Dock = DockStyle.Fill;
            InsertPage(0, tab);

            tab = new TabPage(loader.LoadString("KEY_DLG_DEVICE_PROP_UNIT_DISPLAY"));
            tab.Controls.Add(m_CtrlDevicePropSMPUnitDisplay);
            tab.Controls[0].Dock = DockStyle.Fill;
            InsertPage(0, tab);

            tab = new TabPage(loader.LoadString("KEY_DLG_DEVICE_PROP_PROJECT"));
            tab.Controls.Add(m_CtrlDevicePropSMPProject);
            tab.Controls[0].Dock = DockStyle.Fill;
            InsertPage(0, tab);

            // This runs after all tabs are inserted because dataToView skips any control whose
            // Parent is still null.
            dataToView();

            // The snapshot is taken after the first fill, so HasChanges compares against the state
            // the dialog opened with.
            CreateChangeDetectionCopy();
        }

        protected override void LoadSrcComboEntry(int index)
        {
            // Index 0 loads from a local file chosen by the user; indexes 1 and 2 read from the
            // connected device.
            switch (index)
            {
                case 0:
                    {
                        OpenFileDialog dlg = new OpenFileDialog();
                        // With no current source, the dialog starts in the measurement directory.
                        // Otherwise it starts in the source's folder with its base name
                        // preselected.
                        if (string.IsNullOrEmpty(SrcText))
                        {
                            dlg.InitialDirectory = BasicSettings.getInstance().measureDir;
                        }
                        else
                        {
                            dlg.FileName = System.IO.Path.GetFileNameWithoutExtension(SrcText);
                            dlg.InitialDirectory = System.IO.Path.GetDirectoryName(SrcText);
                        }
                        dlg.Filter = StringLoader.getInstance().LoadString("KEY_FILE_FILTER_SCPD")
                        + "|" + StringLoader.getInstance().LoadString("KEY_FILE_FILTER_ALL_SCP_MEASURE")
                        + "|" + StringLoader.getInstance().LoadString("KEY_FILE_FILTER_SCPO")
                        + "|" + StringLoader.getInstance().LoadString("KEY_FILE_FILTER_SCPM");
                        if (dlg.ShowDialog() == DialogResult.OK)
                        {
                            try
                            {
                                // The extension is compared in lower case, so ".SCPD" also counts
                                // as a properties file. Any other extension is read as a
                                // measurement list.
                                if (System.IO.Path.GetExtension(dlg.FileName).ToLower() == ".scpd")
                                {
                                    m_ProjectProperties = (SMPProjectProperties)SerializationHelper.DeserializeObject(typeof(SMPProjectProperties), dlg.FileName, false, true, true);
                                }
                                else
                                {
                                    MeasurementList measurement_list = (MeasurementList)SerializationHelper.DeserializeObject(typeof(MeasurementList), dlg.FileName, false, true, true);
                                    // An empty list, or a first measurement without SMP
                                    // properties, makes the method return silently. The current
                                    // properties and source text are kept.
                                    if (measurement_list.measurements.Count >= 1 && measurement_list.measurements[0].SMPProjectProperties != null)
                                    {
                                        m_ProjectProperties = measurement_list.measurements[0].SMPProjectProperties;
                                    }
                                    else
                                    {
                                        return;
                                    }
                                }
                                // SrcText is set before dataToView because the preview built by
                                // FillPrjView shows this path and its last write time. viewToData
                                // then runs before the snapshot, so the snapshot holds the same
                                // values HasChanges will later read back from the view.
                                SrcText = dlg.FileName;
                                dataToView();
                                viewToData();
                                CreateChangeDetectionCopy();
                            }
                            catch (Exception ex)
                            {
                                // A deserialization failure leaves the previous properties in
                                // place, because m_ProjectProperties is only assigned after a
                                // successful cast.
                                MessageBox.Show(ex.Message, StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
                            }
                        }
                    }
                    break;
                case 1:
                    LoadPropertiesFromSMP();
                    break;
                case 2:
                    LoadPropertiesFromSMPDirectory();
                    break;
            }
        }

        protected override void SendDestComboEntry(int index)
        {
            // Index 0 saves to a local .scpd file; indexes 1 to 3 send to a device directory.
            switch (index)
            {
                case 0:
                    {
                        SaveFileDialog dlg = new SaveFileDialog();
                        // The suggested file name is the source's base name, so "C:\m\a.scpd"
                        // gives "a". After a device load SrcText is "", which gives an empty name,
                        // and the project Name is used instead.
                        string filename_without_ext = System.IO.Path.GetFileNameWithoutExtension(SrcText);

                        if (filename_without_ext.Length == 0)
                        {
                            filename_without_ext = m_ProjectProperties.Name;
                        }

                        if (string.IsNullOrEmpty(SrcText))
                        {
                            dlg.InitialDirectory = BasicSettings.getInstance().measureDir;
                        }
                        else
                        {
                            dlg.InitialDirectory = System.IO.Path.GetDirectoryName(SrcText);
                        }
                        dlg.FileName = filename_without_ext;
                        dlg.Filter = StringLoader.getInstance().LoadString("KEY_FILE_FILTER_SCPD");
                        if (dlg.ShowDialog() == DialogResult.OK)
                        {
                            // On success the saved file becomes the new source, and the snapshot
                            // marks the saved state as unchanged.
                            SerializationHelper.SerializeObject(m_ProjectProperties, dlg.FileName, true, false);
                            SrcText = dlg.FileName;
                            CreateChangeDetectionCopy();
                        }
                    }
                    break;
                case 1: //Projects/FLASH
                    SendPropertiesToSMPDevice("Projects/FLASH");
                    break;
                case 2: //Projects/SD
                    SendPropertiesToSMPDevice("Projects/SD");
                    break;
                case 3: //Projects/USB
                    SendPropertiesToSMPDevice("Projects/USB");
                    break;
            }
        }

        protected override void PageSelected(int index)
        {
            // Edits from all tab controls are written into the object first, then every tab and
            // the preview are redrawn from it, so a value changed on one tab shows up everywhere.
            // dataToView runs whatever viewToData returns.
            viewToData();
            dataToView();
        }

        protected override void dataToView()
        {
            // DestText gets the project name, and SendPropertiesToSMPDevice later takes the device
            // file name from it.
            DestText = m_ProjectProperties.Name;

            // A control not yet placed in a tab page has no Parent and is skipped. This matters
            // while InitView is still building the pages.
            if (m_CtrlDevicePropSMPProject.Parent != null)
            {
                m_CtrlDevicePropSMPProject.dataToView(m_ProjectProperties);
            }
            if (m_CtrlDevicePropSMPUnitDisplay.Parent != null)
            {
                m_CtrlDevicePropSMPUnitDisplay.dataToView(m_ProjectProperties);
            }
            if (m_CtrlDevicePropSMPRecord.Parent != null)
            {
                m_CtrlDevicePropSMPRecord.dataToView(m_ProjectProperties);
            }
            if (m_CtrlDevicePropSMPMemory.Parent != null)
            {
                m_CtrlDevicePropSMPMemory.dataToView(m_ProjectProperties);
            }
            if (m_CtrlDevicePropSMPAuxSensor.Parent != null)
            {
                m_CtrlDevicePropSMPAuxSensor.dataToView(m_ProjectProperties);
            }
            // The preview is rebuilt only when the project control is hosted.
            if (m_CtrlDevicePropSMPProject.Parent != null)
            {
                if (m_CtrlDevicePropSMPProject.Parent != null)
                {
                    FillPrjView();
                }
            }
        }

        protected override bool viewToData()
        {
            // The && chain stops at the first control that returns false. Controls after it, in
            // the order Project, Unit display, Record, Memory, Aux sensor, are then not read into
            // the object.
            return  m_CtrlDevicePropSMPProject.viewToData(m_ProjectProperties) &&
                    m_CtrlDevicePropSMPUnitDisplay.viewToData(m_ProjectProperties) &&
                    m_CtrlDevicePropSMPRecord.viewToData(m_ProjectProperties) &&
                    m_CtrlDevicePropSMPMemory.viewToData(m_ProjectProperties) &&
                    m_CtrlDevicePropSMPAuxSensor.viewToData(m_ProjectProperties);
        }


        /// <summary>
        /// Fills the settings into the preview window
        /// </summary>
        private void FillPrjView()
        {
            // Clears the preview and writes a header with the source path and date. Each tab
            // control then appends its own section in tab order.
            StringLoader loader = StringLoader.getInstance();

            System.Drawing.Font head1 = new System.Drawing.Font("Arial", 14f, FontStyle.Bold);
            System.Drawing.Font head2 = new System.Drawing.Font("Arial", 12f, FontStyle.Regular);
            System.Drawing.Font head3 = new System.Drawing.Font("Arial", 10f, FontStyle.Bold);
            System.Drawing.Font text = new System.Drawing.Font("Arial", 10f, FontStyle.Regular);

            this.ExRichTextBoxPrjView.Text = "";

            this.ExRichTextBoxPrjView.InsertTextAsRtf(loader.LoadString("KEY_DLG_DEVICE_PROP_FILE") + ": ", head3);
            this.ExRichTextBoxPrjView.InsertTextAsRtf(SrcText + CRLF, text);
            this.ExRichTextBoxPrjView.InsertTextAsRtf(loader.LoadString("KEY_CSV_DATE") + ": ", head3);

            // The date is the source file's last write time when SrcText names an existing file.
            // Otherwise, for example after a device load that set SrcText to "", it is today's
            // date.
            DateTime moddate = DateTime.Now;
            if (File.Exists(SrcText))
            {
                moddate = File.GetLastWriteTime(SrcText);
            }

            this.ExRichTextBoxPrjView.InsertTextAsRtf(moddate.ToShortDateString() + CRLF, text);

            m_CtrlDevicePropSMPProject.FillProjectView(ExRichTextBoxPrjView);
            m_CtrlDevicePropSMPUnitDisplay.FillProjectView(ExRichTextBoxPrjView);
            m_CtrlDevicePropSMPRecord.FillProjectView(ExRichTextBoxPrjView);
            m_CtrlDevicePropSMPMemory.FillProjectView(ExRichTextBoxPrjView);
            m_CtrlDevicePropSMPAuxSensor.FillProjectView(ExRichTextBoxPrjView);
        }

        /// <summary>
        /// The whole object is serialized to XML text, so a difference in any serialized property,
        /// including the checksum field, counts as a change.
        /// </summary>
        private void CreateChangeDetectionCopy()
        {
            XmlSerializer serializer = new XmlSerializer(m_ProjectProperties.GetType());
            StringWriter writer = new StringWriter();
            serializer.Serialize(writer, m_ProjectProperties);
            m_changeDetectionCopy = writer.GetStringBuilder().ToString();
        }

        protected override bool HasChanges()
        {
            // If any control rejects its input in viewToData, the dialog reports changes without
            // comparing. Otherwise the current XML is compared with the stored snapshot.
            bool changed = false;
            if (viewToData())
            {
                XmlSerializer serializer = new XmlSerializer(m_ProjectProperties.GetType());
                StringWriter writer = new StringWriter();
                serializer.Serialize(writer, m_ProjectProperties);
                string changeDetectionCopyNow = writer.GetStringBuilder().ToString();
                changed = !m_changeDetectionCopy.Equals(changeDetectionCopyNow);
            }
            else
            {
                changed = true;
            }

            return changed;
        }

        private ZenraVex.Communication.SMPConnection OpenSMPConnection()
        {
            // Asks the MDI parent for the selected device, passing the SMP device type. It returns
            // null when no device is chosen, and also after reporting a failed Open. On failure it
            // shows the device's last error if one exists, else a generic message. Callers only
            // check for null and must Close a returned connection.
            ZenraVex.Communication.DeviceInfo device = MDIParent.DetermineSelectedDevice(ZenraVex.Communication.DeviceInfo.DeviceType.SMP, ZenraVex.Communication.DeviceInfo.DeviceType.unkown);

            if (device == null)
            {
                return null;
            }

            ZenraVex.Communication.SMPConnection connection = new ZenraVex.Communication.SMPConnection();
            if (connection.Open(device) != ZenraVex.Communication.ConnectionStatus.OK)
            {
                if (connection.GetLastReceivedError() != null)
                {
                    System.Windows.Forms.MessageBox.Show(connection.GetLastReceivedError());
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show(ZenraVex.Utilities.StringLoader.getInstance().LoadString("KEY_ERROR_OPEN_CONNECTION"), ZenraVex.Utilities.StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
                }
                return null;
            }

            return connection;
        }

        private void LoadPropertiesFromSMPDirectory()
        {
            ZenraVex.Communication.SMPConnection connection = OpenSMPConnection();
            if (connection == null)
            {
                return;
            }

            //Read Directory above
            string[] dirs = { "Projects/FLASH", "Projects/SD", "Projects/USB", "Measurements/FLASH", "Measurements/SD", "Measurements/USB" };
            string[] filelist = { };

            List<string> total_filelist = new List<string>();

            foreach (string dir in dirs)
            {
                filelist = null;
                if (connection.ReceiveFileList(dir, out filelist) != ZenraVex.Communication.ConnectionStatus.OK)
                {
                    connection.Close();

                    string strError = connection.GetLastReceivedError();
                    string strErrorTitle = ZenraVex.Utilities.StringLoader.getInstance().LoadString("KEY_ERROR_READ_DIRECTORY");
                    if (!string.IsNullOrEmpty(strError))
                    {
                        strErrorTitle += ": ";
                        strErrorTitle += strError;
                    }
                    System.Windows.Forms.MessageBox.Show(strErrorTitle, ZenraVex.Utilities.StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
                    return;
                }
                foreach (string s in filelist)
                {
                    // Each name is prefixed with its directory, so "a.scpd" in "Projects/SD"
                    // becomes "Projects/SD/a.scpd". An index into total_filelist then gives the
                    // full device path.
                    total_filelist.Add(dir + '/' + s);
                }
            }

            if (total_filelist.Count == 0)
            {
                connection.Close();
                System.Windows.Forms.MessageBox.Show(StringLoader.getInstance().LoadString("KEY_ERROR_NO_DATASETS"), ZenraVex.Utilities.StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
                return;
            }

            //Display Measurementselect
            DlgDeviceReadOut dlg = new DlgDeviceReadOut(total_filelist, null, true);
            // Cancelling the selection dialog closes the connection and keeps the current
            // properties.
            if (DialogResult.OK != dlg.ShowDialog(this))
            {
                connection.Close();
                return;
            }

            //Receive Data from SMP
            int[] selectedMeasurements = dlg.GetSelectedMeasurements();
            if (selectedMeasurements == null || selectedMeasurements.Length == 0)
            {
                connection.Close();
                return;
            }
            // Only the first selected entry is loaded, even when several are selected.
            int nIndex = (int)selectedMeasurements.GetValue(0);

            String readBuffer;
            if (connection.ReceiveFile(total_filelist[nIndex], out readBuffer) == ZenraVex.Communication.ConnectionStatus.OK)
            {
                try
                {
                    // As with local files, the extension decides between a properties file and a
                    // measurement list, which yields the first measurement's SMP properties.
                    if (System.IO.Path.GetExtension(total_filelist[nIndex]).ToLower() == ".scpd")
                    {
                        m_ProjectProperties = (SMPProjectProperties)SerializationHelper.DeserializeObject(typeof(SMPProjectProperties), readBuffer, true);
                    }
                    else
                    {
                        MeasurementList measurement_list = null;
                        measurement_list = (MeasurementList)SerializationHelper.DeserializeObject(typeof(MeasurementList), readBuffer, true);
                        if (measurement_list.measurements[0].SMPProjectProperties == null)
                        {
                            connection.Close();
                            return;
                        }
                        m_ProjectProperties = measurement_list.measurements[0].SMPProjectProperties;
                    }
                    // The source path is cleared because the data has no local file. The preview
                    // then shows an empty name with today's date, and a later save suggests the
                    // project Name.
                    SrcText = "";
                    dataToView();
                    viewToData();
                    CreateChangeDetectionCopy();
                }
                catch (Exception e)
                {
                    connection.Close();
                    MessageBox.Show(e.Message, ZenraVex.Utilities.StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
                    return;
                }
            }

            connection.Close();
        }

        private void LoadPropertiesFromSMP()
        {
            ZenraVex.Communication.SMPConnection connection = OpenSMPConnection();
            if (connection == null)
            {
                return;
            }

            String readBuffer;
            // Always reads the device's current project from a fixed path. A failure can show two
            // message boxes: first the device error, when there is one, then the generic read
            // error.
            if (connection.ReceiveFile("Projects/Current/Project.xml", out readBuffer) != ZenraVex.Communication.ConnectionStatus.OK)
            {
                connection.Close();
                if (connection.GetLastReceivedError() != null)
                {
                    System.Windows.Forms.MessageBox.Show(connection.GetLastReceivedError(), ZenraVex.Utilities.StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
                }
                System.Windows.Forms.MessageBox.Show(ZenraVex.Utilities.StringLoader.getInstance().LoadString("KEY_ERROR_READ_PROPERTIES"), ZenraVex.Utilities.StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
                return;
            }

            // The connection is only needed for the transfer, so it is closed before parsing. A
            // parse error therefore only needs a message.
            connection.Close();

            try
            {
                m_ProjectProperties = (SMPProjectProperties)SerializationHelper.DeserializeObject(typeof(SMPProjectProperties), readBuffer, true);
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(e.Message, ZenraVex.Utilities.StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
                return;
            }

            SrcText = "";
            dataToView();
            viewToData();
            CreateChangeDetectionCopy();
        }

        private void SendPropertiesToSMPDevice(string dir_key)
        {
            String writeName;
            // The current-project path is written as given. Any other key is a directory, and the
            // file name comes from DestText. For example, "Projects/SD" with DestText "Test1"
            // gives "Projects/SD//Test1.scpd".
            if (dir_key == "Projects/Current/Project.xml")
            {
                writeName = dir_key;
            }
            else
            {
                String basefilename = System.IO.Path.GetFileNameWithoutExtension(DestText);
                // An empty name stops the send before any connection is opened.
                if (basefilename.Length <= 0)
                {
                    MessageBox.Show(StringLoader.getInstance().LoadString("KEY_ERROR_FILENAME_NOT_DEFINED"), ZenraVex.Utilities.StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
                    return;
                }
                writeName = dir_key + "//" + basefilename + ".scpd";
            }

            ZenraVex.Communication.SMPConnection connection = OpenSMPConnection();
            if (connection == null)
            {
                return;
            }

            // calculate checksum always before sending
            m_ProjectProperties.cs = SerializationHelper.calcCS(m_ProjectProperties);
            // The checksum is stored in the object itself, so it is part of the sent text and of
            // the snapshot taken after a successful send.
            String writeBuffer = SerializationHelper.SerializeObject(m_ProjectProperties);
            if (connection.SendFile(writeName, writeBuffer) != ZenraVex.Communication.ConnectionStatus.OK)
            {
                connection.Close();
                if (connection.GetLastReceivedError() != null)
                {
                    System.Windows.Forms.MessageBox.Show(connection.GetLastReceivedError(), ZenraVex.Utilities.StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
                }
                System.Windows.Forms.MessageBox.Show(ZenraVex.Utilities.StringLoader.getInstance().LoadString("KEY_ERROR_WRITE_PROPERTIES"), ZenraVex.Utilities.StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
                return;
            }

            connection.Close();

            // After a successful send, the sent state counts as unchanged for HasChanges.
            CreateChangeDetectionCopy();
        }

    }

}
