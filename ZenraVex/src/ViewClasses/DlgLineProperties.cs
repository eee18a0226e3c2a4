/*
 * Edits one LineItem of a graph in a modal dialog. The caller sets lineItem before showing the
 * dialog, Load copies its colour, width and end points into the editors, and OK writes them back
 * into the same object. The graph's axis titles appear as units in the row labels; with a null
 * graph they are left out. Cancel leaves the object unchanged, and so does an OK that is refused.
 */
namespace ZenraVex.ViewClasses
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using ZenraVex.DataClasses;
    using ZenraVex.Utilities;

    /// <summary>
    /// Line of the graph: colour, width and its two end points in the units of the x axis and the
    /// first y axis. A new line left at 0/0 - 0/0 is laid over the visible range by
    /// CtrlGraph.NewLine. An existing line (edit) can also be deleted (DialogResult.Abort).
    /// </summary>
    public class DlgLineProperties : Form
    {
        private bool m_edit;
        private CtrlGraph m_graph;
        private DataClasses.LineItem m_lineItem;

        private Button buttonColor;
        private NumericUpDown numericWidth;
        private TextBox textBoxStartX;
        private TextBox textBoxStartY;
        private TextBox textBoxEndX;
        private TextBox textBoxEndY;
        private Button buttonOK;
        private Button buttonCancel;
        private Button buttonDelete;

        /// <summary>
        /// The edit flag shows the delete button, whose Abort result closes the dialog without
        /// writing to lineItem.
        /// </summary>
        public DlgLineProperties(bool edit, CtrlGraph graph)
        {
            m_edit = edit;
            m_graph = graph;
            this.InitializeComponent();
        }

        public DataClasses.LineItem lineItem
        {
            get { return m_lineItem; }
            set { m_lineItem = value; }
        }

        private void InitializeComponent()
        {
            StringLoader sl = StringLoader.getInstance();
            TableLayoutPanel table = new TableLayoutPanel();
            table.ColumnCount = 2;
            table.AutoSize = true;
            table.Dock = DockStyle.Fill;
            table.Padding = new Padding(10);

            string xUnit = "", yUnit = "";
            if (m_graph != null)
            {
                xUnit = " [" + m_graph.Graph.GraphPane.XAxis.Title.Text + "]";
                yUnit = " [" + m_graph.Graph.GraphPane.YAxis.Title.Text + "]";
            }
            this.buttonColor = new Button();
            this.buttonColor.Click += new EventHandler(this.buttonColor_Click);
            this.numericWidth = new NumericUpDown();
            this.numericWidth.Minimum = ChannelViewingOptions.MinChannelWidth;
            this.numericWidth.Maximum = ChannelViewingOptions.MaxChannelWidth;
            this.textBoxStartX = new TextBox();
            this.textBoxStartY = new TextBox();
            this.textBoxEndX = new TextBox();
            this.textBoxEndY = new TextBox();

            DlgChannelProperties.AddRow(table, sl.LoadString("KEY_COLOR"), this.buttonColor);
            DlgChannelProperties.AddRow(table, sl.LoadString("KEY_LINE_WIDTH"), this.numericWidth);
            DlgChannelProperties.AddRow(table, sl.LoadString("KEY_LINE_START") + " " + sl.LoadString("KEY_XAXIS") + xUnit, this.textBoxStartX);
            DlgChannelProperties.AddRow(table, sl.LoadString("KEY_LINE_START") + " " + sl.LoadString("KEY_YAXIS") + yUnit, this.textBoxStartY);
            DlgChannelProperties.AddRow(table, sl.LoadString("KEY_LINE_END") + " " + sl.LoadString("KEY_XAXIS") + xUnit, this.textBoxEndX);
            DlgChannelProperties.AddRow(table, sl.LoadString("KEY_LINE_END") + " " + sl.LoadString("KEY_YAXIS") + yUnit, this.textBoxEndY);

            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.AutoSize = true;
            this.buttonOK = new Button();
            this.buttonOK.Text = sl.LoadString("KEY_OK");
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            this.buttonCancel = new Button();
            this.buttonCancel.Text = sl.LoadString("KEY_CANCEL");
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonDelete = new Button();
            this.buttonDelete.Text = sl.LoadString("KEY_DELETE");
            this.buttonDelete.DialogResult = DialogResult.Abort;
            this.buttonDelete.Visible = m_edit;
            buttons.Controls.AddRange(new Control[] { this.buttonOK, this.buttonCancel, this.buttonDelete });
            table.Controls.Add(buttons, 0, table.RowCount);
            table.SetColumnSpan(buttons, 2);

            this.Controls.Add(table);
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = sl.LoadString("KEY_MENU_EDIT_INSERT_LINE");
            this.Load += new EventHandler(this.DlgLineProperties_Load);
        }

        private void DlgLineProperties_Load(object sender, EventArgs e)
        {
            this.buttonColor.BackColor = m_lineItem.color;
            // The stored width is clamped into the control's range, because setting
            // NumericUpDown.Value outside it throws.
            this.numericWidth.Value = (decimal)Math.Max(ChannelViewingOptions.MinChannelWidth, Math.Min(ChannelViewingOptions.MaxChannelWidth, m_lineItem.width));
            this.textBoxStartX.Text = m_lineItem.startPoint.X.ToString();
            this.textBoxStartY.Text = m_lineItem.startPoint.Y.ToString();
            this.textBoxEndX.Text = m_lineItem.endPoint.X.ToString();
            this.textBoxEndY.Text = m_lineItem.endPoint.Y.ToString();
        }

        private void buttonColor_Click(object sender, EventArgs e)
        {
            ColorDialog dlg = new ColorDialog();
            dlg.Color = this.buttonColor.BackColor;
            if (dlg.ShowDialog(this) == DialogResult.OK)
                this.buttonColor.BackColor = dlg.Color;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            float x1, y1, x2, y2;
            // float.TryParse and the ToString calls in Load both use the current culture, so the
            // numbers shown parse back unchanged.
            if (!float.TryParse(this.textBoxStartX.Text, out x1) || !float.TryParse(this.textBoxStartY.Text, out y1)
                || !float.TryParse(this.textBoxEndX.Text, out x2) || !float.TryParse(this.textBoxEndY.Text, out y2))
            {
                MessageBox.Show(StringLoader.getInstance().LoadString("KEY_ERROR_INVALID_NUMBER"),
                    StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
                return;
            }
            // Nothing is written until all four coordinates have parsed, so a refused OK leaves
            // the line as it was.
            m_lineItem.color = this.buttonColor.BackColor;
            m_lineItem.width = (float)this.numericWidth.Value;
            m_lineItem.startPoint = new PointF(x1, y1);
            m_lineItem.endPoint = new PointF(x2, y2);
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
