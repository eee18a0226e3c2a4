/*
 * Edits one SME recording project. The source and destination combos both pick either a .sced file
 * (entry 0) or one of ten device slots (entry n + 1). A load replaces m_projectProperties,
 * rebuilds the project page from it and takes an XML snapshot. A save writes the same object and
 * takes the snapshot again. HasChanges compares a fresh snapshot with the last one, so every
 * successful load or save must end with CreateChangeDetectionCopy. CtrlDevicePropSMEProject builds
 * its editors anew on each dataToView and copies them back into the shared ProjectProperties
 * object in place.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using Khendys.Controls;
using ZenraVex.Communication;
using ZenraVex.DataClasses;
using ZenraVex.Utilities;

namespace ZenraVex.ViewClasses
{
    /// <summary>
    /// Device properties of a SME: its recording project (name, mode, data format, rate,
    /// pre-trigger, trigger, auto ready; the inputs are shown), loaded from and saved to a file
    /// (.sced) or the device's project slot (CommandGetProjectProperties /
    /// CommandSetProjectProperties).
    /// </summary>
    public class DlgDevicePropertiesSME : DlgDevicePropertiesBase
    {
        /// <summary>
        /// The one project the dialog edits: a load replaces it, the page writes into it in place,
        /// and a save sends or serializes it as it stands.
        /// </summary>
        private ProjectProperties m_projectProperties = new ProjectProperties();
        private CtrlDevicePropSMEProject m_CtrlDevicePropSMEProject = new CtrlDevicePropSMEProject();
        /// <summary>
        /// XML of m_projectProperties at the last load or save; InitView takes the first one, so it
        /// is never null when HasChanges runs.
        /// </summary>
        private string m_changeDetectionCopy;
        /// <summary>
        /// A slot is sent as one ASCII digit, so there are at most ten.
        /// </summary>
        private const int m_slotCount = 10;

        public DlgDevicePropertiesSME()
        {
        }

        protected override void InitView()
        {
            helpProvider.SetHelpKeyword(this, "MESSGERAET_GERAETEEINSTELLUNGEN_VERWALTEN_HM2.htm");
            StringLoader loader = StringLoader.getInstance();
            string device = loader.LoadString("KEY_SME");
            // Entry 0 is a file, entry n + 1 the device's project slot n (slot 0: the project the
            // device records with).
            AddSrcComboEntry(string.Format(loader.LoadString("KEY_DLG_DEVICE_PROP_FILE_PROP"), device));
            // Source and destination combos are filled in the same order, so an index means the
            // same place in LoadSrcComboEntry and SendDestComboEntry.
            AddDestComboEntry(string.Format(loader.LoadString("KEY_DLG_DEVICE_PROP_FILE_PROP"), device));
            for (int slot = 0; slot < m_slotCount; slot++)
            {
                // Only the slot equal to eReceiveProject gets the current-project label; every
                // other slot is numbered, e.g. slot 3 becomes combo entry 4.
                string entry = slot == ProjectPropertyType.eReceiveProject
                    ? string.Format(loader.LoadString("KEY_DLG_DEVICE_PROP_DEVICE_CURRENT"), device)
                    : string.Format(loader.LoadString("KEY_DLG_DEVICE_PROP_SME_SLOT"), device, slot);
                AddSrcComboEntry(entry);
                AddDestComboEntry(entry);
            }
            // Index 1 is slot 0, so both combos start on the device rather than on a file.
            SelectSrcComboEntry(1);
            SelectDestComboEntry(1);
            // The project page fills its own tab and is inserted as the first page.
            TabPage tab = new TabPage(loader.LoadString("KEY_DLG_DEVICE_PROP_PROJECT"));
            tab.Controls.Add(m_CtrlDevicePropSMEProject);
            tab.Controls[0].Dock = DockStyle.Fill;
            InsertPage(0, tab);
            DisableDestText();
            // The page must be built before the first snapshot, because viewToData returns true
            // without reading anything until its editors exist.
            dataToView();
            CreateChangeDetectionCopy();
        }

        /// <summary>
        /// Index 0 asks for a .sced file; any other index reads slot index - 1 from the selected
        /// SME. A cancelled or failed load keeps the current project and snapshot.
        /// </summary>
        protected override void LoadSrcComboEntry(int index)
        {
            StringLoader loader = StringLoader.getInstance();
            switch (index)
            {
                case 0:
                    {
                        OpenFileDialog dlg = new OpenFileDialog();
                        // The file dialog starts in the folder of the last file, or in the
                        // measurement folder when there is none.
                        dlg.InitialDirectory = string.IsNullOrEmpty(SrcText) ? BasicSettings.getInstance().measureDir : Path.GetDirectoryName(SrcText);
                        dlg.Filter = loader.LoadString("KEY_FILE_FILTER_SCED");
                        if (dlg.ShowDialog() == DialogResult.OK)
                        {
                            try
                            {
                                // A throwing read skips the assignment, so the previous project
                                // stays; the error text is shown below.
                                m_projectProperties = (ProjectProperties)SerializationHelper.DeserializeObject(typeof(ProjectProperties), dlg.FileName, false, true, true);
                                SrcText = dlg.FileName;
                                dataToView();
                                // Reading the page straight back lets the snapshot match what
                                // HasChanges will read (e.g. a trimmed name), so a project that
                                // was just loaded does not count as changed.
                                viewToData();
                                CreateChangeDetectionCopy();
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show(ex.Message, loader.LoadString("KEY_APPLICATION_TITLE"));
                            }
                        }
                    }
                    break;
                default:
                    {
                        SMEConnection connection = OpenConnection();
                        if (connection == null)
                            return;
                        // Combo entry n + 1 is slot n, so index 3 asks for slot 2.
                        CommandGetProjectProperties command = new CommandGetProjectProperties(index - 1);
                        ConnectionStatus status = connection.Send(command);
                        // The connection's major and minor versions are read before Close and
                        // stored on the project, so they become part of the snapshot and of a
                        // later save.
                        int majorVersion = connection.majorVersion;
                        int minorVersion = connection.minorVersion;
                        connection.Close();
                        // A reply with OK status but no properties is reported as a read error
                        // too.
                        if (status != ConnectionStatus.OK || command.properties == null)
                        {
                            MessageBox.Show(loader.LoadString("KEY_ERROR_READ_PROPERTIES"), loader.LoadString("KEY_APPLICATION_TITLE"));
                            return;
                        }
                        m_projectProperties = command.properties;
                        m_projectProperties.majorVersion = majorVersion;
                        m_projectProperties.minorVersion = minorVersion;
                        // With SrcText empty, the summary shows no file and today's date, and a
                        // later save to file starts in the measurement folder under the project
                        // name.
                        SrcText = "";
                        dataToView();
                        viewToData();
                        CreateChangeDetectionCopy();
                    }
                    break;
            }
        }

        /// <summary>
        /// Index 0 saves to a .sced file; any other index writes slot index - 1 on the selected
        /// SME. Only a successful save takes the snapshot again, so failed saves keep the edits
        /// counted as changes.
        /// </summary>
        protected override void SendDestComboEntry(int index)
        {
            StringLoader loader = StringLoader.getInstance();
            switch (index)
            {
                case 0:
                    {
                        SaveFileDialog dlg = new SaveFileDialog();
                        string name = Path.GetFileNameWithoutExtension(SrcText);
                        dlg.InitialDirectory = string.IsNullOrEmpty(SrcText) ? BasicSettings.getInstance().measureDir : Path.GetDirectoryName(SrcText);
                        // After loading a.sced the dialog offers a as the name; after a device
                        // read SrcText is empty, so it offers the project name.
                        dlg.FileName = name.Length > 0 ? name : m_projectProperties.name;
                        dlg.Filter = loader.LoadString("KEY_FILE_FILTER_SCED");
                        if (dlg.ShowDialog() == DialogResult.OK)
                        {
                            // SrcText now names the saved file, so the summary and the next file
                            // dialog refer to it.
                            SerializationHelper.SerializeObject(m_projectProperties, dlg.FileName, true, false);
                            SrcText = dlg.FileName;
                            CreateChangeDetectionCopy();
                        }
                    }
                    break;
                default:
                    {
                        SMEConnection connection = OpenConnection();
                        if (connection == null)
                            return;
                        // The connection is closed before the status is checked, so it is released
                        // after a failed write too.
                        ConnectionStatus status = connection.Send(new CommandSetProjectProperties(index - 1, m_projectProperties));
                        connection.Close();
                        if (status == ConnectionStatus.OK)
                            CreateChangeDetectionCopy();
                        else
                            MessageBox.Show(loader.LoadString("KEY_ERROR_WRITE_PROPERTIES"), loader.LoadString("KEY_APPLICATION_TITLE"));
                    }
                    break;
            }
        }

        /// <summary>
        /// Null (after telling the user) when no SME is chosen or it cannot be opened.
        /// </summary>
        private SMEConnection OpenConnection()
        {
            DeviceInfo device = MDIParent.DetermineSelectedDevice(DeviceInfo.DeviceType.SME, DeviceInfo.DeviceType.unkown);
            if (device == null)
                return null;
            SMEConnection connection = new SMEConnection();
            // A failed open is reported here, and the unopened connection is not returned.
            if (connection.Open(device, 0) != ConnectionStatus.OK)
            {
                MessageBox.Show(StringLoader.getInstance().LoadString("KEY_ERROR_OPEN_CONNECTION"), StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
                return null;
            }
            return connection;
        }

        /// <summary>
        /// If viewToData refuses a number it writes nothing, so the rebuilt editors show the last
        /// stored values.
        /// </summary>
        protected override void PageSelected(int index)
        {
            viewToData();
            dataToView();
        }

        /// <summary>
        /// Rebuilds the page editors from the project, then fills the summary box: the file, a
        /// date, and then the page's own lines.
        /// </summary>
        protected override void dataToView()
        {
            DestText = m_projectProperties.name;
            m_CtrlDevicePropSMEProject.dataToView(m_projectProperties);
            StringLoader loader = StringLoader.getInstance();
            Font label = new Font("Arial", 10f, FontStyle.Bold);
            Font text = new Font("Arial", 10f);
            // Clearing the box first keeps repeated calls from stacking a second summary under the
            // first.
            ExRichTextBoxPrjView.Text = "";
            ExRichTextBoxPrjView.InsertTextAsRtf(loader.LoadString("KEY_DLG_DEVICE_PROP_FILE") + ": ", label);
            ExRichTextBoxPrjView.InsertTextAsRtf(SrcText + CRLF, text);
            ExRichTextBoxPrjView.InsertTextAsRtf(loader.LoadString("KEY_CSV_DATE") + ": ", label);
            // Shows the file's last write time only when SrcText names an existing file; after a
            // device read SrcText is empty, so it shows the current time.
            DateTime date = File.Exists(SrcText) ? File.GetLastWriteTime(SrcText) : DateTime.Now;
            ExRichTextBoxPrjView.InsertTextAsRtf(date.ToShortDateString() + CRLF, text);
            m_CtrlDevicePropSMEProject.FillProjectView(ExRichTextBoxPrjView);
        }

        protected override bool viewToData()
        {
            // True when every number was accepted and stored; on false the project is left exactly
            // as it was.
            return m_CtrlDevicePropSMEProject.viewToData(m_projectProperties);
        }

        /// <summary>
        /// Fields that are not on the page, such as the versions set by a device read, also take
        /// part in the comparison.
        /// </summary>
        private string Snapshot()
        {
            XmlSerializer serializer = new XmlSerializer(m_projectProperties.GetType());
            StringWriter writer = new StringWriter();
            serializer.Serialize(writer, m_projectProperties);
            return writer.ToString();
        }

        private void CreateChangeDetectionCopy()
        {
            m_changeDetectionCopy = Snapshot();
        }

        protected override bool HasChanges()
        {
            // Entries the page refuses count as changes, so they are not dropped without asking.
            return !viewToData() || m_changeDetectionCopy != Snapshot();
        }

        /// <summary>
        /// The page of the SME project.
        /// </summary>
        private class CtrlDevicePropSMEProject : CtrlDevicePropPage
        {
            /// <summary>
            /// These editors are created anew on every dataToView; m_name stays null until the
            /// first call, and the other methods test it for that.
            /// </summary>
            private TextBox m_name, m_rate, m_preTrigger, m_triggerLevel;
            private ComboBox m_recMode, m_dataFormat, m_rateUnit, m_timeUnit, m_triggerInput, m_triggerSlope, m_autoReady;
            private TextBox m_inputs;

            public void dataToView(ProjectProperties p)
            {
                // All rows are removed and created again, so the fields below always point at the
                // newest editors.
                ClearRows("KEY_DLG_DEVICE_PROP_PROJECT", 3);
                AddRow("KEY_DLG_DEVICE_PROP_NAME", m_name = NewText(p.name));
                m_name.MaxLength = 16;
                AddRow("KEY_DLG_DEVICE_PROP_REC_PROJECT", m_recMode = NewEnumCombo(p.recMode));
                AddRow("KEY_DLG_DEVICE_PROP_DATA_FORMAT", m_dataFormat = NewEnumCombo(p.recDataFormat));
                AddRow("KEY_DLG_DEVICE_PROP_RECORD_RATE", m_rate = NewNumber(p.recRate), m_rateUnit = NewEnumCombo(p.recRateUnit));
                AddRow("KEY_REC_PROP_TRIGGER_PRETRIGGER", m_preTrigger = NewNumber(p.recPreTrigger), m_timeUnit = NewEnumCombo(p.recTimeUnit));
                AddRow("KEY_DLG_DEVICE_PROP_TRIGGER_INPUT", m_triggerInput = NewEnumCombo(p.recTriggerInput), m_triggerSlope = NewEnumCombo(p.recTriggerSlope));
                AddRow("KEY_DLG_DEVICE_PROP_TRIGGER_LEVEL", m_triggerLevel = NewNumber(p.recTriggerLevel));
                AddRow("KEY_AUTO_READY", m_autoReady = NewEnumCombo(p.recAutoReady));
                string inputs = "";
                // Null entries are skipped; every other input gives one line, e.g. name In1, pFS
                // 10, pUnit A, tFS 5, tUnit B and auxValUnit C give "In1: 10 A, 5 B, C".
                foreach (InputDescription input in p.inputDescriptions)
                {
                    if (input != null)
                        inputs += string.Format("{0}: {1} {2}, {3} {4}, {5}", input.name, input.pFS, input.pUnit, input.tFS, input.tUnit, input.auxValUnit) + CRLF;
                }
                // The inputs are only shown: viewToData never reads this box back.
                m_inputs = NewText(inputs, true);
                m_inputs.Multiline = true;
                m_inputs.Height = 70;
                AddRow("KEY_DLG_DEVICE_PROP_INPUT", m_inputs);
                table.SetColumnSpan(m_inputs, 2);
            }

            public bool viewToData(ProjectProperties p)
            {
                // Before the page is built there is nothing to read, and the project counts as
                // accepted.
                if (m_name == null)
                    return true;
                // Rate and pre-trigger are sent as 16-bit numbers.
                double rate, preTrigger, level;
                // All three numbers are checked before any field is written. With the bounds
                // passed here, the rate must lie between 1 and 65535 and the pre-trigger between 0
                // and 65535, while the level has no practical bound.
                if (!ReadNumber(m_rate, 1, 65535, out rate) || !ReadNumber(m_preTrigger, 0, 65535, out preTrigger)
                    || !ReadNumber(m_triggerLevel, double.MinValue, double.MaxValue, out level))
                    return false;
                p.name = m_name.Text.Trim();
                p.recMode = EnumValue<ProjectProperties.RecMode>(m_recMode);
                p.recDataFormat = EnumValue<ProjectProperties.RecDataFormat>(m_dataFormat);
                // Rate, pre-trigger and level are written only when Edited reports their editor;
                // otherwise the stored value stays exactly as loaded.
                if (Edited(m_rate))
                    p.recRate = Math.Round(rate);
                p.recRateUnit = EnumValue<ProjectProperties.RecRateUnit>(m_rateUnit);
                if (Edited(m_preTrigger))
                    p.recPreTrigger = Math.Round(preTrigger);
                p.recTimeUnit = EnumValue<ProjectProperties.RecTimeUnit>(m_timeUnit);
                p.recTriggerInput = EnumValue<ProjectProperties.RecTriggerInput>(m_triggerInput);
                p.recTriggerSlope = EnumValue<ProjectProperties.RecTriggerSlope>(m_triggerSlope);
                if (Edited(m_triggerLevel))
                    p.recTriggerLevel = level;
                p.recAutoReady = EnumValue<ProjectProperties.RecAutoReady>(m_autoReady);
                return true;
            }

            /// <summary>
            /// Appends the texts the editors show now, not the stored values; does nothing before
            /// the page is built.
            /// </summary>
            public void FillProjectView(ExRichTextBox box)
            {
                if (m_name == null)
                    return;
                AppendHead(box, "KEY_DLG_DEVICE_PROP_PROJECT");
                AppendLine(box, "KEY_DLG_DEVICE_PROP_NAME", m_name.Text);
                AppendLine(box, "KEY_DLG_DEVICE_PROP_REC_PROJECT", m_recMode.Text);
                AppendLine(box, "KEY_DLG_DEVICE_PROP_DATA_FORMAT", m_dataFormat.Text);
                AppendLine(box, "KEY_DLG_DEVICE_PROP_RECORD_RATE", m_rate.Text + " " + m_rateUnit.Text);
                AppendLine(box, "KEY_REC_PROP_TRIGGER_PRETRIGGER", m_preTrigger.Text + " " + m_timeUnit.Text);
                AppendLine(box, "KEY_DLG_DEVICE_PROP_TRIGGER_INPUT", m_triggerInput.Text + " " + m_triggerSlope.Text);
                AppendLine(box, "KEY_DLG_DEVICE_PROP_TRIGGER_LEVEL", m_triggerLevel.Text);
                AppendLine(box, "KEY_AUTO_READY", m_autoReady.Text);
                // The inputs start on a new line because the box holds one line per input.
                AppendLine(box, "KEY_DLG_DEVICE_PROP_INPUT", CRLF + m_inputs.Text);
            }
        }
    }
}
