/*
 * Shows one channel as a row with its short name, a colour swatch, its latest maximum in the
 * viewing unit and an activity image. Beside these sits a dashed horizontal bar whose background
 * is split into five coloured bands taken from the channel's status ranges, with six scale labels
 * above the band boundaries. A host sets channel and viewingOptions, then calls updateView, which
 * sets up the bands and labels and ends by calling updateViewData. After that, updateViewData
 * alone refreshes the value, bar and image. The Resize handler calls updateView again so the
 * labels follow the bar's width.
 */
using System;

using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using ZenraVex.DataClasses;

using ZenraVex.ViewClasses.ExtendedControls;

namespace ZenraVex.ViewClasses
{
    /// <summary>
    /// Bar graph view of a single channel.
    /// </summary>
    public class CtrlChannelDigitalBarGraphView : System.Windows.Forms.UserControl, IChannelView
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Shows the converted latest value with the unit text appended directly after it.
        /// </summary>
        private System.Windows.Forms.Label labelUnitValue;
        private System.Windows.Forms.Panel panelColor;
        private System.Windows.Forms.Label labelChannelNr;
        /// <summary>
        /// labelPercent1 sits at the bar's start, labelPercent2 to labelPercent5 sit on the ends of
        /// bands 1 to 4, and labelPercent6 sits at the bar's end. updateView replaces their
        /// designer texts and positions.
        /// </summary>
        private System.Windows.Forms.Label labelPercent1;
        private System.Windows.Forms.Label labelPercent2;
        private System.Windows.Forms.Label labelPercent3;
        private System.Windows.Forms.Label labelPercent4;
        private System.Windows.Forms.Label labelPercent5;
        private System.Windows.Forms.Label labelPercent6;
        /// <summary>
        /// Header labels, hidden by the constructor and switched together through HeaderVisible.
        /// </summary>
        private System.Windows.Forms.Label labelACT;
        private System.Windows.Forms.Label labelChannel;
        /// <summary>
        /// Shows blobs[0] or blobs[1], chosen in updateViewData from filteredACT.
        /// </summary>
        private PictureBox pictureBoxBlob;
        /// <summary>
        /// Its Maximum of 1000 is the scale that updateViewData maps the channel's full status
        /// range onto.
        /// </summary>
        private ViewClasses.ExtendedControls.ProgressBar progressBarValue;

