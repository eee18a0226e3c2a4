/*
 * Converts between a DIME-packed body and a dictionary of HTTPPart objects keyed by Content-ID.
 * FromBytes walks the records front to back and builds one part per record, or one per chain of
 * CF-linked records. It then hands the whole dictionary to the receiver in a single call. ToBytes
 * writes one record per entry and marks the first with MB and the last with ME. Both directions
 * share ReadNumber, WriteNumber and Padded, so the byte order and 4-byte alignment the reader
 * expects are the ones the writer produces.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Seldelio.Comm.intern.Http.Element;

namespace Seldelio.Comm.intern.Http.Attachment
{
    /// <summary>
    /// DIME body: one record per part. A record has a 12-byte header (version 1 and the MB/ME/CF
    /// flags, TYPE_T, OPTIONS/ID/TYPE lengths of 16 bits, DATA length of 32 bits, big-endian), then
    /// OPTIONS, ID, TYPE and DATA, each padded to 4 bytes. The ID is the part's Content-ID, the
    /// TYPE its Content-Type. A record with CF set continues in the next one.
    /// </summary>
    public class Dime
    {
        private const byte VERSION = 0x08;
        private const byte MB = 0x04;
        private const byte ME = 0x02;
        private const byte CF = 0x01;
        private const byte TYPE_MEDIA_TYPE = 0x10;
        private const byte TYPE_UNKNOWN = 0x30;
        private const int HEADER_LENGTH = 12;

        /// <summary>
        /// The loop ends at a record with ME set, or when fewer than HEADER_LENGTH bytes remain, so
        /// a short tail is ignored. Parts are keyed by record ID, and a later record with the same
        /// ID replaces the earlier part.
        /// </summary>
        public void FromBytes(byte[] bytes, HTTPDocumentType type, IHTTPDocumentReceiver into)
        {
            IDictionary<string, HTTPPart> parts = new Dictionary<string, HTTPPart>();
            // Holds the part whose previous record had CF set. While it is non-null, the next
            // record's data is appended to it instead of starting a new part.
            HTTPPart chunked = null;
            int position = 0;
            while (position + HEADER_LENGTH <= bytes.Length)
            {
                byte flags = bytes[position];
                int optionsLength = ReadNumber(bytes, position + 2, 2);
                int idLength = ReadNumber(bytes, position + 4, 2);
                int typeLength = ReadNumber(bytes, position + 6, 2);
                int dataLength = ReadNumber(bytes, position + 8, 4);
                position += HEADER_LENGTH + Padded(optionsLength);
                string id = Encoding.UTF8.GetString(bytes, position, idLength);
                // Every field is followed by padding to a multiple of 4. For example, a 5-byte ID
                // moves position on by Padded(5) = 8 to reach TYPE.
                position += Padded(idLength);
                string mediaType = Encoding.ASCII.GetString(bytes, position, typeLength);
                position += Padded(typeLength);
                byte[] content = new byte[dataLength];
                Array.Copy(bytes, position, content, 0, dataLength);
                position += Padded(dataLength);

                // For a continuation record, the ID and TYPE just read are discarded and only its
                // data is used.
                HTTPPart part = chunked;
                if (part == null)
                {
                    IDictionary<string, string> properties = new Dictionary<string, string>();
                    properties[HTTPAttribute.CONTENT_ID.GetAttribute()] = id;
                    if (typeLength > 0)
                    {
                        properties[HTTPAttribute.CONTENT_TYPE.GetAttribute()] = mediaType;
                    }
                    part = new HTTPPart();
                    part.SetProperties(properties);
                    part.SetContent(content);
                    parts[id] = part;
                }
                else
                {
                    ByteBuffer joined = new ByteBuffer();
                    joined.AddBytes(part.GetContent());
                    joined.AddBytes(content);
                    part.SetContent(joined.GetBytes());
                }
                // CF on this record decides whether the next record continues the same part; a
                // record without CF closes the chain.
                chunked = (flags & CF) != 0 ? part : null;
                if ((flags & ME) != 0)
                {
                    break;
                }
            }
            into.OnHTTPDocumentReceived(null, null, parts);
        }

        /// <summary>
        /// Records follow the dictionary's enumeration order and use the key, not any stored
        /// Content-ID, as ID. A part without Content-Type gets an empty TYPE. The OPTIONS length
        /// bytes stay zero, so no OPTIONS field is written, and a single entry gets both MB and ME.
        /// </summary>
        public byte[] ToBytes(IDictionary<string, HTTPPart> data, HTTPDocumentType type)
        {
            ByteBuffer buffer = new ByteBuffer();
            int index = 0;
            foreach (KeyValuePair<string, HTTPPart> entry in data)
            {
                string mediaType;
                entry.Value.GetProperties().TryGetValue(HTTPAttribute.CONTENT_TYPE.GetAttribute(), out mediaType);
                byte[] id = Encoding.UTF8.GetBytes(entry.Key);
                byte[] typeBytes = Encoding.ASCII.GetBytes(mediaType ?? "");
                byte[] content = entry.Value.GetContent();

                byte[] header = new byte[HEADER_LENGTH];
                header[0] = (byte)(VERSION | (index == 0 ? MB : 0) | (index == data.Count - 1 ? ME : 0));
                header[1] = typeBytes.Length > 0 ? TYPE_MEDIA_TYPE : TYPE_UNKNOWN;
                WriteNumber(header, 4, 2, id.Length);
                WriteNumber(header, 6, 2, typeBytes.Length);
                WriteNumber(header, 8, 4, content.Length);
                buffer.AddBytes(header);
                AddPadded(buffer, id);
                AddPadded(buffer, typeBytes);
                AddPadded(buffer, content);
                index++;
            }
            return buffer.GetBytes();
        }

        /// <summary>
        /// Rounds up to the next multiple of 4: 0 stays 0, 5 becomes 8 and 8 stays 8.
        /// </summary>
        private static int Padded(int length)
        {
            return (length + 3) & ~3;
        }

        private static void AddPadded(ByteBuffer buffer, byte[] bytes)
        {
            buffer.AddBytes(bytes);
            buffer.AddBytes(new byte[Padded(bytes.Length) - bytes.Length]);
        }

        /// <summary>
        /// Reads count bytes as a big-endian number, so 0x01 0x2C gives 300.
        /// </summary>
        private static int ReadNumber(byte[] bytes, int offset, int count)
        {
            int number = 0;
            for (int i = 0; i < count; i++)
            {
                number = (number << 8) | bytes[offset + i];
            }
            return number;
        }

        /// <summary>
        /// Writes the low count bytes of number big-endian, filling from the last position
        /// backwards, so 300 in two bytes becomes 0x01 0x2C.
        /// </summary>
        private static void WriteNumber(byte[] bytes, int offset, int count, int number)
        {
            for (int i = count - 1; i >= 0; i--)
            {
                bytes[offset + i] = (byte)number;
                number >>= 8;
            }
        }
    }
}
