// Stand-in for the cells of the outside grid SourceGrid: value cells, column headers, buttons and
// check boxes, with click controllers.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace SourceGrid.Cells
{
    public interface ICell
    {
        object Value { get; set; }
        int ColumnSpan { get; set; }
        Editors.EditorBase Editor { get; set; }
        string DisplayText { get; }
        RowInfo Row { get; }
        ColumnInfo Column { get; }
    }

    /// <summary>
    /// The click controllers of a cell.
    /// </summary>
    public class ControllerContainer
    {
        private readonly List<Controllers.IController> m_controllers = new List<Controllers.IController>();

        public void AddController(Controllers.IController controller)
        {
            m_controllers.Add(controller);
        }

        internal void OnClick(CellContext context)
        {
            foreach (Controllers.IController controller in m_controllers.ToArray())
                controller.OnClick(context, EventArgs.Empty);
        }
    }

    public class Cell : ICell
    {
        private object m_value;
        private int m_columnSpan = 1;
        private readonly ControllerContainer m_controller = new ControllerContainer();

        public Cell()
        {
        }

        public Cell(object value)
        {
            m_value = value;
        }

        /// <summary>
        /// A typed cell gets an editor for its type, so its value can be edited in the grid.
        /// </summary>
        public Cell(object value, Type type)
        {
            m_value = value;
            if (type != null)
            {
                if (type.IsPrimitive && type != typeof(bool) && type != typeof(char) || type == typeof(decimal))
                    Editor = new Editors.TextBoxNumeric(type);
                else
                    Editor = new Editors.TextBox(type);
            }
        }

        internal Grid Grid { get; set; }

        public RowInfo Row { get; internal set; }

        public ColumnInfo Column { get; internal set; }

        public object Value
        {
            get { return m_value; }
            set
            {
                m_value = value;
                if (Grid != null)
                    Grid.Invalidate();
            }
        }

        public int ColumnSpan
        {
            get { return m_columnSpan; }
            set
            {
                m_columnSpan = Math.Max(1, value);
                if (Grid != null)
                    Grid.Invalidate();
            }
        }

        public Editors.EditorBase Editor { get; set; }

        public Image Image { get; set; }

        public ControllerContainer Controller
        {
            get { return m_controller; }
        }

        public virtual string DisplayText
        {
            get
            {
                if (Editor != null)
                    return Editor.ValueToDisplayString(m_value);
                return m_value == null ? "" : m_value.ToString();
            }
        }

        public override string ToString()
        {
            return DisplayText;
        }
    }

    /// <summary>
    /// In SourceGrid, a ColumnHeader with AutomaticSortEnabled on sorts its column when clicked;
    /// here the flag is only stored and a click never sorts.
    /// </summary>
    public class ColumnHeader : Cell
    {
        public ColumnHeader(string caption)
            : base(caption)
        {
        }

        /// <summary>
        /// Sorting by a header click is not offered; every caller switches it off.
        /// </summary>
        public bool AutomaticSortEnabled { get; set; }
    }

    public class Button : Cell
    {
        public Button(string caption)
            : base(caption)
        {
        }
    }

    public class CheckBox : Cell
    {
        public CheckBox(string caption, bool value)
            : base(value)
        {
            Caption = caption;
        }

        public string Caption { get; set; }

        public bool? Checked
        {
            get { return Value as bool?; }
            set { Value = value; }
        }

        public override string DisplayText
        {
            get { return Caption ?? ""; }
        }
    }
}

namespace SourceGrid.Cells.Controllers
{
    /// <summary>
    /// Only a click reaches a controller in this stub, whereas SourceGrid's IController also
    /// receives mouse, key, focus and value-change events.
    /// </summary>
    public interface IController
    {
        void OnClick(CellContext sender, EventArgs e);
    }

    /// <summary>
    /// Raises Executed with the clicked cell's CellContext as sender.
    /// </summary>
    public class Button : IController
    {
        public event EventHandler Executed;

        public void OnClick(CellContext sender, EventArgs e)
        {
            if (Executed != null)
                Executed(sender, e);
        }
    }
}
