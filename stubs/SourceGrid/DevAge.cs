// Stand-in for DevAge.Windows.Forms (the editor controls of the outside grid SourceGrid): a text box
// and a combo box that hand out their content as a typed Value.
using System;
using System.ComponentModel;
using System.Globalization;

namespace DevAge.Windows.Forms
{
    /// <summary>
    /// Text box whose Value is its text converted to ValueType (null when empty or not convertible).
    /// </summary>
    public class DevAgeTextBox : System.Windows.Forms.TextBox
    {
        private bool m_raisingValidated;

        public Type ValueType { get; set; }

        public object Value
        {
            get
            {
                if (ValueType == null || ValueType == typeof(string))
                    return Text;
                if (Text.Trim().Length == 0)
                    return null;
                try
                {
                    return TypeDescriptor.GetConverter(ValueType).ConvertFromString(null, CultureInfo.CurrentCulture, Text.Trim());
                }
                catch (Exception)
                {
                    return null;
                }
            }
            set
            {
                Text = value == null ? "" : Convert.ToString(value, CultureInfo.CurrentCulture);
            }
        }

        /// <summary>
        /// The grid raises Validated once when it ends an edit; the focus machinery's own calls are
        /// dropped so that handlers see each edit exactly once.
        /// </summary>
        internal void RaiseValidated()
        {
            m_raisingValidated = true;
            try
            {
                OnValidated(EventArgs.Empty);
            }
            finally
            {
                m_raisingValidated = false;
            }
        }

        protected override void OnValidated(EventArgs e)
        {
            if (m_raisingValidated)
                base.OnValidated(e);
        }
    }

    /// <summary>
    /// Combo box whose Value is the selected item (or the typed text when the list is not exclusive).
    /// </summary>
    public class DevAgeComboBox : System.Windows.Forms.ComboBox
    {
        private bool m_settingValue;

        public object Value
        {
            get
            {
                if (SelectedItem != null)
                    return SelectedItem;
                if (DropDownStyle != System.Windows.Forms.ComboBoxStyle.DropDownList && Text.Length > 0)
                    return Text;
                return null;
            }
            set
            {
                // Setting the value to show the cell's content is not a user choice: no
                // SelectedIndexChanged is raised for it.
                m_settingValue = true;
                try
                {
                    int index = value == null ? -1 : Items.IndexOf(value);
                    if (index < 0 && value != null)
                    {
                        for (int i = 0; i < Items.Count; i++)
                        {
                            if (Convert.ToString(Items[i]) == Convert.ToString(value))
                            {
                                index = i;
                                break;
                            }
                        }
                    }
                    SelectedIndex = index;
                    if (index < 0 && DropDownStyle != System.Windows.Forms.ComboBoxStyle.DropDownList)
                        Text = value == null ? "" : value.ToString();
                }
                finally
                {
                    m_settingValue = false;
                }
            }
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            if (!m_settingValue)
                base.OnSelectedIndexChanged(e);
        }
    }
}
