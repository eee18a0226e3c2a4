/*
 * Converts between a MIME multipart body and a dictionary of HTTPPart objects keyed by Content-ID,
 * using the boundary held by the HTTPDocumentType. FromBytes scans for delimiters and parses each
 * part's attribute lines with HTTPAttributeManager. It then passes all parts to the receiver at
 * once. ToBytes writes the parts in enumeration order and closes the body with the final
 * delimiter.
 */
using System.Collections.Generic;
using System.Text;
using Seldelio.Comm.intern.Http.Element;

namespace Seldelio.Comm.intern.Http.Attachment
{
    /// <summary>
    /// MIME multipart body: each part is opened by "--boundary" CRLF, has its own attribute lines
    /// (Content-ID is its key) and a blank line before its content; "--boundary--" closes the body.
    /// </summary>
    public class Mime
    {
        private static readonly byte[] CRLF = { 13, 10 };

        public void FromBytes(byte[] bytes, HTTPDocumentType type, IHTTPDocumentReceiver into)
        {
            IDictionary<string, HTTPPart> parts = new Dictionary<string, HTTPPart>();
            // The delimiter includes the CRLF before the dashes, so the line break that ends a
            // part is not counted as its content.
            byte[] delimiter = Encoding.ASCII.GetBytes("\r\n--" + type.GetBoundary());

            // A CRLF in front lets the first delimiter open the body like every other one.
            byte[] all = new byte[bytes.Length + CRLF.Length];
            CRLF.CopyTo(all, 0);
            bytes.CopyTo(all, CRLF.Length);

            // Example with boundary b and body "--b CRLF Content-ID: x CRLF CRLF hi CRLF --b--".
            // After the prepended CRLF the first delimiter is at 0 and the rest of its line is
            // skipped. The part runs to the next delimiter, giving Content-ID x and content "hi".
            // That delimiter ends the loop because "--" follows it.
            int position = IndexOf(all, delimiter, 0);
            while (position >= 0)
            {
                int start = position + delimiter.Length;
                // A delimiter followed by "--" closes the body, and anything after it is ignored.
                if (start + 1 < all.Length && all[start] == '-' && all[start + 1] == '-')
                {
                    break;
                }
                int lineEnd = IndexOf(all, CRLF, start);
                if (lineEnd < 0)
                {
                    break;
                }
                start = lineEnd + CRLF.Length;
                position = IndexOf(all, delimiter, start);
                if (position < 0)
                {
                    break;
                }

                ByteBuffer buffer = new ByteBuffer();
                buffer.AddBytesCounted(start, position - start, all);
                IDictionary<string, string> properties = new Dictionary<string, string>();
                byte[] line;
                // Lines up to the first empty line are parsed as attributes, and the buffer's
                // bytes then become the part's content.
                while ((line = buffer.ReadLine()) != null && line.Length > 0)
                {
                    HTTPAttributeManager.FromBytes(properties, line);
                }
                HTTPPart part = new HTTPPart();
                part.SetProperties(properties);
                part.SetContent(buffer.GetBytes());
                string id;
                properties.TryGetValue(HTTPAttribute.CONTENT_ID.GetAttribute(), out id);
                // Parts without a Content-ID are stored under an empty key, so a second such part
                // replaces the first.
                parts[id ?? ""] = part;
            }
            into.OnHTTPDocumentReceived(null, null, parts);
        }

        public byte[] ToBytes(IDictionary<string, HTTPPart> data, HTTPDocumentType type)
        {
            ByteBuffer buffer = new ByteBuffer();
            byte[] delimiter = Encoding.ASCII.GetBytes("--" + type.GetBoundary());
            foreach (KeyValuePair<string, HTTPPart> entry in data)
            {
                // Works on a copy so the caller's part keeps its properties, and the dictionary
                // key overrides any stored Content-ID.
                IDictionary<string, string> properties = new Dictionary<string, string>(entry.Value.GetProperties());
                properties[HTTPAttribute.CONTENT_ID.GetAttribute()] = entry.Key;
                buffer.AddBytes(delimiter);
                buffer.AddBytes(CRLF);
                buffer.AddBytes(HTTPAttributeManager.ToBytes(properties));
                buffer.AddBytes(entry.Value.GetContent());
                // The reader's delimiter consumes this CRLF, so the content reads back unchanged.
                buffer.AddBytes(CRLF);
            }
            buffer.AddBytes(delimiter);
            buffer.AddBytes(Encoding.ASCII.GetBytes("--\r\n"));
            return buffer.GetBytes();
        }

        /// <summary>
        /// Returns the first index at or after start where pattern occurs, or -1; a start beyond
        /// the last possible match also gives -1.
        /// </summary>
        private static int IndexOf(byte[] bytes, byte[] pattern, int start)
        {
            for (int i = start; i <= bytes.Length - pattern.Length; i++)
            {
                int j = 0;
                while (j < pattern.Length && bytes[i + j] == pattern[j])
                {
                    j++;
                }
                if (j == pattern.Length)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
