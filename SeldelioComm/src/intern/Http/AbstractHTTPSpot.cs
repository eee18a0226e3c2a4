using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.IO;
using Seldelio.Comm.intern.Http.Element;

namespace Seldelio.Comm.intern.Http
{
	/**
				 * Base implementation of a TCP spot supporting HTTP protocol
				 */
	public abstract class AbstractHTTPSpot
	{
		/**
		 * Default value for the connection timeout, defined as 10 sec
		 */
		public const long DEFAULT_CONNECTION_TIMEOUT = 10000;

		/**
		 * String message when connection was reset.
		 */
		protected const string STR_CONNECTION_CLOSED = "Connection closed!";

		/**
		 * Constant defining an infinite timeout between input streams processors.
		 */
		protected const int INFINITE_TIMEOUT = 0;


		/**
		 * Internal map holding HTTP document streams mapped to their TCP client sockets.
		 */
		protected IDictionary<TcpClient, Stream> m_streams = new Dictionary<TcpClient, Stream>();

		/**
		 * Maximum time spent in a connection before closing it.<br />
		 */
		private long m_connectionTimeout = DEFAULT_CONNECTION_TIMEOUT;

		/**
		 * Callback method called when a new TCP server to client connection has been established.<br />
		 * Connection will be closed if this method throws IOException.
		 * 
		 * @param spot
		 *                Server instance receiving the client.
		 * @param tcpClient
		 *                TCP client connection which has been created.
		 */
		public abstract void OnConnectionEstablished(AbstractHTTPSpot spot,
						TcpClient tcpClient);

		/**
		 * Callback method called when a TCP server to client connection has been closed.
		 * 
		 * @param spot
		 *                Server instance receiving the client.
		 * @param tcpClient
		 *                Closed TCP client connection.
		 */
		public abstract void OnConnectionClosed(AbstractHTTPSpot spot,
						TcpClient tcpClient);

		/**
		 * Callback method called when an HTTP document has been read by the server from its client stream.<br />
		 * If IOException is thrown from this method, TCP connection between server and client will be closed.
		 * 
		 * @param spot
		 *                Server instance receiving the HTTP document.
		 * @param tcpClient
		 *                Client stream providing the HTTP document
		 * @param header
		 *                HTTP virtual header identifying the incoming document
		 * @param data
		 *                Incoming document virtual content
		 */
		public abstract void OnHTTPDocumentReceived(AbstractHTTPSpot spot,
						TcpClient tcpClient, HTTPHeader header, IDictionary<string, HTTPPart> data);

		/**
		 * Called when the connection has been closed it timeout was exceeded before 
		 * receiving the whole header and so, its exception should be thrown.
		 * 
		 * @param spot
		 *                Server instance throwing the exception.
		 * @param tcpClient
		 *                Client socket associated to the server hostname throwing the exception.
		 */
		public abstract void OnConnectionTimeout(AbstractHTTPSpot spot,
						TcpClient tcpClient);

		/**
		 * Callback method called when a throwable is detected from the client listening thread.
		 * 
		 * @param spot
		 *                Spot thowing the exception.
		 * @param tcpClient
		 *                TCP client socket detecting the exception.
		 * @param throwable
		 *                Exception that has been thrown.
		 */
		public abstract void OnThrowable(AbstractHTTPSpot spot,
						TcpClient tcpClient, System.Exception throwable);

		/**
		 * Sets the time to wait before closing a client active connection.	
		 * 
		 * @param connectionTimeout
		 *                Client connection timeout in msec., or DEFAULT_CONNECTION_TIMEOUT if not positive
		 */
		public void SetConnectionTimeout(long connectionTimeout)
		{
				// Zero or negative, including INFINITE_TIMEOUT, restores the 10000 ms default.
				if (connectionTimeout <= 0)
				{
						m_connectionTimeout = DEFAULT_CONNECTION_TIMEOUT;
						return;
				}
				m_connectionTimeout = connectionTimeout;
		}

		/**
		 * Returns current client connection timeout.
		 * 
		 * @return
		 *         Current client connection timeout
		 */
		public long GetConnectionTimeout()
		{
				// Input processors read this on every idle pass, so a change applies to
				// connections already running.
				return m_connectionTimeout;
		}

		/**
		 * Sends an HTTP document and writes it into the data stream associated to the spot and socket client.
		 * 
		 * @param tcpClient
		 *                TCP client socket linked to record input stream.
		 * @param header
		 *                HTTP header.
		 * @param attachmentType
		 *                Attachment type to specify whether the multiple StringBuilder objects must be sent respectively multi-part or inline.
		 * @param connectionType
		 *                Connection aspect to emit. This parameter can be:
		 *                <ul>
		 *                <li><code>KEEP_ALIVE</code>, to specifying to the destination spot that the socket will remain open at least once this message has been read.
		 *                <li><code>CLOSE</code>, to declare that this HTTP document is the last one and the socket can now be closed once the client read this message.
		 *                </ul>
		 * @param data
		 *                HTTP documents objects.
		 */
		public void SendHTTPDocument(TcpClient tcpClient, HTTPHeader header,
						AttachmentType attachmentType, ConnectionType connectionType,
						IDictionary<string, HTTPPart> data)
		{

				// Writes header
				byte[] b = HTTPWriter.ToBytes(tcpClient, header, attachmentType, connectionType, data);
				Stream stream;
				// The document is built before the lock, so the lock covers only lookup and write.
				// The same m_streams lock is taken when a connection closes, so a stream being
				// removed cannot be written at the same time.
				lock (m_streams)
				{
						if (!m_streams.TryGetValue(tcpClient, out stream))
						{
								// A client that was never stored or was already removed on close
								// raises IOException with "Connection closed!".
								throw new IOException(STR_CONNECTION_CLOSED);
						}
						try
						{
								stream.Write(b, 0, b.Length);
								// Flushed after each document so it goes out at once rather than
								// waiting in a buffer.
								stream.Flush();
						}
						catch (SocketException)
						{
								// because of RFC2616: "Servers may send a Connection: close response header with the last response 
								//                      to prevent request pipelining if they close the connection after sending the response."
								// This kind of connection will result in a SocketException that we can ignore at this point
						}
				}
		}
	}
}
