using System;
using System.Collections.Generic;
using ZenraVex.DataClasses;

namespace ZenraVex.Utilities
{
    /// <summary>
    /// Summary description for Filter.
    /// </summary>
    public static class Filter
    {
        /// <summary>
        /// Defines type of filter.
        /// </summary>
        public enum Type
        {
            eTP,    // low pass
            eHP,    // high pass
            eBP,    // band pass
            eBS     // band stop
        }

        /*
        Yl=a0*y+a1*y(1)+a2*y(2)-b1*y1d(1)-b2*y1d(2)
        y(2)=y(1)
        y(1)=y
        y1d(2)=y1d(1)
        y1d(1)=Yl
        */

        private const double KA1 = 1.090871211;
        private const double KB1 = 0.1;

        /// <summary>
        /// Coefficients are shared static state set by calcCoefficients and read by filter, so two
        /// channels filtered at the same time on different threads would mix their coefficients.
        /// </summary>
        private static double a0, a1, a2, b1, b2;

        #region public stuff

        /// <summary>
        /// Filters, band passes or band stops, given channel.
        /// </summary>
        public static bool filterChannel(Type type, Channel channel, double fLow, double fHigh)
        {
            if (!checkParams(type, channel, fLow, fHigh))
                return false;

            // interval is in milliseconds and tsp is in seconds, e.g. interval 10 gives tsp 0.01.
            calcCoefficients(type, fLow, fHigh, channel.interval / 1000.0);

            // The actual, minimum and maximum series are each filtered in place with the same
            // coefficients, and each one starts from its own history.
            filter(type, channel.actValues);
            filter(type, channel.minValues);
            filter(type, channel.maxValues);

            channel.filtered = true;

            return true;
        }

        public static double getFMax(Type type, Channel channel)
        {
            // With interval 10 ms the sample rate is 100 Hz, so fMax is 25 Hz.
            return 1 / (4.0 * channel.interval / 1000.0); // max frequency is quarter of acquisition frequency
        }

        #endregion

        #region private stuff

        public static bool checkParams(Type type, Channel channel, double fLow, double fHigh)
        {
            double fMax = getFMax(type, channel);

            bool ret = false;
            switch (type)
            {
                case Type.eTP:  // only fHigh is valid
                    ret = (fHigh > 0 && fHigh <= fMax);
                    break;
                case Type.eHP:  // only fLow is valid
                    ret = (fLow > 0 && fLow <= fMax);
                    break;
                case Type.eBP:
                case Type.eBS:
                    // fHigh is only checked against fMax and fLow only against zero, and fLow <
                    // fHigh keeps fHigh - fLow above zero for the Q division. fLow = 0 fails this
                    // check.
                    ret = (fLow > 0 && fHigh <= fMax && fLow < fHigh);
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Filters, band passes or band stops, given data.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="data"></param>
        private static void filter(Type type, List<double> data)
        {
           double avgInit = 0, yh0 = 0, y0 = 0;

           // calc initial avg levels
           int nSampleAvgCnt = 0, nSampleAvgMaxCnt = 30;
           // The start level is the mean of the first 30 samples at most. With an empty list it
           // stays 0 because of the count check below.
           while (nSampleAvgCnt < nSampleAvgMaxCnt && nSampleAvgCnt < data.Count)
           {
               avgInit += data[nSampleAvgCnt];
               nSampleAvgCnt++;
           }
           if (nSampleAvgCnt > 0)
               avgInit /= nSampleAvgCnt;

                // init filter
            if (data.Count >= 2)
            {
                // The raw first two samples are kept as the input history before data[0] and
                // data[1] are overwritten with output history.
                yh0 = data[0];
                y0 = data[1];

                switch (type)
                {
                    // Seeding the output with the start level lets the low pass begin near the
                    // signal level instead of ramping up from zero.
                    case Type.eTP:
                        data[0] = avgInit;
                        data[1] = avgInit;
                        break;
                    case Type.eHP:
                        data[0] -= avgInit;
                        data[1] -= avgInit;
                        break;
                    case Type.eBP:
                        data[0] = 0;
                        data[1] = 0;
                        break;
                    case Type.eBS:
                        break;
                    default:
                        break;
                }
            }
                // execute filter
            for (int i = 2; i < data.Count; i++)
            {
                double yh = data[i];

                // Input history comes from yh0 and y0, while output history comes from data[i-1]
                // and data[i-2], which already hold filtered values.
                data[i] = a0 * yh + a1 * y0 + a2 * yh0 - b1 * data[i - 1] - b2 * data[i - 2];

                // save prev values
                yh0 = y0;
                y0 = yh;
            }
        }

        /// <summary>
        /// Called when filter parameters are changed.
        /// </summary>
        private static void calcCoefficients(Type type, double fLow, double fHigh, double tsp)
        {
            switch (type)
            {
                case Type.eTP:
                    {
                        // As fHigh approaches zero the tangent goes to zero and wt becomes
                        // infinite. The check rejects fHigh = 0.
                        double wt = 1 / Math.Tan(Math.PI * fHigh * tsp);
                        a0 = 1 / (1 + KA1 * wt + KB1 * wt * wt);
                        a1 = 2 * a0;
                        a2 = a0;
                        b1 = 2 * ((1 - KB1 * wt * wt) / (1 + KA1 * wt + KB1 * wt * wt));
                        b2 = (1 - KA1 * wt + KB1 * wt * wt) / (1 + KA1 * wt + KB1 * wt * wt);
                    }
                break;
                case Type.eHP:
                    {
                        double wt = 1 / Math.Tan(Math.PI * fLow * tsp);
                        a0 = wt * wt / (KB1 + KA1 * wt + wt * wt);
                        a1 = -2 * a0;
                        a2 = a0;
                        b1 = 2 * ((KB1 - wt * wt) / (KB1 + KA1 * wt + wt * wt));
                        b2 = (KB1 - KA1 * wt + wt * wt) / (KB1 + KA1 * wt + wt * wt);
                    }
                break;
                case Type.eBP:
                    {
                        double f0 = Math.Sqrt(fLow * fHigh);
                        double wt = 1 / Math.Tan(Math.PI * f0 * tsp);
                        // Q is capped at 20, so a very narrow band gives a wider response than the
                        // band asked for. For example, 99 to 101 Hz gives f0 about 100 and Q =
                        // min(20, 50) = 20.
                        double Q = Math.Min(20, f0 / (fHigh - fLow));

                        a0 = wt / Q / (1 + wt / Q + wt * wt);
                        a1 = 0;
                        a2 = -a0;
                        b1 = 2 * ((1 - wt * wt) / (1 + wt / Q + wt * wt));
                        b2 = (1 - wt / Q + wt * wt) / (1 + wt / Q + wt * wt);
                    }
                break;
                case Type.eBS:
                    {
                        double f0 = Math.Sqrt(fLow * fHigh);
                        double wt = 1 / Math.Tan(Math.PI * f0 * tsp);
                        double Q = Math.Min(20, f0 / (fHigh - fLow));

                        a0 = (1 + wt * wt) / (1 + wt / Q + wt * wt);
                        a2 = a0;
                        b1 = 2 * ((1 - wt * wt) / (1 + wt / Q + wt * wt));
                        // The band stop numerator middle term equals b1, which puts the zeros at
                        // the centre frequency.
                        a1 = b1;
                        b2 = (1 - wt / Q + wt * wt) / (1 + wt / Q + wt * wt);
                    }
                break;
            }
        }
        #endregion
    }
}
