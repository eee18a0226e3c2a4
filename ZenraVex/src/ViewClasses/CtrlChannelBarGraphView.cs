/*
 * Shows one channel's current reading as a dashed horizontal bar with coloured status bands, a
 * value-and-unit text, and boundary labels above the bar. Callers assign channel and
 * viewingOptions, then call updateView. It recolours and sizes the bands from the channel's status
 * ranges, places the six boundary labels, and ends by calling updateViewData. updateViewData alone
 * refreshes the bar value, the second value and the text. Each resize reruns updateView so the
 * labels follow the bar's anchored width.
 */
namespace ZenraVex.ViewClasses
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using ZenraVex.DataClasses;
    using ZenraVex.Utilities;

    public class CtrlChannelBarGraphView : UserControl, IChannelView
    {
        private ZenraVex.DataClasses.Channel m_channel;
        private MeasurementViewingOptions m_viewingOptions;
        private System.ComponentModel.IContainer components = null;
        private Label labelACT;
        private Label labelChannel;
        private Label labelChannelNr;
        private Label labelPercent1;
        private Label labelPercent2;
        private Label labelPercent3;
        private Label labelPercent4;
        private Label labelPercent5;
        private Label labelPercent6;
        private Label labelUnitValue;
        private Panel panelColor;
        private ExtendedControls.ProgressBar progressBarValue;

        public CtrlChannelBarGraphView()
        {
            this.InitializeComponent();
            this.labelChannel.Text = StringLoader.getInstance().LoadString("KEY_CHANNEL");
            this.labelACT.Text = StringLoader.getInstance().LoadString("KEY_ACT");
            // The header labels stay hidden until a caller sets HeaderVisible to true.
            this.labelChannel.Visible = false;
            this.labelACT.Visible = false;
        }

        /// <summary>
        /// The bar is anchored left and right, so its width changes with the control. Rerunning
        /// updateView moves the boundary labels onto the new band edges, and it does nothing while
        /// no channel is set.
        /// </summary>
        private void CtrlChannelBarGraphView_Resize(object sender, EventArgs e)
        {
            this.updateView();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.labelUnitValue = new Label();
            this.panelColor = new Panel();
            this.labelChannelNr = new Label();
            this.labelPercent1 = new Label();
            this.labelPercent2 = new Label();
            this.labelPercent3 = new Label();
            this.labelPercent4 = new Label();
            this.labelPercent5 = new Label();
            this.labelPercent6 = new Label();
            this.progressBarValue = new ExtendedControls.ProgressBar();
            this.labelACT = new Label();
            this.labelChannel = new Label();
            base.SuspendLayout();
            this.labelUnitValue.BackColor = Color.Black;
            this.labelUnitValue.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.labelUnitValue.ForeColor = Color.LightGreen;
            this.labelUnitValue.Location = new Point(0x43, 0x13);
            this.labelUnitValue.Name = "labelUnitValue";
            this.labelUnitValue.Size = new Size(0x5e, 0x18);
            this.labelUnitValue.TabIndex = 1;
            this.labelUnitValue.Text = "245 bar";
            this.labelUnitValue.TextAlign = ContentAlignment.MiddleRight;
            this.panelColor.BackColor = Color.Maroon;
            this.panelColor.Location = new Point(0x22, 0x13);
            this.panelColor.Name = "panelColor";
            this.panelColor.Size = new Size(0x1b, 0x18);
            this.panelColor.TabIndex = 2;
            this.labelChannelNr.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.labelChannelNr.Location = new Point(1, 0x13);
            this.labelChannelNr.Name = "labelChannelNr";
            this.labelChannelNr.Size = new Size(0x24, 0x18);
            this.labelChannelNr.TabIndex = 3;
            this.labelChannelNr.Text = "A1";
            this.labelChannelNr.TextAlign = ContentAlignment.MiddleLeft;
            this.labelPercent1.AutoSize = true;
            this.labelPercent1.Location = new Point(0x95, 3);
            this.labelPercent1.Margin = new Padding(0, 0, 3, 0);
            this.labelPercent1.Name = "labelPercent1";
            this.labelPercent1.Size = new Size(13, 13);
            this.labelPercent1.TabIndex = 6;
            this.labelPercent1.Text = "0";
            this.labelPercent1.TextAlign = ContentAlignment.BottomLeft;
            this.labelPercent2.AutoSize = true;
            this.labelPercent2.Location = new Point(0xe9, 3);
            this.labelPercent2.Margin = new Padding(0, 0, 3, 0);
            this.labelPercent2.Name = "labelPercent2";
            this.labelPercent2.Size = new Size(0x13, 13);
            this.labelPercent2.TabIndex = 7;
            this.labelPercent2.Text = "55";
            this.labelPercent2.TextAlign = ContentAlignment.BottomLeft;
            this.labelPercent3.AutoSize = true;
            this.labelPercent3.Location = new Point(0x13d, 3);
            this.labelPercent3.Margin = new Padding(0, 0, 3, 0);
            this.labelPercent3.Name = "labelPercent3";
            this.labelPercent3.Size = new Size(0x19, 13);
            this.labelPercent3.TabIndex = 8;
            this.labelPercent3.Text = "120";
            this.labelPercent3.TextAlign = ContentAlignment.BottomLeft;
            this.labelPercent4.AutoSize = true;
            this.labelPercent4.Location = new Point(395, 3);
            this.labelPercent4.Margin = new Padding(0, 0, 3, 0);
            this.labelPercent4.Name = "labelPercent4";
            this.labelPercent4.Size = new Size(0x19, 13);
            this.labelPercent4.TabIndex = 9;
            this.labelPercent4.Text = "200";
            this.labelPercent4.TextAlign = ContentAlignment.BottomLeft;
            this.labelPercent5.AutoSize = true;
            this.labelPercent5.Location = new Point(480, 3);
            this.labelPercent5.Margin = new Padding(0, 0, 3, 0);
            this.labelPercent5.Name = "labelPercent5";
            this.labelPercent5.Size = new Size(0x19, 13);
            this.labelPercent5.TabIndex = 10;
            this.labelPercent5.Text = "450";
            this.labelPercent6.AutoSize = true;
            this.labelPercent6.Location = new Point(0x219, 4);
            this.labelPercent6.Margin = new Padding(0, 0, 3, 0);
            this.labelPercent6.Name = "labelPercent6";
            this.labelPercent6.Size = new Size(0x19, 13);
            this.labelPercent6.TabIndex = 11;
            this.labelPercent6.Text = "600";
            this.labelPercent6.TextAlign = ContentAlignment.BottomLeft;
            this.progressBarValue.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
            this.progressBarValue.BackColor = Color.Black;
            this.progressBarValue.BarOffset = 1;
            this.progressBarValue.Bgnd_Color_1 = Color.Aquamarine;
            this.progressBarValue.Bgnd_Color_2 = Color.GreenYellow;
            this.progressBarValue.Bgnd_Color_3 = Color.YellowGreen;
            this.progressBarValue.Bgnd_Color_4 = Color.DarkOrange;
            this.progressBarValue.Bgnd_Color_5 = Color.Red;
            this.progressBarValue.Bgnd_Color_Width_1 = 10.0;
            this.progressBarValue.Bgnd_Color_Width_2 = 40.0;
            this.progressBarValue.Bgnd_Color_Width_3 = 70.0;
            this.progressBarValue.Bgnd_Color_Width_4 = 90.0;
            this.progressBarValue.Bgnd_Color_Width_5 = 100.0;
            this.progressBarValue.BorderStyle = BorderStyle.FixedSingle;
            this.progressBarValue.Caption = "";
            this.progressBarValue.CaptionColor = Color.Black;
            this.progressBarValue.CaptionMode = ExtendedControls.ProgressCaptionMode.None;
            this.progressBarValue.CaptionShadowColor = Color.White;
            this.progressBarValue.ChangeByMouse = false;
            this.progressBarValue.DashSpace = 3;
            this.progressBarValue.DashWidth = 8;
            this.progressBarValue.Edge = ExtendedControls.ProgressBarEdge.None;
            this.progressBarValue.EdgeColor = Color.Transparent;
            this.progressBarValue.EdgeLightColor = Color.White;
            this.progressBarValue.EdgeWidth = 2;
            this.progressBarValue.FloodPercentage = 0.3f;
            this.progressBarValue.FloodStyle = ExtendedControls.ProgressFloodStyle.Standard;
            this.progressBarValue.Invert = false;
            this.progressBarValue.Location = new Point(0xa7, 0x13);
            this.progressBarValue.MainColor = Color.Black;
            this.progressBarValue.Maximum = 0x3e8;
            this.progressBarValue.Minimum = 0;
            this.progressBarValue.Name = "progressBarValue";
            this.progressBarValue.Orientation = ExtendedControls.ProgressBarDirection.Horizontal;
            this.progressBarValue.ProgressBackColor = Color.Black;
            this.progressBarValue.ProgressBarStyle = ExtendedControls.ProgressStyle.Dashed;
            this.progressBarValue.SecondColor = Color.Transparent;
            this.progressBarValue.SecondValue = 50;
            this.progressBarValue.Shadow = false;
            this.progressBarValue.ShadowOffset = 0;
            this.progressBarValue.Size = new Size(0x189, 0x18);
            this.progressBarValue.Step = 1;
            this.progressBarValue.TabIndex = 0;
            this.progressBarValue.TextAntialias = true;
            this.progressBarValue.Value = 200;
            this.labelACT.AutoSize = true;
            this.labelACT.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.labelACT.Location = new Point(0x55, 1);
            this.labelACT.Name = "labelACT";
            this.labelACT.Size = new Size(0x33, 0x10);
            this.labelACT.TabIndex = 12;
            this.labelACT.Text = "label1";
            this.labelChannel.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
            this.labelChannel.AutoSize = true;
            this.labelChannel.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.labelChannel.Location = new Point(10, 1);
            this.labelChannel.Name = "labelChannel";
            this.labelChannel.Size = new Size(0x33, 0x10);
            this.labelChannel.TabIndex = 13;
            this.labelChannel.Text = "label2";
            this.labelChannel.TextAlign = ContentAlignment.MiddleCenter;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.AutoSize = true;
            base.Controls.Add(this.labelACT);
            base.Controls.Add(this.labelChannel);
            base.Controls.Add(this.labelPercent6);
            base.Controls.Add(this.labelPercent5);
            base.Controls.Add(this.labelPercent4);
            base.Controls.Add(this.labelPercent3);
            base.Controls.Add(this.labelPercent2);
            base.Controls.Add(this.labelPercent1);
            base.Controls.Add(this.labelChannelNr);
            base.Controls.Add(this.panelColor);
            base.Controls.Add(this.labelUnitValue);
            base.Controls.Add(this.progressBarValue);
            base.Name = "CtrlChannelBarGraphView";
            base.Padding = new Padding(3);
            base.Size = new Size(0x238, 50);
            base.Resize += new EventHandler(this.CtrlChannelBarGraphView_Resize);
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        public void updateView()
        {
            // Without a channel or its viewing options nothing is changed, so the designer's
            // placeholder texts and colours stay visible.
            if ((this.m_channel != null) && (this.m_channel.viewingOptions != null))
            {
                this.progressBarValue.Bgnd_Color_1 = this.m_channel.viewingOptions.statusColor[0];
                this.progressBarValue.Bgnd_Color_2 = this.m_channel.viewingOptions.statusColor[1];
                this.progressBarValue.Bgnd_Color_3 = this.m_channel.viewingOptions.statusColor[2];
                this.progressBarValue.Bgnd_Color_4 = this.m_channel.viewingOptions.statusColor[3];
                this.progressBarValue.Bgnd_Color_5 = this.m_channel.viewingOptions.statusColor[4];
                // range is the full span from the first to the last status boundary. The code
                // reads statusRange indices 0 to 5 and statusColor indices 0 to 4.
                double range = this.m_channel.viewingOptions.statusRange[this.m_channel.viewingOptions.statusRange.Length - 1] - this.m_channel.viewingOptions.statusRange[0];
                double widthSum = 0.0;
                // Band i covers statusRange[i] to statusRange[i+1], and widthSum accumulates, so
                // each Bgnd_Color_Width is that band's right edge as a percent of the whole range.
                // With boundaries 0,55,120,200,450,600 the range is 600 and the widths are 9.17,
                // 20.0, 33.33, 75.0 and 100.
                for (int i = 0; i < 5; i++)
                {
                    bool visible = true;
                    // An empty or reversed band adds nothing, so its edge equals the previous one,
                    // and its upper boundary label is hidden.
                    if (this.m_channel.viewingOptions.statusRange[i] < this.m_channel.viewingOptions.statusRange[i + 1])
                    {
                        widthSum += ((this.m_channel.viewingOptions.statusRange[i + 1] - this.m_channel.viewingOptions.statusRange[i]) * 100.0) / range;
                    }
                    else
                    {
                        visible = false;
                    }
                    switch (i)
                    {
                        case 0:
                            this.progressBarValue.Bgnd_Color_Width_1 = widthSum;
                            this.labelPercent2.Visible = visible;
                            break;

                        case 1:
                            this.progressBarValue.Bgnd_Color_Width_2 = widthSum;
                            this.labelPercent3.Visible = visible;
                            break;

                        case 2:
                            this.progressBarValue.Bgnd_Color_Width_3 = widthSum;
                            this.labelPercent4.Visible = visible;
                            break;

                        case 3:
                            this.progressBarValue.Bgnd_Color_Width_4 = widthSum;
                            this.labelPercent5.Visible = visible;
                            break;

                        case 4:
                            this.progressBarValue.Bgnd_Color_Width_5 = widthSum;
                            this.labelPercent6.Visible = visible;
                            break;
                    }
                }
                this.panelColor.BackColor = this.m_channel.viewingOptions.color;
                // The labels show the six boundaries converted from the channel's own unit into
                // the unit chosen for viewing.
                this.labelPercent1.Text = ValFormat.StdFormat(UnitConverter.convertValue(this.m_channel.viewingOptions.statusRange[0], this.m_channel.unit, this.m_viewingOptions.getViewingUnit(this.m_channel)));
                this.labelPercent2.Text = ValFormat.StdFormat(UnitConverter.convertValue(this.m_channel.viewingOptions.statusRange[1], this.m_channel.unit, this.m_viewingOptions.getViewingUnit(this.m_channel)));
                this.labelPercent3.Text = ValFormat.StdFormat(UnitConverter.convertValue(this.m_channel.viewingOptions.statusRange[2], this.m_channel.unit, this.m_viewingOptions.getViewingUnit(this.m_channel)));
                this.labelPercent4.Text = ValFormat.StdFormat(UnitConverter.convertValue(this.m_channel.viewingOptions.statusRange[3], this.m_channel.unit, this.m_viewingOptions.getViewingUnit(this.m_channel)));
                this.labelPercent5.Text = ValFormat.StdFormat(UnitConverter.convertValue(this.m_channel.viewingOptions.statusRange[4], this.m_channel.unit, this.m_viewingOptions.getViewingUnit(this.m_channel)));
                this.labelPercent6.Text = ValFormat.StdFormat(UnitConverter.convertValue(this.m_channel.viewingOptions.statusRange[5], this.m_channel.unit, this.m_viewingOptions.getViewingUnit(this.m_channel)));
                // All boundary labels share labelPercent2's vertical position.
                Point location = this.labelPercent2.Location;
                int y = location.Y;
                int width = this.progressBarValue.Size.Width;
                int barLeft = this.progressBarValue.Location.X;
                int x = barLeft;
                this.labelPercent1.Location = new Point(x, y);
                // Each middle label is centred on its band's right edge: barLeft + edge% ×
                // barWidth − labelWidth/2, with the halving done in integer division. With barLeft
                // 167, width 393, edge 9.17% and label width 19, this gives 167 + 36.03 − 9 =
                // 194.03, truncated to 194.
                x = (int) ((barLeft + ((this.progressBarValue.Bgnd_Color_Width_1 / 100.0) * width)) - (this.labelPercent2.Width / 2));
                this.labelPercent2.Location = new Point(x, y);
                x = (int) ((barLeft + ((this.progressBarValue.Bgnd_Color_Width_2 / 100.0) * width)) - (this.labelPercent3.Width / 2));
                this.labelPercent3.Location = new Point(x, y);
                x = (int) ((barLeft + ((this.progressBarValue.Bgnd_Color_Width_3 / 100.0) * width)) - (this.labelPercent4.Width / 2));
                this.labelPercent4.Location = new Point(x, y);
                x = (int) ((barLeft + ((this.progressBarValue.Bgnd_Color_Width_4 / 100.0) * width)) - (this.labelPercent5.Width / 2));
                this.labelPercent5.Location = new Point(x, y);
                // The last label is right-aligned to the bar's end rather than centred, so it
                // stays inside the bar's extent.
                x = (int) ((barLeft + ((this.progressBarValue.Bgnd_Color_Width_5 / 100.0) * width)) - this.labelPercent6.Width);
                this.labelPercent6.Location = new Point(x, y);
                this.labelChannelNr.Text = this.m_channel.short_name;
                // Brings the value row in front of any boundary label that overlaps it.
                this.labelChannelNr.BringToFront();
                this.panelColor.BringToFront();
                this.progressBarValue.BringToFront();
                this.updateViewData();
                this.Invalidate();
            }
        }

        public void updateViewData()
        {
            string viewingUnit = this.m_viewingOptions.getViewingUnit(this.m_channel);
            double range = this.m_channel.viewingOptions.statusRange[this.m_channel.viewingOptions.statusRange.Length - 1] - this.m_channel.viewingOptions.statusRange[0];
            double filteredACT = this.m_channel.filteredACT;
            // Maps the reading linearly from the status range onto 0..Maximum (1000), still in the
            // channel's unit. With boundaries 0..600 and a reading of 245, this gives 245 × 1000 /
            // 600 = 408.3, stored as 408.
            this.progressBarValue.Value = (int) (((filteredACT - this.m_channel.viewingOptions.statusRange[0]) * this.progressBarValue.Maximum) / range);
            filteredACT = UnitConverter.convertValue(filteredACT, this.m_channel.unit, viewingUnit);
            this.labelUnitValue.Text = ValFormat.StdFormat(filteredACT) + viewingUnit;
            // The filtered maximum is mapped the same way, unconverted, and becomes the bar's
            // second value.
            filteredACT = this.m_channel.filteredMAX;
            this.progressBarValue.SecondValue = (int) (((filteredACT - this.m_channel.viewingOptions.statusRange[0]) * this.progressBarValue.Maximum) / range);
        }

        /// <summary>
        /// The getter reports only labelChannel, while the setter shows or hides both header labels
        /// together.
        /// </summary>
        public bool HeaderVisible
        {
            get
            {
                return this.labelChannel.Visible;
            }
            set
            {
                this.labelChannel.Visible = value;
                this.labelACT.Visible = value;
            }
        }

        /// <summary>
        /// Assigning a channel does not redraw anything; updateView must be called afterwards.
        /// </summary>
        public ZenraVex.DataClasses.Channel channel
        {
            get
            {
                return this.m_channel;
            }
            set
            {
                this.m_channel = value;
            }
        }

        public MeasurementViewingOptions viewingOptions
        {
            get
            {
                return this.m_viewingOptions;
            }
            set
            {
                this.m_viewingOptions = value;
            }
        }
    }
}
