using System;
using ZenraVex.Utilities;

namespace ZenraVex.Communication
{
    /// <summary>
    /// Decodes the numbers of the SME byte protocol. Like every multi-byte number of the protocol
    /// they are big-endian: floats are 4-byte IEEE 754 singles, raw measurement values are unsigned
    /// 16-bit integers.
    /// </summary>
    public static class ConversionHelper
    {
        public const int floatLength = 4;
        public const int rawValueLength = 2;

        /// <summary>
        /// Reads the big-endian float at index.
        /// </summary>
        public static double ConvertToDouble(byte[] stream, int index)
        {
            byte[] bytes = new byte[floatLength];
            Array.Copy(stream, index, bytes, 0, floatLength);
            if (BitConverter.IsLittleEndian)
                Array.Reverse(bytes);
            return BitConverter.ToSingle(bytes, 0);
        }

        /// <summary>
        /// Reads the raw value at address and turns it into a physical value: m * raw + b gives the
        /// value in the sensor's unit (SensorParameterData.sensorUnit), which is then converted to
        /// targetUnit when one is set.
        /// </summary>
        public static double ConvertRawValueToDouble(byte[] stream, int address, SensorParameterData sensorParameterData)
        {
            int raw = (stream[address] << 8) | stream[address + 1];
            double value = sensorParameterData.m * raw + sensorParameterData.b;
            if (!String.IsNullOrEmpty(sensorParameterData.targetUnit))
                value = UnitConverter.convertValue(value, sensorParameterData.sensorUnit, sensorParameterData.targetUnit);
            return value;
        }
    }
}
