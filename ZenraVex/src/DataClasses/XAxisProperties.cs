using System;

namespace ZenraVex.DataClasses
{
    /// <summary>
    /// Class that contains the properties of the x-axis: time or channel based, and its range.
    /// </summary>
    [Serializable]
    public class XAxisProperties : BasicDataClass
    {
        /// <summary>eTime: the x values are the time; eChannel: the values of xBaseChannels.</summary>
        public enum BaseMode { eTime, eChannel }
        /// <summary>eWindow: the last (to - from) seconds (online); eFromTo: the range from..to.</summary>
        public enum Mode { eWindow, eFromTo }

        private BaseMode m_baseMode = BaseMode.eTime;
        private Mode m_mode = Mode.eFromTo;
        private bool m_autoSkal = true;
        private bool m_timeScalAbsolute = false;
        private string[] m_xBaseChannels = new string[] { "", "", "" };
        private double m_from;
        private double m_to = 10;
        private double m_split = 1;
        private bool m_grid = true;

        public XAxisProperties()
            : base()
        {
        }

        public BaseMode baseMode
        {
            get { return m_baseMode; }
            set { m_baseMode = value; }
        }

        public Mode mode
        {
            get { return m_mode; }
            set { m_mode = value; }
        }

        public bool autoSkal
        {
            get { return m_autoSkal; }
            set { m_autoSkal = value; }
        }

        /// <summary>True: the time axis shows the clock time; false: the time since the start.</summary>
        public bool TimeScalAbsolute
        {
            get { return m_timeScalAbsolute; }
            set { m_timeScalAbsolute = value; }
        }

        /// <summary>Short names of the channels giving the x values of measurements A, B and C.</summary>
        public string[] xBaseChannels
        {
            get { return m_xBaseChannels; }
            set { m_xBaseChannels = value; }
        }

        public double from
        {
            get { return m_from; }
            set { m_from = value; }
        }

        public double to
        {
            get { return m_to; }
            set { m_to = value; }
        }

        public double split
        {
            get { return m_split; }
            set { m_split = value; }
        }

        public bool grid
        {
            get { return m_grid; }
            set { m_grid = value; }
        }
    }
}
