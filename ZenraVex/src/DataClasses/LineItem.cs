/*
 * Holds the color, end points and width of a chart line as serializable data. The color reaches
 * XML only as a packed uint.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;

namespace ZenraVex.DataClasses
{
    /// <summary>
    /// A line drawn into the chart from startPoint to endPoint (graph coordinates). Color reaches
    /// XML through colorSerialized, packed like TextItem.colorSerialized.
    /// </summary>
    [Serializable]
    public class LineItem : BasicDataClass
    {
        private Color m_color = Color.Black;
        private PointF m_startPoint = new PointF(0, 0);
        private PointF m_endPoint = new PointF(0, 0);
        private float m_width = 1;

        public LineItem()
        {
        }

        /// <summary>
        /// Kept out of XML; colorSerialized carries the color instead.
        /// </summary>
        [XmlIgnore()]
        public Color color
        {
            get { return m_color; }
            set { m_color = value; }
        }

        public uint colorSerialized
        {
            // Alpha goes in the lowest byte, then red, green and blue: opaque red (A 255, R 255, G
            // 0, B 0) packs to 0x0000FFFF.
            get { return (uint)(m_color.A) | ((uint)(m_color.R) << 8) | ((uint)(m_color.G) << 16) | ((uint)(m_color.B) << 24); }
            set
            {
                // Unpacks in the same byte order, so a value written by the getter comes back as
                // the same color.
                m_color = Color.FromArgb((int)(value & 0xff), (int)((value >> 8) & 0xff), (int)((value >> 16) & 0xff), (int)((value >> 24) & 0xff));
            }
        }

        public PointF startPoint
        {
            get { return m_startPoint; }
            set { m_startPoint = value; }
        }

        public PointF endPoint
        {
            get { return m_endPoint; }
            set { m_endPoint = value; }
        }

        public float width
        {
            get { return m_width; }
            set { m_width = value; }
        }
    }
}
