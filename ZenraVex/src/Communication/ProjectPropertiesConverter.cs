/*
 * Maps ProjectProperties to and from the fixed 227-byte SME layout. ConvertToProperties reads the
 * header and four input blocks at fixed offsets. ConvertToStream writes the same offsets into a
 * fresh zeroed array. The private helpers handle zero-padded ISO-8859-1 text, 16-bit big-endian
 * integers and big-endian single floats. majorVersion and minorVersion are not part of the layout,
 * so they stay 0 after reading.
 */
using System;
using System.Text;
using ZenraVex.DataClasses;

namespace ZenraVex.Communication
{
    /// <summary>
    /// The byte layout of a SME project (the answer of CommandGetProjectProperties, the payload of
    /// CommandSetProjectProperties and the start of the first page of every stored measurement).
    /// Numbers are big-endian, texts ISO-8859-1 padded with 0, enums one byte holding the member's
    /// value. streamLength = 31 + 4 * 49 = 227 bytes:
    ///   0  name (16)            16 recMode (1)          17 recDataFormat (1)
    ///  18  recRate (2)          20 recRateUnit (1)      21 recPreTrigger (2)
    ///  23  recTimeUnit (1)      24 recTriggerInput (1)  25 recTriggerSlope (1)
    ///  26  recTriggerLevel (float 4)                    30 recAutoReady (1)
    ///  31  four inputs of 49 bytes: name (16), activeChannels (1), pUnit (8), pFS (float 4),
    ///      tUnit (8), tFS (float 4), auxValUnit (8)
    /// </summary>
    public static class ProjectPropertiesConverter
    {
        private const int m_nameLength = 16;
        private const int m_unitLength = 8;
        /// <summary>
        /// 16 + 1 + 3 * 8 + 2 * 4 = 49 bytes per input, with the 4-byte float of the layout above.
        /// </summary>
        private const int m_inputLength = m_nameLength + 1 + 3 * m_unitLength + 2 * ConversionHelper.floatLength;
        private const int m_headerLength = 31;
        /// <summary>
        /// ISO-8859-1 uses one byte per character, so a field length in bytes is also its length in
        /// characters.
        /// </summary>
        private static readonly Encoding m_encoding = Encoding.GetEncoding("iso-8859-1");

        public static int streamLength
        {
            // 31 + 4 * 49 = 227.
            get { return m_headerLength + ProjectProperties.MaxInputs * m_inputLength; }
        }

        public static ProjectProperties ConvertToProperties(byte[] stream)
        {
            // A shorter stream throws; a longer one is accepted, because only the first
            // streamLength bytes are read.
            if (stream.Length < streamLength)
                throw new ArgumentException();
            ProjectProperties properties = new ProjectProperties();
            properties.name = ReadText(stream, 0, m_nameLength);
            // Enum bytes are cast without a check, so a byte that matches no member is kept as an
            // unnamed value.
            properties.recMode = (ProjectProperties.RecMode)stream[16];
            properties.recDataFormat = (ProjectProperties.RecDataFormat)stream[17];
            // Big-endian 16-bit value: the bytes 0x01 0xF4 give 500.
            properties.recRate = (stream[18] << 8) | stream[19];
            properties.recRateUnit = (ProjectProperties.RecRateUnit)stream[20];
            properties.recPreTrigger = (stream[21] << 8) | stream[22];
            properties.recTimeUnit = (ProjectProperties.RecTimeUnit)stream[23];
            properties.recTriggerInput = (ProjectProperties.RecTriggerInput)stream[24];
            properties.recTriggerSlope = (ProjectProperties.RecTriggerSlope)stream[25];
            properties.recTriggerLevel = ConversionHelper.ConvertToDouble(stream, 26);
            properties.recAutoReady = (ProjectProperties.RecAutoReady)stream[30];

            InputDescription[] inputs = new InputDescription[ProjectProperties.MaxInputs];
            for (int i = 0; i < inputs.Length; i++)
            {
                // Input i starts at 31 + i * 49, e.g. 129 for i = 2; the offsets below are
                // relative to that start.
                int index = m_headerLength + i * m_inputLength;
                inputs[i] = new InputDescription();
                inputs[i].name = ReadText(stream, index, m_nameLength);
                inputs[i].activeChannels = (InputDescription.ActiveChannel)stream[index + 16];
                inputs[i].pUnit = ReadText(stream, index + 17, m_unitLength);
                inputs[i].pFS = ConversionHelper.ConvertToDouble(stream, index + 25);
                inputs[i].tUnit = ReadText(stream, index + 29, m_unitLength);
                inputs[i].tFS = ConversionHelper.ConvertToDouble(stream, index + 37);
                inputs[i].auxValUnit = ReadText(stream, index + 41, m_unitLength);
            }
            // The result always holds exactly MaxInputs descriptions, even for blocks that are all
            // zero.
            properties.inputDescriptions = inputs;
            return properties;
        }

