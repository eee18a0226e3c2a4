/*
 * Modal about box that stacks a bold title, a version line and an OK button in one table column.
 * OK is both the accept and the cancel button, so Enter and Escape both close the box with OK.
 */
namespace ZenraVex.ViewClasses
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Utilities;

    /// <summary>
    /// Shows the program's name and version.
    /// </summary>
    public class DlgAbout : Form
    {
        private TableLayoutPanel tableLayoutPanelMain;
        private Label labelTitle;
        private Label labelVersion;
        private Button buttonOK;

        public DlgAbout()
        {
            this.InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.tableLayoutPanelMain = new TableLayoutPanel();
            this.labelTitle = new Label();
            this.labelVersion = new Label();
            this.buttonOK = new Button();
            this.tableLayoutPanelMain.SuspendLayout();
            base.SuspendLayout();
            this.labelTitle.AutoSize = true;
            this.labelTitle.Font = new Font(this.Font.FontFamily, 14f, FontStyle.Bold);
            this.labelTitle.Margin = new Padding(3, 3, 3, 10);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Text = "KEY_APPLICATION_TITLE";
            this.labelVersion.AutoSize = true;
            this.labelVersion.Name = "labelVersion";
            this.labelVersion.Text = "KEY_DLG_ABOUT_VERSION";
            this.buttonOK.Anchor = AnchorStyles.Right;
            this.buttonOK.DialogResult = DialogResult.OK;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Text = "KEY_OK";
            this.tableLayoutPanelMain.AutoSize = true;
            this.tableLayoutPanelMain.ColumnCount = 1;
            this.tableLayoutPanelMain.Dock = DockStyle.Fill;
            this.tableLayoutPanelMain.Padding = new Padding(20, 15, 20, 10);
            this.tableLayoutPanelMain.Controls.Add(this.labelTitle, 0, 0);
            this.tableLayoutPanelMain.Controls.Add(this.labelVersion, 0, 1);
            this.tableLayoutPanelMain.Controls.Add(this.buttonOK, 0, 2);
            this.tableLayoutPanelMain.RowCount = 3;
            base.AcceptButton = this.buttonOK;
            base.CancelButton = this.buttonOK;
            base.AutoScaleMode = AutoScaleMode.Font;
            base.AutoSize = true;
            base.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            base.Controls.Add(this.tableLayoutPanelMain);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "DlgAbout";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "KEY_DLG_ABOUT_TITEL";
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
            this.labelTitle.Text = loader.LoadString(this.labelTitle.Text);
            // The localized text is used as a format string, and its {0} receives the assembly
            // version.
            this.labelVersion.Text = string.Format(loader.LoadString(this.labelVersion.Text), typeof(DlgAbout).Assembly.GetName().Version);
            this.buttonOK.Text = loader.LoadString(this.buttonOK.Text);
        }
    }
}
