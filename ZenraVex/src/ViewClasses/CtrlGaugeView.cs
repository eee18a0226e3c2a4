/*
 * Draws one round dial per visible channel, laid out in a grid of cells sized to keep the dials
 * near square. Channels and viewing options are read at paint time, so both update methods only
 * invalidate. Each dial maps the channel's status range onto a 240° clockwise arc and shows the
 * colour bands, the end labels, a peak tick, the needle, the current value and the channel name.
 */
namespace ZenraVex.ViewClasses
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using ZenraVex.DataClasses;
    using ZenraVex.Utilities;

    /// <summary>
    /// Gauge view: one dial per visible channel. The scale spans the channel's status range with its
    /// five colour bands (as in the bar view); the needle shows filteredACT, a small mark the peak
    /// (filteredMAX).
    /// </summary>
    public class CtrlGaugeView : UserControl, IChannelListView
    {
        /// <summary>
        /// GDI+ angles run clockwise from the positive x axis, so 150° is lower left and the 240°
        /// sweep passes over the top to 30° at lower right.
        /// </summary>
        private const float StartAngle = 150f;
        private const float SweepAngle = 240f;

        private List<Channel> m_channels;
        private MeasurementViewingOptions m_viewingOptions;

        public CtrlGaugeView()
        {
            this.DoubleBuffered = true;
            this.ResizeRedraw = true;
            this.BackColor = Color.White;
            this.Name = "CtrlGaugeView";
        }

        public List<Channel> channels
        {
            get { return m_channels; }
            set { m_channels = value; }
        }

        public MeasurementViewingOptions viewingOptions
        {
            get { return m_viewingOptions; }
            set { m_viewingOptions = value; }
        }

        public void updateView()
        {
            this.Invalidate();
        }

        public void updateViewData()
        {
            this.Invalidate();
        }

        private List<Channel> VisibleChannels()
        {
            List<Channel> list = new List<Channel>();
            // Both must be set, because DrawGauge reads the viewing unit from m_viewingOptions;
            // otherwise nothing is drawn.
            if (m_channels != null && m_viewingOptions != null)
            {
                foreach (Channel ch in m_channels)
                {
                    if (ch.viewingOptions.visible)
                        list.Add(ch);
                }
            }
            return list;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            List<Channel> list = VisibleChannels();
            if (list.Count == 0)
                return;

            // As many columns as make the dials roughly square.
            int cols = Math.Max(1, (int)Math.Ceiling(Math.Sqrt(list.Count * (double)this.Width / Math.Max(1, this.Height))));
            // Example: 4 channels in a 400×200 control give ceil(sqrt(4·2)) = 3 columns, capped at
            // the count, and (4+2)/3 = 2 rows, so each cell is 133×100 pixels and the last row is
            // partly empty.
            cols = Math.Min(cols, list.Count);
            int rows = (list.Count + cols - 1) / cols;
            int w = this.ClientSize.Width / cols;
            int h = this.ClientSize.Height / rows;
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            for (int i = 0; i < list.Count; i++)
            {
                DrawGauge(e.Graphics, new Rectangle((i % cols) * w, (i / cols) * h, w, h), list[i]);
            }
        }

        private float ValueToAngle(double value, double from, double to)
        {
            // The value's share of the range is clamped to 0..1, so values outside the range pin
            // the needle to an end, and an empty range gives the start angle. Example: range
            // 0..100 and value 25 give 150 + 0.25·240 = 210°.
            double frac = (to > from) ? (value - from) / (to - from) : 0;
            frac = Math.Max(0, Math.Min(1, frac));
            return StartAngle + (float)(frac * SweepAngle);
        }

        private void DrawGauge(Graphics g, Rectangle cell, Channel ch)
        {
            double[] range = ch.viewingOptions.statusRange;
            Color[] colors = ch.viewingOptions.statusColor;
            // Angles use the bounds in the channel's own unit; only the texts are converted to the
            // viewing unit.
            double from = range[0];
            double to = range[range.Length - 1];
            string unit = m_viewingOptions.getViewingUnit(ch);

            // Twenty pixels are kept for the top margin and the name line; cells too small for a
            // 20-pixel dial stay blank.
            int size = Math.Min(cell.Width, cell.Height) - 20;
            if (size < 20)
                return;
            Rectangle dial = new Rectangle(cell.X + (cell.Width - size) / 2, cell.Y + 5, size, size);
            // The arc is inset by one band width so the band pen, which is centred on the arc,
            // stays inside the dial outline.
            int band = Math.Max(4, size / 12);
            Rectangle arc = Rectangle.Inflate(dial, -band, -band);

            // colour bands of the status range
            for (int i = 0; i < colors.Length && i + 1 < range.Length; i++)
            {
                // colors[i] fills range[i]..range[i + 1]; empty or reversed segments are skipped,
                // and extra colours or bounds are ignored.
                if (range[i + 1] <= range[i])
                    continue;
                float a0 = ValueToAngle(range[i], from, to);
                float a1 = ValueToAngle(range[i + 1], from, to);
                using (Pen pen = new Pen(colors[i], band))
                    g.DrawArc(pen, arc, a0, a1 - a0);
            }
            g.DrawEllipse(Pens.Gray, dial);

            using (Font font = new Font(this.Font.FontFamily, Math.Max(6f, size / 16f)))
            {
                // scale labels at both ends
                g.DrawString(ValFormat.StdFormat(UnitConverter.convertValue(from, ch.unit, unit)), font, Brushes.Black,
                    dial.X + size / 6, dial.Bottom - size / 5);
                string toText = ValFormat.StdFormat(UnitConverter.convertValue(to, ch.unit, unit));
                g.DrawString(toText, font, Brushes.Black,
                    dial.Right - size / 6 - g.MeasureString(toText, font).Width, dial.Bottom - size / 5);

                PointF center = new PointF(dial.X + size / 2f, dial.Y + size / 2f);
                float radius = size / 2f - band * 2;
                // peak mark, then the needle
                DrawNeedle(g, center, radius, ValueToAngle(ch.filteredMAX, from, to), Color.Gray, 1, radius * 0.8f);
                // The peak mark is the outer fifth of a thin grey ray. The needle starts at the
                // centre and is drawn after the mark so it lies on top.
                DrawNeedle(g, center, radius, ValueToAngle(ch.filteredACT, from, to), ch.viewingOptions.color, 3, 0);
                g.FillEllipse(Brushes.Black, center.X - 4, center.Y - 4, 8, 8);

                string value = ValFormat.StdFormat(UnitConverter.convertValue(ch.filteredACT, ch.unit, unit)) + " " + unit;
                SizeF sz = g.MeasureString(value, font);
                g.DrawString(value, font, Brushes.Black, center.X - sz.Width / 2, center.Y + size / 6f);
                string name = ch.short_name + " " + ch.name;
                sz = g.MeasureString(name, this.Font);
                g.DrawString(name, this.Font, Brushes.Black, cell.X + (cell.Width - sz.Width) / 2, dial.Bottom);
            }
        }

        /// <summary>
        /// With y growing downward, cos and sin of the angle match DrawArc's clockwise angles;
        /// inner is the distance from the centre at which the line starts.
        /// </summary>
        private void DrawNeedle(Graphics g, PointF center, float radius, float angle, Color color, float width, float inner)
        {
            double rad = angle * Math.PI / 180.0;
            PointF p0 = new PointF(center.X + (float)(inner * Math.Cos(rad)), center.Y + (float)(inner * Math.Sin(rad)));
            PointF p1 = new PointF(center.X + (float)(radius * Math.Cos(rad)), center.Y + (float)(radius * Math.Sin(rad)));
            using (Pen pen = new Pen(color, width))
                g.DrawLine(pen, p0, p1);
        }
    }
}
