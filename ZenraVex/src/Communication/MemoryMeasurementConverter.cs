/*
 * Turns a raw memory-dump byte stream into a Measurement with channels and their recorded values.
 * The stream is read in a fixed order: project properties at offset 0, memory parameters directly
 * after them, sensor parameters after those, and value blocks at 0x0200 plus the addresses
 * supplied by MemoryParametersInfo. The static Convert creates a single-use instance whose fields
 * hold the state shared by the private steps. The steps run in this order: read the headers,
 * FillMeasurementObject, ChannelBuilder.BuildChannels, FillChannels, then assign a display
 * interval to each channel.
 */
using System;
using ZenraVex.DataClasses;
using System.Collections.Generic;

namespace ZenraVex.Communication
{
    public class MemoryMeasurementConverter
    {
        private byte[] m_stream;
        private Measurement m_measurement;
        private MemoryParametersInfo m_memoryParametersInfo;
        private SensorParameters m_sensorParameters;

        public static Measurement Convert(byte[] stream)
        {
            MemoryMeasurementConverter converter = new MemoryMeasurementConverter(stream);
            return converter.Convert();
        }

        private MemoryMeasurementConverter(byte[] stream)
        {
            m_stream = stream;
        }

        private Measurement Convert()
        {
            m_measurement = new Measurement();

            m_measurement.projectProperties = ProjectPropertiesConverter.ConvertToProperties(m_stream);
            if (ProjectProperties.RecDataFormat.FAST == m_measurement.projectProperties.recDataFormat)
                for (int i = 1; i < m_measurement.projectProperties.inputDescriptions.Length; i++)
                    m_measurement.projectProperties.inputDescriptions[i].activeChannels = InputDescription.ActiveChannel.NONE_CHANNEL;

            m_measurement.short_name = "A";

            int projectParametersLength = ProjectPropertiesConverter.streamLength;
            MemoryParameters memoryParameters = MemoryParametersConverter.Convert(m_stream, projectParametersLength);

            // mPktDateTime counts seconds from 2000-01-01 00:00. DateTime ticks are 100 ns, so
            // seconds are multiplied by 10^7. For example, 3600.0 gives 2000-01-01 01:00.
            m_measurement.dateTime = new DateTime((long)(memoryParameters.mPktDateTime * 10000000.0) + new DateTime(2000, 1, 1, 0, 0, 0).Ticks);

            // Combines the memory parameters with the project properties. FillChannels and
            // FillInValueBlock later ask it for the value count, the block addresses and which P
            // and T channels are active.
            m_memoryParametersInfo = new MemoryParametersInfo(memoryParameters, m_measurement.projectProperties);

            // Sensor parameters start at the sum of the two preceding header lengths.
            m_sensorParameters = SensorParametersConverter.Convert(m_stream, projectParametersLength + MemoryParametersConverter.streamLength);

            // These masks are changed before ChannelBuilder.BuildChannels receives the sensor
            // parameters.
            if (ProjectProperties.RecDataFormat.FAST == m_measurement.projectProperties.recDataFormat)
            {
                m_sensorParameters.pChannelMask &= 0x01;   // only first pressure channel used
                m_sensorParameters.tChannelMask = 0x0000;  
            }

            // Sets m_measurement.interval and dataType. The per-channel interval loop below
            // depends on that interval.
            FillMeasurementObject();

            // Channels must exist before FillChannels, which writes values into
            // m_measurement.channels by index.
            ChannelBuilder.BuildChannels(m_sensorParameters, m_measurement);

            FillChannels();

            if (ProjectProperties.RecMode.POINT == m_measurement.projectProperties.recMode)
                m_measurement.interval = 1.0;  // Um im Hintergrund alle Werte zu speichern und nur jede
                                               // Stunde anzuzeigen, ist im POINT-Modus ein Interval von 1 ms notwendig.

            List<int> channelsValueCount = new List<int>(m_measurement.channels.Count);
            // Each channel's value count is the largest of its act, min and max list sizes.
            // maxValueCount is the count of the densest channel.
            int maxValueCount = 0;
            foreach (Channel channel in m_measurement.channels)
            {
                // A channel that received both min and max values is shown as a min/max band.
                if (channel.minValues.Count > 0 && channel.maxValues.Count > 0)
                    channel.viewingOptions.viwingType = ChannelViewingOptions.ViewingType.MIN_MAX;

                int valueCount = channel.actValues.Count;
                if (valueCount < channel.minValues.Count) valueCount = channel.minValues.Count;
                if (valueCount < channel.maxValues.Count) valueCount = channel.maxValues.Count;
                channelsValueCount.Add(valueCount);

                if (maxValueCount < valueCount)
                    maxValueCount = valueCount;
            }

            {
                // Channels with fewer values get proportionally longer intervals, so they span the
                // same time as the densest channel. With interval 1000 and maxValueCount 100, a
                // channel with 50 values gets 2000. A channel with 30 values does not divide 100
                // evenly, so it gets 1000 × (3 + 1) = 4000. A channel with no values keeps the
                // measurement interval.
                int index = 0;
                foreach (Channel channel in m_measurement.channels)
                {
                    if (ProjectProperties.RecMode.POINT == m_measurement.projectProperties.recMode)
                        channel.interval = 1.0;
                    else if (channelsValueCount[index] == 0)
                        channel.interval = m_measurement.interval;
                    else if ((maxValueCount % channelsValueCount[index]) == 0)
                        channel.interval = m_measurement.interval * maxValueCount / channelsValueCount[index];
                    else
                        channel.interval = m_measurement.interval * ((maxValueCount / channelsValueCount[index]) + 1);
                    index++;
                }
            }

            return m_measurement;
        }

