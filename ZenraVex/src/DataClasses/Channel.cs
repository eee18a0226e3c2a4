/*
 * Holds one measured channel: lists of actual, minimum and maximum samples taken every m_interval
 * milliseconds, plus viewing options that pick the list shown and add time and y offsets. The
 * statistics methods turn a time window in seconds into sample indexes through the interval and
 * time offset, pick lists through getViewedList and add yOffset to their results. XmlSerializer
 * ignores the lists themselves; the curve is stored through properties whose content depends on
 * SMType: compressed binary lists for SME, and four-digit hex counts mapped through the lower and
 * upper scaling range for SMP and SM. XmlSerializer writes public properties in declaration order,
 * so SMType, inputType and the range come before the value properties and are set first when read
 * back. The conversion methods switch SMP channels between 1 ms and 2 ms intervals.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using ZenraVex.Utilities;

namespace ZenraVex.DataClasses
{
    /// <summary>
    /// Zur Repräsentation eines Kanalobjects (IN1, IN1T, CALC).
    /// Die Kanäle einer Messung sind in <code>List m_channels</code> in der Klasse <code>Measurement</code> verwaltet.
    /// </summary>
    [Serializable]
    public class Channel:BasicDataClass
    {
        /// <summary>
        /// With these defaults the scaling factor d is (20000 - -20000) / 40000 = 1 and the offset
        /// o, the midpoint of the range, is 0, so stored counts and values are equal until another
        /// range is set.
        /// </summary>
        private double m_ValueScalingLower = SMP_VALUE_SCALING_LOWER;
        private double m_ValueScalingUpper = SMP_VALUE_SCALING_UPPER;

        /// <summary>
        /// Eigenschaften
        /// </summary>
        private const int m_maxUnitLength = 7;
        private string m_name = "";
        private string m_short_name = "";
        private string m_unit = "";
        /// <summary>
        /// The three lists share one index: entry i belongs to time i * m_interval / 1000 seconds
        /// plus the viewing time offset, and MIDDLE and MIN_MAX views read the min and max entries
        /// at the same index.
        /// </summary>
        private List<double> m_actValues = new List<double>();
        private List<double> m_minValues = new List<double>();
        private List<double> m_maxValues = new List<double>();
        private ChannelViewingOptions m_viewingOptions = new ChannelViewingOptions();
        private Measurement.ServiceMasterType m_SMType;
        private string m_formula = "";
        private string m_inputType = "IN1";
        /// <summary>
        /// Sample spacing in milliseconds; every time and index conversion divides it by 1000, so
        /// 100 means 0.1 s per sample.
        /// </summary>
        private double m_interval = 100;
        /// <summary>
        /// Newest end of the window averaged by filter; it stays put while the newest sample is at
        /// most the window length ahead of it.
        /// </summary>
        private int m_filterIndex = 0;
        private bool m_filtered = false;
        /// <summary>
        /// Last index of m_actValues already folded into m_filteredMin and m_filteredMax; -1 means
        /// no sample has been scanned yet.
        /// </summary>
        private int m_filteredMinMaxIndex = -1;
        /// <summary>
        /// Start at the opposite extremes so the first scanned sample replaces both.
        /// </summary>
        private double m_filteredMin = double.MaxValue;
        private double m_filteredMax = double.MinValue;
        private bool m_onXAxis;
        /// <summary>
        /// Set when an SMP or SM hex string holds the sensor-lost word; only the SensorLostDetected
        /// setter clears it, and while it is set the SMP reader adds no values.
        /// </summary>
        private bool m_SensorLostDetected = false;

        public static int maxUnitLength
        {
            get
            {
                return m_maxUnitLength;
            }
        }

        /// <summary>
        /// Chooses the active storage format: every serialized value property checks it in its
        /// getter and setter, so it must hold the channel's type before those properties are read
        /// back.
        /// </summary>
        public Measurement.ServiceMasterType SMType
        {
            get { return m_SMType; }
            set { m_SMType = value; }
        }

        public string name
        {
            get { return m_name; }
            set
            {
                // The value is cut to Measurement.maxNameLength characters first and trimmed
                // afterwards, so surrounding spaces count toward the limit; a null value throws at
                // the length check.
                if (value.Length <= Measurement.maxNameLength)
                {
                    m_name = value.Trim();
                }
                else
                {
                    m_name = value.Substring(0, Measurement.maxNameLength).Trim();
                }
            }
        }
        public string short_name
        {
            get { return m_short_name; }
            set { this.m_short_name = value; }
        }
        /// <summary>
        /// Builds "short_name, name", or only the short name when name is empty: "T1" and "Oil"
        /// give "T1, Oil".
        /// </summary>
        public string GetLabelName()
        {
            string str = this.short_name;
            if (this.name.Length > 0)
            {
                str = str + ", " + this.name;
            }
            return str;
        }
        public string unit
        {
            get { return m_unit; }
            set
            {
                // The unit is cut to seven characters before trimming. A null value throws here.
                if (value.Length <= m_maxUnitLength)
                {
                    m_unit = value.Trim();
                }
                else
                {
                    m_unit = value.Substring(0, m_maxUnitLength).Trim();
                }
            }
        }
        public double interval
        {
            get { return m_interval; }
            set { m_interval = value; }
        }

        public string inputType
        {
            get { return m_inputType; }
            set
            {
                // Normalizes the name: "eFormula" becomes "CALC", "eTable" becomes "TABLE", and
                // any other value starting with 'e' loses that letter, so "eIN1T" is stored as
                // "IN1T". The other members compare against these normalized strings. A null value
                // throws at the length check.
                m_inputType = value;
                if (m_inputType == "eFormula")
                {
                    m_inputType = "CALC";
                }
                if (m_inputType == "eTable")
                {
                    m_inputType = "TABLE";
                }
                if (m_inputType.Length > 0 && m_inputType[0] == 'e')
                {
                    m_inputType = m_inputType.Remove(0, 1);
                }
            }
        }

        /// <summary>
        /// Setting the range here only changes how later hex strings are read and written;
        /// ScaleSMPValues and ScaleSMValues set it and also rescale the stored values.
        /// </summary>
        public double ValueScalingLower
        {
            get { return m_ValueScalingLower; }
            set { m_ValueScalingLower = value; }
        }

        public double ValueScalingUpper
        {
            get { return m_ValueScalingUpper; }
            set { m_ValueScalingUpper = value; }
        }

        public bool filtered
        {
            get { return m_filtered; }
            set { m_filtered = value; }
        }

        /// <summary>
        /// The setter rejects null with an ArgumentException, so the three value lists are never
        /// null.
        /// </summary>
        [XmlIgnore]
        public List<double> actValues
        {
            get { return m_actValues; }
            set
            {
                if (value != null)
                {
                    m_actValues = value;
                }
                else
                {
                    throw new ArgumentException();
                }
            }
        }
        public byte[] actValuesSerialized
        {
            get { return this.GetSerializedValues(this.m_actValues); }
            set { this.SetSerializedValues(value, ref this.m_actValues); }
        }
        /// <summary>
        /// The actual values are always mapped through the scaling range, while the min and max SMP
        /// properties below use it only for inputs that SMPInputDescription.IsDigital rejects, so
        /// digital min and max lists are stored as plain counts.
        /// </summary>
        public string actValuesSerializedSMP
        {
            get { return this.GetSerializedValuesSMP(this.m_actValues, true); }
            set { this.SetSerializedValuesSMP(value, ref this.m_actValues, true); }
        }
        public string actValuesSerializedSM
        {
            get { return this.GetSerializedValuesSM(this.m_actValues); }
            set { this.SetSerializedValuesSM(value, ref this.m_actValues); }
        }

        [XmlIgnore]
        public List<double> minValues
        {
            get { return m_minValues; }
            set
            {
                if (value != null)
                {
                    m_minValues = value;
                }
                else
                {
                    throw new ArgumentException();
                }
            }
        }
        public byte[] minValuesSerialized
        {
            get { return this.GetSerializedValues(this.m_minValues); }
            set { this.SetSerializedValues(value, ref this.m_minValues); }
        }
        public string minValuesSerializedSMP
        {
            // Because the scaling choice depends on inputType, the input type must be set before
            // this property is read back, or the counts are mapped with the wrong factor.
            get { return this.GetSerializedValuesSMP(this.m_minValues, !SMPInputDescription.IsDigital(inputType)); }
            set { this.SetSerializedValuesSMP(value, ref this.m_minValues, !SMPInputDescription.IsDigital(inputType)); }
        }
        public string minValuesSerializedSM
        {
            get { return this.GetSerializedValuesSM(this.m_minValues); }
            set { this.SetSerializedValuesSM(value, ref this.m_minValues); }
        }

        [XmlIgnore]
        public List<double> maxValues
        {
            get { return m_maxValues; }
            set
            {
                if (value != null)
                {
                    m_maxValues = value;
                }
                else
                {
                    throw new ArgumentException();
                }
            }
        }
        public byte[] maxValuesSerialized
        {
            get { return this.GetSerializedValues(this.m_maxValues); }
            set { this.SetSerializedValues(value, ref this.m_maxValues); }
        }
        public string maxValuesSerializedSMP
        {
            get { return this.GetSerializedValuesSMP(this.m_maxValues, !SMPInputDescription.IsDigital(inputType)); }
            set { this.SetSerializedValuesSMP(value, ref this.m_maxValues, !SMPInputDescription.IsDigital(inputType)); }
        }
        public string maxValuesSerializedSM
        {
            get { return this.GetSerializedValuesSM(this.m_maxValues); }
            set { this.SetSerializedValuesSM(value, ref this.m_maxValues); }
        }

        public string formula
        {
            get { return m_formula; }
            set
            {
                // The comparison runs before trimming, so setting "a " while "a" is stored still
                // stores "a"; a null value throws in Trim.
                if (m_formula != value)
                {
                    m_formula = value.Trim();
                }
            }
        }

        public ChannelViewingOptions viewingOptions
        {
            get { return m_viewingOptions; }
            set { m_viewingOptions = value; }
        }

        [XmlIgnore]
        public bool onXAxis
        {
            get { return m_onXAxis; }
            set { m_onXAxis = value; }
        }

        /// <summary>
        /// Returns a localized label for CALC and TABLE channels and the stored type string, such
        /// as "IN2", for every other type.
        /// </summary>
        [XmlIgnore]
        public string inputTypeName
        {
            get
            {
                StringLoader stringLoader = StringLoader.getInstance();
                string typeName;

                if (m_inputType == "CALC")
                {
                    typeName = stringLoader.LoadString("KEY_FORMULA");
                }
                else if (m_inputType == "TABLE")
                {
                    typeName = stringLoader.LoadString("KEY_TABLE");
                }
                else
                {
                    typeName = inputType;
                }
                return typeName;
            }
        }

        /// <summary>
        /// Moving average from filter plus the display offset; with an empty list the average part
        /// is 0, so the result is yOffset.
        /// </summary>
        [XmlIgnore]
        public double filteredACT
        {
            get
            {
                return filter(m_actValues) + m_viewingOptions.yOffset;
            }
        }

        /// <summary>
        /// Running minimum over all samples scanned since the last resetFilterMinMax, shifted by
        /// the display offset; each read first folds in the samples appended since the previous
        /// read.
        /// </summary>
        [XmlIgnore]
        public double filteredMIN
        {
            get
            {
                return filterMinMax(true) + m_viewingOptions.yOffset;
            }
        }

        [XmlIgnore]
        public double filteredMAX
        {
            get
            {
                return filterMinMax(false) + m_viewingOptions.yOffset;
            }
        }

        [XmlIgnore]
        public bool SensorLostDetected
        {
            get { return m_SensorLostDetected; }
            set { m_SensorLostDetected = value; }
        }

        /// <summary>
        /// Löscht die berechneten (calculated) Werte des Kanals.
        /// </summary>
        public void clearFormulaCalculatedValues()
        {
            // The lists are emptied in place, so every holder of these list objects sees them
            // empty; channels of other types keep their values.
            if (inputType == "CALC")
            {
                m_actValues.Clear();
                m_maxValues.Clear();
                m_minValues.Clear();
            }
        }

        /// <summary>
        /// Moving the scan index back by one makes the next filterMinMax call rescan the last
        /// scanned sample, so the new extremes start from it: index 9 becomes 8 and the next scan
        /// starts again at 9. When nothing was scanned yet the index goes below -1, and the &gt;= 0
        /// check in filterMinMax skips the extra steps.
        /// </summary>
        public void resetFilterMinMax()
        {
            m_filteredMin = double.MaxValue;
            m_filteredMax = double.MinValue;
            m_filteredMinMaxIndex--;
        }

        /// <summary>
        /// Überprüft die Konsistenz des Kanalobjects
        /// </summary>
        /// <returns>false wenn ein Fehler gefunden wurde</returns>
        public bool CheckAll()
        {
            return true;
        }

        /// <summary>
        /// Scans the viewed list, the min list in MIDDLE and MIN_MAX views, and the strict
        /// comparison keeps the earliest of equal values. The x position is in seconds: interval
        /// 100, time offset 2 s and index 15 give 15 * 0.1 + 2 = 3.5. On an empty list yVal is
        /// double.MaxValue plus yOffset and xVal is 0.
        /// </summary>
        public void getMin(out double yVal, out double xVal)
        {
            yVal = double.MaxValue;
            xVal = 0;
            List<double> list = getViewedList(true);

            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] < yVal)
                {
                    yVal = list[i];
                    xVal = i * (m_interval / 1000) + m_viewingOptions.timeOffset.TotalSeconds;
                }
            }

            yVal += m_viewingOptions.yOffset;
        }

        /// <summary>
        /// Mirror of getMin on the max list in MIDDLE and MIN_MAX views; on an empty list yVal is
        /// double.MinValue plus yOffset.
        /// </summary>
        public void getMax(out double yVal, out double xVal)
        {
            yVal = double.MinValue;
            xVal = 0;
            List<double> list = getViewedList(false);

            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] > yVal)
                {
                    yVal = list[i];
                    xVal = i * (m_interval / 1000) + m_viewingOptions.timeOffset.TotalSeconds;
                }
            }

            yVal += m_viewingOptions.yOffset;
        }

        /// <summary>
        /// Only samples whose time lies in from..to, both ends inclusive, take part, but the loop
        /// still walks the whole list. With no sample in range the result is double.MaxValue plus
        /// yOffset and x is 0.
        /// </summary>
        public void getMinAB(double from, double to, out double yVal, out double xVal)
        {
            yVal = double.MaxValue;
            xVal = 0;
            List<double> list = getViewedList(true);
            double x = 0;

            for (int i = 0; i < list.Count; i++)
            {
                x = i * (m_interval / 1000) + m_viewingOptions.timeOffset.TotalSeconds;
                if (x >= from && x <= to)
                {
                    if (list[i] < yVal)
                    {
                        yVal = list[i];
                        xVal = x;
                    }
                }
            }

            yVal += m_viewingOptions.yOffset;
        }

        /// <summary>
        /// Same window rule as getMinAB for the highest value; with no sample in range yVal is
        /// double.MinValue plus yOffset.
        /// </summary>
        public void getMaxAB(double from, double to, out double yVal, out double xVal)
        {
            yVal = double.MinValue;
            xVal = 0;
            List<double> list = getViewedList(false);
            double x = 0;

            for (int i = 0; i < list.Count; i++)
            {
                x = i * (m_interval / 1000) + m_viewingOptions.timeOffset.TotalSeconds;
                if (x >= from && x <= to)
                {
                    if (list[i] > yVal)
                    {
                        yVal = list[i];
                        xVal = x;
                    }
                }
            }

            yVal += m_viewingOptions.yOffset;
        }

        /// <summary>
        /// The bounds become indexes by subtracting the time offset and dividing by the interval in
        /// seconds, truncated toward zero: from 3.57 s with offset 2 s and interval 100 gives index
        /// 15. Indexes below zero are skipped, and the loop stops at the list end. In MIDDLE and
        /// MIN_MAX views each sample is the midpoint of min and max at that index. Returns the mean
        /// plus yOffset, or 0 when no sample falls in range.
        /// </summary>
        public double getArithMean(double from, double to)
        {
            List<double> list = getViewedList(true);
            List<double> maxList = null;
            if (m_viewingOptions.viwingType == ChannelViewingOptions.ViewingType.MIDDLE ||
                m_viewingOptions.viwingType == ChannelViewingOptions.ViewingType.MIN_MAX)
            {
                maxList = m_maxValues;
            }
            int ind_a = (int)((from - m_viewingOptions.timeOffset.TotalSeconds) / (m_interval / 1000));
            int ind_b = (int)((to - m_viewingOptions.timeOffset.TotalSeconds) / (m_interval / 1000));
            double sum = 0;
            int nbrOfElements = 0;
            
            for (int i = ind_a; i < list.Count && i <= ind_b; i++)
            {
                if (i >= 0)
                {
                    if (maxList == null)
                    {
                        sum += list[i];
                    }
                    else
                    {
                        sum += ((list[i] + maxList[i]) / 2);
                    }
                    nbrOfElements++;
                }
            }
            if (nbrOfElements > 0)
            {
                return (((double)sum / (double)nbrOfElements) + m_viewingOptions.yOffset);
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Root mean square over the same index range as getArithMean, with yOffset added to each
        /// sample before squaring: values 1 and 7 give sqrt((1 + 49) / 2) = 5. Returns 0 when no
        /// sample is in range.
        /// </summary>
        public double getEffectiveValue(double from, double to)
        {
            List<double> list = getViewedList(true);
            List<double> maxList = null;
            if (m_viewingOptions.viwingType == ChannelViewingOptions.ViewingType.MIDDLE ||
                m_viewingOptions.viwingType == ChannelViewingOptions.ViewingType.MIN_MAX)
            {
                maxList = m_maxValues;
            }
            int ind_a = (int)((from - m_viewingOptions.timeOffset.TotalSeconds) / (m_interval / 1000));
            int ind_b = (int)((to - m_viewingOptions.timeOffset.TotalSeconds) / (m_interval / 1000));
            double sum = 0;
            int nbrOfElements = 0;

            for (int i = ind_a; i < list.Count && i <= ind_b; i++)
            {
                if (i >= 0)
                {
                    if (maxList == null)
                    {
                        sum += Math.Pow(list[i]+m_viewingOptions.yOffset,2);
                    }
                    else
                    {
                        sum += (Math.Pow(((list[i] + maxList[i]) / 2) + m_viewingOptions.yOffset, 2));
                    }
                    nbrOfElements++;
                }
            }
            if (nbrOfElements > 0)
            {
                return Math.Sqrt((double)sum / (double)nbrOfElements);
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Berechnet den Integralwert
        /// </summary>
        /// <param name="from">Abszisse von</param>
        /// <param name="to">Abszisse bis</param>
        /// <param name="unit">Out: Einheit des Integralwertes</param>
        /// <param name="vUnit">Einheit des Kanal-Messwertes</param>
        /// <returns></returns>
        public double getIntegrateValue(double from, double to, out string unit, string vUnit)
        {
            StringLoader stringLoader = StringLoader.getInstance();
            string si_sec = stringLoader.LoadString("KEY_UNIT_TIME_S");
            List<double> list = getViewedList(true);
            List<double> maxList = null;

            if (m_viewingOptions.viwingType == ChannelViewingOptions.ViewingType.MIDDLE ||
                m_viewingOptions.viwingType == ChannelViewingOptions.ViewingType.MIN_MAX)
            {
                maxList = m_maxValues;
            }
            int ind_a = (int)((from - m_viewingOptions.timeOffset.TotalSeconds) / (m_interval / 1000));
            int ind_b = (int)((to - m_viewingOptions.timeOffset.TotalSeconds) / (m_interval / 1000));
            
            // A display unit containing "/min" is integrated per minute. Ten l/min over 60 s at a
            // 100 ms interval gives 600 * 10 * 0.1 / 60 = 10, reported as "l".
            double timeFactor = 60; // in Minuten umwandeln für die Berechnung vom Integralwert. Volt*Minuten reicht den meisten Leuten. Um es auf Sekunden wieder umzuwandeln wird die timefactor gleich 1 gesetzt wenn die Einheit z.B. °/s ist.
            // An "rpm" unit integrates to revolutions: 600 rpm for one second at interval 100
            // gives 10 * 600 * 0.1 / 60 = 10 "R". A "/min" counts only when found after the first
            // character; any other unit gets the localized seconds label appended and is
            // integrated per second.
            if (vUnit.ToLower() == "rpm")
            {
                unit = "R";

            }
            else
            {
                if (vUnit.ToLower().LastIndexOf("/min") > 0)
                {
                    unit = vUnit.Substring(0, vUnit.ToLower().LastIndexOf("/min"));
                }
                else
                {
                    unit = vUnit + " " + si_sec;
                    timeFactor = 1; //umwandeln auf Sekunden wird gleich 1 gesetzt da z.b °/s
                }

            }

            // Rectangle rule: each sample in range adds its value times the interval in seconds,
            // divided by timeFactor. Each value, yOffset included, is converted from m_unit into
            // vUnit before it is summed.
            double integralValue = 0;
            for (int i = ind_a; i < list.Count && i <= ind_b; i++)
            {
                if (i >= 0)
                {
                    double value;
                    if(maxList==null)
                        value = list[i]+m_viewingOptions.yOffset;
                    else
                        value = (((list[i] + maxList[i]) / 2) + m_viewingOptions.yOffset);

                    value = UnitConverter.convertValue(value, m_unit, vUnit);

                    integralValue += (double)value * (m_interval / 1000) /timeFactor ;
                }
            }
            

            return integralValue;
        }

        /// <summary>
        /// The range mean from getArithMean, offset included, is the threshold; each crossing in
        /// either direction counts, two crossings make one impulse, and integer division drops an
        /// odd one. Trace with interval 500, offset 0, range 0 to 2.5 s and samples 0, 10, 10, 0,
        /// 10, 0: mean 5, four crossings, impulse 2, frequency 2 / 2.5 = 0.8, dutyFactor 1.5 / 2.5
        /// = 0.6. When to is not above from the result is 0 and dutyFactor stays 1.
        /// </summary>
        public double getFreq(double from, double to, out int impulse, out double dutyFactor)
        {
            List<double> list = getViewedList(true);
            List<double> maxList = null;

            if (m_viewingOptions.viwingType == ChannelViewingOptions.ViewingType.MIDDLE ||
                m_viewingOptions.viwingType == ChannelViewingOptions.ViewingType.MIN_MAX)
            {
                maxList = m_maxValues;
            }
            int ind_a = (int)((from - m_viewingOptions.timeOffset.TotalSeconds) / (m_interval / 1000));
            int ind_b = (int)((to - m_viewingOptions.timeOffset.TotalSeconds) / (m_interval / 1000));
            double act = 0;
            double lastAct = 0;
            impulse = 0;
            dutyFactor = 1;
            double middle = getArithMean(from, to);
            double sumHigh = 0;
            for (int i = ind_a; i < list.Count && i <= ind_b; i++)
            {
                if (i >= 0)
                {
                    if (maxList == null)
                    {
                        act = list[i];
                    }
                    else
                    {
                        act = ((list[i] + maxList[i]) / 2);
                    }
                    act += m_viewingOptions.yOffset;
                    if (act > middle)
                    {
                        sumHigh += m_interval / 1000;
                        if (lastAct < middle)
                        {
                            impulse++;
                        }
                    }
                    else if (act < middle && lastAct > middle)
                    {
                        impulse++;
                    }
                    lastAct = act;
                }
            }
            impulse /= 2;
            if (to > from)
            {
                dutyFactor = sumHigh / (to - from);
                return impulse / (to - from);
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Combines all three lists regardless of the view type and without yOffset: actual values
        /// feed both extremes, max values only the maximum, min values only the minimum. With all
        /// lists empty both results are 0.
        /// </summary>
        public void getMinMax(out double minVal, out double maxVal)
        {
            minVal = double.MaxValue;
            maxVal = double.MinValue;
            double val;
            foreach (double value in m_actValues)
            {
                val = (double)value;
                if (val < minVal)
                {
                    minVal = val;
                }

                if (val > maxVal)
                {
                    maxVal = val;
                }
            }
            double maxTmp;
            foreach (double value in m_maxValues)
            {
                maxTmp = (double)value;
                if (maxTmp > maxVal)
                {
                    maxVal = maxTmp;
                }
            }
            double minTmp;
            foreach (double value in m_minValues)
            {
                minTmp = (double)value;
                if (minTmp < minVal)
                {
                    minVal = minTmp;
                }
            }

            if (minVal == double.MaxValue)
            {
                minVal = 0;
            }
            if (maxVal == double.MinValue)
            {
                maxVal = 0;
            }
        }

        /// <summary>
        /// Liefert den nächsten Y-Wert von einem X-Wert
        /// </summary>
        /// <param name="x_val">X-Wert, für welchen der nächste Y-Wert gesucht wird</param>
        /// <returns>Y-Wert</returns>
        public double GetValueAt(double x_val, string vUnit)
        {
            // Unlike the truncating range methods, this rounds to the nearest index, and
            // Math.Round sends an exact .5 to the even index. Outside the list the result stays
            // double.MinValue and skips the conversion; otherwise the sample, or the min and max
            // midpoint in MIDDLE and MIN_MAX views, gets yOffset and is converted from m_unit into
            // vUnit.
            List<double> list = getViewedList(true);
            List<double> maxList = null;
            if (m_viewingOptions.viwingType == ChannelViewingOptions.ViewingType.MIDDLE ||
                m_viewingOptions.viwingType == ChannelViewingOptions.ViewingType.MIN_MAX)
            {
                maxList = m_maxValues;
            }
            double y = double.MinValue;
            int i = (int)Math.Round((x_val - m_viewingOptions.timeOffset.TotalSeconds) / (m_interval / 1000));
            if (i >= 0 && i < list.Count)
            {
                y = list[i];
            }
            if (maxList != null)
            {
                if (i >= 0 && i < maxList.Count)
                {
                    y = (y + maxList[i]) / 2;
                }
            }
            if (y != double.MinValue)
            {
                y = UnitConverter.convertValue(y+m_viewingOptions.yOffset, m_unit, vUnit);
            }
            return y;
        }

        /// <summary>
        /// Liefert den nächsten X-Wert von einem X-Wert
        /// </summary>
        /// <param name="x_val">X-Wert</param>
        /// <returns>X-Wert</returns>
        public double GetNearestX(double x_val)
        {
            // Truncates rather than rounds, then clamps the index into the list, so a time before
            // the curve maps to the first sample and one after it to the last: interval 100,
            // offset 0 and x 0.37 give index 3 and return 0.3.
            List<double> list = getViewedList(true);
            int i = (int)((x_val - m_viewingOptions.timeOffset.TotalSeconds) / (m_interval / 1000));
            if (i < 0)
            {
                i = 0;
            }
            else if (i >= list.Count)
            {
                i = list.Count - 1;
            }
            return i * m_interval / 1000 + m_viewingOptions.timeOffset.TotalSeconds;
        }

        /// <summary>
        /// TI_MINUS and TI_PLUS match both IN1 and IN2 channels; every other trigger input matches
        /// only the channel whose inputType has the same name.
        /// </summary>
        public bool usedAsTriggerInput(ProjectProperties.RecTriggerInput triggerInputType)
        {
            if ((triggerInputType == ProjectProperties.RecTriggerInput.TI_IN1 ||
                 triggerInputType == ProjectProperties.RecTriggerInput.TI_MINUS ||
                 triggerInputType == ProjectProperties.RecTriggerInput.TI_PLUS) && inputType == "IN1")
            {
                return true;
            }
            if (triggerInputType == ProjectProperties.RecTriggerInput.TI_IN1T && inputType == "IN1T")
            {
                return true;
            }
            if ((triggerInputType == ProjectProperties.RecTriggerInput.TI_IN2 ||
                 triggerInputType == ProjectProperties.RecTriggerInput.TI_MINUS ||
                 triggerInputType == ProjectProperties.RecTriggerInput.TI_PLUS) && inputType == "IN2")
            {
                return true;
            }
            if (triggerInputType == ProjectProperties.RecTriggerInput.TI_IN2T && inputType == "IN2T")
            {
                return true;
            }
            if (triggerInputType == ProjectProperties.RecTriggerInput.TI_IN3 && inputType == "IN3")
            {
                return true;
            }
            if (triggerInputType == ProjectProperties.RecTriggerInput.TI_IN3T && inputType == "IN3T")
            {
                return true;
            }
            if (triggerInputType == ProjectProperties.RecTriggerInput.TI_IN4 && inputType == "IN4")
            {
                return true;
            }
            return triggerInputType == ProjectProperties.RecTriggerInput.TI_IN4T && inputType == "IN4T";
        }

        /// <summary>
        /// Filterung für rohe Messwerte.
        /// </summary>
        /// <param name="data">Messwerte</param>
        /// <returns></returns>
        private double filter(List<double> data)
        {
            // Averages up to length + 1 samples ending at m_filterIndex, where length is the
            // onlineFilter setting divided by the interval. The window end is kept until the
            // newest index runs more than length past it or the list shrinks below it, then it
            // jumps to the newest sample. With length 5, ten samples set it to 9 and average 4..9;
            // at twelve samples it stays at 9, and at sixteen it jumps to 15. An empty list
            // returns 0.
            double val = 0;
            int index = data.Count - 1;
            double filterTimeSecs = BasicSettings.getInstance().onlineFilter;
            int length = (int)(filterTimeSecs / m_interval);

            if (m_filterIndex > index || m_filterIndex < index - length)
            {
                m_filterIndex = index;
            }

            int count = 0;
            index = m_filterIndex;
            for (; index >= 0 && count <= length; count++, index--)
            {
                val += data[index];
            }

            if (count > 0)
            {
                val /= count;
            }

            return val;
        }

        /// <summary>
        /// If count samples have left the front of m_actValues, moving the scan position back by
        /// count keeps the next filterMinMax scan starting after the same sample; the floor at 0
        /// keeps the position inside the list.
        /// </summary>
        public void CorrectFilterMinMaxIndex(int count)
        {
            m_filteredMinMaxIndex -= count;
            if (m_filteredMinMaxIndex < 0)
            {
                m_filteredMinMaxIndex = 0;
            }
        }

        /// <summary>
        /// Folds every sample after m_filteredMinMaxIndex into the running extremes, so each call
        /// only costs the newly appended samples; the &gt;= 0 check covers an index moved below -1
        /// by resetFilterMinMax. With nothing scanned the result is double.MaxValue for min or
        /// double.MinValue for max.
        /// </summary>
        private double filterMinMax(bool min)
        {
            while (m_filteredMinMaxIndex < m_actValues.Count - 1)
            {
                m_filteredMinMaxIndex++;
                if (m_filteredMinMaxIndex >= 0)
                {
                    if (m_filteredMin > m_actValues[m_filteredMinMaxIndex])
                    {
                        m_filteredMin = m_actValues[m_filteredMinMaxIndex];
                    }
                    if (m_filteredMax < m_actValues[m_filteredMinMaxIndex])
                    {
                        m_filteredMax = m_actValues[m_filteredMinMaxIndex];
                    }
                }
            }

            if (min)
            {
                return m_filteredMin;
            }
            return m_filteredMax;
        }

        /// <summary>
        /// Takes indexes, not times, both ends inclusive, with the upper end clipped to the list
        /// and no offset added. With no sample in range min stays double.MaxValue and max
        /// double.MinValue.
        /// </summary>
        public void getMinMaxFromActRange(int from, int to, out double min, out double max)
        {
            min = double.MaxValue;
            max = double.MinValue;

            for (int i = from; i <= to && i < m_actValues.Count; i++)
            {
                if (min > m_actValues[i])
                {
                    min = m_actValues[i];
                }
                if (max < m_actValues[i])
                {
                    max = m_actValues[i];
                }
            }
        }

        /// <summary>
        /// MIDDLE and MIN_MAX return the min or max list by the flag, and the range methods pair
        /// the min list with m_maxValues at the same index; any other view type falls back to the
        /// actual values.
        /// </summary>
        private List<double> getViewedList(bool preverMin)
        {
            switch (m_viewingOptions.viwingType)
            {
                case ChannelViewingOptions.ViewingType.ACT:
                    return m_actValues;

                case ChannelViewingOptions.ViewingType.MAX:
                    return m_maxValues;

                case ChannelViewingOptions.ViewingType.MIN:
                    return m_minValues;

                case ChannelViewingOptions.ViewingType.MIDDLE:
                    if (preverMin)
                    {
                        return m_minValues;
                    }
                    else
                    {
                        return m_maxValues;
                    }

                case ChannelViewingOptions.ViewingType.MIN_MAX:
                    if (preverMin)
                    {
                        return m_minValues;
                    }
                    else
                    {
                        return m_maxValues;
                    }
            }
            return m_actValues;
        }

        /// <summary>
        /// Only SMP channels at interval 2 are converted; the interval is set to 1 first, so a
        /// second call does nothing. Digital inputs get every sample doubled in all three lists.
        /// Analog inputs turn each 2 ms step into two values: the min if it is below act, else the
        /// max if it is above act, else act, then act itself, so act 5 with min 3 and max 8 gives
        /// 3, 5. The analog min and max lists are cleared afterwards.
        /// </summary>
        public void Convert2msTo1ms()
        {
            if (SMType == Measurement.ServiceMasterType.SMP && interval == 2)
            {
                interval = 1;
                if (SMPInputDescription.IsDigital(inputType))
                {
                    List<double> actVals = new List<double>(actValues.Count * 2);
                    List<double> minVals = new List<double>(minValues.Count * 2);
                    List<double> maxVals = new List<double>(maxValues.Count * 2);
                    //2ms intervall: two values representing 1ms intervall! Threfore double values for each!
                    for (int i = 0; i < actValues.Count; i++)
                    {
                        actVals.Add(actValues[i]);
                        actVals.Add(actValues[i]);
                    }
                    for (int i = 0; i < minValues.Count; i++)
                    {
                        minVals.Add(minValues[i]);
                        minVals.Add(minValues[i]);
                    }
                    for (int i = 0; i < maxValues.Count; i++)
                    {
                        maxVals.Add(maxValues[i]);
                        maxVals.Add(maxValues[i]);
                    }
                    actValues = actVals;
                    minValues = minVals;
                    maxValues = maxVals;
                }
                else
                {
                    List<double> actVals = new List<double>(actValues.Count * 2);
                    //2ms intervall: two values representing 1ms intervall! Threfore double values for each!
                    for (int i = 0; i < actValues.Count; i++)
                    {
                        //do not show decreasing or increasing line between two values appearing on different times
                        if ((i < minValues.Count) && (minValues[i]<actValues[i]))
                        {
                            actVals.Add(minValues[i]);
                        }
                        else if ((i < maxValues.Count) && (maxValues[i] > actValues[i]))
                        {
                            actVals.Add(maxValues[i]);
                        }
                        else
                        {
                            actVals.Add(actValues[i]);
                        }
                        actVals.Add(actValues[i]);
                    }
                    actValues = actVals;
                    minValues.Clear();
                    maxValues.Clear();
                }
            }
        }

        /// <summary>
        /// Only SMP channels at interval 1 are converted, in pairs; the Count - 1 bound drops an
        /// unpaired last sample, so five samples give two. Digital inputs keep each even-index
        /// sample of each list. Analog pairs put the lower value into min, the higher into max and
        /// the second value into act, so 3, 5 give min 3, max 5, act 5; the analog min and max
        /// lists come from the actual values alone.
        /// </summary>
        public void Convert1msTo2ms()
        {
            if (SMType == Measurement.ServiceMasterType.SMP && interval == 1)
            {
                interval = 2;
                List<double> actVals = new List<double>(actValues.Count/2);
                List<double> minVals = new List<double>(actValues.Count/2);
                List<double> maxVals = new List<double>(actValues.Count/2);
                //2ms intervall: two values representing 1ms intervall! Threfore double values for each!
                if (SMPInputDescription.IsDigital(inputType))
                {
                    for (int i = 0; i < actValues.Count-1; i += 2)
                    {
                        actVals.Add(actValues[i]);
                    }
                    for (int i = 0; i < minValues.Count-1; i += 2)
                    {
                        minVals.Add(minValues[i]);
                    }
                    for (int i = 0; i < maxValues.Count - 1; i += 2)
                    {
                        maxVals.Add(maxValues[i]);
                    }
                }
                else
                {
                    for (int i = 0; i < actValues.Count-1; i += 2)
                    {
                        double actVal1 = actValues[i];
                        double actVal2 = actValues[i+1];
                        //left actValue is stored in minVals, right actValue is stored in maxVals (only for better visualization)
                        if (actVal1 < actVal2)
                        {
                            minVals.Add(actVal1);
                            maxVals.Add(actVal2);
                        }
                        else
                        {
                            minVals.Add(actVal2);
                            maxVals.Add(actVal1);
                        }
                        actVals.Add(actVal2);
                    }
                }
                actValues = actVals;
                minValues = minVals;
                maxValues = maxVals;
            }
        }

        /// <summary>
        /// Serializes the List into a byte array. It is used to store channel's curve values serialized
        /// into a XML File.
        /// </summary>
        /// <param name="list">The List to be serialized</param>
        /// <returns>The Data serialized into a byte array</returns>
        private byte[] GetSerializedValues(List<double> list)
        {
            // Binary storage is used for SME (and the channels built in the program, which keep the
            // SME default). SMP and SM write an empty array; their hex string properties carry the curve.
            if (this.SMType == Measurement.ServiceMasterType.SME)
            {
                System.IO.MemoryStream memStream = new System.IO.MemoryStream();
                System.IO.Compression.DeflateStream zipWriteStream = new System.IO.Compression.DeflateStream(memStream, System.IO.Compression.CompressionMode.Compress, true);
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter binFormatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

                binFormatter.Serialize(zipWriteStream, list);
                // The deflate stream was opened with leaveOpen true and is closed before ToArray:
                // closing writes the last compressed block into memStream, which stays readable.
                zipWriteStream.Close();

                return memStream.ToArray();
            }
            else
            {
                return new byte[0];
            }
        }

        /// <summary>
        /// Each value becomes a signed 16-bit count in four hex digits, count = round((value - o) /
        /// d), with d = (upper - lower) / 40000 and o the midpoint of the range. Range 0..10 gives
        /// d 0.00025 and o 5, so 7.5 becomes 10000. Negative counts appear in two's complement, so
        /// -1 is "FFFF". Without scaling d is 1 and o is 0. Channels of other types get an empty
        /// string.
        /// </summary>
        private string GetSerializedValuesSMP(List<double> list, bool use_scaling)
        {
            if (this.SMType == Measurement.ServiceMasterType.SMP)
            {
                System.Text.StringBuilder sb = new StringBuilder(list.Count);
                int InsertAt = 0;

                double d = 1;
                double o = 0;
                if (use_scaling)
                {
                    d = (m_ValueScalingUpper - m_ValueScalingLower) / (SMP_VALUE_SCALING_UPPER - SMP_VALUE_SCALING_LOWER);
                    o = m_ValueScalingLower + (m_ValueScalingUpper - m_ValueScalingLower) / 2;
                }
                foreach (double dbl in list)
                {
                    double value = (double)dbl;
                    short val = (short)Math.Round((value - o) / d);
                    // InsertAt always equals the current length, so each insert appends the digits
                    // in list order.
                    sb.Insert(InsertAt, val.ToString("X4"));
                    InsertAt += 4;
                }
                return sb.ToString();
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Same encoding as the SMP writer, but always through the scaling range and only for SM
        /// channels.
        /// </summary>
        private string GetSerializedValuesSM(List<double> list)
        {
            if (this.SMType == Measurement.ServiceMasterType.SM)
            {
                System.Text.StringBuilder sb = new StringBuilder(list.Count);
                int InsertAt = 0;

                double d = (m_ValueScalingUpper - m_ValueScalingLower) / (SMP_VALUE_SCALING_UPPER - SMP_VALUE_SCALING_LOWER);
                double o = m_ValueScalingLower + (m_ValueScalingUpper - m_ValueScalingLower) / 2;
                foreach (double dbl in list)
                {
                    double value = (double)dbl;
                    short val = (short)Math.Round((value - o) / d);
                    sb.Insert(InsertAt, val.ToString("X4"));
                    InsertAt += 4;
                }
                return sb.ToString();
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Counts between ±20000 and ±22000 still decode to values beyond the configured range;
        /// scale clamps counts past ±22000.
        /// </summary>
        private const double SMP_VALUE_SCALING_LOWER_RANGE = -22000;
        private const double SMP_VALUE_SCALING_LOWER = -20000;
        private const double SMP_VALUE_SCALING_UPPER = 20000;
        private const double SMP_VALUE_SCALING_UPPER_RANGE = 22000;
        private const UInt16 SMP_MAGIC_WORD_SENORLOST = 0x7918;

        /// <summary>
        /// Maps a raw count back to a value: clamp to -22000..22000, then value * d + o. With range
        /// 0..10, count 20000 gives 10, 22000 gives 10.5, and 30000 is clamped and also gives 10.5.
        /// </summary>
        private double scale(double value, double d, double o)
        {
            if (value >= SMP_VALUE_SCALING_UPPER_RANGE)
            {
                value = SMP_VALUE_SCALING_UPPER_RANGE;
            }
            else if (value <= SMP_VALUE_SCALING_LOWER_RANGE)
            {
                value = SMP_VALUE_SCALING_LOWER_RANGE;
            }
            return value * d + o;
        }

        /// <summary>
        /// Restricts deserialization of stored curve values to the list of doubles.
        /// </summary>
        private sealed class ValueListBinder : System.Runtime.Serialization.SerializationBinder
        {
            /// <summary>
            /// With throwOnError false, Type.GetType gives null for an unknown name, which matches
            /// neither allowed type and ends in the SerializationException. double[] has to be
            /// allowed because a serialized List&lt;double&gt; carries its items in an array.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = Type.GetType(typeName + ", " + assemblyName, false);
                if (type == typeof(List<double>) || type == typeof(double[]))
                {
                    return type;
                }
                throw new System.Runtime.Serialization.SerializationException();
            }
        }

        /// <summary>
        /// Takes byte array of serialized data and stores the content into listed provided in the paramtere.
        /// </summary>
        /// <param name="valuesRead">The serialized data</param>
        /// <param name="list">The List where the deserialized data should be stored (VALUE PARAMETER)</param>
        private void SetSerializedValues(byte[] valuesRead, ref List<double> list)
        {
            // For any type other than SME the target list is not touched, so an empty array read
            // back for SMP or SM leaves the values read from their hex strings in place.
            if (this.SMType == Measurement.ServiceMasterType.SME)
            {
                System.IO.MemoryStream memStream = new System.IO.MemoryStream(valuesRead);
                System.IO.Compression.DeflateStream zipWriteStream = new System.IO.Compression.DeflateStream(memStream, System.IO.Compression.CompressionMode.Decompress);
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter binFormatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                binFormatter.Binder = new ValueListBinder();

                // The cast needs a List<double> at the root, and the ref parameter replaces the
                // field's list object rather than filling the old one.
                list = (List<double>)binFormatter.Deserialize(zipWriteStream);
            }
        }

        /// <summary>
        /// Runs only when the range changes. It stores the new range and maps every value through
        /// scale with the new factor, taking the current values as raw counts; with the default
        /// range those are the counts as read, and range 0..10 turns a stored 20000 into 10.
        /// </summary>
        public void ScaleSMPValues(double lower, double upper)
        {
            if (m_ValueScalingLower != lower || m_ValueScalingUpper != upper)
            {
                m_ValueScalingLower = lower;
                m_ValueScalingUpper = upper;
                double d = (m_ValueScalingUpper - m_ValueScalingLower) / (SMP_VALUE_SCALING_UPPER - SMP_VALUE_SCALING_LOWER);
                double o = m_ValueScalingLower + (m_ValueScalingUpper - m_ValueScalingLower) / 2;
                for (int i = 0; i < m_actValues.Count; i++)
                {
                    m_actValues[i] = scale(m_actValues[i], d, o);
                }
                // For digital inputs the min and max lists are left as they are, which matches
                // minValuesSerializedSMP and maxValuesSerializedSMP storing them without scaling.
                if (!SMPInputDescription.IsDigital(inputType))
                {
                    for (int i = 0; i < m_minValues.Count; i++)
                    {
                        m_minValues[i] = scale(m_minValues[i], d, o);
                    }
                    for (int i = 0; i < m_maxValues.Count; i++)
                    {
                        m_maxValues[i] = scale(m_maxValues[i], d, o);
                    }
                }
            }
        }

        /// <summary>
        /// Takes string of serialized data and stores the content into listed provided in the paramtere.
        /// </summary>
        /// <param name="valuesRead">The serialized data</param>
        /// <param name="list">The List where the deserialized data should be stored (VALUE PARAMETER)</param>
        private void SetSerializedValuesSMP(string valuesRead, ref List<double> list, bool use_scaling)
        {
            // The target list is emptied first, so a stored string replaces the current curve, and
            // an empty string leaves the list empty.
            if (this.SMType == Measurement.ServiceMasterType.SMP)
            {
                list.Clear();
                Int16 rawInt;
                double d = 1;
                double o = 0;
                if (use_scaling)
                {
                    d = (m_ValueScalingUpper - m_ValueScalingLower) / (SMP_VALUE_SCALING_UPPER - SMP_VALUE_SCALING_LOWER);
                    o = m_ValueScalingLower + (m_ValueScalingUpper - m_ValueScalingLower) / 2;
                }
                // The loop ends once the sensor-lost word is seen; since the flag stays set, lists
                // read later on this channel stay empty after their Clear. Each four-digit group
                // is parsed as a signed 16-bit hex count, so "FFFF" reads as -1.
                for (int i = 0; i < valuesRead.Length && !m_SensorLostDetected; i += 4)
                {
                    string raw = valuesRead.Substring(i, 4);
                    rawInt = Int16.Parse(raw, System.Globalization.NumberStyles.HexNumber);
                    if (rawInt == (Int16)SMP_MAGIC_WORD_SENORLOST)
                    {
                        m_SensorLostDetected = true;
                    }
                    else
                    {
                        list.Add(scale(rawInt, d, o));
                    }
                }
            }
        }

        /// <summary>
        /// Works like the SMP reader, but always through the scaling range and only for SM
        /// channels; a sensor-lost word sets the flag, adds no value, and reading goes on with the
        /// next group.
        /// </summary>
        private void SetSerializedValuesSM(string valuesRead, ref List<double> list)
        {
            if (this.SMType == Measurement.ServiceMasterType.SM)
            {
                list.Clear();
                Int16 rawInt;
                double d = (m_ValueScalingUpper - m_ValueScalingLower) / (SMP_VALUE_SCALING_UPPER - SMP_VALUE_SCALING_LOWER);
                double o = m_ValueScalingLower + (m_ValueScalingUpper - m_ValueScalingLower) / 2;
                for (int i = 0; i < valuesRead.Length; i += 4)
                {
                    string raw = valuesRead.Substring(i, 4);
                    rawInt = Int16.Parse(raw, System.Globalization.NumberStyles.HexNumber);
                    if (rawInt==(UInt16)SMP_MAGIC_WORD_SENORLOST)
                    {
                        m_SensorLostDetected = true;
                    }
                    else
                    {
                        list.Add(scale(rawInt, d, o));
                    }
                }
            }
        }

        /// <summary>
        /// Works like ScaleSMPValues, except that the min and max lists are rescaled for every
        /// input type, matching the SM hex properties, which scale all three lists.
        /// </summary>
        public void ScaleSMValues(double lower, double upper)
        {
            if (m_ValueScalingLower != lower || m_ValueScalingUpper != upper)
            {
                m_ValueScalingLower = lower;
                m_ValueScalingUpper = upper;
                double d = (m_ValueScalingUpper - m_ValueScalingLower) / (SMP_VALUE_SCALING_UPPER - SMP_VALUE_SCALING_LOWER);
                double o = m_ValueScalingLower + (m_ValueScalingUpper - m_ValueScalingLower) / 2;
                for (int i = 0; i < m_actValues.Count; i++)
                {
                    m_actValues[i] = scale(m_actValues[i], d, o);
                }
                for (int i = 0; i < m_minValues.Count; i++)
                {
                    m_minValues[i] = scale(m_minValues[i], d, o);
                }
                for (int i = 0; i < m_maxValues.Count; i++)
                {
                    m_maxValues[i] = scale(m_maxValues[i], d, o);
                }
            }
        }
    }
}
