using System;
using System.Net.Sockets;
using Seldelio.Comm.intern.Http.Element;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace Seldelio.Comm.intern.Http
{
		/**
				 * Abstract class that defines the input stream processor associated to an active TCP connection.<br />
				 * It is controlled and managed by a dependant object, typically a client or a server instance.
				 */
		public abstract class AbstractInputProcessor : IHTTPDocumentReceiver
		{
				/**
				 * Thread name for debug and identification purpose.
				 */
				private const string THREAD_NAME = "Connection Processor";

				/**
				 * Internal buffer size for which bytes transfer is delegated to a HTTP document reader.
				 */
				private const int BUFFER_SIZE = 65536;

				/**
				 * Internal thread in charge of input processor running.
				 */
				private Thread m_thread;

				/**
				 * TCP client socket associated to the input processor.
				 */
				private TcpClient m_tcpClient;

				/**
				 * TCP client socket input in charge of receiving data from its server.
				 */
				private Stream m_stream;

				/**
				 * Reader currently processing inbound data.
				 */
				private HTTPReader m_reader;

				/**
				 * Timeout values used for counting milliseconds spent without receiving inbound data.
				 */
				private long m_currentTimeout;

				/**
				 * Absolute time (in milliseconds) when the last byte has been received.
				 */
				private long m_lastTime;

				/**
				 * Callback method called from the internal HTTP parser when an HTTP document has been fully read.
				 * 
				 * @param tcpClient
				 *                Client socket used to read the document.
				 * @param header
				 *                HTTP header.
				 * @param data
				 *                Parts of the HTTP document.
				 */
				public abstract void OnHTTPDocumentReceived(TcpClient tcpClient,
								HTTPHeader header, IDictionary<string, HTTPPart> data);

				/**
				 * Condition method called when input stream is reading data received.<br />
				 * This method should return false when the connection reading procedure should be stopped.
				 * 
				 * @return
				 *         true is this input processor should be waiting for inbound data.
				 */
				public abstract bool IsConnectionOpen();

				/**
				 * Called by this input processor when inactivity time exceeds value returned by GetConnectionTimeout() method.
				 * 
				 * @return
				 *         maximum connection timeout in millisecond.
				 */
				public abstract long GetConnectionTimeout();

				/**
				 * Called by this input processor when the socket connection is closed due to a timeout from the activity.
				 */
				public abstract void OnConnectionTimeout();

				/**
				 * Called by this input processor when a throwable has been detected from the thread activity.
				 * 
				 * @param throwable
				 *                Exception that has been thrown.
				 */
				public abstract void OnThrowable(System.Exception throwable);

				/**
				 * Called by this input processor when the server-client connection is closed.
				 */
				public abstract void OnConnectionClosed();

				/**
				 * Create a new AbstractInputProcessor object with the TCP client socket it belongs to and the data stream this processor will be in charge of reading inbound data from.
				 * 
				 * @param tcpClient
				 *                TCP client socket.
				 * @param stream
				 *                TCP client socket input stream to read.
				 */
				public AbstractInputProcessor(TcpClient tcpClient, Stream stream)
				{
						m_tcpClient = tcpClient;
						m_stream = stream;
						// The thread is created here but runs only after Start. Start may be
						// called once; a second call throws ThreadStateException.
						m_thread = new Thread(Run);
						m_thread.Name = THREAD_NAME;
				}

				/**
				 * Starts this input processor.
				 */
				public void Start()
				{
						m_thread.Start();
				}

				/**
				 * Blocks until this input processor finishes its activity.
				 */
				public void Join()
				{
						// Blocks with no timeout. Calling Join from a callback on this processor's
						// own thread would never return.
						m_thread.Join();
				}

				/**
				 * Reads inbound data until the connection is closed or has timed out.
				 */
				private void Run()
				{
						try
						{
								// Two variables for calculating time between two loops
								m_currentTimeout = 0;
								// Ticks are 100 ns, so dividing by 10000 gives milliseconds, e.g.
								// 10,000,000 ticks is 1000 ms.
								m_lastTime = DateTime.Now.Ticks / 10000;

								byte[] buffer = new byte[BUFFER_SIZE];
								int read;
								bool reentrant;
								while (IsConnectionOpen())
								{
										// The timeout branch runs only when Read returns 0. A Read
										// that blocks waiting for data does not advance the timer.
										read = m_stream.Read(buffer, 0, buffer.Length);
										if (read > 0)
										{
												reentrant = true;
												while (reentrant)
												{

														// A reader is created lazily for each HTTP document
														// and survives across reads until it reports ready.
														if (m_reader == null)
														{
																m_reader = new HTTPReader(m_tcpClient, this);
														}
														m_reader.ProcessBytes(buffer, read);
														reentrant = false;
														if (m_reader.IsReady())
														{
																// Bytes past the end of a finished document start
																// the next one. Example: read 300 bytes and the
																// first document uses 200; the other 100 go to
																// buffer[0..99] with read=100 and are fed to a fresh
																// reader in the same pass.
																byte[] remaining = m_reader.GetRemainingBytes();
																read = remaining.Length;
																if (read > 0)
																{
																		Array.Copy(remaining, 0, buffer, 0, read);
																		reentrant = true;
																}
																// Clearing the reader makes the next pass create a
																// new one for the following document.
																m_reader = null;
														}
												}
												// Some packet has been received, so we reset the timeout value
												m_currentTimeout = 0;

												// and refresh the absolute time when receiving the packet
												m_lastTime = DateTime.Now.Ticks / 10000;
										}
										else
										{
												// Calculate the time interval between the last comparison
												long currentTime = DateTime.Now.Ticks / 10000;
												// Intervals that are zero or negative, e.g. after a
												// clock change, are not added to the timeout.
												long interval = currentTime - m_lastTime;
												m_lastTime = currentTime;

												// When no packet has been received, we increment the internal timeout value
												if (interval > 0)
												{
														// With the default limit, this trips once more than
														// 10000 ms have been counted since the last received
														// data.
														m_currentTimeout += interval;
														// Check if the timeout value exceeds the maximum timeout
														if (m_currentTimeout > GetConnectionTimeout())
														{
																// if the reader has been opened then close the reader and continue reading the connection
																if (m_reader != null && m_reader.IsProcessingBody())
																{
																		// A body still being read is ended at the timeout
																		// and the connection stays open. The next timeout
																		// with no reader in progress closes it.
																		m_reader.EndProcessingBytes();
																		m_reader = null;
																}
																else
																{
																		// close current thread
																		OnConnectionTimeout();
																		break;
																}
														}
												}
										}

										// sleep for next loop
										try
										{
												// The 1 ms pause keeps the loop from spinning when
												// Read keeps returning 0 right away.
												Thread.Sleep(1);
										}
										catch (ThreadInterruptedException)
										{
										}
								}
								// When the loop ends normally, a partly read document is still
								// handed to the reader to finish.
								if (m_reader != null)
								{
										m_reader.EndProcessingBytes();
								}
						}
						catch (IOException)
						{
						}
						catch (InvalidOperationException)
						{
							// Connection with remote side has been lost
							if (m_reader != null)
							{
								try
								{
									m_reader.EndProcessingBytes();
								}
								catch (System.Exception)
								{
								}
							}
						}
						catch (System.Exception exception)
						{
								if (m_reader != null)
								{
										try
										{
												m_reader.EndProcessingBytes();
										}
										catch (System.Exception)
										{
										}
								}
								// Errors from ending the reader are swallowed so that OnThrowable
								// receives the original exception.
								OnThrowable(exception);
						}
						// Reached on every exit path: normal end, timeout, or any caught
						// exception.
						OnConnectionClosed();
				}
		}
}
