/*
 * Shows a lower and an upper range box for every input of an SMM project and writes the edited
 * ranges back after checking each pair. Row 0 is a read-only header, so input i sits in table row
 * i + 1. The two lists hold the boxes in input order, and viewToData and FillProjectView rely on
 * that order matching SMInputDescriptions.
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
    /// Page of the SMM device properties: the measuring range (lower and upper value) of each
    /// sensor input.
    /// </summary>
    public class CtrlDevicePropSMMAuxSensor : CtrlDevicePropPage
    {
        private List<TextBox> m_lowers = new List<TextBox>();
        private List<TextBox> m_uppers = new List<TextBox>();

        public CtrlDevicePropSMMAuxSensor()
        {
            Name = "CtrlDevicePropSMMAuxSensor";
        }

        // data -> view
        public void dataToView(SMProjectProperties projectProperties)
        {
            ClearRows("KEY_DLG_DEVICE_PROP_SCM_AUX_SENSOR", 3);
            // The lists are emptied together with the rows, so a second dataToView keeps no boxes
            // from an earlier fill.
            m_lowers.Clear();
            m_uppers.Clear();
            AddRow("KEY_DLG_DEVICE_PROP_INPUT", NewText(StringLoader.getInstance().LoadString("KEY_DLG_DEVICE_PROP_LOWER_RANGE"), true),
                NewText(StringLoader.getInstance().LoadString("KEY_DLG_DEVICE_PROP_UPPER_RANGE"), true));
            foreach (SMInputDescription input in projectProperties.SMInputDescriptions)
            {
                TextBox lower = NewNumber(input.lowerRange);
                TextBox upper = NewNumber(input.upperRange);
                m_lowers.Add(lower);
                m_uppers.Add(upper);
                AddRow(input.inputType, lower, upper);
            }
        }

        // view -> data
        public bool viewToData(SMProjectProperties projectProperties)
        {
            // A count that differs from the shown rows means the boxes were made from another
            // list, or never made, so nothing is read or written.
            if (m_lowers.Count != projectProperties.SMInputDescriptions.Count)
                return true;
            double[] lowers = new double[m_lowers.Count];
            double[] uppers = new double[m_lowers.Count];
            for (int i = 0; i < m_lowers.Count; i++)
            {
                // The upper end of a range must lie above its lower end.
                if (!ReadNumber(m_lowers[i], double.MinValue, double.MaxValue, out lowers[i])
                    || !ReadNumber(m_uppers[i], double.MinValue, double.MaxValue, out uppers[i]))
                    return false;
                // All pairs are read and checked before anything is written, so one bad row leaves
                // every input unchanged. For example, 10 and 10 are refused, while 0 and 10 pass.
                if (uppers[i] <= lowers[i])
                    return Refuse(m_uppers[i], StringLoader.getInstance().LoadString("KEY_DLG_DEVICE_PROP_INVALID_RANGE"));
            }
            for (int i = 0; i < m_lowers.Count; i++)
            {
                SMInputDescription input = projectProperties.SMInputDescriptions[i];
                // Only boxes the user edited are stored, so an untouched value keeps its stored
                // value.
                if (Edited(m_lowers[i]))
                    input.lowerRange = lowers[i];
                if (Edited(m_uppers[i]))
                    input.upperRange = uppers[i];
            }
            return true;
        }

        public void FillProjectView(ExRichTextBox exRichTextBox)
        {
            AppendHead(exRichTextBox, "KEY_DLG_DEVICE_PROP_SCM_AUX_SENSOR");
            for (int i = 0; i < m_lowers.Count; i++)
                AppendLine(exRichTextBox, table.GetControlFromPosition(0, i + 1).Text, m_lowers[i].Text + " - " + m_uppers[i].Text);
        }
    }
}
