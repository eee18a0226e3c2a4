/*
 * Lets the user edit the range, split and grid settings of several Y axes one at a time through a
 * single set of controls. UserLoad localizes the texts, fills the combo box and selects the
 * starting axis. Each change of selection first stores the controls into the axis shown before,
 * then loads the newly selected one, with m_shownAxis naming the axis the controls belong to. OK
 * stores the shown axis, checks every axis and closes only when all pass. The caller therefore
 * sets axisProp and indexSelAxis before showing the dialog and reads axisProp back only after an
 * OK result.
 */
namespace ZenraVex.ViewClasses
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using DataClasses;
    using Utilities;

    /// <summary>
    /// Edits the ranges of the Y axes. The dialog works on copies of the axes in a new list of
    /// the same order, so the channels' axis indexes stay valid and the caller's list is unchanged
    /// unless it takes the edited list back from axisProp after OK.
    /// </summary>
    public class DlgYAxisProperties : Form
    {
        private List<YAxisProperties> m_axisProp = new List<YAxisProperties>();
        /// <summary>
        /// Read only in UserLoad; it does not follow later selection changes in the combo box.
        /// </summary>
        private int m_indexSelAxis;
        /// <summary>
        /// Axis whose values the controls show; -1 while none is shown.
        /// </summary>
        private int m_shownAxis = -1;

        private TableLayoutPanel tableLayoutPanelMain;
        private FlowLayoutPanel flowLayoutPanelButtons;
        private Button buttonOK;
        private Button buttonCancel;
        private Label labelAxis;
        private ComboBox comboBoxAxis;
        private CheckBox checkBoxAuto;
        private CheckBox checkBoxGrid;
        private Label labelFrom;
        private Label labelTo;
        private Label labelSplit;
        private Label labelUnit;
        private TextBox textBoxFrom;
        private TextBox textBoxTo;
        private TextBox textBoxSplit;
        private ErrorProvider errorProvider;

        public DlgYAxisProperties()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The setter takes copies of the axes; the getter returns the edited copies.
        /// </summary>
        public List<YAxisProperties> axisProp
        {
            get { return m_axisProp; }
            set
            {
                // A new list is built instead of clearing the old one, so a list returned earlier
                // by the getter is not altered by a later set; a null value throws in the foreach.
                m_axisProp = new List<YAxisProperties>();
                foreach (YAxisProperties axis in value)
                {
                    m_axisProp.Add((YAxisProperties)axis.Clone());
                }
            }
        }

        /// <summary>
        /// Axis selected when the dialog opens; an index outside the list selects the first axis.
        /// </summary>
        public int indexSelAxis
        {
            get { return m_indexSelAxis; }
            set { m_indexSelAxis = value; }
        }

        private void InitializeComponent()
        {
            this.tableLayoutPanelMain = new TableLayoutPanel();
            this.flowLayoutPanelButtons = new FlowLayoutPanel();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.labelAxis = new Label();
            this.comboBoxAxis = new ComboBox();
            this.checkBoxAuto = new CheckBox();
            this.checkBoxGrid = new CheckBox();
            this.labelFrom = new Label();
            this.labelTo = new Label();
            this.labelSplit = new Label();
            this.labelUnit = new Label();
            this.textBoxFrom = new TextBox();
            this.textBoxTo = new TextBox();
            this.textBoxSplit = new TextBox();
            this.errorProvider = new ErrorProvider();
            this.tableLayoutPanelMain.SuspendLayout();
            this.flowLayoutPanelButtons.SuspendLayout();
            base.SuspendLayout();

            this.labelAxis.AutoSize = true;
            this.labelAxis.Anchor = AnchorStyles.Left;
            this.labelAxis.Text = "KEY_AXIS";
            this.comboBoxAxis.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxAxis.Name = "comboBoxAxis";
            this.comboBoxAxis.SelectedIndexChanged += new EventHandler(this.comboBoxAxis_SelectedIndexChanged);
            this.checkBoxAuto.AutoSize = true;
            this.checkBoxAuto.Name = "checkBoxAuto";
            this.checkBoxAuto.Text = "KEY_AUTO";
            this.checkBoxAuto.CheckedChanged += new EventHandler(this.checkBoxAuto_CheckedChanged);
            this.checkBoxGrid.AutoSize = true;
            this.checkBoxGrid.Name = "checkBoxGrid";
            this.checkBoxGrid.Text = "KEY_DLG_CHANNEL_AXIS_PROP_GRID";
            this.labelFrom.AutoSize = true;
            this.labelFrom.Anchor = AnchorStyles.Left;
            this.labelFrom.Text = "KEY_FROM";
            this.labelTo.AutoSize = true;
            this.labelTo.Anchor = AnchorStyles.Left;
            this.labelTo.Text = "KEY_TO";
            this.labelSplit.AutoSize = true;
            this.labelSplit.Anchor = AnchorStyles.Left;
            this.labelSplit.Text = "KEY_SPLIT";
            this.labelUnit.AutoSize = true;
            this.labelUnit.Anchor = AnchorStyles.Left;
            this.labelUnit.Name = "labelUnit";
            this.textBoxFrom.Name = "textBoxFrom";
            this.textBoxTo.Name = "textBoxTo";
            this.textBoxSplit.Name = "textBoxSplit";

            this.tableLayoutPanelMain.AutoSize = true;
            this.tableLayoutPanelMain.ColumnCount = 3;
            this.tableLayoutPanelMain.Dock = DockStyle.Fill;
            this.tableLayoutPanelMain.Padding = new Padding(10);
            this.tableLayoutPanelMain.Controls.Add(this.labelAxis, 0, 0);
            this.tableLayoutPanelMain.Controls.Add(this.comboBoxAxis, 1, 0);
            this.tableLayoutPanelMain.Controls.Add(this.checkBoxAuto, 0, 1);
            this.tableLayoutPanelMain.Controls.Add(this.labelFrom, 0, 2);
            this.tableLayoutPanelMain.Controls.Add(this.textBoxFrom, 1, 2);
            this.tableLayoutPanelMain.Controls.Add(this.labelUnit, 2, 2);
            this.tableLayoutPanelMain.Controls.Add(this.labelTo, 0, 3);
            this.tableLayoutPanelMain.Controls.Add(this.textBoxTo, 1, 3);
            this.tableLayoutPanelMain.Controls.Add(this.labelSplit, 0, 4);
            this.tableLayoutPanelMain.Controls.Add(this.textBoxSplit, 1, 4);
            this.tableLayoutPanelMain.Controls.Add(this.checkBoxGrid, 0, 5);
            this.tableLayoutPanelMain.Controls.Add(this.flowLayoutPanelButtons, 0, 6);
            this.tableLayoutPanelMain.SetColumnSpan(this.flowLayoutPanelButtons, 3);
            this.tableLayoutPanelMain.RowCount = 7;

            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Text = "KEY_OK";
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Text = "KEY_CANCEL";
            this.flowLayoutPanelButtons.AutoSize = true;
            this.flowLayoutPanelButtons.Dock = DockStyle.Fill;
            this.flowLayoutPanelButtons.FlowDirection = FlowDirection.RightToLeft;
            this.flowLayoutPanelButtons.Controls.Add(this.buttonCancel);
            this.flowLayoutPanelButtons.Controls.Add(this.buttonOK);

            base.AcceptButton = this.buttonOK;
            base.CancelButton = this.buttonCancel;
            base.AutoScaleMode = AutoScaleMode.Font;
            base.AutoSize = true;
            base.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            base.Controls.Add(this.tableLayoutPanelMain);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "DlgYAxisProperties";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "KEY_DLG_YAXIS_TITEL";
            base.Load += new EventHandler(this.UserLoad);
            this.flowLayoutPanelButtons.ResumeLayout(false);
            this.tableLayoutPanelMain.ResumeLayout(false);
            this.tableLayoutPanelMain.PerformLayout();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        private void UserLoad(object sender, EventArgs e)
        {
            StringLoader loader = StringLoader.getInstance();
            // The designer texts are resource keys that are replaced here by localized strings.
            this.Text = loader.LoadString(this.Text);
            foreach (Control control in new Control[] { this.labelAxis, this.checkBoxAuto, this.checkBoxGrid,
                this.labelFrom, this.labelTo, this.labelSplit, this.buttonOK, this.buttonCancel })
            {
                control.Text = loader.LoadString(control.Text);
            }
            // The axes are numbered from 1 as in the graph.
            for (int i = 0; i < m_axisProp.Count; i++)
            {
                this.comboBoxAxis.Items.Add((i + 1).ToString() + " [" + m_axisProp[i].unit + "]");
            }
            if (m_axisProp.Count > 0)
            {
                // Setting SelectedIndex raises SelectedIndexChanged, which fills the controls;
                // because m_shownAxis is still -1, that first viewToAxis call stores nothing.
                this.comboBoxAxis.SelectedIndex = (m_indexSelAxis >= 0 && m_indexSelAxis < m_axisProp.Count) ? m_indexSelAxis : 0;
            }
            else
            {
                // With no axes the controls stay empty and disabled; OK then closes at once, since
                // viewToAxis returns true and the check loop has nothing to test.
                foreach (Control control in new Control[] { this.comboBoxAxis, this.checkBoxAuto, this.checkBoxGrid, this.textBoxFrom, this.textBoxTo, this.textBoxSplit })
                {
                    control.Enabled = false;
                }
            }
        }

        private void comboBoxAxis_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The shown axis keeps what was typed, even when invalid; OK checks every axis.
            this.viewToAxis();
            // Updated only after viewToAxis, so the typed values go into the previous axis, not
            // the one being loaded.
            m_shownAxis = this.comboBoxAxis.SelectedIndex;
            YAxisProperties axis = m_axisProp[m_shownAxis];
            this.checkBoxAuto.Checked = axis.autoSkal;
            this.textBoxFrom.Text = axis.from.ToString();
            this.textBoxTo.Text = axis.to.ToString();
            this.textBoxSplit.Text = axis.split.ToString();
            this.checkBoxGrid.Checked = axis.grid;
            this.labelUnit.Text = axis.unit;
            // Called directly because setting Checked to its current value raises no
            // CheckedChanged, yet the text boxes must still follow the new axis.
            this.checkBoxAuto_CheckedChanged(sender, e);
        }

        private void checkBoxAuto_CheckedChanged(object sender, EventArgs e)
        {
            this.textBoxFrom.Enabled = !this.checkBoxAuto.Checked;
            this.textBoxTo.Enabled = !this.checkBoxAuto.Checked;
            this.textBoxSplit.Enabled = !this.checkBoxAuto.Checked;
        }

        /// <summary>
        /// Writes the controls into the shown axis; returns false if a number cannot be read.
        /// </summary>
        private bool viewToAxis()
        {
            if (m_shownAxis < 0)
            {
                return true;
            }
            YAxisProperties axis = m_axisProp[m_shownAxis];
            double from, to, split;
            // The non-short-circuit & runs all three parses, and nothing is stored unless all
            // succeed; for example "abc" in To keeps the axis's old from, to and split, while auto
            // and grid are still written.
            bool valid = double.TryParse(this.textBoxFrom.Text, out from)
                & double.TryParse(this.textBoxTo.Text, out to)
                & double.TryParse(this.textBoxSplit.Text, out split);
            axis.autoSkal = this.checkBoxAuto.Checked;
            axis.grid = this.checkBoxGrid.Checked;
            if (valid)
            {
                axis.from = from;
                axis.to = to;
                axis.split = split;
            }
            return valid;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            this.errorProvider.Clear();
            bool valid = this.viewToAxis();
            // The first invalid axis is shown with its range marked, and the dialog stays open.
            for (int i = 0; valid && i < m_axisProp.Count; i++)
            {
                if (!m_axisProp[i].CheckAll())
                {
                    // Changing the selection stores the shown axis again and loads axis i, so the
                    // user sees the failing values.
                    this.comboBoxAxis.SelectedIndex = i;
                    valid = false;
                }
            }
            if (!valid)
            {
                // The error mark always goes on the To box, whether parsing or CheckAll failed.
                this.errorProvider.SetError(this.textBoxTo, StringLoader.getInstance().LoadString("KEY_DLG_ERROR_INVALID_VALUE"));
                return;
            }
            // DialogResult is set only here, so the caller sees OK only after every axis passed
            // CheckAll.
            base.DialogResult = DialogResult.OK;
            base.Close();
        }
    }
}
