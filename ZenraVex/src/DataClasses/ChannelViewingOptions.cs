/*
 * Holds the display settings of one channel: line width, colour, value type, priority, visibility,
 * a Y-axis number, Y and time offsets, and a status scale of five coloured bands over six
 * boundaries. Colours and the time offset are XmlIgnore and go to XML through packed uint and
 * tick-count properties instead. Two methods fill the status boundaries: one spreads them evenly,
 * but only while the range is still flat, and the other places alarm and attention limits and
 * makes the bands below them green.
 */
#region Using Directives

using System;
using System.Drawing;
using System.Xml.Serialization;
using System.Windows.Forms;
using ZenraVex.ViewClasses;
using ZenraVex.ViewClasses.ExtendedControls;
using ZedGraph;
using ZenraVex.Communication;
using ZenraVex.Utilities;

#endregion

namespace ZenraVex.DataClasses
{
    [Serializable]
    public class ChannelViewingOptions : BasicDataClass
    {
        #region Enums

        public enum ViewingType
        {
            ACT,
            MIN,
            MAX,
            MIN_MAX,
            MIDDLE
        }

        #endregion // Enums

        #region Attributes

        [NonSerialized]
        public const byte MinChannelWidth = 1;

        [NonSerialized]
        public const byte MaxChannelWidth = 5;

        [NonSerialized]
        public const byte CountStatusIntervals = 5;

        [NonSerialized]
        public const byte MaxPriority = 99;

        private int m_width = MinChannelWidth;
        private Color m_color = Color.White;
        private ViewingType m_viwingType;
        private int m_priority;
        private bool m_visible = true;
        private int m_yAxis = -1;
        /// <summary>
        /// Five colours, one per status interval; the serialised getter and setter index entries 0
        /// to 4, so the array needs at least CountStatusIntervals entries.
        /// </summary>
        private Color[] m_statusColor =
        {
            SystemColors.ButtonFace,
            SystemColors.ButtonFace,
            SystemColors.ButtonFace,
            SystemColors.ButtonFace,
            SystemColors.ButtonFace
        };
        /// <summary>
        /// Six boundaries for five intervals, all 0 at first, which is the flat range
        /// setDefaultStatusRange waits for.
        /// </summary>
        private double[] m_statusRange = new double[CountStatusIntervals + 1];
        private double m_yOffset = 0.0;
        private TimeSpan m_timeOffset = new TimeSpan(0);

        #endregion // Attributes

        #region Construction

        public ChannelViewingOptions()
        {
        }

        #endregion // Construction

        #region Properties

        public int width
        {
            get { return m_width; }
            // Values outside MinChannelWidth..MaxChannelWidth are dropped silently, e.g. 7 leaves
            // the width unchanged.
            set
            {
                if (value >= MinChannelWidth && value <= MaxChannelWidth)
                {
                    m_width = value;
                }
            }
        }

        [XmlIgnore]
        public Color color
        {
            get { return m_color; }
            set { m_color = value; }
        }

        /// <summary>
        /// Packs A into the lowest byte, then R, G and B, which is the reverse of Color.ToArgb, so
        /// opaque red (255,255,0,0) becomes 0x0000FFFF; the setter unpacks in the same order.
        /// </summary>
        public uint colorSerialized
        {
            get
            {
                return ((uint)m_color.A | ((uint)m_color.R << 8)
                    | ((uint)m_color.G << 16) | ((uint)m_color.B << 24));
            }
            set
            {
                m_color = Color.FromArgb((int)(value & (uint)0xff),
                    (int)((value >> 8) & (uint)0xff),
                    (int)((value >> 16) & (uint)0xff),
                    (int)((value >> 24) & (uint)0xff));
            }
        }

        public ViewingType viwingType
        {
            get { return m_viwingType; }
            set { m_viwingType = value; }
        }

        [XmlIgnore()]
        public string viwingTypeName
        {
            get
            {
                StringLoader sl = StringLoader.getInstance();

                switch (m_viwingType)
                {
                    case ViewingType.ACT:
                        return sl.LoadString("KEY_DATA_VIEW_TYPE_ACT");

                    case ViewingType.MIN:
                        return sl.LoadString("KEY_DATA_VIEW_TYPE_MIN");

                    case ViewingType.MAX:
                        return sl.LoadString("KEY_DATA_VIEW_TYPE_MAX");

                    case ViewingType.MIN_MAX:
                        return sl.LoadString("KEY_DATA_VIEW_TYPE_MIN_MAX");

                    case ViewingType.MIDDLE:
                        return sl.LoadString("KEY_DATA_VIEW_TYPE_MID");
                }

                // Reached only for a value outside the five named members, e.g. one cast from an
                // int.
                return "???";
            }
        }