        /// <summary>
        /// Converts the record rate into milliseconds. For example, recRate 2 with unit s gives
        /// 2000. For any other unit the interval is left unchanged. FAST then divides by 4, because
        /// each FAST block holds four samples per channel (see FillInValue), so 2000 becomes 500.
        /// Any format other than ACT, FAST or MIN_MAX throws ArgumentException.
        /// </summary>
        private void FillMeasurementObject()
        {
            m_measurement.name = m_measurement.projectProperties.name;

            switch (m_measurement.projectProperties.recRateUnit)
            {
                case ProjectProperties.RecRateUnit.ms: m_measurement.interval = m_measurement.projectProperties.recRate; break;
                case ProjectProperties.RecRateUnit.s: m_measurement.interval = m_measurement.projectProperties.recRate * 1000; break;
                case ProjectProperties.RecRateUnit.min: m_measurement.interval = m_measurement.projectProperties.recRate * 1000 * 60; break;
            }

            if (m_measurement.projectProperties.recDataFormat == ProjectProperties.RecDataFormat.FAST)
                m_measurement.interval /= 4;

            if (ProjectProperties.RecDataFormat.ACT == m_measurement.projectProperties.recDataFormat ||
                ProjectProperties.RecDataFormat.FAST == m_measurement.projectProperties.recDataFormat)
                m_measurement.dataType = Measurement.DataType.ACT;
            else if (ProjectProperties.RecDataFormat.MIN_MAX == m_measurement.projectProperties.recDataFormat)
                m_measurement.dataType = Measurement.DataType.MIN_MAX;
            else
                throw new ArgumentException();
        }

        /// <summary>
        /// Each stored value index maps to one block in the stream. The block's address from
        /// MemoryParametersInfo is relative to offset 0x0200.
        /// </summary>
        private void FillChannels()
        {
            for (int index = 0; index < m_memoryParametersInfo.GetValueCount(); index++)
            {
                const int baseAddress = 0x0200;
                FillInValueBlock(m_memoryParametersInfo.GetAddress(index) + baseAddress, m_memoryParametersInfo.IsPTValue(index));
            }
        }

        /// <summary>
        /// Walks the inputs in order and, for each input, fills its P channel and then its T
        /// channel. This relies on the channels having been built in that same order. The address
        /// is passed by ref, so every value read moves on to the next raw value in the block.
        /// </summary>
        private void FillInValueBlock(int address, bool isPTValue)
        {
            int channelIndex = 0;
            for (int index = 0; index < m_measurement.projectProperties.inputDescriptions.Length ; index++)
            {
                // Stops once every built channel has been visited, even if inputs remain.
                if (!(channelIndex < m_measurement.channels.Count))
                    return; // no channels left

                if (m_memoryParametersInfo.IsActivePChannel(index))
                {
                    FillInValue(ref address, m_measurement.channels[channelIndex], m_sensorParameters.pChannelData[index]);
                    channelIndex++;
                }

                if (m_memoryParametersInfo.IsActiveTChannel(index))
                {
                    // When the block carries no T value, the T channel index still advances, but
                    // no bytes are read.
                    if (isPTValue)
                        FillInValue(ref address, m_measurement.channels[channelIndex], m_sensorParameters.tChannelData);
                    channelIndex++;
                }
            }
        }

        /// <summary>
        /// Reads one value, a min then a max, or four samples, depending on the format. Each read
        /// advances address by ConversionHelper.rawValueLength, so a MIN_MAX entry consumes two raw
        /// values and a FAST entry four. An unknown format throws ArgumentException.
        /// </summary>
        private void FillInValue(ref int address, Channel channel, SensorParameterData sensorParameterData)
        {
            if (ProjectProperties.RecDataFormat.ACT == m_measurement.projectProperties.recDataFormat)
            {
                channel.actValues.Add(ConversionHelper.ConvertRawValueToDouble(m_stream, address, sensorParameterData));
                address += ConversionHelper.rawValueLength;
            }
            else if (ProjectProperties.RecDataFormat.MIN_MAX == m_measurement.projectProperties.recDataFormat)
            {
                channel.minValues.Add(ConversionHelper.ConvertRawValueToDouble(m_stream, address, sensorParameterData));
                address += ConversionHelper.rawValueLength;
                channel.maxValues.Add(ConversionHelper.ConvertRawValueToDouble(m_stream, address, sensorParameterData));
                address += ConversionHelper.rawValueLength;
            }
            else if (ProjectProperties.RecDataFormat.FAST == m_measurement.projectProperties.recDataFormat)
            {
                for (int index = 0; index < 4; index++)
                {
                    channel.actValues.Add(ConversionHelper.ConvertRawValueToDouble(m_stream, address, sensorParameterData));
                    address += ConversionHelper.rawValueLength;
                }
            }
            else
                throw new ArgumentException();
        }
    }
}
