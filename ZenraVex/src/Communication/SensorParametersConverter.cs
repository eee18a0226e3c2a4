/*
 * Decodes an 81-byte block of a byte array into a SensorParameters object: the block's last two
 * bytes go to the constructor, then each pChannelData entry and finally tChannelData read an m and
 * b value in sequence.
 */
namespace ZenraVex.Communication {
	using System;
	
	public static class SensorParametersConverter {
        private const int m_streamLength = 81;
        private const int m_channelDataLength = 15;
        public static int streamLength { get { return m_streamLength;}}
        private static int channelDataLength { get { return m_channelDataLength;}}

		public static SensorParameters Convert(byte[] stream, int index) {
			// Example: index 10 needs at least 91 bytes, and the constructor then receives
			// stream[89] and stream[90]; shorter input throws before any value is decoded.
			if (stream.Length - index < streamLength) {
				throw new ArgumentException();
			}

			SensorParameters sensorParameters = new SensorParameters(stream[index + streamLength - 2],
                    stream[index + streamLength - 1]);
			index += 5;
			
			for (int i = 0; i < sensorParameters.pChannelData.Length; i++)
			{
				sensorParameters.pChannelData[i].m = ConversionHelper.ConvertToDouble(stream, index);
				index += ZenraVex.Communication.ConversionHelper.floatLength;
				sensorParameters.pChannelData[i].b = ConversionHelper.ConvertToDouble(stream, index);
				// Together with the step above, the index moves exactly 15 bytes per record, so
				// any bytes after b within a record are skipped.
				index += m_channelDataLength - ZenraVex.Communication.ConversionHelper.floatLength;
			}

			sensorParameters.tChannelData.m = ConversionHelper.ConvertToDouble(stream, index);
			index += ZenraVex.Communication.ConversionHelper.floatLength;
			sensorParameters.tChannelData.b = ConversionHelper.ConvertToDouble(stream, index);

			return sensorParameters;
		}
	}
}
