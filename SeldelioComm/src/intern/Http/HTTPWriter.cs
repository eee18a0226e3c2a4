/*
 * Builds the full bytes of a document: the start line from the header, then the attributes, then
 * the body. The body is encoded first through HTTPBody, so Content-Length matches the real size.
 * With several parts, the attributes carry the packing's Content-Type. With one part, the
 * attributes are taken from that part.
 */
using System.Collections.Generic;
using System.Net.Sockets;
using Seldelio.Comm.intern.Http.Element;

namespace Seldelio.Comm.intern.Http
{
    /// <summary>
    /// Writes a whole document: start line, attributes, blank line, body.
    /// </summary>
    public static class HTTPWriter
    {
        /// <summary>
        /// The attributes are Connection and Content-Length, plus Content-Type of the packing when
        /// there is more than one part. A single part is the body itself, so its own attributes
        /// (Content-ID from its key, Content-Type) become the document's.
        /// </summary>
        public static byte[] ToBytes(TcpClient tcpClient, HTTPHeader header, AttachmentType attachmentType,
                ConnectionType connectionType, IDictionary<string, HTTPPart> data)
        {
            HTTPDocumentType type = new HTTPDocumentType(attachmentType);
            HTTPBody body = new HTTPBody();
            IDictionary<string, string> properties = new Dictionary<string, string>();
            if (data != null)
            {
                body.SetData(data);
                // Only a multi-part body gets the packing's Content-Type; a null or empty map adds
                // no type at all.
                if (data.Count > 1)
                {
                    properties[HTTPAttribute.CONTENT_TYPE.GetAttribute()] = type.GetContentType();
                }
                else if (data.Count == 1)
                {
                    foreach (KeyValuePair<string, HTTPPart> entry in data)
                    {
                        // A lone part is written bare by HTTPBody, so its attributes and non-empty
                        // key become the document's own.
                        foreach (KeyValuePair<string, string> property in entry.Value.GetProperties())
                        {
                            properties[property.Key] = property.Value;
                        }
                        if (entry.Key.Length > 0)
                        {
                            properties[HTTPAttribute.CONTENT_ID.GetAttribute()] = entry.Key;
                        }
                    }
                }
            }
            byte[] content = body.ToBytes(type);
            // These are set after the part's attributes, so they override any Connection or
            // Content-Length the part carried. For example, a 5-byte part gives Content-Length
            // "5", and null data gives "0".
            properties[HTTPAttribute.CONNECTION.GetAttribute()] = connectionType.GetTypeString();
            properties[HTTPAttribute.CONTENT_LENGTH.GetAttribute()] = content.Length.ToString();

            ByteBuffer buffer = new ByteBuffer();
            buffer.AddBytes(header.ToBytes());
            buffer.AddBytes(HTTPAttributeManager.ToBytes(properties));
            buffer.AddBytes(content);
            return buffer.GetBytes();
        }
    }
}
