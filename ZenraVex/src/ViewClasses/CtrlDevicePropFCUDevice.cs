/*
 * Builds the FCU page from the project properties and writes the chosen product code and factor
 * back. dataToView must run first, because it creates the controls; until then viewToData and
 * FillProjectView do nothing. Each time the kind changes, the range list is rebuilt for that kind.
 * Each range item carries its product code as ID, and viewToData stores that ID.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using Khendys.Controls;
using ZenraVex.DataClasses;

namespace ZenraVex.ViewClasses
{
    /// <summary>
    /// Page of the FCU device properties: the kind of converter (volume flow, speed, frequency),
    /// its full-scale range (together the product code) and the factor.
    /// </summary>
    public class CtrlDevicePropFCUDevice : CtrlDevicePropPage
    {
        private ComboBox m_deviceType, m_range;
        private TextBox m_factor;

        public CtrlDevicePropFCUDevice()
        {
            Name = "CtrlDevicePropFCUDevice";
        }

        /// <summary>
        /// Lists the full-scale ranges of the chosen kind and selects the one given.
        /// </summary>
        private void FillRanges(uint upperRange)
        {
            // Items are rebuilt from scratch, so the selection is found again below. Each item
            // reads "0 - " plus the upper range and keeps the code as its ID. The last code whose
            // range equals upperRange is selected: upperRange 500 among ranges 100, 500 and 1000
            // selects the second item.
            m_range.Items.Clear();
            FCUProjectProperties.DeviceType deviceType = EnumValue<FCUProjectProperties.DeviceType>(m_deviceType);
            foreach (FCUProjectProperties.ProductCodeType code in FCUProjectProperties.GetAllProductCodes(deviceType))
            {
                uint range = FCUProjectProperties.GetUpperRange(code);
                int index = m_range.Items.Add(new ComboBoxIntItem("0 - " + range, (int)code));
                if (range == upperRange)
                    m_range.SelectedIndex = index;
            }
            // No code matched, for example when upperRange is 0, so the first range of the kind is
            // taken.
            if (m_range.SelectedIndex < 0)
                m_range.SelectedIndex = 0;
        }

        // data -> view
        public void dataToView(FCUProjectProperties projectProperties)
        {
            ClearRows("KEY_DLG_DEVICE_PROP_FCU_DEVICE", 2);
            AddRow("KEY_DLG_DEVICE_PROP_FCU_TYPE", m_deviceType = NewEnumCombo(FCUProjectProperties.GetDeviceType(projectProperties.ProductCode)));
            AddRow("KEY_DLG_DEVICE_PROP_FCU_RANGE", m_range = NewCombo());
            // The list is filled before the handler is attached, and the kind combo is created
            // already set, so this is the only fill at load.
            FillRanges(FCUProjectProperties.GetUpperRange(projectProperties.ProductCode));
            // Another kind keeps the range where that kind has it, else takes its first range.
            m_deviceType.SelectedIndexChanged += delegate
            {
                // The item is read before FillRanges clears the list. With no selection 0 is
                // passed, so the first range is taken unless a range of 0 exists.
                ComboBoxIntItem item = (ComboBoxIntItem)m_range.SelectedItem;
                FillRanges(item == null ? 0 : FCUProjectProperties.GetUpperRange((FCUProjectProperties.ProductCodeType)item.ID));
            };
            // The factor is shown and later parsed with the current culture, so its decimal
            // separator matches both ways.
            AddRow("KEY_DLG_DEVICE_PROP_FCU_FACTOR", m_factor = NewText(projectProperties.factor.ToString(CultureInfo.CurrentCulture)));
        }

        // view -> data
        public bool viewToData(FCUProjectProperties projectProperties)
        {
            if (m_factor == null)
                return true;
            float factor;
            // Unparsable text and values of zero or below are refused before any write, so the
            // data stays unchanged.
            if (!float.TryParse(m_factor.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out factor) || factor <= 0)
                return Refuse(m_factor, ZenraVex.Utilities.StringLoader.getInstance().LoadString("KEY_DLG_DEVICE_PROP_INVALID_FACTOR"));
            projectProperties.productCode = (uint)((ComboBoxIntItem)m_range.SelectedItem).ID;
            projectProperties.factor = factor;
            return true;
        }

        public void FillProjectView(ExRichTextBox exRichTextBox)
        {
            if (m_factor == null)
                return;
            AppendHead(exRichTextBox, "KEY_DLG_DEVICE_PROP_FCU_DEVICE");
            AppendLine(exRichTextBox, "KEY_DLG_DEVICE_PROP_FCU_TYPE", m_deviceType.Text);
            AppendLine(exRichTextBox, "KEY_DLG_DEVICE_PROP_FCU_RANGE", m_range.Text);
            AppendLine(exRichTextBox, "KEY_DLG_DEVICE_PROP_FCU_FACTOR", m_factor.Text);
        }
    }
}
