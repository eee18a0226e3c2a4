using System;
using System.Collections.Generic;

namespace ZenraVex.Communication
{
	/// <summary>
	/// This class represents the page-range information for one single measurement.
	/// It contains information about first and last page for one specific measurement.
	/// </summary>
	public class MemoryMeasurementRange
	{
		/// <summary>
		/// gets the index of the first flash-page of the measurement.
		/// </summary>
		public int firstPageIndex;
		/// <summary>
		/// gets the index of the last flash-page of the measurement.
		/// </summary>
		public int lastPageIndex;
	}

	/// <summary>
	/// This class allows the convertion from directory-stream to MemoryMeasurementRange-list.
	/// It does not contain more than static methods.
	/// </summary>
	public static class MemoryDirectoryConverter
	{

		/// <summary>
		/// the length that the stream must have, for being readable.
		/// </summary>
		private const int m_streamLength = 512;

		/// <summary>
		/// gets the length that the stream must have, for being readable.
		/// </summary>
		public static int streamLength
		{
			get { return m_streamLength; }
		}

		/// <summary>
		/// Converts system-stream from SM-device to list of 
		/// MemoryMeasurementRanges for offline-handling.
		/// </summary>
		/// <param name="stream">The original stream.</param>
		/// <returns>Continuous list of MemoryMeasurementRanges</returns>
		public static List<MemoryMeasurementRange> Convert(byte[] stream)
		{
			List<MemoryMeasurementRange> ret = new List<MemoryMeasurementRange>();
			// A stream shorter than 512 bytes gives an empty list, not an exception. A null stream
			// throws.
			if (stream.Length < streamLength)
			{
				return ret;
			}
			// Byte 0 holds the number of measurements, so at most 255. Byte 1 is not read.
			int number = stream[0];
			ret.Capacity = number;
			// Bytes 2 and 3 form a big-endian total page count. For example, 0x01 0x2C gives 300.
			int total_files = (stream[2] << 8) | stream[3];
			int index = 4;
			for (int i = 0; i < number; i++)
			{
				ret.Add(new MemoryMeasurementRange());
				// Each start page is a big-endian 16-bit value, two bytes per entry starting at
				// offset 4. With 255 entries the reads end at byte 513, past a 512-byte minimum.
				ret[i].firstPageIndex = (stream[index] << 8) | stream[index + 1];
				index += 2;
			}
			if (number > 0)
			{
				for (int i = 0; i < number - 1; i++)
				{
					// A measurement ends one page before the next one starts. Starts 0, 100 and
					// 250 give ends 99 and 249.
					ret[i].lastPageIndex = ret[i + 1].firstPageIndex - 1;
				}
				// The last measurement runs up to the total page count minus one. With a total of
				// 300 it ends at page 299.
				ret[number - 1].lastPageIndex = total_files - 1;
			}
			return ret;
		}
	}
}
