/*
 * Turns XML online-data packets from an SMP device into values appended to the channels of one
 * Measurement. The constructor names the measurement after the project and builds one Channel per
 * input description, taking name, unit, color and priority from it. Each handler call deserializes
 * a packet, reports sensors newly found lost, and buffers the packet. When the channels can be
 * locked, it merges all buffered packets and unlocks them. Channels are matched by inputType. A
 * 2-second packet feeding a 1-second measurement is doubled: digital values are repeated, while
 * analog values are split into an extreme followed by the mean.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using ZenraVex.DataClasses;
using System.Windows.Forms;

namespace ZenraVex.Communication
{
    public class OnlineMeasurementSMPConverter : OnlineMeasurementConverter
    {
        /// <summary>
        /// Holds parsed packets until TryLockChannels succeeds; they are merged in arrival order
        /// and then cleared. This list is only used inside lock(this).
        /// </summary>
        List<SMPOnlineData> temp_online_data = new List<SMPOnlineData>();

        public OnlineMeasurementSMPConverter(SMPProjectProperties projectProperties, int measureInterval)
            : base(measureInterval)
        {
            m_measurement.SMType = Measurement.ServiceMasterType.SMP;

            m_measurement.SMPProjectProperties = projectProperties;
            m_measurement.name = m_measurement.SMPProjectProperties.ProjectName;
            m_measurement.interval = measureInterval;

            // A 1-based counter for short_name only, giving the measurement short_name plus 1, 2,
            // 3 in input order; priority comes from the input itself.
            int idx = 1;

            foreach (SMPInputDescription input in m_measurement.SMPProjectProperties.InputDescriptions)
            {
                Channel channel = new Channel();
                channel.SMType = Measurement.ServiceMasterType.SMP;
                channel.name = input.Name;
                channel.inputType = input.inputType;
                channel.unit = input.Unit;
                channel.viewingOptions.color = input.color;
                channel.interval = measureInterval;
                channel.viewingOptions.priority = (int)input.Priority;

                // Status setting
                if (SMPInputDescription.IsDigital(input.inputType))
                {
                    // Digital inputs get a fixed 0 to 20000 status range instead of the input's
                    // own range; the Attention and Alarm limits still come from the input.
                    channel.viewingOptions.setSMPStatusRange((double)0, 20000, input.Attention, input.Alarm);
                }
                else
                {
                    channel.viewingOptions.setSMPStatusRange(input.LowerRange, input.UpperRange, input.Attention, input.Alarm);
                }
                
                channel.short_name = m_measurement.short_name + string.Format("{0}", idx++);

                // Scaling always uses the input's LowerRange and UpperRange, even for digital
                // inputs.
                channel.ScaleSMPValues(input.LowerRange, input.UpperRange);

                m_measurement.channels.Add(channel);
            }

        }

        public DataInterprationResult onlineSMPMeasurementDataHandler(string file, out string sensorLostList)
        {
            // Serialises calls, since the buffer and the measurement channels are shared between
            // calls.
            lock (this)
            {
                // Left null when no new loss is found, otherwise built as "name (short_name /
                // inputTypeName)" entries joined by commas.
                sensorLostList = null;

                DataInterprationResult result = DataInterprationResult.OK;
                StringReader pdf_file = new StringReader(file);

                SMPOnlineData online_data = null;
                List<Channel> channels = null;

                #region deserialize object
                XmlSerializer deserializer = new XmlSerializer(typeof(ZenraVex.DataClasses.SMPOnlineData));
                try
                {
                    /* get load measurement data */
                    online_data = (SMPOnlineData)deserializer.Deserialize(pdf_file);

                    foreach (Channel chan in online_data.channels)
                    {
                        if (chan.SensorLostDetected)
                        {
                            foreach (Channel mes_chan in m_measurement.channels)
                            {
                                if (mes_chan.inputType == chan.inputType)
                                {
                                    // Only the first measurement channel with the same inputType
                                    // is examined, and if it is already flagged the loss is not
                                    // listed again.
                                    if (mes_chan.SensorLostDetected) { break; }//only add undetected values

                                    if (!String.IsNullOrEmpty(sensorLostList)) { sensorLostList += ","; }
                                    sensorLostList += mes_chan.name+" ("+mes_chan.short_name+" / "+mes_chan.inputTypeName+")";

                                    break;
                                }
                            }
                        }
                    }                            
                }
                catch (Exception ex1)
                {
                    // A deserialization or list-building exception returns here before the packet
                    // is buffered, so the channels stay unchanged.
                    result = DataInterprationResult.FormatError;
                    return result;
                }
                #endregion deserialize object

                temp_online_data.Add(online_data);

                #region inline online data into records
                // A null result leaves the packet in the buffer and still returns OK; it is merged
                // by the next call that gets the channels.
                channels = m_measurement.TryLockChannels();
                if (channels == null)
                {
                    result = DataInterprationResult.OK;
                    return result;
                }            

                foreach (SMPOnlineData data in temp_online_data)
                {
                    // The measurement start time is set to now while the first channel is still
                    // empty, and this is rechecked before each buffered packet.
                    if (channels.Count > 0 && channels[0].actValues.Count == 0)
                    {
                        m_measurement.dateTime = DateTime.Now;
                    }

                    #region add online values to channels
                    foreach (Channel channel in data.channels)
                    {
                        // Without a break on success, one incoming channel is appended to every
                        // measurement channel that shares its inputType.
                        foreach (Channel mes_channel in channels)
                        {
                            if (mes_channel.inputType == channel.inputType)
                            {
                                /* If there is no project file available, scaling informations can be extracted
                                 * from online data */
                                channel.ScaleSMPValues(mes_channel.ValueScalingLower, mes_channel.ValueScalingUpper);

                                // Only a true flag is copied over, so the measurement channel
                                // keeps a lost state even when later packets report none.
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
                                    //SMP PDF stops reporting min/max values for digital channels -> report own actValue
                                    /* deswegen muss hier für digitale werte der actValue für min/max hinzugefügt werden um (die visualisierungsalgorithmen der vorhanenen sw nicht zu verändern. / to avoid changes in the visualisation algorithm (to display it fo example for 1 and 10 secs as it woud be done with min and max values). */
                                    if (SMPInputDescription.IsDigital(mes_channel.inputType))
                                    {
                                        // Digital values are repeated so each 2-second value fills
                                        // two 1-second slots; for example, act [1, 0] becomes 1,
                                        // 1, 0, 0. The min and max lists are doubled the same way,
                                        // each by its own length.
                                        for (int i=0; i<channel.actValues.Count; i++)
                                        {
                                            mes_channel.actValues.Add(channel.actValues[i]);
                                            mes_channel.actValues.Add(channel.actValues[i]);
                                        }
                                        for (int i = 0; i < channel.minValues.Count; i++)
                                        {
                                            mes_channel.minValues.Add(channel.minValues[i]);
                                            mes_channel.minValues.Add(channel.minValues[i]);
                                        }
                                        for (int i = 0; i < channel.maxValues.Count; i++)
                                        {
                                            mes_channel.maxValues.Add(channel.maxValues[i]);
                                            mes_channel.maxValues.Add(channel.maxValues[i]);
                                        }
                                    }
                                    else { /* dieser code macht die subinterpolation für analoge werte. */
                                        // Analog values also become two entries each, the extreme
                                        // that differs from the mean and then the mean. For
                                        // example, act 4, min 2, max 6 gives 2, 4; act 4, min 4,
                                        // max 6 gives 6, 4; act 4, min 4, max 4 gives 4, 4. Here
                                        // min and max lists are read but not extended.
                                        for (int i = 0; i < channel.actValues.Count; i++)
                                        {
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

                                            //SMP pdf stops reporting min/max values below 10 secs since mean and max are very close
                                            mes_channel.actValues.Add(channel.actValues[i]);
                                        }
                                    }
                                }
                                else
                                {
                                    // Any other interval pair sets FormatError and stops only this
                                    // inner scan; other channels and packets continue, and the
                                    // result stays FormatError.
                                    result = DataInterprationResult.FormatError;
                                    break;
                                }
                            }
                        }
                    }

                    #endregion add online values to channels
                }

                // The buffer is cleared and the channels unlocked whether or not a FormatError
                // occurred.
                temp_online_data.Clear();
                m_measurement.UnlockChannels();
                #endregion inline online data into records
                return result;
            }
        }
    }
}
