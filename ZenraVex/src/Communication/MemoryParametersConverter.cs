using System;

namespace ZenraVex.Communication
{
    /// <summary>
    /// Which values a stored measurement holds for one channel.
    /// </summary>
    public class MeasurementValueMask
    {
        public bool hasAct;
        public bool hasMin;
        public bool hasMax;
    }

    /// <summary>
    /// How a stored SME measurement lies in memory (see MemoryParametersInfo for the use of each
    /// value). Value block n is at 0x200 + mpsp * mPktPSize + ceil(mpsp / (mPktTGap + 1)) *
    /// mPktTSize of the measurement's pages, mpsp being n moved round the ring of mPktPAnz blocks by
    /// mPktPTrg - mssRAMPreAnz.
    /// </summary>
    public class MemoryParameters
    {
        /// <summary>Start of the measurement in seconds since 2000-01-01 00:00.</summary>
        public uint mPktDateTime;
        public MeasurementValueMask[] pMeasurementValueMasks = new MeasurementValueMask[4];
        public MeasurementValueMask[] tMeasurementValueMasks = new MeasurementValueMask[4];
        /// <summary>Number of stored blocks (POINT mode).</summary>
        public int mPktPUsed;
        /// <summary>Blocks before and after the trigger (the other modes).</summary>
        public int mssRAMPreAnz;
        public int mssRAMPastAnz;
        /// <summary>Block of the trigger and number of blocks in the ring.</summary>
        public int mPktPTrg;
        public int mPktPAnz;
        /// <summary>Temperature values are stored every mPktTGap + 1 blocks.</summary>
        public int mPktTGap;
        /// <summary>Bytes of the pressure and of the temperature values of one block.</summary>
        public int mPktPSize;
        public int mPktTSize;
        /// <summary>true when the trigger has fired.</summary>
        public bool mssRAMTrig;
    }

    /// <summary>
    /// The byte layout of MemoryParameters, stored after the project (ProjectPropertiesConverter)
    /// on the first page of a measurement. Big-endian, streamLength = 39 bytes:
    ///   0 mPktDateTime (4)   4 pressure masks, one byte per input (4)   8 temperature masks (4)
    ///     (mask bits: 0x01 act, 0x02 min, 0x04 max)
    ///  12 mPktPUsed (4)  16 mssRAMPreAnz (4)  20 mssRAMPastAnz (4)  24 mPktPTrg (4)  28 mPktPAnz (4)
    ///  32 mPktTGap (2)   34 mPktPSize (2)     36 mPktTSize (2)      38 mssRAMTrig (1, 0 or 1)
    /// </summary>
    public static class MemoryParametersConverter
    {
        private const int m_streamLength = 39;

        public static int streamLength
        {
            get { return m_streamLength; }
        }

        public static MemoryParameters Convert(byte[] stream, int index)
        {
            if (stream.Length - index < streamLength)
                throw new ArgumentException();
            MemoryParameters parameters = new MemoryParameters();
            parameters.mPktDateTime = (uint)ReadNumber(stream, index, 4);
            for (int i = 0; i < 4; i++)
            {
                parameters.pMeasurementValueMasks[i] = ConvertMask(stream[index + 4 + i]);
                parameters.tMeasurementValueMasks[i] = ConvertMask(stream[index + 8 + i]);
            }
            parameters.mPktPUsed = (int)ReadNumber(stream, index + 12, 4);
            parameters.mssRAMPreAnz = (int)ReadNumber(stream, index + 16, 4);
            parameters.mssRAMPastAnz = (int)ReadNumber(stream, index + 20, 4);
            parameters.mPktPTrg = (int)ReadNumber(stream, index + 24, 4);
            parameters.mPktPAnz = (int)ReadNumber(stream, index + 28, 4);
            parameters.mPktTGap = (int)ReadNumber(stream, index + 32, 2);
            parameters.mPktPSize = (int)ReadNumber(stream, index + 34, 2);
            parameters.mPktTSize = (int)ReadNumber(stream, index + 36, 2);
            parameters.mssRAMTrig = stream[index + 38] != 0;
            return parameters;
        }

        private static MeasurementValueMask ConvertMask(byte mask)
        {
            MeasurementValueMask valueMask = new MeasurementValueMask();
            valueMask.hasAct = (mask & 0x01) != 0;
            valueMask.hasMin = (mask & 0x02) != 0;
            valueMask.hasMax = (mask & 0x04) != 0;
            return valueMask;
        }

        private static long ReadNumber(byte[] stream, int index, int length)
        {
            long number = 0;
            for (int i = 0; i < length; i++)
                number = (number << 8) | stream[index + i];
            return number;
        }
    }
}