        /// <summary>
        /// Source of ranges, colours, unit, name and values. While it is null, updateView returns
        /// without doing anything.
        /// </summary>
        private Channel m_channel;
        /// <summary>
        /// Supplies the viewing unit for every conversion. updateView and updateViewData read it
        /// without a null check, so it must be set before either runs with a channel.
        /// </summary>
        private MeasurementViewingOptions m_viewingOptions;
        /// <summary>
        /// Activity indicator images. Index 0 is shown while filteredACT is below 0.5, and index 1
        /// otherwise.
        /// </summary>
        private Bitmap[] blobs = new Bitmap[2];


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if( disposing )
            {
                if( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
          this.labelUnitValue = new Label();
          this.panelColor     = new Panel();
          this.labelChannelNr = new Label();
          this.labelPercent1  = new Label();
          this.labelPercent2  = new Label();
          this.labelPercent3  = new Label();
          this.labelPercent4  = new Label();
          this.labelPercent5  = new Label();
          this.labelPercent6  = new Label();
          this.labelACT  = new Label();
          this.labelChannel  = new Label();
          this.pictureBoxBlob   = new PictureBox();

          this.progressBarValue = new ZenraVex.ViewClasses.ExtendedControls.ProgressBar();
          ((System.ComponentModel.ISupportInitialize)(this.pictureBoxBlob)).BeginInit();
          this.SuspendLayout();

            this.labelUnitValue.BackColor = System.Drawing.Color.Black;
            this.labelUnitValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.labelUnitValue.ForeColor = System.Drawing.Color.LightGreen;
            this.labelUnitValue.Location = new System.Drawing.Point(67, 19);
            this.labelUnitValue.Name = "labelUnitValue";
            this.labelUnitValue.Size = new System.Drawing.Size(59, 24);
            this.labelUnitValue.TabIndex = 1;
            this.labelUnitValue.Text = "123";
            this.labelUnitValue.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panelColor
            // 
            this.panelColor.BackColor = System.Drawing.Color.Maroon;
            this.panelColor.Location = new System.Drawing.Point(34, 19);
            this.panelColor.Name = "panelColor";
            this.panelColor.Size = new System.Drawing.Size(27, 24);
            this.panelColor.TabIndex = 2;
            // 
            // labelChannelNr
            // 
            this.labelChannelNr.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.labelChannelNr.Location = new System.Drawing.Point(1, 19);
            this.labelChannelNr.Name = "labelChannelNr";
            this.labelChannelNr.Size = new System.Drawing.Size(36, 24);
            this.labelChannelNr.TabIndex = 3;
            this.labelChannelNr.Text = "A1";
            this.labelChannelNr.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelPercent1
            // 
            this.labelPercent1.AutoSize = true;
            this.labelPercent1.Location = new System.Drawing.Point(149, 3);
            this.labelPercent1.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.labelPercent1.Name = "labelPercent1";
            this.labelPercent1.Size = new System.Drawing.Size(13, 13);
            this.labelPercent1.TabIndex = 6;
            this.labelPercent1.Text = "0";
            this.labelPercent1.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // labelPercent2
            // 
            this.labelPercent2.AutoSize = true;
            this.labelPercent2.Location = new System.Drawing.Point(233, 3);
            this.labelPercent2.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.labelPercent2.Name = "labelPercent2";
            this.labelPercent2.Size = new System.Drawing.Size(19, 13);
            this.labelPercent2.TabIndex = 7;
            this.labelPercent2.Text = "55";
            this.labelPercent2.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // labelPercent3
            // 
            this.labelPercent3.AutoSize = true;
            this.labelPercent3.Location = new System.Drawing.Point(317, 3);
            this.labelPercent3.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.labelPercent3.Name = "labelPercent3";
            this.labelPercent3.Size = new System.Drawing.Size(25, 13);
            this.labelPercent3.TabIndex = 8;
            this.labelPercent3.Text = "120";
            this.labelPercent3.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // labelPercent4
            // 
            this.labelPercent4.AutoSize = true;
            this.labelPercent4.Location = new System.Drawing.Point(395, 3);
            this.labelPercent4.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.labelPercent4.Name = "labelPercent4";
            this.labelPercent4.Size = new System.Drawing.Size(25, 13);
            this.labelPercent4.TabIndex = 9;
            this.labelPercent4.Text = "200";
            this.labelPercent4.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // labelPercent5
            // 
            this.labelPercent5.AutoSize = true;
            this.labelPercent5.Location = new System.Drawing.Point(480, 3);
            this.labelPercent5.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.labelPercent5.Name = "labelPercent5";
            this.labelPercent5.Size = new System.Drawing.Size(25, 13);
            this.labelPercent5.TabIndex = 10;
            this.labelPercent5.Text = "450";
            // 
            // labelPercent6
            // 
            this.labelPercent6.AutoSize = true;
            this.labelPercent6.Location = new System.Drawing.Point(535, 0);
            this.labelPercent6.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.labelPercent6.Name = "labelPercent6";
            this.labelPercent6.Size = new System.Drawing.Size(25, 13);
            this.labelPercent6.TabIndex = 11;
            this.labelPercent6.Text = "600";
            this.labelPercent6.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // labelACT
            // 
            this.labelACT.AutoSize = true;
            this.labelACT.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.labelACT.Location = new System.Drawing.Point(85, 1);
            this.labelACT.Name = "labelACT";
            this.labelACT.Size = new System.Drawing.Size(51, 16);
            this.labelACT.TabIndex = 12;
            this.labelACT.Text = "label1";
            // 
            // labelChannel
            // 
            this.labelChannel.Anchor = ((System.Windows.Forms.AnchorStyles)
                ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right));
            this.labelChannel.AutoSize = true;
            this.labelChannel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.labelChannel.Location = new System.Drawing.Point(10, 1);
            this.labelChannel.Name = "labelChannel";
            this.labelChannel.Size = new System.Drawing.Size(51, 16);
            this.labelChannel.TabIndex = 13;
            this.labelChannel.Text = "label2";
            this.labelChannel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pictureBoxBlob
            // 
            this.pictureBoxBlob.InitialImage = global::ZenraVex.Properties.Resources.GreenBlob;
            this.pictureBoxBlob.Location = new System.Drawing.Point(132, 19);
            this.pictureBoxBlob.Name = "pictureBoxBlob";
            this.pictureBoxBlob.Size = new System.Drawing.Size(24, 24);
            this.pictureBoxBlob.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxBlob.TabIndex = 14;
            this.pictureBoxBlob.TabStop = false;
            // 
            // progressBarValue
            // 
            this.progressBarValue.Anchor = ((System.Windows.Forms.AnchorStyles)
                ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right));
            this.progressBarValue.BackColor = System.Drawing.Color.Black;
            this.progressBarValue.BarOffset = 1;
            this.progressBarValue.Bgnd_Color_1 = System.Drawing.Color.Aquamarine;
            this.progressBarValue.Bgnd_Color_2 = System.Drawing.Color.GreenYellow;
            this.progressBarValue.Bgnd_Color_3 = System.Drawing.Color.YellowGreen;
            this.progressBarValue.Bgnd_Color_4 = System.Drawing.Color.DarkOrange;
            this.progressBarValue.Bgnd_Color_5 = System.Drawing.Color.Red;
            this.progressBarValue.Bgnd_Color_Width_1 = 10D;
            this.progressBarValue.Bgnd_Color_Width_2 = 40D;
            this.progressBarValue.Bgnd_Color_Width_3 = 70D;
            this.progressBarValue.Bgnd_Color_Width_4 = 90D;
            this.progressBarValue.Bgnd_Color_Width_5 = 100D;
            this.progressBarValue.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.progressBarValue.Caption = "";
            this.progressBarValue.CaptionColor = System.Drawing.Color.Black;
            this.progressBarValue.CaptionMode = ZenraVex.ViewClasses.ExtendedControls.ProgressCaptionMode.None;
            this.progressBarValue.CaptionShadowColor = System.Drawing.Color.White;
            this.progressBarValue.ChangeByMouse = false;
            this.progressBarValue.DashSpace = 3;
            this.progressBarValue.DashWidth = 8;
            this.progressBarValue.Edge = ZenraVex.ViewClasses.ExtendedControls.ProgressBarEdge.None;
            this.progressBarValue.EdgeColor = System.Drawing.Color.Transparent;
            this.progressBarValue.EdgeLightColor = System.Drawing.Color.White;
            this.progressBarValue.EdgeWidth = 2;
            this.progressBarValue.FloodPercentage = 0.3F;
            this.progressBarValue.FloodStyle = ZenraVex.ViewClasses.ExtendedControls.ProgressFloodStyle.Standard;
            this.progressBarValue.Invert = false;
            this.progressBarValue.Location = new System.Drawing.Point(167, 19);
            this.progressBarValue.MainColor = System.Drawing.Color.Black;
            this.progressBarValue.Maximum = 1000;
            this.progressBarValue.Minimum = 0;
            this.progressBarValue.Name = "progressBarValue";
            this.progressBarValue.Orientation = ZenraVex.ViewClasses.ExtendedControls.ProgressBarDirection.Horizontal;
            this.progressBarValue.ProgressBackColor = System.Drawing.Color.Black;
            this.progressBarValue.ProgressBarStyle = ZenraVex.ViewClasses.ExtendedControls.ProgressStyle.Dashed;
            this.progressBarValue.SecondColor = System.Drawing.Color.Transparent;
            this.progressBarValue.SecondValue = 50;
            this.progressBarValue.Shadow = false;
            this.progressBarValue.ShadowOffset = 0;
            this.progressBarValue.Size = new System.Drawing.Size(393, 24);
            this.progressBarValue.Step = 1;
            this.progressBarValue.TabIndex = 15;
            this.progressBarValue.TextAntialias = true;
            this.progressBarValue.Value = 200;
            // 
            // CtrlChannelDigitalBarGraphView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.progressBarValue);
            this.Controls.Add(this.pictureBoxBlob);
            this.Controls.Add(this.labelACT);
            this.Controls.Add(this.labelChannel);
            this.Controls.Add(this.labelPercent6);
            this.Controls.Add(this.labelPercent5);
            this.Controls.Add(this.labelPercent4);
            this.Controls.Add(this.labelPercent3);
            this.Controls.Add(this.labelPercent2);
            this.Controls.Add(this.labelPercent1);
            this.Controls.Add(this.labelChannelNr);
            this.Controls.Add(this.panelColor);
            this.Controls.Add(this.labelUnitValue);
            this.Name = "CtrlChannelDigitalBarGraphView";
            this.Padding = new System.Windows.Forms.Padding(3);
            this.Size = new System.Drawing.Size(568, 50);
            this.Resize += new System.EventHandler(this.CtrlChannelBarGraphView_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxBlob)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion

