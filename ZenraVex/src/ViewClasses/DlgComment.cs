/*
 * Shows a dialog with three tabbed rich text boxes for a comment, a print header and a print
 * footer. The caller assigns the three encoded properties before showing the dialog and reads them
 * back after OK. Incoming strings that are not RTF are loaded as plain text. Tab and button
 * captions start as resource keys and are localized on Load. The font button changes the selection
 * in whichever tab is showing.
 */
namespace ZenraVex.ViewClasses
{
    using System;
    using System.Windows.Forms;
    using Khendys.Controls;
    using Utilities;

    /// <summary>
    /// Edits the comment, the print header and the print footer of a measurement list, each as
    /// formatted text. They come in and go out as RTF strings.
    /// </summary>
    public class DlgComment : Form
    {
        private TableLayoutPanel tableLayoutPanelMain;
        private FlowLayoutPanel flowLayoutPanelButtons;
        private Button buttonOK;
        private Button buttonCancel;
        private Button buttonFont;
        private TabControl tabControl;
        private TabPage tabPageComment;
        private TabPage tabPageHeader;
        private TabPage tabPageFooter;
        private ExRichTextBox richTextBoxComment;
        private ExRichTextBox richTextBoxHeader;
        private ExRichTextBox richTextBoxFooter;

        public DlgComment()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Reading always returns the box's Rtf, so a value that was set as plain text comes back
        /// as an RTF document.
        /// </summary>
        public string encodedText
        {
            get { return this.richTextBoxComment.Rtf; }
            set { SetRtf(this.richTextBoxComment, value); }
        }

        public string encodedHeader
        {
            get { return this.richTextBoxHeader.Rtf; }
            set { SetRtf(this.richTextBoxHeader, value); }
        }

        public string encodedFooter
        {
            get { return this.richTextBoxFooter.Rtf; }
            set { SetRtf(this.richTextBoxFooter, value); }
        }

        /// <summary>
        /// A new measurement list holds an empty string, which is no RTF; it gives an empty box.
        /// </summary>
        private static void SetRtf(ExRichTextBox box, string rtf)
        {
            // Leading whitespace is allowed: "  {\rtf1…" goes to Rtf, while "Hello" goes to Text,
            // because RichTextBox rejects non-RTF text assigned to Rtf.
            if (string.IsNullOrEmpty(rtf) || !rtf.TrimStart().StartsWith(@"{\rtf"))
            {
                // A null value gives an empty box.
                box.Text = (rtf == null) ? "" : rtf;
            }
            else
            {
                box.Rtf = rtf;
            }
        }

        /// <summary>
        /// The tab control's row takes 100 percent of the height, so it fills whatever space the
        /// auto-sized button row leaves.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanelMain = new TableLayoutPanel();
            this.flowLayoutPanelButtons = new FlowLayoutPanel();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.buttonFont = new Button();
            this.tabControl = new TabControl();
            this.tabPageComment = new TabPage();
            this.tabPageHeader = new TabPage();
            this.tabPageFooter = new TabPage();
            this.richTextBoxComment = new ExRichTextBox();
            this.richTextBoxHeader = new ExRichTextBox();
            this.richTextBoxFooter = new ExRichTextBox();
            this.tableLayoutPanelMain.SuspendLayout();
            this.tabControl.SuspendLayout();
            base.SuspendLayout();

            this.tabPageComment.Text = "KEY_DLG_COMMENT_COMMENT";
            this.tabPageHeader.Text = "KEY_DLG_COMMENT_HEADER";
            this.tabPageFooter.Text = "KEY_DLG_COMMENT_FOOTER";
            this.richTextBoxComment.Name = "richTextBoxComment";
            this.richTextBoxHeader.Name = "richTextBoxHeader";
            this.richTextBoxFooter.Name = "richTextBoxFooter";
            this.tabPageComment.Controls.Add(this.richTextBoxComment);
            this.tabPageHeader.Controls.Add(this.richTextBoxHeader);
            this.tabPageFooter.Controls.Add(this.richTextBoxFooter);
            foreach (ExRichTextBox box in new ExRichTextBox[] { this.richTextBoxComment, this.richTextBoxHeader, this.richTextBoxFooter })
            {
                box.Dock = DockStyle.Fill;
            }
            this.tabControl.Controls.Add(this.tabPageComment);
            this.tabControl.Controls.Add(this.tabPageHeader);
            this.tabControl.Controls.Add(this.tabPageFooter);
            this.tabControl.Dock = DockStyle.Fill;
            this.tabControl.Name = "tabControl";

