/*
 * Shows an SMM project's recording project and data format as enum combos, next to a read-only
 * text for the CAN variant passed to the constructor. Only the two combos are written back. The
 * CAN text is built from the constructor values, not from the project, and is never stored.
 */
using System;
using System.Windows.Forms;
using Khendys.Controls;
using ZenraVex.DataClasses;

namespace ZenraVex.ViewClasses
{
    /// <summary>
    /// Page of the SMM device properties: the kind of recording project and its data format, and
    /// the CAN sensor variant of the device (from the setting "SMM_CAN_SENOR_TYPE", read-only).
    /// </summary>
    public class CtrlDevicePropSMMDeviceUnit : CtrlDevicePropPage
    {
        /// <summary>
        /// Kept only to build the text of the CAN row; no method writes them anywhere.
        /// </summary>
        private readonly int m_canType;
        private readonly int m_canBaudRate;
        private ComboBox m_recProject, m_dataFormat;
        private TextBox m_canSetting;

        public CtrlDevicePropSMMDeviceUnit(int canType, int canBaudRate)
        {
            Name = "CtrlDevicePropSMMDeviceUnit";
            m_canType = canType;
            m_canBaudRate = canBaudRate;
        }

        // data -> view
        public void dataToView(SMProjectProperties projectProperties)
        {
            ClearRows("KEY_DLG_DEVICE_PROP_SCM_DEVICE_UNIT", 2);
            AddRow("KEY_DLG_DEVICE_PROP_REC_PROJECT", m_recProject = NewEnumCombo(projectProperties.RecProject));
            AddRow("KEY_DLG_DEVICE_PROP_DATA_FORMAT", m_dataFormat = NewEnumCombo(projectProperties.DataFormat));
            // With canType 2 and canBaudRate 4 the box reads "2S4CH".
            AddRow("KEY_DLG_DEVICE_PROP_SMM_CAN_SETTING", m_canSetting = NewText(string.Format("{0}S{1}CH", m_canType, m_canBaudRate), true));
        }

        // view -> data
        public bool viewToData(SMProjectProperties projectProperties)
        {
            // The combos exist only after dataToView; before that nothing is written.
            if (m_recProject == null)
                return true;
            projectProperties.RecProject = EnumValue<SMProjectProperties.SMProjectType>(m_recProject);
            projectProperties.DataFormat = EnumValue<SMProjectProperties.SMDataFormatType>(m_dataFormat);
            return true;
        }

        public void FillProjectView(ExRichTextBox exRichTextBox)
        {
            if (m_recProject == null)
                return;
            AppendHead(exRichTextBox, "KEY_DLG_DEVICE_PROP_SCM_DEVICE_UNIT");
            AppendLine(exRichTextBox, "KEY_DLG_DEVICE_PROP_REC_PROJECT", m_recProject.Text);
            AppendLine(exRichTextBox, "KEY_DLG_DEVICE_PROP_DATA_FORMAT", m_dataFormat.Text);
            AppendLine(exRichTextBox, "KEY_DLG_DEVICE_PROP_SMM_CAN_SETTING", m_canSetting.Text);
        }
    }
}
