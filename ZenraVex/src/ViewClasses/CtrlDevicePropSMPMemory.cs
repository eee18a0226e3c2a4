/*
 * Shows how an SMP device stores a recording and its remote transmission rate, and writes the
 * values back after range checks. The record-rate box stays enabled only while the record kind is
 * by rate. The same enabled state decides whether FillProjectView prints the record rate.
 */
using System;
using System.Windows.Forms;
using Khendys.Controls;
using ZenraVex.DataClasses;

namespace ZenraVex.ViewClasses
{
    /// <summary>
    /// Page of the SMP device properties: how the device stores a recording (data format, record
    /// by rate or by a number of points, record rate) and the remote transmission rate.
    /// </summary>
    public class CtrlDevicePropSMPMemory : CtrlDevicePropPage
    {
        private ComboBox m_dataFormat, m_record;
        private TextBox m_recordRate, m_remoteTransRate;

        public CtrlDevicePropSMPMemory()
        {
            Name = "CtrlDevicePropSMPMemory";
        }

        // data -> view
        public void dataToView(SMPProjectProperties projectProperties)
        {
            ClearRows("KEY_DLG_DEVICE_PROP_MEM", 2);
            AddRow("KEY_DLG_DEVICE_PROP_DATA_FORMAT", m_dataFormat = NewEnumCombo(projectProperties.DataFormat));
            AddRow("KEY_DLG_DEVICE_PROP_RECORD_TYPE", m_record = NewEnumCombo(projectProperties.Record));
            AddRow("KEY_DLG_DEVICE_PROP_RECORD_RATE", m_recordRate = NewNumber(projectProperties.RecordRate));
            AddRow("KEY_DLG_DEVICE_PROP_REMOTE_RATE_MS", m_remoteTransRate = NewNumber(projectProperties.RemoteTransRate));
            // The rate only counts when the record is by rate.
            m_record.SelectedIndexChanged += delegate { m_recordRate.Enabled = EnumValue<SMPProjectProperties.RecordType>(m_record) == SMPProjectProperties.RecordType.eRate; };
            // The handler runs only when the selection changes, so the state for the loaded record
            // kind is set here.
            m_recordRate.Enabled = projectProperties.Record == SMPProjectProperties.RecordType.eRate;
        }

        // view -> data
        public bool viewToData(SMPProjectProperties projectProperties)
        {
            // Until dataToView has run the fields are null, and nothing is read or written.
            if (m_dataFormat == null)
                return true;
            double recordRate, remoteRate;
            // The record rate must lie between 0.001 and 1e9, and the remote rate between 1 and
            // uint.MaxValue. Either failure ends the save before any write.
            if (!ReadNumber(m_recordRate, 0.001, 1e9, out recordRate) || !ReadNumber(m_remoteTransRate, 1, uint.MaxValue, out remoteRate))
                return false;
            // The remote rate must also be whole, so the cast below drops no fraction: 250 is
            // stored as 250, while 2.5 is refused.
            if (remoteRate != Math.Floor(remoteRate))
                return Refuse(m_remoteTransRate, ZenraVex.Utilities.StringLoader.getInstance().LoadString("KEY_DLG_DEVICE_PROP_INVALID_WHOLE_NUMBER"));
            projectProperties.DataFormat = EnumValue<SMPProjectProperties.DataFormatType>(m_dataFormat);
            projectProperties.Record = EnumValue<SMPProjectProperties.RecordType>(m_record);
            // An untouched rate keeps its stored value rather than the one parsed from its text.
            if (Edited(m_recordRate))
                projectProperties.RecordRate = recordRate;
            projectProperties.RemoteTransRate = (uint)remoteRate;
            return true;
        }

        public void FillProjectView(ExRichTextBox exRichTextBox)
        {
            if (m_dataFormat == null)
                return;
            AppendHead(exRichTextBox, "KEY_DLG_DEVICE_PROP_MEM");
            AppendLine(exRichTextBox, "KEY_DLG_DEVICE_PROP_DATA_FORMAT", m_dataFormat.Text);
            AppendLine(exRichTextBox, "KEY_DLG_DEVICE_PROP_RECORD_TYPE", m_record.Text);
            if (m_recordRate.Enabled)
                AppendLine(exRichTextBox, "KEY_DLG_DEVICE_PROP_RECORD_RATE", m_recordRate.Text);
            AppendLine(exRichTextBox, "KEY_DLG_DEVICE_PROP_REMOTE_RATE_MS", m_remoteTransRate.Text);
        }
    }
}
