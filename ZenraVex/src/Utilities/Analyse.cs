using System;
using System.Collections.Generic;
using ZenraVex.DataClasses;

namespace ZenraVex.Utilities
{
    /// <summary>
    /// Evaluations of the channels of a measurement window between the cursors A and B (x values
    /// in seconds, as Channel uses them). The graph sets the cursors, the analyse view and the
    /// text items show the results. The maths is the channel's own.
    /// </summary>
    public class Analyse
    {
        /// <summary>
        /// The evaluation functions. The first 15 are indexed like
        /// MeasurementViewingOptions.analyseFncVisible; the eStat* ones take the whole curve.
        /// eCursorAPlusB stands for the cursor values A and B themselves.
        /// </summary>
        public enum Type
        {
            eMin, eMax, eMean, eRMS, eF1, eDelayTime, eThreshold, eAbove, eBelow, eGradient, eEffiency,
            eStatMin, eStatMean, eStatMax, eStatSum, eCursorAPlusB
        }

        private List<Channel> m_channels = new List<Channel>();
        private MeasurementViewingOptions m_viewingOptions;
        private DateTime m_startTime;
        private double m_cursorA;
        private double m_cursorB;
        private double m_threshold;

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

        /// <summary>Start of the first measurement, x = 0.</summary>
        public DateTime StartTime
        {
            get { return m_startTime; }
            set { m_startTime = value; }
        }

        public double cursorA
        {
            get { return m_cursorA; }
            set { m_cursorA = value; }
        }

        public double cursorB
        {
            get { return m_cursorB; }
            set { m_cursorB = value; }
        }

        /// <summary>Level (in the channel's unit) for eThreshold, eAbove and eBelow.</summary>
        public double threshold
        {
            get { return m_threshold; }
            set { m_threshold = value; }
        }

        /// <summary>Smaller of the two cursors.</summary>
        public double From { get { return Math.Min(m_cursorA, m_cursorB); } }

        /// <summary>Larger of the two cursors.</summary>
        public double To { get { return Math.Max(m_cursorA, m_cursorB); } }

        /// <summary>
        /// Evaluates function type for channel ch between the cursors. Times are in seconds,
        /// frequencies in Hz, values in the channel's unit (eEffiency: the integral in the unit
        /// Channel.getIntegrateValue gives). eCursorAPlusB gives the value at cursor A.
        /// </summary>
        public double Evaluate(Type type, Channel ch)
        {
            double y, x;
            int impulse;
            double duty;
            string unit;
            switch (type)
            {
                case Type.eMin:
                    ch.getMinAB(From, To, out y, out x);
                    return y;
                case Type.eMax:
                    ch.getMaxAB(From, To, out y, out x);
                    return y;
                case Type.eMean:
                    return ch.getArithMean(From, To);
                case Type.eRMS:
                    return ch.getEffectiveValue(From, To);
                case Type.eF1:
                    return ch.getFreq(From, To, out impulse, out duty);
                case Type.eDelayTime:
                    return To - From;
                case Type.eThreshold:
                    return FirstCrossing(ch);
                case Type.eAbove:
                    return TimeBeyond(ch, true);
                case Type.eBelow:
                    return TimeBeyond(ch, false);
                case Type.eGradient:
                    if (To == From)
                        return 0;
                    return (ch.GetValueAt(To, ch.unit) - ch.GetValueAt(From, ch.unit)) / (To - From);
                case Type.eEffiency:
                    return ch.getIntegrateValue(From, To, out unit, ch.unit);
                case Type.eStatMin:
                    ch.getMin(out y, out x);
                    return y;
                case Type.eStatMax:
                    ch.getMax(out y, out x);
                    return y;
                case Type.eStatMean:
                    return ch.getArithMean(double.MinValue / 2, double.MaxValue / 2);
                case Type.eStatSum:
                    return ch.getArithMean(double.MinValue / 2, double.MaxValue / 2) * ch.actValues.Count;
                default:
                    return ch.GetValueAt(m_cursorA, ch.unit);
            }
        }

        /// <summary>
        /// Seconds from cursor A..B start until the curve first crosses the threshold; -1 if never.
        /// </summary>
        private double FirstCrossing(Channel ch)
        {
            double step = ch.interval / 1000;
            if (step <= 0)
                return -1;
            double last = ch.GetValueAt(From, ch.unit);
            for (double x = From + step; x <= To; x += step)
            {
                double value = ch.GetValueAt(x, ch.unit);
                if ((last < m_threshold) != (value < m_threshold))
                    return x - From;
                last = value;
            }
            return -1;
        }

        /// <summary>
        /// Seconds between the cursors during which the curve is above (or below) the threshold.
        /// </summary>
        private double TimeBeyond(Channel ch, bool above)
        {
            double step = ch.interval / 1000;
            double sum = 0;
            if (step <= 0)
                return 0;
            for (double x = ch.GetNearestX(From); x <= To; x += step)
            {
                double value = ch.GetValueAt(x, ch.unit);
                if (value != double.MinValue && (above ? value > m_threshold : value < m_threshold))
                    sum += step;
            }
            return sum;
        }
    }
}
