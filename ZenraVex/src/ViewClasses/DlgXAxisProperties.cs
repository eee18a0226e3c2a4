/*
 * Edits the X axis either as a fixed from..to range or as a moving window, with auto scaling,
 * split, grid and absolute time options. The axisProp setter stores a clone, and Load translates
 * the resource keys, shows the unit and copies the clone into the controls through dataToView.
 * control_Changed keeps the text boxes enabled to match auto scaling and the chosen mode. OK runs
 * viewToData, which checks all three numbers before writing any of them into the clone, and closes
 * with OK only when that succeeds.
 */
namespace ZenraVex.ViewClasses
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using DataClasses;
    using Utilities;

    /// <summary>
    /// Edits the range of the X axis. The dialog works on a copy of axisProp, so the caller's
    /// object stays unchanged unless it takes the edited copy back from axisProp after OK.
    /// </summary>
    public class DlgXAxisProperties : Form
    {
        /// <summary>
        /// The default instance lets the dialog load even when axisProp is never set.
        /// </summary>
        private XAxisProperties m_axisProp = new XAxisProperties();
        private string m_XYunit = "";
        private bool m_isOnline;

        private TableLayoutPanel tableLayoutPanelMain;
        private FlowLayoutPanel flowLayoutPanelButtons;
        private Button buttonOK;
        private Button buttonCancel;
        private RadioButton radioButtonFromTo;
        private RadioButton radioButtonWindow;
        private CheckBox checkBoxAuto;
        private CheckBox checkBoxGrid;
        private CheckBox checkBoxTimeAbsolute;
        private Label labelFrom;
        private Label labelTo;
        private Label labelSplit;
        private Label labelUnit;
        private TextBox textBoxFrom;
        private TextBox textBoxTo;
        private TextBox textBoxSplit;
        private ErrorProvider errorProvider;

        public DlgXAxisProperties()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The setter takes a copy; the getter returns the edited copy.
        /// </summary>
        public XAxisProperties axisProp
        {
            get { return m_axisProp; }
            set { m_axisProp = (XAxisProperties)value.Clone(); }
        }

        /// <summary>
        /// Unit of the X axis when its base is a channel; the time base is shown in seconds.
        /// </summary>
        public string XYunit
        {
            get { return m_XYunit; }
            // null is stored as an empty string, so the unit label always gets a string.
            set { m_XYunit = (value == null) ? "" : value; }
        }

        /// <summary>
        /// Only an online view offers the moving window.
        /// </summary>
        public bool isOnline
        {
            get { return m_isOnline; }
            set { m_isOnline = value; }
        }

        private void InitializeComponent()
        {
            this.tableLayoutPanelMain = new TableLayoutPanel();
            this.flowLayoutPanelButtons = new FlowLayoutPanel();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.radioButtonFromTo = new RadioButton();
            this.radioButtonWindow = new RadioButton();
            this.checkBoxAuto = new CheckBox();
            this.checkBoxGrid = new CheckBox();
            this.checkBoxTimeAbsolute = new CheckBox();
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

            this.radioButtonFromTo.AutoSize = true;
            this.radioButtonFromTo.Name = "radioButtonFromTo";
            this.radioButtonFromTo.Text = "KEY_DLG_XAXIS_FROM_TO";
            this.radioButtonFromTo.CheckedChanged += new EventHandler(this.control_Changed);
            this.radioButtonWindow.AutoSize = true;
            this.radioButtonWindow.Name = "radioButtonWindow";
            this.radioButtonWindow.Text = "KEY_DLG_XAXIS_WINDOW";
            this.checkBoxAuto.AutoSize = true;
            this.checkBoxAuto.Name = "checkBoxAuto";
            this.checkBoxAuto.Text = "KEY_AUTO";
            this.checkBoxAuto.CheckedChanged += new EventHandler(this.control_Changed);
            this.checkBoxGrid.AutoSize = true;
            this.checkBoxGrid.Name = "checkBoxGrid";
            this.checkBoxGrid.Text = "KEY_DLG_CHANNEL_AXIS_PROP_GRID";
            this.checkBoxTimeAbsolute.AutoSize = true;
            this.checkBoxTimeAbsolute.Name = "checkBoxTimeAbsolute";
            this.checkBoxTimeAbsolute.Text = "KEY_DLG_XAXIS_TIME_ABSOLUTE";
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
            this.tableLayoutPanelMain.Controls.Add(this.radioButtonFromTo, 0, 0);
            this.tableLayoutPanelMain.Controls.Add(this.radioButtonWindow, 1, 0);
            this.tableLayoutPanelMain.Controls.Add(this.checkBoxAuto, 0, 1);
            this.tableLayoutPanelMain.Controls.Add(this.labelFrom, 0, 2);
            this.tableLayoutPanelMain.Controls.Add(this.textBoxFrom, 1, 2);
            this.tableLayoutPanelMain.Controls.Add(this.labelUnit, 2, 2);
            this.tableLayoutPanelMain.Controls.Add(this.labelTo, 0, 3);
            this.tableLayoutPanelMain.Controls.Add(this.textBoxTo, 1, 3);
            this.tableLayoutPanelMain.Controls.Add(this.labelSplit, 0, 4);
            this.tableLayoutPanelMain.Controls.Add(this.textBoxSplit, 1, 4);
            this.tableLayoutPanelMain.Controls.Add(this.checkBoxGrid, 0, 5);
            this.tableLayoutPanelMain.Controls.Add(this.checkBoxTimeAbsolute, 0, 6);
            this.tableLayoutPanelMain.SetColumnSpan(this.checkBoxTimeAbsolute, 3);
            this.tableLayoutPanelMain.Controls.Add(this.flowLayoutPanelButtons, 0, 7);
            this.tableLayoutPanelMain.SetColumnSpan(this.flowLayoutPanelButtons, 3);
            this.tableLayoutPanelMain.RowCount = 8;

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
            base.Name = "DlgXAxisProperties";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "KEY_DLG_XAXIS_TITEL";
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
            foreach (Control control in new Control[] { this.radioButtonFromTo, this.radioButtonWindow, this.checkBoxAuto,
                this.checkBoxGrid, this.checkBoxTimeAbsolute, this.labelFrom, this.labelTo, this.labelSplit, this.buttonOK, this.buttonCancel })
            {
                control.Text = loader.LoadString(control.Text);
            }
            bool timeBase = (m_axisProp.baseMode == XAxisProperties.BaseMode.eTime);
            // A time base is shown in seconds; any other base shows XYunit.
            this.labelUnit.Text = timeBase ? loader.LoadString("KEY_UNIT_TIME_S") : m_XYunit;
            // The absolute time box is hidden for other bases, but viewToData still writes its
            // checked state back on OK.
            this.checkBoxTimeAbsolute.Visible = timeBase;
            this.radioButtonWindow.Enabled = m_isOnline;
            this.dataToView();
        }

        private void dataToView()
        {
            // Offline there is no moving window, so such a setting is shown as a fixed range.
            this.radioButtonWindow.Checked = m_isOnline && (m_axisProp.mode == XAxisProperties.Mode.eWindow);
            // When these Checked values change they raise control_Changed, which sets which text
            // boxes are enabled.
            this.radioButtonFromTo.Checked = !this.radioButtonWindow.Checked;
            this.checkBoxAuto.Checked = m_axisProp.autoSkal;
            // A window is shown by its width, as the range 0..width.
            bool window = this.radioButtonWindow.Checked;
            this.textBoxFrom.Text = window ? "0" : m_axisProp.from.ToString();
            // Example: a window stored as 10 to 70 shows From 0 and To 60.
            this.textBoxTo.Text = window ? (m_axisProp.to - m_axisProp.from).ToString() : m_axisProp.to.ToString();
            this.textBoxSplit.Text = m_axisProp.split.ToString();
            this.checkBoxGrid.Checked = m_axisProp.grid;
            this.checkBoxTimeAbsolute.Checked = m_axisProp.TimeScalAbsolute;
        }

        /// <summary>
        /// The window is as wide as the range from..to and always starts at 0, so only its end is
        /// edited.
        /// </summary>
        private void control_Changed(object sender, EventArgs e)
        {
            // Only radioButtonFromTo and checkBoxAuto raise this handler; choosing the window
            // unchecks radioButtonFromTo, so that one event covers both radio buttons.
            this.textBoxFrom.Enabled = !this.checkBoxAuto.Checked && this.radioButtonFromTo.Checked;
            this.textBoxTo.Enabled = !this.checkBoxAuto.Checked;
            this.textBoxSplit.Enabled = !this.checkBoxAuto.Checked;
        }

        /// <summary>
        /// Writes the view into the copy; a manual range must have from &lt; to and a split above 0
        /// that is no larger than the range.
        /// </summary>
        private bool viewToData()
        {
            double from, to, split;
            this.errorProvider.Clear();
            bool window = this.radioButtonWindow.Checked;
            // In window mode the From box is ignored and from is 0, so To holds the width: typing
            // 60 stores the range 0 to 60.
            if (!double.TryParse(window ? "0" : this.textBoxFrom.Text, out from))
            {
                this.errorProvider.SetError(this.textBoxFrom, StringLoader.getInstance().LoadString("KEY_DLG_ERROR_INVALID_VALUE"));
                return false;
            }
            // With auto scaling only the number format is checked; the range rules apply to manual
            // values only.
            if (!double.TryParse(this.textBoxTo.Text, out to) || (!this.checkBoxAuto.Checked && to <= from))
            {
                this.errorProvider.SetError(this.textBoxTo, StringLoader.getInstance().LoadString("KEY_DLG_ERROR_INVALID_VALUE"));
                return false;
            }
            // Example: with from 0 and to 10, a split of 2.5 or 10 is accepted, while 0 or 12 is
            // rejected.
            if (!double.TryParse(this.textBoxSplit.Text, out split) || (!this.checkBoxAuto.Checked && (split <= 0.0 || split > to - from)))
            {
                this.errorProvider.SetError(this.textBoxSplit, StringLoader.getInstance().LoadString("KEY_DLG_ERROR_INVALID_VALUE"));
                return false;
            }
            // Reached only when all three numbers pass, so a rejected entry leaves the copy
            // unchanged.
            m_axisProp.mode = window ? XAxisProperties.Mode.eWindow : XAxisProperties.Mode.eFromTo;
            m_axisProp.autoSkal = this.checkBoxAuto.Checked;
            m_axisProp.from = from;
            m_axisProp.to = to;
            m_axisProp.split = split;
            m_axisProp.grid = this.checkBoxGrid.Checked;
            m_axisProp.TimeScalAbsolute = this.checkBoxTimeAbsolute.Checked;
            return true;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // An invalid entry keeps the dialog open with the field marked.
            if (this.viewToData())
            {
                base.DialogResult = DialogResult.OK;
                base.Close();
            }
        }
    }
}
