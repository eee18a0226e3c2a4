/*
 * Holds the measurements of one document together with their shared viewing options, free texts
 * and a checksum value, and is saved through XML serialization. Most operations forward to each
 * Measurement in list order: validity checks, x-view scaling and the serialization hooks.
 * CompareData tests two lists for equal recorded values. CopyViewingOptions carries display
 * settings from another list onto this one by matching channels on their units.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using ZenraVex.Communication;

namespace ZenraVex.DataClasses
{
    /// <summary>
    /// List of measurements. Also contains the list of viewing settings.
    /// </summary>
    [System.Serializable]
    public class MeasurementList : BasicDataClass, Utilities.IChecksum
    {
        /// <summary>
        /// XmlIgnore keeps the file name out of the serialized XML.
        /// </summary>
        private string m_originalFilename = "";
        private bool m_original = true;

        private string m_comment = "";
        private string m_header = "";
        private string m_footer = "";
        private List<Measurement> m_measurements = new List<Measurement>();
        private MeasurementViewingOptions m_viewingOptions = new MeasurementViewingOptions();
        private ulong m_cs;

        [XmlIgnore]
        public string originalFilename
        {
            get
            {
                return m_originalFilename;
            }
            set
            {
                m_originalFilename = value;
            }
        }

        public bool original
        {
            get
            {
                return m_original;
            }
            set
            {
                m_original = value;
            }
        }

        public string comment
        {
            get
            {
                return m_comment;
            }
            set
            {
                // Carriage returns are stripped so stored text uses only \n line breaks, as in
                // header and footer; a null value throws.
                m_comment = value.Replace("\r", "");
            }
        }

        public string header
        {
            get
            {
                return m_header;
            }
            set
            {
                m_header = value.Replace("\r", "");
            }
        }

        public string footer
        {
            get
            {
                return m_footer;
            }
            set
            {
                m_footer = value.Replace("\r", "");
            }
        }

        public List<Measurement> measurements
        {
            get
            {
                return m_measurements;
            }
            set
            {
                m_measurements = value;
            }
        }

        public MeasurementViewingOptions viewingOptions
        {
            get
            {
                return m_viewingOptions;
            }
            set
            {
                m_viewingOptions = value;
            }
        }

        /// <summary>
        /// cs, SetCS and GetCS all read or write the same m_cs field.
        /// </summary>
        public ulong cs { get { return m_cs; } set { m_cs = value; } }

        /// <summary>
        /// Check whether all measurements are valid.
        /// </summary>
        /// <returns>True, if all measurements are valid.</returns>
        public bool CheckAll()
        {
            // An empty list counts as valid; after the first failure, later measurements' CheckAll
            // is no longer called.
            bool allOK = true;
            foreach (Measurement measurement in measurements)
            {   
                // important, if no first break the checks in the loop are skipped
                if (allOK)
                    allOK = measurement.CheckAll();
            }
            return allOK;
        }

        /// <summary>
        /// Replaces this list's viewing options with a clone of src's. Then, for each measurement
        /// index present in both lists, it gives each channel a clone of the options of a source
        /// channel with the same unit. Measurements beyond src's count are left as they are.
        /// </summary>
        public void CopyViewingOptions(MeasurementList src)
        {
            MeasurementViewingOptions oldViewingOptions = viewingOptions;   // keep it, because we still need it
            viewingOptions = (MeasurementViewingOptions)src.viewingOptions.Clone();
            for (int iMeasurement = 0; iMeasurement < measurements.Count; iMeasurement++)
            {
                if (iMeasurement < src.measurements.Count)
                {
                    int iDoublicateUnit = 0;

                    foreach(Channel channel in measurements[iMeasurement].channels)
                    {
                        int iSrcChannel = 0;
                        bool channelFound = false;
                        foreach (Channel srcChannel in src.measurements[iMeasurement].channels)
                        {
                            // A source channel qualifies only if its index is at least the number
                            // of channels already matched in this measurement, so repeated units
                            // pair in order. Example: targets [bar, bar] against sources [bar,
                            // bar] take source 0, then source 1.
                            if (channel.unit == srcChannel.unit && iSrcChannel >= iDoublicateUnit)
                            {
                                channel.viewingOptions = (ChannelViewingOptions)srcChannel.viewingOptions.Clone();
                                iDoublicateUnit++;
                                channelFound = true;
                                break;
                            }
                            iSrcChannel++;
                        }
                        // An unmatched channel keeps its own options, but its yAxis indexes the
                        // old axis list. That axis is looked up there, appended to the new list if
                        // missing, and yAxis is remapped to its position in the new list.
                        if (!channelFound)
                        {
                            if (!viewingOptions.yAxisProperties.Contains(oldViewingOptions.yAxisProperties[channel.viewingOptions.yAxis]))
                            {
                                viewingOptions.yAxisProperties.Add(oldViewingOptions.yAxisProperties[channel.viewingOptions.yAxis]);
                                channel.viewingOptions.yAxis = viewingOptions.yAxisProperties.Count - 1;
                            }
                            else
                            {
                                channel.viewingOptions.yAxis = viewingOptions.yAxisProperties.IndexOf(oldViewingOptions.yAxisProperties[channel.viewingOptions.yAxis]);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Equal only when both lists hold the same number of measurements in the same order, each
        /// with the same channel count, and every channel pair matches in name and in all act, min
        /// and max values. Units and viewing options are not compared.
        /// </summary>
        public bool CompareData(MeasurementList list)
        {
            if (measurements.Count != list.measurements.Count)
                return false;
            for (int iMeasurement = 0; iMeasurement < measurements.Count; iMeasurement++)
            {
                if (!CompareMeasurementData(measurements[iMeasurement], list.measurements[iMeasurement]))
                    return false;
            }
            return true;
        }

        public void ScaleToXView(double from, double to)
        {
            foreach (Measurement measurement in measurements)
            {
                measurement.ScaleToXView(from, to);
            }
        }

        /// <summary>
        /// Appends only when this list has at least one measurement and src has exactly one; the
        /// result then comes from the first measurement's TryAppend, and is false otherwise.
        /// </summary>
        public bool TryAppend(MeasurementList src)
        {
            bool done = false;
            if (measurements.Count > 0 && src.measurements.Count == 1)
                done = measurements[0].TryAppend(src.measurements[0]);
            return done;
        }
        
        private bool CompareMeasurementData(Measurement first, Measurement second)
        {
            if(first.channels.Count != second.channels.Count)
                return false;
            for(int iChannel=0;iChannel<first.channels.Count;iChannel++)
            {
                if (!CompareChannelData(first.channels[iChannel], second.channels[iChannel]))
                    return false;
            }
            return true;
        }

        private bool CompareChannelData(Channel first, Channel second)
        {
            if(first.name != second.name || first.actValues.Count != second.actValues.Count || first.minValues.Count != second.minValues.Count || first.maxValues.Count != second.maxValues.Count)
                return false;
            for(int i=0;i<first.actValues.Count;i++)
            {
                if (first.actValues[i] != second.actValues[i])
                    return false;
            }
            for (int i = 0; i < first.minValues.Count; i++)
            {
                if (first.minValues[i] != second.minValues[i])
                    return false;
            }
            for (int i = 0; i < first.maxValues.Count; i++)
            {
                if (first.maxValues[i] != second.maxValues[i])
                    return false;
            }
            return true;
        }

        #region IBasicDataClass Members

        /// <summary>
        /// The serialization hooks forward to every measurement in list order.
        /// </summary>
        public override void OnBeforeSerialization()
        {
            foreach (Measurement measurement in m_measurements)
            {
                measurement.OnBeforeSerialization();
            }
        }

        public override void OnAfterSerialization()
        {
            foreach (Measurement measurement in m_measurements)
            {
                measurement.OnAfterSerialization();
            }
        }

        public override void OnAfterDeserialization()
        {
            foreach (Measurement measurement in m_measurements)
            {
                measurement.OnAfterDeserialization();
            }
        }

        #endregion

        #region IChecksum Members

        public void SetCS(ulong cs)
        {
            m_cs = cs;
        }

        public ulong GetCS()
        {
            return cs;
        }
        #endregion
    }
}
