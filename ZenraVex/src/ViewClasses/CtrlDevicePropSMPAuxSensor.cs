/*
 * Lays out an SMP project's sensors as a table: a header row, then one row per input with an
 * editable name, a read-only range text, and editable attention and alarm thresholds. After these
 * come a CAN status check, and for each of buses X and Y an active check plus a baud rate combo.
 * The three lists hold the editable boxes in input order, so index i pairs with
 * InputDescriptions[i] and with table row i + 1. viewToData checks every threshold before writing
 * anything, and writes names and thresholds only where they changed.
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
    /// Page of the SMP device properties: the project's sensors (input, name, range, attention and
    /// alarm thresholds) and the two CAN buses.
    /// </summary>
    public class CtrlDevicePropSMPAuxSensor : CtrlDevicePropPage
    {
        /// <summary>
        /// The baud rates offered in each CAN combo, in kbit/s, fastest first.
        /// </summary>
        private static readonly uint[] m_baudrates = { 1000, 800, 500, 250, 125, 100, 50, 20, 10 };

        private List<TextBox> m_names = new List<TextBox>();
        private List<TextBox> m_attentions = new List<TextBox>();
        private List<TextBox> m_alarms = new List<TextBox>();
        private CheckBox m_canStatus, m_canXActive, m_canYActive;
        private ComboBox m_canXBaudrate, m_canYBaudrate;

        public CtrlDevicePropSMPAuxSensor()
        {
            Name = "CtrlDevicePropSMPAuxSensor";
        }

        private static ComboBox NewBaudrateCombo(uint value)
        {
            ComboBox combo = NewCombo();
            foreach (uint baudrate in m_baudrates)
                combo.Items.Add(new ComboBoxIntItem(baudrate + " kbit/s", (int)baudrate));
            // A stored rate missing from the list, such as 83, is appended as "83 kbit/s" so it
            // can be shown and kept. Each item's ID is its rate.
            if (Array.IndexOf(m_baudrates, value) < 0)
                combo.Items.Add(new ComboBoxIntItem(value + " kbit/s", (int)value));
            // The item whose ID equals the stored rate is selected. After the append above,
            // exactly one item always matches.
            foreach (ComboBoxIntItem item in combo.Items)
                if (item.ID == (int)value)
                    combo.SelectedItem = item;
            return combo;
        }

        // data -> view
        public void dataToView(SMPProjectProperties projectProperties)
        {
            ClearRows("KEY_DLG_DEVICE_PROP_AUX_SENS", 5);
            m_names.Clear();
            m_attentions.Clear();
            m_alarms.Clear();
            // The header row puts the column captions into row 0 as read-only texts.
            AddRow("KEY_DLG_DEVICE_PROP_INPUT", NewText(StringLoader.getInstance().LoadString("KEY_DLG_DEVICE_PROP_NAME"), true),
                NewText(StringLoader.getInstance().LoadString("KEY_DLG_DEVICE_PROP_RANGE"), true),
                NewText(StringLoader.getInstance().LoadString("KEY_DLG_DEVICE_PROP_ATTENTION"), true),
                NewText(StringLoader.getInstance().LoadString("KEY_DLG_DEVICE_PROP_ALARM"), true));
            foreach (SMPInputDescription input in projectProperties.InputDescriptions)
            {
                TextBox name = NewText(input.Name);
                TextBox attention = NewNumber(input.Attention);
                TextBox alarm = NewNumber(input.Alarm);
                m_names.Add(name);
                m_attentions.Add(attention);
                m_alarms.Add(alarm);
                // The range column is read-only text built by RangeText and is never written back.
                AddRow(input.inputType, name, NewText(RangeText(input), true), attention, alarm);
            }
            AddRow("KEY_DLG_DEVICE_PROP_CAN_STATUS", m_canStatus = NewCheck(projectProperties.CANStatus));
            AddRow("KEY_DLG_DEVICE_PROP_CANX", m_canXActive = NewCheck(projectProperties.CANXActive), m_canXBaudrate = NewBaudrateCombo(projectProperties.CANXBaudrate));
            AddRow("KEY_DLG_DEVICE_PROP_CANY", m_canYActive = NewCheck(projectProperties.CANYActive), m_canYBaudrate = NewBaudrateCombo(projectProperties.CANYBaudrate));
        }

        private static string RangeText(SMPInputDescription input)
        {
            // LowerRange 0, UpperRange 400 and Unit "bar" give "0 - 400 bar".
            return string.Format("{0} - {1} {2}", input.LowerRange, input.UpperRange, input.Unit);
        }

        // view -> data
        public bool viewToData(SMPProjectProperties projectProperties)
        {
            // The CAN controls exist only after dataToView, so a page that was never filled writes
            // nothing.
            if (m_canStatus == null)
                return true;
            // The rows were made from this list; a list of another length is not this page's.
            if (m_names.Count != projectProperties.InputDescriptions.Count)
                return true;
            double[] attentions = new double[m_names.Count];
            double[] alarms = new double[m_names.Count];
            for (int i = 0; i < m_names.Count; i++)
            {
                // A failed read ends the save before any input is touched.
                if (!ReadNumber(m_attentions[i], double.MinValue, double.MaxValue, out attentions[i])
                    || !ReadNumber(m_alarms[i], double.MinValue, double.MaxValue, out alarms[i]))
                    return false;
            }
            for (int i = 0; i < m_names.Count; i++)
            {
                SMPInputDescription input = projectProperties.InputDescriptions[i];
                // A null name compares as empty, so an empty box leaves a null name null. Only a
                // text that differs is written.
                if (m_names[i].Text != (input.Name ?? ""))
                    input.Name = m_names[i].Text;
                if (Edited(m_attentions[i]))
                    input.Attention = attentions[i];
                if (Edited(m_alarms[i]))
                    input.Alarm = alarms[i];
            }
            // The CAN settings are written every time; each baud rate is the ID of the selected
            // item.
            projectProperties.CANStatus = m_canStatus.Checked;
            projectProperties.CANXActive = m_canXActive.Checked;
            projectProperties.CANXBaudrate = (uint)((ComboBoxIntItem)m_canXBaudrate.SelectedItem).ID;
            projectProperties.CANYActive = m_canYActive.Checked;
            projectProperties.CANYBaudrate = (uint)((ComboBoxIntItem)m_canYBaudrate.SelectedItem).ID;
            return true;
        }

        public void FillProjectView(ExRichTextBox exRichTextBox)
        {
            if (m_canStatus == null)
                return;
            AppendHead(exRichTextBox, "KEY_DLG_DEVICE_PROP_AUX_SENS");
            for (int i = 0; i < m_names.Count; i++)
            {
                // Row i + 1 skips the header; column 2 holds the range text and column 0 the input
                // label. A line reads, for example, "name, 0 - 400 bar, 80 / 90", with attention
                // before alarm.
                Control range = table.GetControlFromPosition(2, i + 1);
                AppendLine(exRichTextBox, table.GetControlFromPosition(0, i + 1).Text,
                    m_names[i].Text + ", " + range.Text + ", " + m_attentions[i].Text + " / " + m_alarms[i].Text);
            }
            AppendLine(exRichTextBox, "KEY_DLG_DEVICE_PROP_CAN_STATUS", YesNo(m_canStatus.Checked));
            AppendLine(exRichTextBox, "KEY_DLG_DEVICE_PROP_CANX", YesNo(m_canXActive.Checked) + ", " + m_canXBaudrate.Text);
            AppendLine(exRichTextBox, "KEY_DLG_DEVICE_PROP_CANY", YesNo(m_canYActive.Checked) + ", " + m_canYBaudrate.Text);
        }
    }
}