        public static byte[] ConvertToStream(ProjectProperties properties)
        {
            // The new array is all zero, which supplies the padding of texts and the values of any
            // input that is not given.
            byte[] stream = new byte[streamLength];
            WriteText(stream, 0, m_nameLength, properties.name);
            stream[16] = (byte)properties.recMode;
            stream[17] = (byte)properties.recDataFormat;
            WriteUInt16(stream, 18, properties.recRate);
            stream[20] = (byte)properties.recRateUnit;
            WriteUInt16(stream, 21, properties.recPreTrigger);
            stream[23] = (byte)properties.recTimeUnit;
            stream[24] = (byte)properties.recTriggerInput;
            stream[25] = (byte)properties.recTriggerSlope;
            WriteFloat(stream, 26, properties.recTriggerLevel);
            stream[30] = (byte)properties.recAutoReady;

            // Descriptions beyond MaxInputs are dropped. If there are fewer, the remaining blocks
            // stay zero and read back as empty names, NONE_CHANNEL and 0 full scale.
            for (int i = 0; i < ProjectProperties.MaxInputs && i < properties.inputDescriptions.Length; i++)
            {
                InputDescription input = properties.inputDescriptions[i];
                int index = m_headerLength + i * m_inputLength;
                WriteText(stream, index, m_nameLength, input.name);
                stream[index + 16] = (byte)input.activeChannels;
                WriteText(stream, index + 17, m_unitLength, input.pUnit);
                WriteFloat(stream, index + 25, input.pFS);
                WriteText(stream, index + 29, m_unitLength, input.tUnit);
                WriteFloat(stream, index + 37, input.tFS);
                WriteText(stream, index + 41, m_unitLength, input.auxValUnit);
            }
            return stream;
        }

        private static string ReadText(byte[] stream, int index, int length)
        {
            // The text ends at the first zero byte inside the field, or else fills the field:
            // "IN1" followed by 13 zeros reads back as "IN1".
            int end = Array.IndexOf(stream, (byte)0, index, length);
            return m_encoding.GetString(stream, index, (end < 0 ? index + length : end) - index);
        }

        private static void WriteText(byte[] stream, int index, int length, string text)
        {
            // Null is written as an empty field. Longer text is cut to the field length with no
            // terminating zero, which ReadText accepts.
            byte[] bytes = m_encoding.GetBytes(text ?? "");
            Array.Copy(bytes, 0, stream, index, Math.Min(bytes.Length, length));
        }

        private static void WriteUInt16(byte[] stream, int index, double value)
        {
            // The value is rounded and clamped to 0..65535: 2.6 gives 3, 70000 gives 65535, and -3
            // gives 0.
            int number = (int)Math.Max(0, Math.Min(0xFFFF, Math.Round(value)));
            stream[index] = (byte)(number >> 8);
            stream[index + 1] = (byte)number;
        }

        private static void WriteFloat(byte[] stream, int index, double value)
        {
            // Narrowed to single precision, so a double reads back only to float accuracy.
            byte[] bytes = BitConverter.GetBytes((float)value);
            if (BitConverter.IsLittleEndian)
                Array.Reverse(bytes);
            Array.Copy(bytes, 0, stream, index, ConversionHelper.floatLength);
        }
    }
}
