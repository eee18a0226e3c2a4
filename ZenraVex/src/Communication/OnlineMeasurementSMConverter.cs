/*
 * Turns XML online-data packets from an SM device into values appended to the channels of one
 * Measurement. The constructor builds one Channel per SM input description. Each handler call
 * deserializes a packet, reports sensors newly found lost, and buffers the packet. When the
 * measurement's channels can be locked, it merges every buffered packet in arrival order and then
 * unlocks them. Incoming channels are matched to measurement channels by inputType. A packet
 * interval of 2 against a measurement interval of 1 is expanded to two samples per value.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using ZenraVex.DataClasses;
using System.Windows.Forms;

namespace ZenraVex.Communication
{
    public class OnlineMeasurementSMConverter : OnlineMeasurementConverter
    {
        /// <summary>
        /// Holds packets that are parsed but not yet merged. They wait here when TryLockChannels
        /// returns null, and the next call that gets the channels merges and clears them. This list
        /// is only touched inside lock(this).
        /// </summary>
        List<SMOnlineData> temp_online_data = new List<SMOnlineData>();

        public OnlineMeasurementSMConverter(SMProjectProperties projectProperties, int measureInterval)
            : base(measureInterval)
        {
            m_measurement.SMType = Measurement.ServiceMasterType.SM;

            m_measurement.SMProjectProperties = projectProperties;
            m_measurement.interval = measureInterval;

            // One 1-based counter drives both priority and short_name, so the first input gets
            // priority 1 and, for a measurement short_name "A", the short names run "A1", "A2",
            // and so on.
            int idx = 1;

            foreach (SMInputDescription input in m_measurement.SMProjectProperties.SMInputDescriptions)
            {
                Channel channel = new Channel();
                channel.SMType = Measurement.ServiceMasterType.SM;
                // The name starts empty here, unlike the SMP converter, which copies the input
                // name.
                channel.name = "";
                channel.inputType = input.inputType;
                channel.unit = input.unit;
                channel.interval = measureInterval;
                // Status default setting
                channel.viewingOptions.priority = idx;
                // Each channel takes its color from the measurement's next color, not from the
                // input description.
                channel.viewingOptions.color = m_measurement.nextColor;
                channel.viewingOptions.setDefaultStatusRange(input.lowerRange, input.upperRange);
                channel.short_name = m_measurement.short_name + string.Format("{0}", idx++);

                // The same lower and upper range of the input feeds both the default status range
                // and the value scaling of the channel.
                channel.ScaleSMValues(input.lowerRange, input.upperRange);

                m_measurement.channels.Add(channel);
            }
        }

        public DataInterprationResult onlineSMMeasurementDataHandler(string file_content, out string sensorLostList)
        {
            // Serialises calls, because temp_online_data and the measurement channels are shared
            // between calls.
            lock (this)
            {
                // Stays null when no new sensor loss is found; otherwise it holds a
                // comma-separated list such as "Name (A1 / type),Name (A3 / type)".
                sensorLostList = null;
                
                DataInterprationResult result = DataInterprationResult.OK;
                StringReader pdf_file = new StringReader(file_content);

                SMOnlineData online_data = null;
                List<Channel> channels = null;

                #region deserialize object
                XmlSerializer deserializer=new XmlSerializer(typeof(ZenraVex.DataClasses.SMOnlineData));
                try
                {
                    /* get load measurement data */
                    online_data = (SMOnlineData)deserializer.Deserialize(pdf_file);

                    foreach (Channel chan in online_data.channels)
                    {
                        if (chan.SensorLostDetected)
                        {
                            foreach (Channel mes_chan in m_measurement.channels)
                            {
                                if (mes_chan.inputType == chan.inputType)
                                {
                                    // Only the first measurement channel with this inputType is
                                    // checked, and if it is already flagged nothing is added, so a
                                    // recorded loss is not reported again.
                                    if (mes_chan.SensorLostDetected) { break; }//only add undetected values

                                    if (!String.IsNullOrEmpty(sensorLostList)) { sensorLostList += ","; }
                                    sensorLostList += mes_chan.name + " (" + mes_chan.short_name + " / " + mes_chan.inputTypeName + ")";   

                                    break;
                                }
                            }
                        }
                    }
                }
                catch (Exception ex1)
                {
                    // An exception from deserialization or from building the list ends the call
                    // here, without buffering the packet or touching the channels.
                    result = DataInterprationResult.FormatError;
                    return result;
                }
                #endregion deserialize object

                temp_online_data.Add(online_data);

                #region inline online data into records
                // A null result means the channels are not available now; the call still reports
                // OK and the packet stays buffered for the next call.
                channels = m_measurement.TryLockChannels();
                if (channels == null)
                {
                    result = DataInterprationResult.OK;
                    return result;
                }            

                foreach (SMOnlineData data in temp_online_data)
                {
                    // While the first channel has no actual values, the current time is taken as
                    // the measurement start; this is checked before each buffered packet.
                    if (channels.Count > 0 && channels[0].actValues.Count == 0)
                    {
                        m_measurement.dateTime = DateTime.Now;
                    }

                    #region add online values to channels
                    foreach (Channel channel in data.channels)
                    {
                        // There is no break after a match, so the incoming channel is merged into
                        // every measurement channel with the same inputType.
                        foreach (Channel mes_channel in channels)
                        {
                            if (mes_channel.inputType == channel.inputType)
                            {
                                /* If there is no project file available, scaling informations can be extracted
                                 * from online data */
                                channel.ScaleSMValues(mes_channel.ValueScalingLower, mes_channel.ValueScalingUpper);
                                
                                // Only a true flag is copied, so a later packet without a loss
                                // never clears a flag already set.
                                if (channel.SensorLostDetected)
                                {
                                    mes_channel.SensorLostDetected = channel.SensorLostDetected; //überschreibt auch zurücksetzen
                                }
                                
                                if (mes_channel.interval == channel.interval)
                                {
                                    mes_channel.actValues.AddRange(channel.actValues);
                                    mes_channel.minValues.AddRange(channel.minValues);
                                    mes_channel.maxValues.AddRange(channel.maxValues);
                                }
                                else if (mes_channel.interval == 1.0 && channel.interval == 2.0)
                                {
                                    //duplicate values for pseudoumbruch
                                    /* for all values othern than smp duplicate values to get a similar umbruch algo than before */
                                    for (int i = 0; i < channel.actValues.Count; i++)
                                    {
                                        // Each 2-second sample becomes two 1-second actual values:
                                        // first the extreme that differs from the mean, then the
                                        // mean. For example, act 5, min 3, max 8 gives 3, 5; act
                                        // 5, min 5, max 8 gives 8, 5; act 5, min 5, max 5 gives 5,
                                        // 5. The index checks allow min/max lists shorter than
                                        // actValues. The measurement's minValues and maxValues are
                                        // not extended here.
                                        if (i < channel.minValues.Count && channel.minValues[i] < channel.actValues[i])
                                        {//min value
                                            mes_channel.actValues.Add(channel.minValues[i]);
                                        }
                                        else if (i < channel.maxValues.Count && channel.maxValues[i] > channel.actValues[i])
                                        {//max value
                                            mes_channel.actValues.Add(channel.maxValues[i]);
                                        }
                                        else
                                        {//mean value
                                            mes_channel.actValues.Add(channel.actValues[i]);
                                        }
                                        
                                        mes_channel.actValues.Add(channel.actValues[i]);
                                    }
                                }
                                else
                                {
                                    // Any other interval pair sets FormatError and leaves the
                                    // inner loop only; the remaining channels and buffered packets
                                    // are still merged, and the result stays FormatError.
                                    result = DataInterprationResult.FormatError;
                                    break;
                                }
                            }
                        }
                    }

                    #endregion add online values to channels
                }

                // The buffer is emptied and the channels unlocked even after a FormatError, so
                // skipped values of that packet are not retried.
                temp_online_data.Clear();
                m_measurement.UnlockChannels();
                #endregion inline online data into records
                return result;
            }
        }
    }
}