        /// <summary>
        /// CTOR
        /// </summary>
		public CtrlChannelDigitalBarGraphView()
		{
            // Must run first, because the lines below set properties on the labels it creates.
            InitializeComponent();
            // Header texts are localized strings looked up by key.
            labelChannel.Text = ZenraVex.Utilities.StringLoader.getInstance().LoadString("KEY_CHANNEL");
            labelACT.Text = ZenraVex.Utilities.StringLoader.getInstance().LoadString("KEY_ACT");

            // Headers start hidden until HeaderVisible is set to true.
            labelChannel.Visible = false;
            labelACT.Visible = false;

            blobs[0] = ZenraVex.Properties.Resources.YellowBlob;
            // The top-left pixel's colour is taken as the image background and made transparent,
            // so each image needs background colour in that corner.
            blobs[0].MakeTransparent(blobs[0].GetPixel(0, 0));
            blobs[1] = ZenraVex.Properties.Resources.GreenBlob;
            blobs[1].MakeTransparent(blobs[1].GetPixel(0, 0));
        }

        /// <summary>
        /// Shows or hides both header labels together. The getter reports only labelChannel.
        /// </summary>
        public bool HeaderVisible
        {
            get { return labelChannel.Visible; }
            set
            {
                labelChannel.Visible = value;
                labelACT.Visible = value; 
            }
        }

