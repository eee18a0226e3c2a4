using System;
using System.Collections.Generic;
using System.Net.Sockets;
using Seldelio.Comm.intern.Http.Element;
using System.IO;
using System.Threading;

namespace Seldelio.Comm.intern.Http
{
	/**
				 * Abstract implementation model that must be sub-classed to support an HTTP client.
				 * 
				 * @see AbstractHTTPSpot
				 */
	public abstract class AbstractHTTPClient : AbstractHTTPSpot
	{
		/**
		 * private flag telling input processor is to start.
		 */
		private bool m_starting;

		/**
		 * Opens a TCP connection to the given host and port and starts listening to the server reply.
		 */
		public TcpClient Connect(string hostName, Int32 port)
		{
			IDictionary<TcpClient, Stream> streams;
			// Open new connection
			TcpClient tcpClient = new TcpClient(hostName, port);

			// Store stream with TcpClient instance
			m_starting = true;
			AbstractInputProcessor inputProcessor = null;
			// Only failures after the socket is open are caught here. The TcpClient constructor
			// above throws straight to the caller.
			try
			{
				Stream stream = tcpClient.GetStream();

				// This is the same lock used by SendHTTPDocument and by
				// InputProcessor.OnConnectionClosed.
				lock (streams = m_streams)
				{
					m_streams[tcpClient] = stream;
				}

				// then provides the client request the connection opened
				inputProcessor = new InputProcessor(this, tcpClient, stream);
				inputProcessor.Start();
				//thread starts...
			}
			catch (System.Exception exception)
			{
				// Notify application that connection was not established
				OnThrowable(this, tcpClient, exception);
				// On failure the application hears only OnThrowable and gets null.
				// OnConnectionEstablished is not called.
				return null;
			}
			try
			{
				// Waits until the processor thread clears m_starting, so OnConnectionEstablished
				// runs only after the read loop has begun or the connection has already closed.
				while (m_starting)
				{
					Thread.Sleep(1);
				}
			}
			catch (ThreadInterruptedException)
			{
			}

			// Notify application that connection is established
			OnConnectionEstablished(this, tcpClient);
			return tcpClient;
		}

		// method only for input processors
		private IDictionary<TcpClient, Stream> GetStreams()
		{
				return m_streams;
		}

		/**
		 * Input processor listening to the server reply.
		 */
		private class InputProcessor : AbstractInputProcessor
		{
				/**
				 * internal reference of the HTTP client
				 */
				private AbstractHTTPClient m_client;

				/**
				 * TCP client socket opened.
				 */
				private TcpClient m_tcpClient;


				/**
				 * @see AbstractInputProcessor
				 * @param client
				 *                HTTP client
				 * @param tcpClient
				 *                Client to which the input processor is matched
				 * @param stream
				 *                Stream of the input processor
				 */
				public InputProcessor(AbstractHTTPClient client,
								TcpClient tcpClient, Stream stream) : base(tcpClient, stream)
				{
						m_client = client;
						m_tcpClient = tcpClient;
				}

				/**
				 * @see AbstractHTTPSpot
				 */
				public override void OnHTTPDocumentReceived(TcpClient tcpClient,
								HTTPHeader header, IDictionary<string, HTTPPart> data)
				{
						// Pass HTTP document to client instance
						m_client.OnHTTPDocumentReceived(m_client, tcpClient, header, data);
				}

				/**
				 * @see AbstractInputProcessor
				 */
				public override void OnConnectionTimeout()
				{
						// Connection lost
						m_client.OnConnectionTimeout(m_client, m_tcpClient);
				}

				/**
				 * @see AbstractInputProcessor
				 */
				public override void OnThrowable(System.Exception throwable)
				{
						// Exception detected into the thread
						m_client.OnThrowable(m_client, m_tcpClient, throwable);
				}

				/**
				 * @see AbstractInputProcessor
				 */
				public override void OnConnectionClosed()
				{
						// Typically, input stream is no more to read at this point
						m_client.m_starting = false;
						// m_starting is also cleared here so a Connect still waiting is released
						// on every exit path.
						m_client.OnConnectionClosed(m_client, m_tcpClient);

						// Close socket
						IDictionary<TcpClient, Stream> streams = m_client.GetStreams();
						lock (streams)
						{
								// Removing the entry under the lock makes later SendHTTPDocument
								// calls for this client throw "Connection closed!".
								Stream stream = streams[m_tcpClient];
								streams.Remove(m_tcpClient);
								try
								{
										stream.Close();
								}
								catch (IOException)
								{
								}
						}
						try {
								m_tcpClient.Close();
						}
						catch (IOException)
						{
						}
				}

				/**
				 * @see AbstractInputProcessor
				 */
				public override bool IsConnectionOpen()
				{
						// The first call releases the wait loop in Connect.
						m_client.m_starting = false;
						return m_tcpClient.Connected;
				}

				/**
				 * @see AbstractInputProcessor
				 */
				public override long GetConnectionTimeout()
				{
						// Delegates to the client, so SetConnectionTimeout on the client applies
						// to this live connection.
						return m_client.GetConnectionTimeout();
				}
		}
	}
}
