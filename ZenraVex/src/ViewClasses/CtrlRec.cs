namespace ZenraVex.ViewClasses
{
    using System;
    using System.Drawing;
    using System.Threading;
    using System.Windows.Forms;
    using ZenraVex.DataClasses;
    using ZenraVex.Utilities;

    /// <summary>
    /// Record panel of an online point or project measurement: each click on the button (or the
    /// space key while it has the focus) stores one point through Measurement.SaveOnlinePointMeasure.
    /// </summary>
    public class CtrlRec : UserControl
    {
        private Button buttonRec;
        private Label labelPoints;
        private Measurement m_measurement;
        private bool m_recording;

        public CtrlRec()
        {
            this.InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.buttonRec = new Button();
            this.labelPoints = new Label();
            this.SuspendLayout();
            this.buttonRec.Dock = DockStyle.Top;
            this.buttonRec.Height = 40;
            this.buttonRec.Name = "buttonRec";
            this.buttonRec.Text = "KEY_REC_POINT";
            this.buttonRec.UseVisualStyleBackColor = true;
            this.buttonRec.Click += new EventHandler(this.buttonRec_Click);
            this.labelPoints.Dock = DockStyle.Fill;
            this.labelPoints.Name = "labelPoints";
            this.labelPoints.TextAlign = ContentAlignment.MiddleCenter;
            this.Controls.Add(this.labelPoints);
            this.Controls.Add(this.buttonRec);
            this.Name = "CtrlRec";
            this.Size = new Size(120, 146);
            this.ResumeLayout(false);
            this.buttonRec.Text = StringLoader.getInstance().LoadString(this.buttonRec.Text);
        }

        public Measurement measurement
        {
            get { return m_measurement; }
            set { m_measurement = value; }
        }

        /// <summary>
        /// The button takes the focus so that the space key records a point.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            this.buttonRec.Focus();
        }

        public void updateView()
        {
            this.buttonRec.Enabled = (m_measurement != null && !m_recording);
            updateViewData();
        }

        public void updateViewData()
        {
            int count = 0;
            if (m_measurement != null && m_measurement.point_channels.Count > 0)
                count = m_measurement.point_channels[0].actValues.Count;
            this.labelPoints.Text = StringLoader.getInstance().LoadString("KEY_POINTS") + ": " + count;
        }

        /// <summary>
        /// SaveOnlinePointMeasure waits until a sample of the current time has arrived, and the
        /// samples arrive through the UI thread, so it runs on a pool thread.
        /// </summary>
        private void buttonRec_Click(object sender, EventArgs e)
        {
            Measurement measurement = m_measurement;
            if (measurement == null || m_recording)
                return;
            m_recording = true;
            this.buttonRec.Enabled = false;
            ThreadPool.QueueUserWorkItem(delegate
            {
                measurement.SaveOnlinePointMeasure();
                if (this.IsHandleCreated)
                    this.BeginInvoke(new MethodInvoker(delegate
                    {
                        m_recording = false;
                        updateView();
                    }));
                else
                    m_recording = false;
            });
        }
    }
}