        /// <summary>
        /// Applies the channel's status colours and ranges to the bar, rebuilds and places the
        /// scale labels, then refreshes the data. Does nothing until a channel with viewing options
        /// is set. statusColor needs at least 5 entries and statusRange at least 6.
        /// </summary>
        public void updateView()
        {
            if (m_channel != null && m_channel.viewingOptions != null)
            {
                progressBarValue.Bgnd_Color_1 = m_channel.viewingOptions.statusColor[0];
                progressBarValue.Bgnd_Color_2 = m_channel.viewingOptions.statusColor[1];
                progressBarValue.Bgnd_Color_3 = m_channel.viewingOptions.statusColor[2];
                progressBarValue.Bgnd_Color_4 = m_channel.viewingOptions.statusColor[3];
                progressBarValue.Bgnd_Color_5 = m_channel.viewingOptions.statusColor[4];

                // Full span of the status ranges. Every band width below is a share of it.
                double overAllDiff = (m_channel.viewingOptions.statusRange[m_channel.viewingOptions.statusRange.Length-1] - m_channel.viewingOptions.statusRange[0]);
                double accu = 0;
                // Bgnd_Color_Width_N is cumulative: it is the percentage of the bar where band N
                // ends. With ranges 0, 55, 120, 200, 450 and 600 the span is 600, and the bands
                // end at 9.17, 20, 33.33, 75 and 100.
                for (int i = 0; i < 5; i++)
                {
                    bool percentVisible = true;
                    // A band whose upper bound is not above its lower bound adds no width, and the
                    // label at its upper bound is hidden so it does not sit on top of the previous
                    // one.
                    if (m_channel.viewingOptions.statusRange[i] < m_channel.viewingOptions.statusRange[i + 1])
                        accu += ((m_channel.viewingOptions.statusRange[i + 1] - m_channel.viewingOptions.statusRange[i]) * 100 / overAllDiff);
                    else
                        percentVisible = false;
                    
                    // Loop index i sets the width of band i+1 and the visibility of the label at
                    // that band's upper end, which is labelPercent(i+2).
                    switch (i)
                    {
                        case 0:
                            progressBarValue.Bgnd_Color_Width_1 = accu;
                            labelPercent2.Visible = percentVisible;
                            break;
                        case 1:
                            progressBarValue.Bgnd_Color_Width_2 = accu;
                            labelPercent3.Visible = percentVisible;
                            break;
                        case 2:
                            progressBarValue.Bgnd_Color_Width_3 = accu;
                            labelPercent4.Visible = percentVisible;
                            break;
                        case 3:
                            progressBarValue.Bgnd_Color_Width_4 = accu;
                            labelPercent5.Visible = percentVisible;
                            break;
                        case 4:
                            progressBarValue.Bgnd_Color_Width_5 = accu;
                            labelPercent6.Visible = percentVisible;
                            break;
                    }
                }

                // The swatch takes the channel's own display colour, separate from the band
                // colours.
                panelColor.BackColor = m_channel.viewingOptions.color;

                // Scale labels show the range bounds converted from the channel unit into the
                // viewing unit.
                labelPercent1.Text = Utilities.ValFormat.StdFormat(Utilities.UnitConverter.convertValue(m_channel.viewingOptions.statusRange[0], m_channel.unit, m_viewingOptions.getViewingUnit(m_channel)));
                labelPercent2.Text = Utilities.ValFormat.StdFormat(Utilities.UnitConverter.convertValue(m_channel.viewingOptions.statusRange[1], m_channel.unit, m_viewingOptions.getViewingUnit(m_channel)));
                labelPercent3.Text = Utilities.ValFormat.StdFormat(Utilities.UnitConverter.convertValue(m_channel.viewingOptions.statusRange[2], m_channel.unit, m_viewingOptions.getViewingUnit(m_channel)));
                labelPercent4.Text = Utilities.ValFormat.StdFormat(Utilities.UnitConverter.convertValue(m_channel.viewingOptions.statusRange[3], m_channel.unit, m_viewingOptions.getViewingUnit(m_channel)));
                labelPercent5.Text = Utilities.ValFormat.StdFormat(Utilities.UnitConverter.convertValue(m_channel.viewingOptions.statusRange[4], m_channel.unit, m_viewingOptions.getViewingUnit(m_channel)));
                labelPercent6.Text = Utilities.ValFormat.StdFormat(Utilities.UnitConverter.convertValue(m_channel.viewingOptions.statusRange[5], m_channel.unit, m_viewingOptions.getViewingUnit(m_channel)));
                // All scale labels are placed on labelPercent2's row.
                int yLoc = labelPercent2.Location.Y;
                // Positions use the bar's width at the time of the call. A bar that has since been
                // resized needs another updateView.
                int with1 = progressBarValue.Size.Width;
                int xLocP = progressBarValue.Location.X;
                int xLoc = xLocP;
                // The first label is left-aligned to the start of the bar.
                labelPercent1.Location = new Point(xLoc, yLoc);
                // Inner labels are centred on their band boundary. On a 393 px bar, a boundary at
                // 20 % lies about 79 px right of the bar's left edge.
                xLoc = (int)(xLocP + ((progressBarValue.Bgnd_Color_Width_1 / 100) * with1) - (labelPercent2.Width / 2));
                // Hidden labels are still placed. A collapsed band adds no width, so its label
                // would land on the previous label's x position.
                labelPercent2.Location = new Point(xLoc, yLoc);
                xLoc = (int)(xLocP + ((progressBarValue.Bgnd_Color_Width_2 / 100) * with1) - (labelPercent3.Width / 2));
                labelPercent3.Location = new Point(xLoc, yLoc);
                xLoc = (int)(xLocP + ((progressBarValue.Bgnd_Color_Width_3 / 100) * with1) - (labelPercent4.Width / 2));
                labelPercent4.Location = new Point(xLoc, yLoc);
                xLoc = (int)(xLocP + ((progressBarValue.Bgnd_Color_Width_4 / 100) * with1) - (labelPercent5.Width / 2));
                labelPercent5.Location = new Point(xLoc, yLoc);
                // The last label is right-aligned to the end of the bar so it stays inside the
                // control.
                xLoc = (int)(xLocP + ((progressBarValue.Bgnd_Color_Width_5 / 100) * with1) - (labelPercent6.Width));
                labelPercent6.Location = new Point(xLoc, yLoc);

                // The designer text is replaced by the channel's short name.
                labelChannelNr.Text = m_channel.short_name;

                // Runs last, so the first value shown is scaled against the bands just set.
                updateViewData();
                Invalidate();
            }
        }

