/*
 * Shows an SMP project's display units and display settings as enum combos and check boxes, plus
 * an x-axis channel combo filled from the project's inputs. Every value is written back without
 * checks. All controls are made in dataToView; until then viewToData returns true without writing
 * and FillProjectView prints nothing. The x-axis channel is kept as its input name string, with an
 * empty string standing for none.
 */
using System;
using System.Windows.Forms;
using Khendys.Controls;
using ZenraVex.DataClasses;

namespace ZenraVex.ViewClasses
{
    /// <summary>
    /// Page of the SMP device properties: the units the device shows and its display (view mode,
    /// 8th column, x axis scaling and channel, grid, power save).
    /// </summary>
    public class CtrlDevicePropSMPUnitDisplay : CtrlDevicePropPage
    {
        /// <summary>
        /// One enum combo per unit kind; each is read back with EnumValue of its own enum type.
        /// </summary>
        private ComboBox m_pressure, m_temp, m_flow, m_revolution, m_power;
        private ComboBox m_viewMode, m_num8SecondCol, m_xAxisScaling, m_xAxisTimeScaling, m_xAxisChannel;
        private CheckBox m_grid, m_powerSave;

        public CtrlDevicePropSMPUnitDisplay()
        {
            Name = "CtrlDevicePropSMPUnitDisplay";
        }

        // data -> view
        public void dataToView(SMPProjectProperties projectProperties)
        {
            ClearRows("KEY_DLG_DEVICE_PROP_UNIT_DISPLAY", 2);
            AddRow("KEY_DLG_DEVICE_PROP_UNIT_PRESSURE", m_pressure = NewEnumCombo(projectProperties.UnitPressure));
            AddRow("KEY_DLG_DEVICE_PROP_UNIT_TEMP", m_temp = NewEnumCombo(projectProperties.UnitTemp));
            AddRow("KEY_DLG_DEVICE_PROP_UNIT_FLOW", m_flow = NewEnumCombo(projectProperties.UnitFlow));
            AddRow("KEY_DLG_DEVICE_PROP_UNIT_REVOLUTION", m_revolution = NewEnumCombo(projectProperties.UnitRevolution));
            AddRow("KEY_DLG_DEVICE_PROP_UNIT_POWER", m_power = NewEnumCombo(projectProperties.UnitPower));
            // The view mode, eighth-column and axis scaling combos follow the same enum pattern as
            // the units.
            AddRow("KEY_DLG_DEVICE_PROP_VIEW_MODE", m_viewMode = NewEnumCombo(projectProperties.ViewMode));
            AddRow("KEY_DLG_DEVICE_PROP_NUM8_SECOND_COL", m_num8SecondCol = NewEnumCombo(projectProperties.Num8SecondCol));
            AddRow("KEY_DLG_DEVICE_PROP_XAXIS_SCALING", m_xAxisScaling = NewEnumCombo(projectProperties.XAxisScaling));
            AddRow("KEY_DLG_DEVICE_PROP_XAXIS_TIME_SCALING", m_xAxisTimeScaling = NewEnumCombo(projectProperties.XAxisTimeScaling));
            // The x axis channel is one of the project's inputs (or none).
            m_xAxisChannel = new ComboBox();
            // A drop-down list accepts no typed text, so only the listed names can be chosen.
            m_xAxisChannel.DropDownStyle = ComboBoxStyle.DropDownList;
            // The empty first item stands for no channel, and a null stored channel maps to it.
            m_xAxisChannel.Items.Add("");
            foreach (SMPInputDescription input in projectProperties.InputDescriptions)
                m_xAxisChannel.Items.Add(input.inputType);
            // A stored channel that is not one of the inputs is appended, so it stays selectable
            // and is written back unchanged.
            if (!m_xAxisChannel.Items.Contains(projectProperties.XAxisChannel ?? ""))
                m_xAxisChannel.Items.Add(projectProperties.XAxisChannel);
            // Null is matched as the empty item, so one item is always selected here.
            m_xAxisChannel.SelectedItem = projectProperties.XAxisChannel ?? "";
            AddRow("KEY_DLG_DEVICE_PROP_XAXIS_CHANNEL", m_xAxisChannel);
            AddRow("KEY_DLG_DEVICE_PROP_GRID", m_grid = NewCheck(projectProperties.Grid));
            AddRow("KEY_DLG_DEVICE_PROP_POWER_SAVE", m_powerSave = NewCheck(projectProperties.PowerSave));
        }

