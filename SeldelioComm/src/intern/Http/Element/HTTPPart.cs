using System.Collections.Generic;

namespace Seldelio.Comm.intern.Http.Element
{
    /// <summary>
    /// One part of an HTTP document: its attributes (e.g. Content-ID, Content-Type) and its content.
    /// </summary>
    public class HTTPPart
    {
        private IDictionary<string, string> m_properties = new Dictionary<string, string>();
        private byte[] m_content = new byte[0];

        public void SetProperties(IDictionary<string, string> properties)
        {
            m_properties = properties;
        }

        public IDictionary<string, string> GetProperties()
        {
            return m_properties;
        }

        public void SetContent(byte[] content)
        {
            m_content = content;
        }

        public byte[] GetContent()
        {
            return m_content;
        }
    }
}
