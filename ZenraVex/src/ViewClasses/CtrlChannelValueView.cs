/*
 * Shows one channel's short name, colour, name and current filtered value in a fixed-size panel
 * whose child controls are built in code. The channel and the viewing options are plain settable
 * properties. updateView fills the identity labels from them and then calls updateViewData, which
 * refreshes only the value text. updateViewData is virtual, so a derived view can show a different
 * value while the layout stays the same.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZenraVex.DataClasses;
using ZenraVex.Utilities;

namespace ZenraVex.ViewClasses
{
    /// <summary>
    /// Number view of one analog channel: short name, colour, name and the filtered actual value
    /// in the viewing unit.
    /// </summary>
    public class CtrlChannelValueView : UserControl, IChannelView
    {
        private Channel m_channel;
        private MeasurementViewingOptions m_viewingOptions;
        protected Label labelChannelNr;
        protected Panel panelColor;
        protected Label labelName;
        protected Label labelUnitValue;

        public CtrlChannelValueView()
        {
            labelChannelNr = new Label();
            panelColor = new Panel();
            labelName = new Label();
            labelUnitValue = new Label();
            // Layout is suspended while the child controls are set up and added.
            // ResumeLayout(false) then ends the suspension without forcing an immediate layout
            // pass.
            SuspendLayout();
            labelChannelNr.Name = "labelChannelNr";
            panelColor.Name = "panelColor";
            labelName.Name = "labelName";
            labelUnitValue.Name = "labelUnitValue";
            labelChannelNr.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Bold);
            labelChannelNr.Location = new Point(3, 3);
            labelChannelNr.Size = new Size(40, 20);
            labelChannelNr.TextAlign = ContentAlignment.MiddleLeft;
            panelColor.Location = new Point(45, 5);
            panelColor.Size = new Size(20, 16);
            labelName.Location = new Point(70, 3);
            labelName.Size = new Size(150, 20);
            labelName.TextAlign = ContentAlignment.MiddleLeft;
            labelUnitValue.BackColor = Color.Black;
            labelUnitValue.ForeColor = Color.LightGreen;
            labelUnitValue.Font = new Font("Microsoft Sans Serif", 15.75f, FontStyle.Bold);
            labelUnitValue.Location = new Point(3, 26);
            // The value label is 217 wide with its left edge at 3, which fits inside the control's
            // width of 224.
            labelUnitValue.Size = new Size(217, 32);
            labelUnitValue.TextAlign = ContentAlignment.MiddleRight;
            Controls.Add(labelChannelNr);
            Controls.Add(panelColor);
            Controls.Add(labelName);
            Controls.Add(labelUnitValue);
            Name = "CtrlChannelValueView";
            Size = new Size(224, 62);
            BorderStyle = BorderStyle.FixedSingle;
            ResumeLayout(false);
        }

        public Channel channel
        {
            get { return m_channel; }
            set { m_channel = value; }
        }

        public MeasurementViewingOptions viewingOptions
        {
            get { return m_viewingOptions; }
            set { m_viewingOptions = value; }
        }

        /// <summary>
        /// Does nothing until a channel and the viewing options are set.
        /// </summary>
        public void updateView()
        {
            // The check includes the channel's own viewingOptions, because the colour is read from
            // it.
            if (m_channel == null || m_channel.viewingOptions == null || m_viewingOptions == null)
                return;
            labelChannelNr.Text = m_channel.short_name;
            panelColor.BackColor = m_channel.viewingOptions.color;
            labelName.Text = m_channel.name;
            // The value text is refreshed last, after the identity labels are filled.
            updateViewData();
        }

        public virtual void updateViewData()
        {
            // There is no null check here; the method relies on the channel and the options being
            // set, which updateView checks before calling it.
            string unit = m_viewingOptions.getViewingUnit(m_channel);
            // The filtered value is converted from the channel's unit to the viewing unit, and the
            // unit is appended with no space in between.
            labelUnitValue.Text = ValFormat.StdFormat(UnitConverter.convertValue(m_channel.filteredACT, m_channel.unit, unit)) + unit;
        }
    }
}