        // view -> data
        public bool viewToData(SMPProjectProperties projectProperties)
        {
            // Every control comes from dataToView, so a null first combo means none exist.
            if (m_pressure == null)
                return true;
            // Each combo is converted to its own enum type. No value is checked, so this page
            // never refuses.
            projectProperties.UnitPressure = EnumValue<SMPProjectProperties.UnitPressureType>(m_pressure);
            projectProperties.UnitTemp = EnumValue<SMPProjectProperties.UnitTempType>(m_temp);
            projectProperties.UnitFlow = EnumValue<SMPProjectProperties.UnitFlowType>(m_flow);
            projectProperties.UnitRevolution = EnumValue<SMPProjectProperties.UnitRevolutionType>(m_revolution);
            projectProperties.UnitPower = EnumValue<SMPProjectProperties.UnitPowerType>(m_power);
            projectProperties.ViewMode = EnumValue<SMPProjectProperties.ViewModeType>(m_viewMode);
            projectProperties.Num8SecondCol = EnumValue<SMPProjectProperties.Num8SecondColType>(m_num8SecondCol);
            projectProperties.XAxisScaling = EnumValue<SMPProjectProperties.XAxisScalingType>(m_xAxisScaling);
            projectProperties.XAxisTimeScaling = EnumValue<SMPProjectProperties.XAxisTimeScalingType>(m_xAxisTimeScaling);
            // The selected name is stored as it is; the empty item stores "", so a channel read in
            // as null leaves as "".
            projectProperties.XAxisChannel = (string)m_xAxisChannel.SelectedItem;
            projectProperties.Grid = m_grid.Checked;
            projectProperties.PowerSave = m_powerSave.Checked;
            return true;
        }

        public void FillProjectView(ExRichTextBox exRichTextBox)
        {
            if (m_pressure == null)
                return;
            AppendHead(exRichTextBox, "KEY_DLG_DEVICE_PROP_UNIT_DISPLAY");
            AppendLine(exRichTextBox, "KEY_DLG_DEVICE_PROP_UNIT_PRESSURE", m_pressure.Text);
            AppendLine(exRichTextBox, "KEY_DLG_DEVICE_PROP_UNIT_TEMP", m_temp.Text);
            AppendLine(exRichTextBox, "KEY_DLG_DEVICE_PROP_UNIT_FLOW", m_flow.Text);
            AppendLine(exRichTextBox, "KEY_DLG_DEVICE_PROP_UNIT_REVOLUTION", m_revolution.Text);
            AppendLine(exRichTextBox, "KEY_DLG_DEVICE_PROP_UNIT_POWER", m_power.Text);
            AppendLine(exRichTextBox, "KEY_DLG_DEVICE_PROP_VIEW_MODE", m_viewMode.Text);
            AppendLine(exRichTextBox, "KEY_DLG_DEVICE_PROP_NUM8_SECOND_COL", m_num8SecondCol.Text);
            AppendLine(exRichTextBox, "KEY_DLG_DEVICE_PROP_XAXIS_SCALING", m_xAxisScaling.Text);
            AppendLine(exRichTextBox, "KEY_DLG_DEVICE_PROP_XAXIS_TIME_SCALING", m_xAxisTimeScaling.Text);
            // Printed from the selected item, so "no channel" prints as an empty value.
            AppendLine(exRichTextBox, "KEY_DLG_DEVICE_PROP_XAXIS_CHANNEL", (string)m_xAxisChannel.SelectedItem);
            AppendLine(exRichTextBox, "KEY_DLG_DEVICE_PROP_GRID", YesNo(m_grid.Checked));
            AppendLine(exRichTextBox, "KEY_DLG_DEVICE_PROP_POWER_SAVE", YesNo(m_powerSave.Checked));
        }
    }
}
