/*
 * Shows a borderless white start-up form whose two labels hold string keys until Load. On Load,
 * StringLoader replaces them, and the loaded version text is used as a format string for the
 * assembly version. Load also starts a timer, and the form closes on its tick, a click on the form
 * or a label, or any key.
 */
namespace ZenraVex.ViewClasses
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Utilities;

    /// <summary>
    /// Start-up window with the program's name and version. It is shown modally, so it closes
    /// itself after a short time, or at once on a click or key.
    /// </summary>
    public class WndSplash : Form
    {
        /// <summary>
        /// How long the window stays open, in milliseconds.
        /// </summary>
        private const int ShowTime = 2000;

        private Label labelTitle;
        private Label labelVersion;
        private Timer timerClose;

        public WndSplash()
        {
            this.InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.labelTitle = new Label();
            this.labelVersion = new Label();
            this.timerClose = new Timer();
            base.SuspendLayout();
            this.labelTitle.Dock = DockStyle.Fill;
            this.labelTitle.Font = new Font(this.Font.FontFamily, 24f, FontStyle.Bold);
            this.labelTitle.Text = "KEY_APPLICATION_TITLE";
            this.labelTitle.TextAlign = ContentAlignment.MiddleCenter;
            this.labelTitle.Click += new EventHandler(this.Splash_Close);
            this.labelVersion.Dock = DockStyle.Bottom;
            this.labelVersion.Height = 30;
            this.labelVersion.Text = "KEY_DLG_ABOUT_VERSION";
            this.labelVersion.TextAlign = ContentAlignment.MiddleCenter;
            this.labelVersion.Click += new EventHandler(this.Splash_Close);
            this.timerClose.Interval = ShowTime;
            this.timerClose.Tick += new EventHandler(this.Splash_Close);
            base.BackColor = Color.White;
            base.ClientSize = new Size(400, 200);
            base.Controls.Add(this.labelTitle);
            base.Controls.Add(this.labelVersion);
            base.FormBorderStyle = FormBorderStyle.None;
            base.KeyPreview = true;
            base.Name = "WndSplash";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterParent;
            base.Click += new EventHandler(this.Splash_Close);
            base.KeyDown += new KeyEventHandler(this.Splash_Close);
            base.Load += new EventHandler(this.UserLoad);
            base.ResumeLayout(false);
        }

        private void UserLoad(object sender, EventArgs e)
        {
            StringLoader loader = StringLoader.getInstance();
            this.labelTitle.Text = loader.LoadString(this.labelTitle.Text);
            this.labelVersion.Text = string.Format(loader.LoadString(this.labelVersion.Text), typeof(WndSplash).Assembly.GetName().Version);
            this.timerClose.Start();
        }

        private void Splash_Close(object sender, EventArgs e)
        {
            // Several events lead here, so the timer is stopped first and does not tick again
            // after a click or key has already closed the form.
            this.timerClose.Stop();
            base.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.timerClose.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
