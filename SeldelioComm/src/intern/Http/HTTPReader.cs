using System;
using System.Collections.Generic;
using System.Net.Sockets;
using Seldelio.Comm.intern.Http.Element;

namespace Seldelio.Comm.intern.Http
{
    /// <summary>
    /// Reads one document from bytes that arrive in pieces: the start line, the attribute lines up
    /// to the blank line, then Content-Length body bytes. A response without Content-Length takes
    /// its body up to EndProcessingBytes; a request without it has no body. The parts go to the
    /// receiver, and the bytes after the document stay for the next reader.
    /// </summary>
    public class HTTPReader
    {
        private enum State
        {
            START_LINE,
            ATTRIBUTES,
            BODY,
            READY
        }

        private TcpClient m_tcpClient;
        private IHTTPDocumentReceiver m_receiver;
        private ByteBuffer m_buffer = new ByteBuffer();
        private State m_state = State.START_LINE;
        private HTTPHeader m_header;
        private IDictionary<string, string> m_properties = new Dictionary<string, string>();

        // -1 while the body ends only at EndProcessingBytes
        private int m_contentLength = -1;

        public HTTPReader(TcpClient tcpClient, IHTTPDocumentReceiver receiver)
        {
            m_tcpClient = tcpClient;
            m_receiver = receiver;
        }

        /// <summary>
        /// Copies the first count bytes (the caller reuses its buffer) and reads as far as they go.
        /// </summary>
        public void ProcessBytes(byte[] buffer, int count)
        {
            m_buffer.AddBytesCounted(count, buffer);

            byte[] line;
            while (m_state == State.START_LINE && (line = m_buffer.ReadLine()) != null)
            {
                // Blank lines before a start line are skipped.
                if (line.Length > 0)
                {
                    m_header = new HTTPHeader();
                    m_header.FromBytes(line);
                    m_state = State.ATTRIBUTES;
                }
            }
            while (m_state == State.ATTRIBUTES && (line = m_buffer.ReadLine()) != null)
            {
                if (line.Length > 0)
                {
                    HTTPAttributeManager.FromBytes(m_properties, line);
                }
                else
                {
                    StartBody();
                }
            }
            if (m_state == State.BODY && m_contentLength >= 0 && m_buffer.GetBytes().Length >= m_contentLength)
            {
                byte[] body = new byte[m_contentLength];
                Array.Copy(m_buffer.GetBytes(), body, m_contentLength);
                m_buffer.RemoveAnteriorBytes(m_contentLength);
                Finish(body);
            }
        }

        private void StartBody()
        {
            string length;
            if (m_properties.TryGetValue(HTTPAttribute.CONTENT_LENGTH.GetAttribute(), out length))
            {
                m_contentLength = int.Parse(length);
            }
            else if (!HTTPHeaderType.RESPONSE.Equals(m_header.GetHeaderType()))
            {
                m_contentLength = 0;
            }
            m_state = State.BODY;
        }

        private void Finish(byte[] body)
        {
            HTTPBody httpBody = new HTTPBody();
            httpBody.FromBytes(body, m_properties);
            m_state = State.READY;
            m_receiver.OnHTTPDocumentReceived(m_tcpClient, m_header, httpBody.getData());
        }

        public bool IsReady()
        {
            return m_state == State.READY;
        }

        /// <summary>
        /// The bytes received after the end of the document, once it is ready.
        /// </summary>
        public byte[] GetRemainingBytes()
        {
            return IsReady() ? m_buffer.GetBytes() : new byte[0];
        }

        public bool IsProcessingBody()
        {
            return m_state == State.BODY;
        }

        /// <summary>
        /// No more bytes come for this document (timeout or end of stream): a body being read ends
        /// with what has arrived.
        /// </summary>
        public void EndProcessingBytes()
        {
            if (m_state == State.BODY)
            {
                byte[] body = m_buffer.GetBytes();
                m_buffer.Clear();
                Finish(body);
            }
        }
    }
}