        public int priority
        {
            get { return m_priority; }
            set { m_priority = value; }
        }

        public bool visible
        {
            get { return m_visible; }
            set { m_visible = value; }
        }

        public int yAxis
        {
            get { return m_yAxis; }
            set { m_yAxis = value; }
        }

        [XmlIgnore]
        public Color[] statusColor
        {
            get { return m_statusColor; }
            set { m_statusColor = value; }
        }

        /// <summary>
        /// Uses the same byte order as colorSerialized; the setter copies entries 0 to 4 into the
        /// existing colour array, so a shorter array throws and extra entries are ignored.
        /// </summary>
        public uint[] statusColorSerialized
        {
            get
            {
                uint[] colorinfo = new uint[CountStatusIntervals];
                
                for (int i = 0; i < CountStatusIntervals; ++i)
                {
                    colorinfo[i] = ((uint)m_statusColor[i].A |
                        ((uint)m_statusColor[i].R << 8) |
                        ((uint)m_statusColor[i].G << 16) |
                        ((uint)m_statusColor[i].B << 24));
                }

                return colorinfo;
            }
            set
            {
                for (int i = 0; i < CountStatusIntervals; ++i)
                {
                    m_statusColor[i] =
                        Color.FromArgb((int)(value[i] & (uint)0xff),
                        (int)((value[i] >> 8) & (uint)0xff),
                        (int)((value[i] >> 16) & (uint)0xff),
                        (int)((value[i] >> 24) & (uint)0xff));
                }
            }
        }

        /// <summary>
        /// A replacement array needs at least CountStatusIntervals + 1 entries, because both
        /// status-range methods write index 5.
        /// </summary>
        public double[] statusRange
        {
            get { return m_statusRange; }
            set { m_statusRange = value; }
        }

        public double yOffset
        {
            get { return m_yOffset; }
            set { m_yOffset = value; }
        }
        
        [XmlIgnore]
        public TimeSpan timeOffset
        {
            get { return m_timeOffset; }
            set { m_timeOffset = value; }
        }

        /// <summary>
        /// timeOffset in XML, in ticks: a TimeSpan itself is written as an empty element.
        /// </summary>
        public long timeOffsetSerialized
        {
            get { return m_timeOffset.Ticks; }
            set { m_timeOffset = new TimeSpan(value); }
        }

        #endregion // Properties

        #region Methoden

        /// <summary>
        /// Acts only while the last and first boundary are equal, so a range already set survives;
        /// e.g. 0 to 100 gives diff 20 and boundaries 0, 20, 40, 60, 80, 100, and the colours stay
        /// as they were.
        /// </summary>
        public void setDefaultStatusRange(double from, double to)
        {
            if (m_statusRange[m_statusRange.Length - 1] -
                m_statusRange[0] == 0.0)
            {
                double diff = (to - from) / (double)CountStatusIntervals;

                for (int i = 0; i <= CountStatusIntervals; ++i)
                {
                    m_statusRange[i] =
                        from + ((double)i * diff);
                }
            }
        }

        /// <summary>
        /// Always overwrites, filling boundaries from the top down: the last becomes to, an
        /// in-range alarm takes a red band, an in-range attention takes a yellow one below it, and
        /// every remaining band becomes green and collapses to from. E.g. from 0, to 100, attention
        /// 60 and alarm 80 give boundaries 0, 0, 0, 60, 80, 100 and colours green, green, green,
        /// yellow, red.
        /// </summary>
        public void setSMPStatusRange(double from, double to,
            double attention, double alarm)
        {
            int pos = CountStatusIntervals;
            double diff = (to - from) / (double)CountStatusIntervals;

            m_statusRange[pos--] = to;

            // alarm present?
            if ((alarm >= from) && (alarm <= to))
            {
                diff = (alarm - from) / (double)pos;
                m_statusColor[pos] = Color.Red;
                m_statusRange[pos--] = alarm;
            }

            // attention?
            if ((attention >= from) && (attention <=
                ((pos < (CountStatusIntervals - 1)) ? alarm : to)))
            {
                // Attention is capped by alarm only when an alarm band was placed, which leaves
                // pos below 4; otherwise it is capped by to and takes the top band itself.
                diff = (attention - from) / (double)pos;
                m_statusColor[pos] = Color.Yellow;
                m_statusRange[pos--] = attention;
            }

            for (; pos >= 0; --pos)
            {
                m_statusColor[pos] = Color.Green;
                m_statusRange[pos] = from;
            }
        }        
        
        #endregion // Methoden
    }
}
