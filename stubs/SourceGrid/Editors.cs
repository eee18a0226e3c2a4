// Stand-in for the cell editors of the outside grid SourceGrid: a text box, a numeric text box and a
// combo box placed over the cell while it is edited.
using System;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;
using DevAge.Windows.Forms;

namespace SourceGrid.Cells.Editors
{
    /// <summary>
    /// Base of the editors: value type, null handling, display text and the edit control.
    /// </summary>
    public abstract class EditorBase
    {
        protected EditorBase(Type type)
        {
            ValueType = type;
            EnableEdit = true;
            AllowNull = true;
            NullDisplayString = "";
        }

        public Type ValueType { get; private set; }
        public bool EnableEdit { get; set; }
        public bool AllowNull { get; set; }
        public string NullDisplayString { get; set; }

        internal abstract Control EditControl { get; }

        public virtual string ValueToDisplayString(object p_Value)
        {
            if (p_Value == null)
                return NullDisplayString;
            IFormattable formattable = p_Value as IFormattable;
            return formattable != null ? formattable.ToString(null, CultureInfo.CurrentCulture) : p_Value.ToString();
        }

        /// <summary>
        /// Called before the edit control is shown over the cell; fills it with the cell's value.
        /// </summary>
        protected virtual void OnStartingEdit(CellContext cellContext, Control editorControl)
        {
            SetEditValue(cellContext.Cell.Value);
        }

        internal void StartingEdit(CellContext cellContext)
        {
            OnStartingEdit(cellContext, EditControl);
        }

        internal abstract void SetEditValue(object value);

        /// <summary>
        /// The edited value; false when it cannot be taken (null where nulls are not allowed).
        /// </summary>
        internal bool TryGetEditedValue(out object value)
        {
            value = GetEditValue();
            if (value != null && ValueType != null && !ValueType.IsInstanceOfType(value))
            {
                try
                {
                    value = Convert.ChangeType(value, ValueType, CultureInfo.CurrentCulture);
                }
                catch (Exception)
                {
                    value = null;
                }
            }
            return value != null || AllowNull;
        }

        internal abstract object GetEditValue();

        internal virtual void EditEnded()
        {
        }
    }

    public class TextBox : EditorBase
    {
        private readonly DevAgeTextBox m_control = new DevAgeTextBox();

        public TextBox(Type type)
            : base(type)
        {
            m_control.ValueType = type;
            m_control.BorderStyle = BorderStyle.None;
        }

        public DevAgeTextBox Control
        {
            get { return m_control; }
        }

        internal override Control EditControl
        {
            get { return m_control; }
        }

        internal override void SetEditValue(object value)
        {
            m_control.Value = value;
            m_control.SelectAll();
        }

        internal override object GetEditValue()
        {
            return m_control.Value;
        }

        internal override void EditEnded()
        {
            m_control.RaiseValidated();
        }
    }

    /// <summary>
    /// Text box editor that accepts only the characters of a number.
    /// </summary>
    public class TextBoxNumeric : TextBox
    {
        public TextBoxNumeric(Type type)
            : base(type)
        {
            Control.KeyPress += Control_KeyPress;
        }

        private void Control_KeyPress(object sender, KeyPressEventArgs e)
        {
            NumberFormatInfo nfi = CultureInfo.CurrentCulture.NumberFormat;
            string c = e.KeyChar.ToString();
            if (char.IsControl(e.KeyChar) || char.IsDigit(e.KeyChar) || c == nfi.NumberDecimalSeparator
                || c == nfi.NegativeSign || c == nfi.PositiveSign || c == "e" || c == "E")
                return;
            e.Handled = true;
        }
    }

    public class ComboBox : EditorBase
    {
        private readonly DevAgeComboBox m_control = new DevAgeComboBox();

        public ComboBox(Type type)
            : base(type)
        {
        }

        /// <summary>
        /// The list starts with the standard values; an exclusive list allows no other value.
        /// </summary>
        public ComboBox(Type type, ICollection standardValues, bool exclusive)
            : base(type)
        {
            foreach (object value in standardValues)
                m_control.Items.Add(value);
            if (exclusive)
                m_control.DropDownStyle = ComboBoxStyle.DropDownList;
        }

        public DevAgeComboBox Control
        {
            get { return m_control; }
        }

        internal override Control EditControl
        {
            get { return m_control; }
        }

        internal override void SetEditValue(object value)
        {
            m_control.Value = value;
        }

        internal override object GetEditValue()
        {
            return m_control.Value;
        }
    }
}