            this.buttonOK.DialogResult = DialogResult.OK;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Text = "KEY_OK";
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Text = "KEY_CANCEL";
            this.buttonFont.AutoSize = true;
            this.buttonFont.Name = "buttonFont";
            this.buttonFont.Text = "KEY_DLG_COMMENT_FONT";
            this.buttonFont.Click += new EventHandler(this.buttonFont_Click);
            this.flowLayoutPanelButtons.AutoSize = true;
            this.flowLayoutPanelButtons.Dock = DockStyle.Fill;
            this.flowLayoutPanelButtons.FlowDirection = FlowDirection.RightToLeft;
            this.flowLayoutPanelButtons.Controls.Add(this.buttonCancel);
            this.flowLayoutPanelButtons.Controls.Add(this.buttonOK);
            this.flowLayoutPanelButtons.Controls.Add(this.buttonFont);

            this.tableLayoutPanelMain.ColumnCount = 1;
            this.tableLayoutPanelMain.RowCount = 2;
            this.tableLayoutPanelMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            this.tableLayoutPanelMain.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            this.tableLayoutPanelMain.Dock = DockStyle.Fill;
            this.tableLayoutPanelMain.Padding = new Padding(6);
            this.tableLayoutPanelMain.Controls.Add(this.tabControl, 0, 0);
            this.tableLayoutPanelMain.Controls.Add(this.flowLayoutPanelButtons, 0, 1);

            base.CancelButton = this.buttonCancel;
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new System.Drawing.Size(520, 380);
            base.Controls.Add(this.tableLayoutPanelMain);
            base.MinimizeBox = false;
            base.Name = "DlgComment";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "KEY_DLG_COMMENT_TITEL";
            base.Load += new EventHandler(this.UserLoad);
            this.tabControl.ResumeLayout(false);
            this.tableLayoutPanelMain.ResumeLayout(false);
            this.tableLayoutPanelMain.PerformLayout();
            base.ResumeLayout(false);
        }

        private void UserLoad(object sender, EventArgs e)
        {
            StringLoader loader = StringLoader.getInstance();
            // The designer texts are resource keys that are replaced here by localized strings.
            this.Text = loader.LoadString(this.Text);
            // Only the captions are translated; the text boxes keep their contents.
            foreach (Control control in new Control[] { this.tabPageComment, this.tabPageHeader, this.tabPageFooter,
                this.buttonOK, this.buttonCancel, this.buttonFont })
            {
                control.Text = loader.LoadString(control.Text);
            }
        }

        /// <summary>
        /// Sets font and colour of the selected text in the box of the page shown.
        /// </summary>
        private void buttonFont_Click(object sender, EventArgs e)
        {
            // The cast relies on each page holding exactly one control, the box added in
            // InitializeComponent.
            RichTextBox box = (RichTextBox)this.tabControl.SelectedTab.Controls[0];
            FontDialog dialog = new FontDialog();
            dialog.ShowColor = true;
            // SelectionFont is null when the selection mixes fonts, and then the dialog keeps its
            // default font.
            if (box.SelectionFont != null)
            {
                dialog.Font = box.SelectionFont;
            }
            dialog.Color = box.SelectionColor;
            // Font and colour change only on OK; Cancel leaves the selection as it was.
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                box.SelectionFont = dialog.Font;
                box.SelectionColor = dialog.Color;
            }
        }
    }
}