        /// <summary>
        /// Shows the newest entry of maxValues. An empty list shows 0.
        /// </summary>
        public void updateViewData()
        {
            // The viewing unit is used both for the conversion and as the text appended to the
            // value.
            String unit = m_viewingOptions.getViewingUnit(m_channel);

            // Same span as in updateView. It is recomputed here because updateViewData is also
            // called on its own for each data refresh.
            double overAllDiff = (m_channel.viewingOptions.statusRange[m_channel.viewingOptions.statusRange.Length - 1] - m_channel.viewingOptions.statusRange[0]);
            double maxValue = 0;
            // Only the last entry of maxValues is shown. Older entries are ignored.
            if (m_channel.maxValues.Count > 0)
                maxValue = m_channel.maxValues[m_channel.maxValues.Count-1];
            // Scales the value to 0..Maximum relative to the first range bound. With ranges from 0
            // to 600 and a Maximum of 1000, a value of 150 becomes 250.
            progressBarValue.Value = (int)((maxValue - m_channel.viewingOptions.statusRange[0]) * progressBarValue.Maximum / overAllDiff);
            // SecondValue receives the same scaled number as Value. The int cast truncates toward
            // zero, so with ranges 0 to 600 a value of 100 gives 166.67 and becomes 166.
            progressBarValue.SecondValue = (int)((maxValue - m_channel.viewingOptions.statusRange[0]) * progressBarValue.Maximum / overAllDiff);
            // With a unit of "bar", for example, the text is the formatted number immediately
            // followed by "bar", with no space between them.
            labelUnitValue.Text = Utilities.ValFormat.StdFormat(Utilities.UnitConverter.convertValue(maxValue, m_channel.unit, unit)) + unit;


            // A filteredACT of exactly 0.5 selects blobs[1].
            if (m_channel.filteredACT < 0.5)
            { 
                pictureBoxBlob.Image = (Image)blobs[0];
            }
            else
            {
                pictureBoxBlob.Image = (Image)blobs[1];
            }
        }
		#region IChannelView Members

        /// <summary>
        /// Setting the channel does not redraw. Call updateView afterwards.
        /// </summary>
        public Channel channel
        {
            // Only the reference is stored. Nothing is redrawn or checked here.
            set { m_channel = value; }
            get { return m_channel; }
        }

        /// <summary>
        /// Only the reference is stored. Its viewing unit takes effect on the next updateView or
        /// updateViewData.
        /// </summary>
        public MeasurementViewingOptions viewingOptions
        {
            set { m_viewingOptions = value; }
            get { return m_viewingOptions; }
        } 

		#endregion

		/// <summary>
		/// The bar is anchored left and right and stretches with the control, so the boundary label
		/// positions must be recomputed whenever its width changes.
		/// </summary>
		private void CtrlChannelBarGraphView_Resize(object sender, System.EventArgs e)
		{
            // Before a channel is set, updateView returns at once, so early resizes change
            // nothing.
            updateView();
		}


    }
}
