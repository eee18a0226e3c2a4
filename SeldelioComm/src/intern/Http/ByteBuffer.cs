/*
 * Growable byte buffer for parsing received data line by line: callers append bytes, peek at or
 * take CRLF-terminated lines, and drop or splice ranges. Every public method is marked
 * Synchronized, so calls on one instance are serialized on the instance lock. Nested calls, such
 * as ReadLine into RemoveAnteriorBytes, re-enter the same lock. Most changes swap in a new array
 * of exactly the needed size, while same-length writes in ReplaceBytes overwrite the current array
 * in place.
 */
using System;
using System.Runtime.CompilerServices;

namespace Seldelio.Comm.intern.Http
{
	public class ByteBuffer
	{

		private const byte CR_BYTE = 13;
		private const byte LF_BYTE = 10;

		/// <summary>
		/// Starts as an empty array and stays non-null unless SetBytes is handed null.
		/// </summary>
		private byte[] m_buffer = new byte[0];

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void SetBytes(params byte[] bytes)
		{
			// Stores the caller's array itself, so later writes to that array by the caller change
			// the buffer contents.
			m_buffer = bytes;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void AddBytes(params byte[] bytes)
		{
			AddBytesCounted(bytes.Length, bytes);
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void AddBytesCounted(int length, params byte[] bytes)
		{
            AddBytesCounted(0, length, bytes);
        }

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void AddBytesCounted(int offset, int length, params byte[] bytes)
		{
            // Negative offsets are treated as 0. If the range runs past the end of bytes, length
            // is cut to what is available, e.g. 10 bytes, offset 4, length 8 gives length 6. An
            // offset past the end makes length negative and adds nothing.
            if (offset < 0)
            {
                offset = 0;
            }
			int size = bytes.Length;
			if (size < length + offset) {
				length = size - offset;
                if (length < 0)
                {
                    return;
                }
			}
			int oldBufferSize = m_buffer.Length;
			// With an empty buffer the slice goes straight into a fresh array, so no merge copy is
			// needed.
			if (oldBufferSize == 0) {
				m_buffer = new byte[length];
				Array.Copy(bytes, offset, m_buffer, 0, length);
				return;
			}
			byte[] newBytes = new byte[oldBufferSize + length];
			Array.Copy(m_buffer, 0, newBytes, 0, oldBufferSize);
			Array.Copy(bytes, offset, newBytes, oldBufferSize, length);
			m_buffer = newBytes;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void RemoveAnteriorBytes(int count)
		{
            // Drops the first count bytes. Counts of zero or less do nothing, and counts at or
            // beyond the length empty the buffer.
            if (count <= 0)
            {
                return;
            }
			if (count >= m_buffer.Length)
			{
				Clear();
				return;
			}
			byte[] newBytes = new byte[m_buffer.Length - count];
			Array.Copy(m_buffer, count, newBytes, 0, newBytes.Length);
			m_buffer = newBytes;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void ReplaceBytes(int offset, int count, params byte[] bytes)
		{
            // Replaces count bytes at offset with bytes. If the lengths are equal it overwrites in
            // place, or builds a longer array when the write reaches past the end. Otherwise it
            // rebuilds the buffer as prefix, new bytes, remainder: e.g. 10 bytes, offset 2, count
            // 3 and 5 new bytes give 10 - 3 + 5 = 12 bytes.
            int newByteCount = bytes.Length;
            int oldByteCount = m_buffer.Length;
			if (count == newByteCount)
			{
				if (oldByteCount >= offset + newByteCount)
				{
					Array.Copy(bytes, 0, m_buffer, offset, newByteCount);
				}
				else
				{
					// Only the bytes before offset are kept; the old bytes from offset onward are
					// replaced by the new ones.
					byte[] buffer = new byte[offset + newByteCount];
					Array.Copy(m_buffer, 0, buffer, 0, offset);
					Array.Copy(bytes, 0, buffer, offset, newByteCount);
					m_buffer = buffer;
				}
			}
			else
			{
				byte[] buffer = new byte[oldByteCount - count + newByteCount];
				Array.Copy(m_buffer, 0, buffer, 0, offset);
				Array.Copy(bytes, 0, buffer, offset, newByteCount);
				Array.Copy(m_buffer, offset + count, buffer, offset + newByteCount, m_buffer.Length - offset - count);
				m_buffer = buffer;
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void Clear()
		{
			m_buffer = new byte[0];
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public byte[] GetBytes()
		{
			// Returns the internal array itself, not a copy.
			return m_buffer;
		}

        [MethodImpl(MethodImplOptions.Synchronized)]
        public bool HasBytes()
        {
            return m_buffer.Length > 0;
        }

		[MethodImpl(MethodImplOptions.Synchronized)]
		public int IndexOf(byte testByte)
		{
			// Linear scan for the first match. Returns -1 when the byte is absent or the buffer is
			// empty.
			int i = 0;
			var bufLength = m_buffer.Length;
			for (; i < bufLength; i++)
			{
				if (m_buffer[i] == testByte)
				{
					return i;
				}
			}
			return -1;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public byte[] ReadLine()
		{
			// Stopping one byte early keeps m_buffer[i + 1] in range, so a trailing CR without its
			// LF waits for a later call. Returns the bytes before the first CRLF and consumes them
			// together with the CRLF. An empty array means a blank line; null means no complete
			// line yet.
			var bufLength = m_buffer.Length - 1;
			for (int i = 0; i < bufLength; i++)
			{
				if (m_buffer[i] == CR_BYTE && m_buffer[i + 1] == LF_BYTE)
				{
					if (i == 0)
					{
						RemoveAnteriorBytes(2);
						return new byte[0];
					}
					byte[] result = new byte[i];
					Array.Copy(m_buffer, 0, result, 0, i);
					RemoveAnteriorBytes(i + 2);
					return result;
				}
			}
			return null;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public byte[] ShowLine()
		{
			// Same search as ReadLine but leaves the buffer untouched, so ShowLine followed by
			// ReadLine yields the same line.
			var bufLength = m_buffer.Length - 1;
			for (int i = 0; i < bufLength; i++)
			{
				if (m_buffer[i] == CR_BYTE && m_buffer[i + 1] == LF_BYTE)
				{
					if (i == 0)
					{
						return new byte[0];
					}
					byte[] result = new byte[i];
					Array.Copy(m_buffer, 0, result, 0, i);
					return result;
				}
			}
			return null;
		}
	}
}
