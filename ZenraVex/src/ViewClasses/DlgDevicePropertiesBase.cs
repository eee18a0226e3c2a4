using System;
using System.Drawing;
using System.Windows.Forms;
using Khendys.Controls;
using ZenraVex.Utilities;

namespace ZenraVex.ViewClasses
{
    /// <summary>
    /// Frame of the device property dialogs: a source (combo, load button, file shown), a
    /// destination (combo, send button, name), the pages that a device dialog inserts in front of
    /// the preview page, and Help/Close. The entries of the combos are the device dialog's; the
    /// index of the chosen entry is handed back to LoadSrcComboEntry / SendDestComboEntry.
    /// </summary>
    public abstract class DlgDevicePropertiesBase : Form
    {
        protected const String CRLF = "\r\n";

        protected HelpProvider helpProvider;
        private ComboBox m_srcCombo, m_destCombo;
        private Button m_loadButton, m_sendButton, m_helpButton, m_closeButton;
        private TextBox m_srcText, m_destText;
        private Label m_srcLabel, m_destLabel;
        private TabControl m_tabControl;
        private TabPage m_previewPage;
        private ExRichTextBox m_prjView;
        private bool m_initialized;

        protected DlgDevicePropertiesBase()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            helpProvider = new HelpProvider();
            m_srcLabel = new Label();
            m_srcLabel.Text = "KEY_DLG_DEVICE_PROP_SOURCE";
            m_srcCombo = new ComboBox();
            m_srcCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            m_loadButton = new Button();
            m_loadButton.Text = "KEY_DLG_DEVICE_PROP_LOAD";
            m_loadButton.Click += new EventHandler(loadButton_Click);
            m_srcText = new TextBox();
            m_srcText.ReadOnly = true;
            m_destLabel = new Label();
            m_destLabel.Text = "KEY_DLG_DEVICE_PROP_DESTINATION";
            m_destCombo = new ComboBox();
            m_destCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            m_sendButton = new Button();
            m_sendButton.Text = "KEY_DLG_DEVICE_PROP_SEND";
            m_sendButton.Click += new EventHandler(sendButton_Click);
            m_destText = new TextBox();

