using System;
using System.Collections.Generic;
using ZenraVex.DataClasses;

namespace ZenraVex.Communication
{
    /// <summary>
    /// Builds the measurement of a SME online measurement from its project and sensors (the
    /// channels of ChannelBuilder) and adds one record of CommandOnlineMeasurement per Convert: one
    /// raw value per channel, in channel order.
    /// </summary>
    public class OnlineMeasurementSMEConverter : OnlineMeasurementConverter
    {
        /// <summary>
        /// The calibration of each channel, in channel order.
        /// </summary>
        private List<SensorParameterData> m_channelData = new List<SensorParameterData>();

        public OnlineMeasurementSMEConverter(ProjectProperties projectProperties, SensorParameters sensorParameters, int measureInterval)
            : base(measureInterval)
        {
            m_measurement.SMType = Measurement.ServiceMasterType.SME;
            m_measurement.projectProperties = projectProperties;
            m_measurement.name = projectProperties.name;
            m_measurement.dataType = Measurement.DataType.ACT;

            ChannelBuilder.BuildChannels(sensorParameters, m_measurement);

            for (int inputIndex = 0; inputIndex < projectProperties.inputDescriptions.Length; inputIndex++)
            {
                if (sensorParameters.IsPChannelActive(inputIndex))
                    m_channelData.Add(sensorParameters.pChannelData[inputIndex]);
                if (sensorParameters.IsTChannelActive(inputIndex))
                    m_channelData.Add(sensorParameters.tChannelData);
            }
        }

        /// <summary>
        /// Adds the record that starts at index; a record of another length than one raw value per
        /// channel is a PROTOCOL_ERROR and adds nothing.
        /// </summary>
        public ConnectionStatus Convert(byte[] stream, int index)
        {
            if (stream.Length - index != m_channelData.Count * ConversionHelper.rawValueLength)
                return ConnectionStatus.PROTOCOL_ERROR;

            // The start time is that of the first record.
            if (m_measurement.channels.Count > 0 && m_measurement.channels[0].actValues.Count == 0)
                m_measurement.dateTime = DateTime.Now;

            for (int i = 0; i < m_channelData.Count; i++)
            {
                m_measurement.channels[i].actValues.Add(ConversionHelper.ConvertRawValueToDouble(stream, index, m_channelData[i]));
                index += ConversionHelper.rawValueLength;
            }
            return ConnectionStatus.OK;
        }
    }
}
