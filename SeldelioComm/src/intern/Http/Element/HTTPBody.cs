/*
 * Holds a document body as parts keyed by Content-ID, and converts it to and from raw bytes.
 * FromBytes reads Content-Type from the given attributes. Multipart input goes to a DIME or MIME
 * decoder, which is handed this object as its receiver. Other input is stored as one part. ToBytes
 * packs several parts the same way, but returns a lone part's content unwrapped. All reads and
 * writes of the part map lock on that map.
 */
using System.Collections.Generic;
using Seldelio.Comm.intern.Http.Attachment;

namespace Seldelio.Comm.intern.Http.Element
{
    public class HTTPBody : IHTTPDocumentReceiver
    {
        /// <summary>
        /// Keys are Content-IDs, and an empty key marks a part that has none. Storing under an
        /// existing key replaces that part.
        /// </summary>
        private IDictionary<string, HTTPPart> m_data = new Dictionary<string, HTTPPart>();

        public IDictionary<string, HTTPPart> getData()
        {
            return this.m_data;
        }

        public void SetData(IDictionary<string, HTTPPart> data)
        {
            this.m_data = data;
        }

        public void FromBytes(byte[] bytes, IDictionary<string, string> properties)
        {
            // With no Content-Type attribute, the type stays as the constructor leaves it, and its
            // IsMultipart answer decides the branch.
            HTTPDocumentType type = new HTTPDocumentType();

            if (properties.ContainsKey(HTTPAttribute.CONTENT_TYPE.GetAttribute()))
            {
                type.ParseType(properties[HTTPAttribute.CONTENT_TYPE.GetAttribute()]);
            }

            if (type.IsMultipart())
            {
                if (type.GetAttachmentType() == AttachmentType.DIME)
                {
                    Dime dime = new Dime();
                    // The decoder is given this body as its receiver, so the parts it finds end up
                    // in the part map.
                    dime.FromBytes(bytes, type, this);
                }
                else
                {
                    Mime mime = new Mime();
                    mime.FromBytes(bytes, type, this);
                }
            } else
            {
                string id;

                if (properties.ContainsKey(HTTPAttribute.CONTENT_ID.GetAttribute()))
                {
                    id = properties[HTTPAttribute.CONTENT_ID.GetAttribute()];
                } else
                {
                    // Every part without a Content-ID shares the empty key, so a later one
                    // overwrites an earlier one.
                    id = "";
                }
                
                HTTPPart part = new HTTPPart();
                part.SetProperties(properties);
                part.SetContent(bytes);
                lock (this.m_data)
                {
                    this.m_data[id] = part;
                }
            }
        }

        public byte[] ToBytes(HTTPDocumentType type)
        {
            byte[] bytes;
            
            lock (this.m_data)
            {
                int count = this.m_data.Count;
                // With two or more parts, the attachment type of the passed-in type picks DIME or
                // MIME packing.
                if (count > 1)
                {
                    if (type.GetAttachmentType() == AttachmentType.DIME)
                    {
                        Dime dime = new Dime();
                        bytes = dime.ToBytes(this.m_data, type);
                    }
                    else
                    {
                        Mime mime = new Mime();
                        bytes = mime.ToBytes(this.m_data, type);
                    }
                }
                else if (count == 0)
                {
                    // An empty map yields a zero-length body rather than null.
                    bytes = new byte[0];
                }
                else
                {
                    // A single part is sent bare: only its content bytes are returned, and its key
                    // and attributes are dropped here.
                    IEnumerator<HTTPPart> etr = this.m_data.Values.GetEnumerator();
                    etr.MoveNext();
                    bytes = etr.Current.GetContent();
                }
            }

            return bytes;
        }

        public void OnHTTPDocumentReceived(System.Net.Sockets.TcpClient tcpClient, HTTPHeader header, IDictionary<string, HTTPPart> data)
        {
            // Incoming parts are merged into the part map one at a time, overwriting any part with
            // the same key.
            foreach (KeyValuePair<string, HTTPPart> entry in data)
            {
                HTTPPart part = entry.Value;
                lock (this.m_data)
                {
                    this.m_data[entry.Key] = part;
                }
            }
        }
    }
}
