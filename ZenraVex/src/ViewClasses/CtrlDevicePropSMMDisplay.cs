/*
 * Shows one unit box per input of an SMM project and writes the trimmed units back once every box
 * holds some text. There is no header row, so input i is table row i, and FillProjectView uses
 * that row to read each label.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Khendys.Controls;
using ZenraVex.DataClasses;
using ZenraVex.Utilities;

namespace ZenraVex.ViewClasses
{
    /// <summary>
    /// Page of the SMM device properties: the unit the device displays for each input.
    /// </summary>
    public class CtrlDevicePropSMMDisplay : CtrlDevicePropPage
    {
        private List<TextBox> m_units = new List<TextBox>();

        /// <summary>
        /// The CAN variant of the device (canType, canBaudRate) does not change the displayed units.
        /// </summary>
        public CtrlDevicePropSMMDisplay(int canType, int canBaudRate)
        {
            Name = "CtrlDevicePropSMMDisplay";
        }

        // data -> view
        public void dataToView(SMProjectProperties projectProperties)
        {
            ClearRows("KEY_DLG_DEVICE_PROP_SCM_DISPLAY", 2);
            // Emptied together with the rows, so the list matches only the latest fill.
            m_units.Clear();
            foreach (SMInputDescription input in projectProperties.SMInputDescriptions)
            {
                TextBox unit = NewText(input.unit);
                m_units.Add(unit);
                AddRow(input.inputType, unit);
            }
        }

        // view -> data
        public bool viewToData(SMProjectProperties projectProperties)
        {
            // A different length means the boxes belong to another list, so the data is left as it
            // is.
            if (m_units.Count != projectProperties.SMInputDescriptions.Count)
                return true;
            for (int i = 0; i < m_units.Count; i++)
            {
                // Every box is checked before any is written. A blank or space-only unit is
                // refused and no unit changes; "  bar " is stored as "bar".
                if (m_units[i].Text.Trim().Length == 0)
                    return Refuse(m_units[i], StringLoader.getInstance().LoadString("KEY_DLG_DEVICE_PROP_INVALID_UNIT"));
            }
            for (int i = 0; i < m_units.Count; i++)
                projectProperties.SMInputDescriptions[i].unit = m_units[i].Text.Trim();
            return true;
        }

        public void FillProjectView(ExRichTextBox exRichTextBox)
        {
            AppendHead(exRichTextBox, "KEY_DLG_DEVICE_PROP_SCM_DISPLAY");
            for (int i = 0; i < m_units.Count; i++)
                AppendLine(exRichTextBox, table.GetControlFromPosition(0, i).Text, m_units[i].Text);
        }
    }
}
