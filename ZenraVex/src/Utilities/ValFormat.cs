using System;
using System.Globalization;

namespace ZenraVex.Utilities
{
    /// <summary>
    /// Formats measured values and times for display.
    /// </summary>
    internal class ValFormat
    {
        private static bool m_ShowDecimalPlaces = true;
        public static bool ShowDecimalPlaces
        {
            set { m_ShowDecimalPlaces = value; }
            get { return m_ShowDecimalPlaces; }
        }

        /// <summary>
        /// Converts the specified value to string with a standardized format.
        /// The number of the digits in the fraction-part is automatically adapted.
        /// </summary>
        /// <param name="val">Value which has to be formatted</param>
        /// <returns>Formatted value</returns>
        public static string StdFormat(double val)
        {
            // The default converter "val.Tostring()" yields bad results 
            // for very big or very small numbers.

            // Values, which are to big too convert (therefore are EMPTY)
            // are shown as "---"
            const int EMPTY = Int32.MaxValue;
            const int NEG_EMPTY = Int32.MinValue;
            // Values at or beyond the Int32 range are shown as "---" instead of a number.
            if (val >= EMPTY || val <= NEG_EMPTY)
            {
                return "---";
            }
            else if (!m_ShowDecimalPlaces || val >= 1000.0 || val <= -1000.0)

            {
                // From 1000 upwards in magnitude, or when decimal places are switched off, no
                // fraction is shown, e.g. 1234.56 gives "1235".
                return string.Format("{0:F0}", val);
            }
            else if (val >= 100.0 || val <= -100.0)
            {
                return string.Format("{0:0.#}", val);
            }
            else if (val >= 10.0 || val <= -10.0)
            {
                return string.Format("{0:0.##}", val);
            }
            else
            {
                // Below 10 in magnitude up to three decimals are kept, and trailing zeros are
                // dropped, e.g. 2.5 gives "2.5".
                return string.Format("{0:0.###}", val);
            }
        }

        /// <summary>
        /// Converts the specified value to string with a standardized format.
        /// The number of the digits in the fraction-part is fixed.
        /// </summary>
        /// <param name="val">Value which has to be formatted</param>
        /// <returns>Formatted value</returns>
        public static string StdFormat0(double val)
        {
            // The default converter "val.Tostring()" yields bad results 
            // for very big or very small numbers.

            // Values, which are to big too convert (therefore are EMPTY)
            // are shown as "---"
            const int EMPTY = Int32.MaxValue;
            const int NEG_EMPTY = Int32.MinValue;
            if (val >= EMPTY || val <= NEG_EMPTY)
            {
                return "---";
            }
            else if (!m_ShowDecimalPlaces || val >= 1000.0 || val <= -1000.0)
            {
                return string.Format("{0:F0}", val);
            }
            else if (val >= 100.0 || val <= -100.0)
            {
                return string.Format("{0:0.0}", val);
            }
            else if (val >= 10.0 || val <= -10.0)
            {
                return string.Format("{0:0.00}", val);
            }
            else
            {
                // Unlike StdFormat the decimals are padded with zeros, e.g. 2.5 gives "2.500".
                return string.Format("{0:0.000}", val);
            }
        }

        /// <summary>
        /// Converts the specified value to a string that contains date and time.
        /// </summary>
        /// <param name="time">Value passed in ms</param>
        /// <returns>Formatted date and time</returns>
        public static string StdTimeFormat(double time)
        {
            string decSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            // Milliseconds are converted to DateTime ticks (100 ns each), e.g. 1500 ms gives
            // 15,000,000 ticks.
            double backTime = time * 10000;
            DateTime dtBackTime = new DateTime((long)backTime);
            // Whole days are added onto the hours, so a duration of 26 h shows as "26:..", not
            // wrapped to "02:..".
            string sBackTime = string.Format("{0:D2}:{1:D2}:{2:D2}",
                (dtBackTime.Hour + (dtBackTime.Day - 1) * 24),
                dtBackTime.Minute, dtBackTime.Second);

            // A sub-millisecond fraction of at least 0.1 ms gets a five-digit suffix, otherwise
            // whole milliseconds get three digits; no suffix when the millisecond part is below 1.
            if (time % 1 >= 0.1)
                sBackTime += decSeparator + string.Format("{0:d5}", (int)((time % 1000) * 100));
            else if (time % 1000 >= 1.0)
                sBackTime += decSeparator + string.Format("{0:d3}", (int)(time % 1000));

            return sBackTime;
        }
    }
}