            TableLayoutPanel top = new TableLayoutPanel();
            top.Dock = DockStyle.Top;
            top.AutoSize = true;
            top.ColumnCount = 4;
            top.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            top.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 40F));
            top.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            top.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 60F));
            Control[] row0 = { m_srcLabel, m_srcCombo, m_loadButton, m_srcText };
            Control[] row1 = { m_destLabel, m_destCombo, m_sendButton, m_destText };
            for (int i = 0; i < 4; i++)
            {
                // Labels and buttons keep their size; combos and texts fill their column.
                row0[i].Anchor = row1[i].Anchor = (i % 2 == 0) ? AnchorStyles.Left : AnchorStyles.Left | AnchorStyles.Right;
                top.Controls.Add(row0[i], i, 0);
                top.Controls.Add(row1[i], i, 1);
            }
            m_loadButton.AutoSize = true;
            m_sendButton.AutoSize = true;
            m_srcLabel.TextAlign = ContentAlignment.MiddleLeft;
            m_destLabel.TextAlign = ContentAlignment.MiddleLeft;
            m_srcLabel.AutoSize = true;
            m_destLabel.AutoSize = true;

            m_prjView = new ExRichTextBox();
            m_prjView.ReadOnly = true;
            m_prjView.Dock = DockStyle.Fill;
            m_previewPage = new TabPage("KEY_DLG_DEVICE_PROP_PREVIEW");
            m_previewPage.Controls.Add(m_prjView);
            m_tabControl = new TabControl();
            m_tabControl.Dock = DockStyle.Fill;
            m_tabControl.TabPages.Add(m_previewPage);
            m_tabControl.SelectedIndexChanged += new EventHandler(tabControl_SelectedIndexChanged);

            m_helpButton = new Button();
            m_helpButton.Text = "KEY_HELP";
            m_helpButton.AutoSize = true;
            m_helpButton.Click += new EventHandler(helpButton_Click);
            m_closeButton = new Button();
            m_closeButton.Text = "KEY_CLOSE";
            m_closeButton.AutoSize = true;
            m_closeButton.Click += delegate { Close(); };
            FlowLayoutPanel bottom = new FlowLayoutPanel();
            bottom.Dock = DockStyle.Bottom;
            bottom.AutoSize = true;
            bottom.FlowDirection = FlowDirection.RightToLeft;
            bottom.Controls.Add(m_closeButton);
            bottom.Controls.Add(m_helpButton);

            Controls.Add(m_tabControl);
            Controls.Add(top);
            Controls.Add(bottom);
            ClientSize = new Size(800, 600);
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "KEY_DLG_DEVICE_PROP_TITLE";
            Load += new EventHandler(UserLoad);
            FormClosing += new FormClosingEventHandler(UserClosing);
        }

        private void UserLoad(object sender, EventArgs e)
        {
            StringLoader loader = StringLoader.getInstance();
            // The texts set above are resource keys, replaced here by the localized strings.
            Text = loader.LoadString(Text);
            foreach (Control c in new Control[] { m_srcLabel, m_destLabel, m_loadButton, m_sendButton, m_helpButton, m_closeButton })
                c.Text = loader.LoadString(c.Text);
            m_previewPage.Text = loader.LoadString(m_previewPage.Text);
            helpProvider.HelpNamespace = BasicSettings.getInstance().helpFile;
            helpProvider.SetHelpNavigator(this, HelpNavigator.Topic);
            if (!m_initialized)
            {
                InitView();
                // The first page is shown, not the preview page (selected through another page:
                // Mono keeps showing the page that was at index 0 before the inserts otherwise).
                // Page changes count from here on.
                m_tabControl.SelectedIndex = m_tabControl.TabCount - 1;
                m_tabControl.SelectedIndex = 0;
                m_initialized = true;
            }
        }

        private void loadButton_Click(object sender, EventArgs e)
        {
            LoadSrcComboEntry(m_srcCombo.SelectedIndex);
        }

        private void sendButton_Click(object sender, EventArgs e)
        {
            Send();
        }

        /// <summary>
        /// Takes the pages' entries and sends them; a refused entry is reported and nothing is sent.
        /// </summary>
        private bool Send()
        {
            if (!viewToData())
            {
                MessageBox.Show(this, StringLoader.getInstance().LoadString("KEY_DLG_DEVICE_PROP_INVALID_ENTRY"), StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
                return false;
            }
            SendDestComboEntry(m_destCombo.SelectedIndex);
            // After a successful send or save the pages show anew what was sent, so a value set
            // back to the one shown before counts as an entry. The typed destination name stays.
            if (!HasChanges())
            {
                string dest = DestText;
                dataToView();
                DestText = dest;
            }
            return true;
        }

        private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_initialized && m_tabControl.SelectedIndex >= 0)
                PageSelected(m_tabControl.SelectedIndex);
        }

        private void helpButton_Click(object sender, EventArgs e)
        {
            Help.ShowHelp(this, helpProvider.HelpNamespace, helpProvider.GetHelpNavigator(this), helpProvider.GetHelpKeyword(this));
        }

        /// <summary>
        /// Unsaved changes: Yes sends them to the chosen destination (closing only when that left
        /// nothing unsaved), No drops them, Cancel keeps the dialog open.
        /// </summary>
        private void UserClosing(object sender, FormClosingEventArgs e)
        {
            if (!m_initialized || !HasChanges())
                return;
            DialogResult answer = MessageBox.Show(this, StringLoader.getInstance().LoadString("KEY_DLG_DEVICE_PROP_SAVE_CHANGES"),
                StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            if (answer == DialogResult.Cancel)
                e.Cancel = true;
            else if (answer == DialogResult.Yes)
                e.Cancel = !Send() || HasChanges();
        }

        #region members of the device dialogs

        protected abstract void InitView();
        protected abstract void LoadSrcComboEntry(int index);
        protected abstract void SendDestComboEntry(int index);
        protected abstract void PageSelected(int index);
        protected abstract void dataToView();
        protected abstract bool viewToData();
        protected abstract bool HasChanges();

        protected void AddSrcComboEntry(string text)
        {
            m_srcCombo.Items.Add(text);
        }

        protected void SelectSrcComboEntry(int index)
        {
            m_srcCombo.SelectedIndex = index;
        }

        protected void AddDestComboEntry(string text)
        {
            m_destCombo.Items.Add(text);
        }

        protected void SelectDestComboEntry(int index)
        {
            m_destCombo.SelectedIndex = index;
        }

        /// <summary>
        /// Inserts a page at index (0 = in front); the preview page stays last.
        /// </summary>
        protected void InsertPage(int index, TabPage page)
        {
            m_tabControl.TabPages.Insert(index, page);
        }

        /// <summary>
        /// The destination name is fixed by the device: it cannot be edited.
        /// </summary>
        protected void DisableDestText()
        {
            m_destText.ReadOnly = true;
        }

        /// <summary>
        /// The file the shown properties come from ("" after a load from a device).
        /// </summary>
        protected string SrcText
        {
            get { return m_srcText.Text; }
            set { m_srcText.Text = value; }
        }

        protected string DestText
        {
            get { return m_destText.Text; }
            set { m_destText.Text = value; }
        }

        protected ExRichTextBox ExRichTextBoxPrjView
        {
            get { return m_prjView; }
        }

        #endregion
    }
}
