/*
 * Lets the user pick a sequence file for each of three toolbar buttons. Each row has a text box, a
 * browse button that fills it, and a clear button that empties it. UserLoad copies the saved list
 * into the boxes in order. buttonOK_Click rebuilds the list from the boxes and saves the settings;
 * Cancel leaves the settings untouched.
 */
namespace ZenraVex.ViewClasses
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using Utilities;

    /// <summary>
    /// Assigns sequence files to the three sequence buttons of the toolbar. The files are kept in
    /// BasicSettings.connectedSequences, in button order, and saved on OK.
    /// </summary>
    public class DlgSeqenceBtn : Form
    {
        private const int ButtonCount = 3;

        private TableLayoutPanel tableLayoutPanelMain;
        private FlowLayoutPanel flowLayoutPanelButtons;
        private Button buttonOK;
        private Button buttonCancel;
        /// <summary>
        /// Indexed by button, so box i belongs to button i + 1; UserLoad fills these boxes and OK
        /// reads them.
        /// </summary>
        private TextBox[] textBoxFiles = new TextBox[ButtonCount];

        public DlgSeqenceBtn()
        {
            this.InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.tableLayoutPanelMain = new TableLayoutPanel();
            this.flowLayoutPanelButtons = new FlowLayoutPanel();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.tableLayoutPanelMain.SuspendLayout();
            base.SuspendLayout();
            this.tableLayoutPanelMain.AutoSize = true;
            this.tableLayoutPanelMain.ColumnCount = 4;
            this.tableLayoutPanelMain.Dock = DockStyle.Fill;
            this.tableLayoutPanelMain.Padding = new Padding(10);
            for (int i = 0; i < ButtonCount; i++)
            {
                Label label = new Label();
                label.AutoSize = true;
                label.Anchor = AnchorStyles.Left;
                label.Text = "KEY_DLG_SEQ_BUTTON";
                label.Tag = i + 1;
                TextBox box = new TextBox();
                box.Name = "textBoxFile" + i;
                box.Width = 320;
                this.textBoxFiles[i] = box;
                Button browse = new Button();
                browse.AutoSize = true;
                browse.Text = "...";
                browse.Click += delegate(object sender, EventArgs e)
                {
                    OpenFileDialog dialog = new OpenFileDialog();
                    dialog.Filter = StringLoader.getInstance().LoadString("KEY_FILE_FILTER_SCSQ");
                    dialog.InitialDirectory = BasicSettings.getInstance().measureDir;
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                    {
                        box.Text = dialog.FileName;
                    }
                };
                Button clear = new Button();
                clear.AutoSize = true;
                clear.Text = "X";
                clear.Click += delegate(object sender, EventArgs e) { box.Text = ""; };
                this.tableLayoutPanelMain.Controls.Add(label, 0, i);
                this.tableLayoutPanelMain.Controls.Add(box, 1, i);
                this.tableLayoutPanelMain.Controls.Add(browse, 2, i);
                this.tableLayoutPanelMain.Controls.Add(clear, 3, i);
            }
            this.tableLayoutPanelMain.Controls.Add(this.flowLayoutPanelButtons, 0, ButtonCount);
            this.tableLayoutPanelMain.SetColumnSpan(this.flowLayoutPanelButtons, 4);
            this.tableLayoutPanelMain.RowCount = ButtonCount + 1;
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
            base.Name = "DlgSeqenceBtn";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "KEY_DLG_SEQ_BTN_TITEL";
            base.Load += new EventHandler(this.UserLoad);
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
            this.buttonOK.Text = loader.LoadString(this.buttonOK.Text);
            this.buttonCancel.Text = loader.LoadString(this.buttonCancel.Text);
            foreach (Control control in this.tableLayoutPanelMain.Controls)
            {
                if (control is Label)
                {
                    // The localized text is used as a format string with the Tag number as its
                    // argument, so a {0} in it becomes 1, 2 or 3.
                    control.Text = string.Format(loader.LoadString(control.Text), control.Tag);
                }
            }
            List<string> sequences = BasicSettings.getInstance().connectedSequences;
            // Only as many boxes are filled as there are saved entries. Entries beyond the third
            // are not shown, and OK drops them because it rebuilds the list from the three boxes.
            for (int i = 0; i < ButtonCount && i < sequences.Count; i++)
            {
                this.textBoxFiles[i].Text = sequences[i];
            }
        }

        /// <summary>
        /// Empty rows are left out, so the files that remain move up to the first buttons.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            List<string> sequences = new List<string>();
            foreach (TextBox box in this.textBoxFiles)
            {
                // Whitespace-only text counts as empty and leaves no gap in the list.
                if (box.Text.Trim().Length > 0)
                {
                    sequences.Add(box.Text.Trim());
                }
            }
            BasicSettings settings = BasicSettings.getInstance();
            settings.connectedSequences = sequences;
            // The settings are saved at once, so the new assignment persists even if the caller
            // does nothing with the result.
            BasicSettings.SerializeObject(settings);
            base.DialogResult = DialogResult.OK;
            base.Close();
        }
    }
}
