/*
 * Draws a segmented level bar with a peak marker, a caption and an optional frame, and can let the
 * user set the value with the mouse. OnPaint shrinks the client area by the border and BarOffset,
 * then transforms the coordinate system so DrawBar always draws left to right along x, whatever
 * the orientation or inversion. The caption and frame are drawn afterwards in untransformed
 * coordinates. Minimum, Maximum, Value and SecondValue share one range rule kept by their setters,
 * and Fraction maps any value into 0..1 for drawing and for the percent caption. Value,
 * SecondValue and BorderStyle repaint when set; the auto-properties do not, so their changes show
 * at the next repaint.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;

namespace ZenraVex.ViewClasses.ExtendedControls
{
    /// <summary>
    /// Status bar of a channel: the bar is split into five colour bands ending at the cumulative
    /// percentages Bgnd_Color_Width_1..5. Segments up to Value are lit in their band's colour, the
    /// rest are dimmed, and the segment at SecondValue (the peak) is lit as a marker. Value and
    /// SecondValue are clamped to Minimum..Maximum.
    /// </summary>
    public class ProgressBar : Control
    {
        /// <summary>
        /// The setters keep m_minimum &lt;= m_maximum, and m_value and m_secondValue always lie
        /// between them.
        /// </summary>
        private int m_minimum;
        private int m_maximum = 100;
        private int m_value;
        private int m_secondValue;
        private System.Windows.Forms.BorderStyle m_borderStyle = System.Windows.Forms.BorderStyle.None;

        public ProgressBar()
        {
            // UserPaint with AllPaintingInWmPaint sends all drawing through OnPaint, double
            // buffering avoids flicker, and ResizeRedraw repaints the whole control on resize.
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            BackColor = Color.Black;
            ProgressBackColor = Color.Black;
            MainColor = Color.Black;
            SecondColor = Color.Transparent;
            CaptionColor = Color.Black;
            CaptionShadowColor = Color.White;
            EdgeColor = Color.Transparent;
            EdgeLightColor = Color.White;
            Bgnd_Color_1 = Color.Aquamarine;
            Bgnd_Color_2 = Color.GreenYellow;
            Bgnd_Color_3 = Color.YellowGreen;
            Bgnd_Color_4 = Color.DarkOrange;
            Bgnd_Color_5 = Color.Red;
            // The default limits give five equal bands of 20 percent each.
            Bgnd_Color_Width_1 = 20;
            Bgnd_Color_Width_2 = 40;
            Bgnd_Color_Width_3 = 60;
            Bgnd_Color_Width_4 = 80;
            Bgnd_Color_Width_5 = 100;
            DashWidth = 8;
            DashSpace = 3;
            EdgeWidth = 2;
            Step = 1;
            Caption = "";
        }

        #region properties

        public int Minimum
        {
            get { return m_minimum; }
            set
            {
                m_minimum = value;
                // Raising Minimum above Maximum drags Maximum along: Minimum = 150 on 0..100 gives
                // 150..150, and both values are then reclamped to 150 and the control repaints.
                if (m_maximum < value)
                    m_maximum = value;
                Value = m_value;
                SecondValue = m_secondValue;
            }
        }

        public int Maximum
        {
            get { return m_maximum; }
            set
            {
                m_maximum = value;
                // Lowering Maximum below Minimum drags Minimum down: Maximum = -10 on 0..100 gives
                // -10..-10.
                if (m_minimum > value)
                    m_minimum = value;
                Value = m_value;
                SecondValue = m_secondValue;
            }
        }

        public int Value
        {
            get { return m_value; }
            // An out-of-range value is stored clamped, so reading it back can differ from what was
            // set: on 0..100, Value = 150 reads 100.
            set { m_value = Clamp(value); Invalidate(); }
        }

        /// <summary>
        /// The peak marker.
        /// </summary>
        public int SecondValue
        {
            get { return m_secondValue; }
            set { m_secondValue = Clamp(value); Invalidate(); }
        }

        public int Step { get; set; }
        public int BarOffset { get; set; }
        public int DashWidth { get; set; }
        public int DashSpace { get; set; }
        public int EdgeWidth { get; set; }
        public int ShadowOffset { get; set; }

        public Color Bgnd_Color_1 { get; set; }
        public Color Bgnd_Color_2 { get; set; }
        public Color Bgnd_Color_3 { get; set; }
        public Color Bgnd_Color_4 { get; set; }
        public Color Bgnd_Color_5 { get; set; }

        /// <summary>
        /// Where band N ends, in percent of the bar (cumulative, 0..100).
        /// </summary>
        public double Bgnd_Color_Width_1 { get; set; }
        public double Bgnd_Color_Width_2 { get; set; }
        public double Bgnd_Color_Width_3 { get; set; }
        public double Bgnd_Color_Width_4 { get; set; }
        public double Bgnd_Color_Width_5 { get; set; }

        public Color MainColor { get; set; }
        public Color SecondColor { get; set; }
        public Color ProgressBackColor { get; set; }
        public Color EdgeColor { get; set; }
        public Color EdgeLightColor { get; set; }
        public Color CaptionColor { get; set; }
        public Color CaptionShadowColor { get; set; }
        public string Caption { get; set; }
        public ProgressCaptionMode CaptionMode { get; set; }
        public ProgressBarEdge Edge { get; set; }
        public ProgressFloodStyle FloodStyle { get; set; }
        public float FloodPercentage { get; set; }
        public ProgressBarDirection Orientation { get; set; }
        public ProgressStyle ProgressBarStyle { get; set; }
        public bool ChangeByMouse { get; set; }
        public bool Invert { get; set; }
        public bool Shadow { get; set; }
        public bool TextAntialias { get; set; }

        public System.Windows.Forms.BorderStyle BorderStyle
        {
            get { return m_borderStyle; }
            set { m_borderStyle = value; Invalidate(); }
        }

        #endregion

        private int Clamp(int value)
        {
            // Example: 150 on 0..100 gives Min(100, 150) = 100, then Max(0, 100) = 100.
            return Math.Max(m_minimum, Math.Min(m_maximum, value));
        }

        private double Fraction(int value)
        {
            // An empty range yields 0 instead of dividing by zero, so the bar stays unlit and the
            // percent caption reads 0; 30 on 10..50 gives 20 / 40 = 0.5.
            return m_maximum == m_minimum ? 0.0 : (double)(value - m_minimum) / (m_maximum - m_minimum);
        }

        /// <summary>
        /// The colour of the band holding a position given in percent of the bar.
        /// </summary>
        private Color BandColor(double percent)
        {
            // Limits are tested in order with a strict <, so a position exactly on a limit belongs
            // to the next band; the limits must ascend for every band to be reachable.
            if (percent < Bgnd_Color_Width_1)
                return Bgnd_Color_1;
            if (percent < Bgnd_Color_Width_2)
                return Bgnd_Color_2;
            if (percent < Bgnd_Color_Width_3)
                return Bgnd_Color_3;
            if (percent < Bgnd_Color_Width_4)
                return Bgnd_Color_4;
            return Bgnd_Color_5;
        }

        private Color Dimmed(Color color)
        {
            // A fully transparent ProgressBackColor falls back to BackColor, so the dimming blends
            // toward the colour actually visible.
            Color back = ProgressBackColor.A == 0 ? BackColor : ProgressBackColor;
            // Mixes one part colour with three parts background: red (255, 0, 0) on black gives
            // (63, 0, 0). Alpha is not carried over, so the result is opaque.
            return Color.FromArgb((color.R + 3 * back.R) / 4, (color.G + 3 * back.G) / 4, (color.B + 3 * back.B) / 4);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(BackColor);
            Rectangle client = ClientRectangle;
            // FixedSingle reserves one pixel and Fixed3D two, keeping the bar inside the border
            // that DrawFrame draws on the client edge.
            int border = m_borderStyle == System.Windows.Forms.BorderStyle.None ? 0 : m_borderStyle == System.Windows.Forms.BorderStyle.FixedSingle ? 1 : 2;
            // A negative BarOffset is treated as 0.
            int offset = border + Math.Max(0, BarOffset);
            Rectangle bar = Rectangle.Inflate(client, -offset, -offset);
            // When the control is too small for the border and offset, only the frame is drawn.
            if (bar.Width > 0 && bar.Height > 0)
            {
                // The transforms below apply only to DrawBar; restoring them before DrawCaption
                // keeps the text upright and unmirrored.
                GraphicsState state = g.Save();
                // The bar is drawn along x; a vertical bar is the same picture turned, an inverted
                // one the same picture mirrored.
                int length = bar.Width, thickness = bar.Height;
                g.TranslateTransform(bar.X, bar.Y);
                if (Orientation == ProgressBarDirection.Vertical)
                {
                    // Moving the origin to the bottom edge and turning by -90 degrees maps x onto
                    // upward y, so a vertical bar fills from bottom to top.
                    g.TranslateTransform(0, bar.Height);
                    g.RotateTransform(-90);
                    length = bar.Height;
                    thickness = bar.Width;
                }
                if (Invert)
                {
                    // Mirroring x makes the bar fill from the far end: right to left, or top to
                    // bottom when vertical.
                    g.TranslateTransform(length, 0);
                    g.ScaleTransform(-1, 1);
                }
                DrawBar(g, length, thickness);
                g.Restore(state);
                DrawCaption(g, bar);
            }
            DrawFrame(g, client, bar);
            base.OnPaint(e);
        }

        private void DrawBar(Graphics g, int length, int thickness)
        {
            using (SolidBrush back = new SolidBrush(ProgressBackColor))
                g.FillRectangle(back, 0, 0, length, thickness);
            // Fill and peak are pixel positions along the bar; Value 50 on 0..100 over 200 pixels
            // gives a fill of 100.
            double fill = Fraction(m_value) * length;
            double peak = Fraction(m_secondValue) * length;
            // Dashed style uses DashWidth-wide segments (at least 1) with DashSpace gaps (at least
            // 0); any other style uses 1-pixel segments with no gap, which draws as a continuous
            // bar.
            int dash = ProgressBarStyle == ProgressStyle.Dashed ? Math.Max(1, DashWidth) : 1;
            int space = ProgressBarStyle == ProgressStyle.Dashed ? Math.Max(0, DashSpace) : 0;
            for (int x = 0; x < length; x += dash + space)
            {
                // The last segment is cut off at the end of the bar.
                int width = Math.Min(dash, length - x);
                // The band comes from the segment's centre in percent: with length 200, a segment
                // at x = 32 and width 8 has centre 36, which is 18 percent and falls in band 1.
                Color band = BandColor((x + width / 2.0) * 100.0 / length);
                // A segment is lit when it starts before the fill position, so a partly covered
                // segment is lit whole.
                bool lit = x < fill;
                // The marker is the one segment whose span, gap included, holds the peak position;
                // it stays off while SecondValue equals Minimum.
                bool isPeak = m_secondValue > m_minimum && peak >= x && peak < x + dash + space;
                using (SolidBrush brush = new SolidBrush(lit || isPeak ? band : Dimmed(band)))
                    g.FillRectangle(brush, x, 0, width, thickness);
                // The outline is drawn only when SecondColor is not fully transparent; with the
                // default Transparent, the peak shows only as a lit segment.
                if (isPeak && SecondColor.A != 0)
                {
                    using (Pen pen = new Pen(SecondColor))
                        g.DrawRectangle(pen, x, 0, width - 1, thickness - 1);
                }
            }
            if (FloodStyle == ProgressFloodStyle.Horizontal && FloodPercentage > 0)
            {
                // A light sheen over the top part of the bar.
                int height = Math.Max(1, (int)(thickness * Math.Min(1f, FloodPercentage)));
                // The sheen fades from half-transparent white at the top to clear at its lower
                // edge.
                using (LinearGradientBrush sheen = new LinearGradientBrush(new Rectangle(0, 0, length, height),
                    Color.FromArgb(120, Color.White), Color.FromArgb(0, Color.White), LinearGradientMode.Vertical))
                    g.FillRectangle(sheen, 0, 0, length, height);
            }
        }

        private void DrawCaption(Graphics g, Rectangle bar)
        {
            string text;
            // Caption modes other than Percent, Value and Custom draw no text.
            switch (CaptionMode)
            {
                case ProgressCaptionMode.Percent:
                    // Value 1 on 0..3 gives 0.333, shown as "33 %".
                    text = ((int)Math.Round(Fraction(m_value) * 100)).ToString() + " %";
                    break;
                case ProgressCaptionMode.Value:
                    text = m_value.ToString();
                    break;
                case ProgressCaptionMode.Custom:
                    text = Caption ?? "";
                    break;
                default:
                    return;
            }
            g.TextRenderingHint = TextAntialias ? TextRenderingHint.AntiAlias : TextRenderingHint.SystemDefault;
            using (StringFormat format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            {
                if (Shadow)
                {
                    // The shadow is the same centred text shifted right and down by ShadowOffset;
                    // it is drawn first so the caption covers it.
                    RectangleF shadow = bar;
                    shadow.Offset(ShadowOffset, ShadowOffset);
                    using (SolidBrush brush = new SolidBrush(CaptionShadowColor))
                        g.DrawString(text, Font, brush, shadow, format);
                }
                using (SolidBrush brush = new SolidBrush(CaptionColor))
                    g.DrawString(text, Font, brush, bar, format);
            }
        }

        private void DrawFrame(Graphics g, Rectangle client, Rectangle bar)
        {
            // The edge needs an Edge other than None, a positive EdgeWidth and a visible
            // EdgeColor; since EdgeColor defaults to Transparent, nothing is drawn until it is
            // set.
            if (Edge != ProgressBarEdge.None && EdgeWidth > 0 && EdgeColor.A != 0)
            {
                using (Pen edge = new Pen(EdgeColor, EdgeWidth))
                    g.DrawRectangle(edge, bar);
                using (Pen light = new Pen(EdgeLightColor))
                {
                    // The light lines are drawn over the top and left sides of the edge rectangle.
                    g.DrawLine(light, bar.Left, bar.Top, bar.Right, bar.Top);
                    g.DrawLine(light, bar.Left, bar.Top, bar.Left, bar.Bottom);
                }
            }
            // The border uses the full client area, inside the pixels OnPaint reserved for it.
            if (m_borderStyle == System.Windows.Forms.BorderStyle.FixedSingle)
                ControlPaint.DrawBorder(g, client, SystemColors.ControlDark, ButtonBorderStyle.Solid);
            else if (m_borderStyle == System.Windows.Forms.BorderStyle.Fixed3D)
                ControlPaint.DrawBorder3D(g, client, Border3DStyle.Sunken);
        }

        /// <summary>
        /// With ChangeByMouse the value follows a click or drag on the bar.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            SetValueFromMouse(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Moving changes the value only while the left button is held; SetValueFromMouse
            // checks the button again for the mouse-down path.
            if (e.Button == MouseButtons.Left)
                SetValueFromMouse(e);
        }

        private void SetValueFromMouse(MouseEventArgs e)
        {
            if (!ChangeByMouse || e.Button != MouseButtons.Left)
                return;
            bool vertical = Orientation == ProgressBarDirection.Vertical;
            double length = vertical ? Height : Width;
            // Vertical positions are measured from the bottom, matching the bottom-up fill.
            double pos = vertical ? Height - e.Y : e.X;
            if (Invert)
                pos = length - pos;
            if (length > 0)
                Value = m_minimum + (int)Math.Round(pos / length * (m_maximum - m_minimum));
        }
    }
}
