/*
 * Runs a TCP listener on its own thread and hands each accepted client to an InputProcessor, which
 * reads HTTP documents from the client stream and reports events back through the server's
 * callbacks. Each client's stream goes into the inherited m_streams map on connect, and is removed
 * and closed when the processor reports the connection closed. m_connectionCounter limits
 * concurrency: it counts down per connection, and when it reaches zero the listener thread waits
 * for that connection's processor before accepting again. Each closed connection counts it back
 * up. Start and Stop are synchronized on the instance and must alternate.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using System.IO;
using Seldelio.Comm.intern.Http.Element;

namespace Seldelio.Comm.intern.Http
{
    public abstract class AbstractHTTPServer : AbstractHTTPSpot
    {
        // public fields

        public const int DEFAULT_SERVER_PORT = 80;

        // private fields

        private const String LISTENER_THREAD_NAME = "HTTP Listener";

        private const String STR_PORT_OUT_OF_RANGE = "Port out of range 0..65535: ";
        private const String STR_SERVER_ALREADY_RUNNING = "Server already running!";
        private const String STR_SERVER_NOT_RUNNING = "Server is not running!";

        private const int DEFAULT_SERVER_TIMEOUT = 0;
        private const int DEFAULT_MAXIMAL_SIMULTANEOUS_CONNECTIONS = 0;
        /// <summary>
        /// Decides whether Start binds to IPAddress.Any (true, the default) or only to loopback.
        /// </summary>
        private readonly bool m_bindAll;

        /// <summary>
        /// Non-null exactly while running. Start refuses to run twice and Stop refuses when this is
        /// null, and the listener thread exits once this no longer refers to the listener it
        /// started with.
        /// </summary>
        private TcpListener m_tcpListener;
        private Thread m_listenerThread;
        /// <summary>
        /// Remaining connection slots, or -1 for no limit; decremented per accepted client and
        /// incremented when a processor reports the connection closed.
        /// </summary>
        private int m_connectionCounter = 0;

        public AbstractHTTPServer()
            : this(true)
        {
        }

        public AbstractHTTPServer(bool bindAll)
        {
            m_bindAll = bindAll;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Start()
        {
            Start(DEFAULT_SERVER_PORT);
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Start(int port)
        {
            Start(port, DEFAULT_MAXIMAL_SIMULTANEOUS_CONNECTIONS);
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Start(int port, int maxSimultaneousConnections)
        {
            if (m_tcpListener != null)
            {
                throw new IOException(STR_SERVER_ALREADY_RUNNING);
            }
            // Port 0 passes this check, and TcpListener then lets the system pick a free port.
            if (port < 0 || port > 65535)
            {
                throw new ArgumentException(STR_PORT_OUT_OF_RANGE + port);
            }

            // Zero or negative means unlimited: from -1 the counter only goes further negative and
            // never reaches the zero that triggers a Join. With a limit of 3, the third concurrent
            // client brings it to 0.
            m_connectionCounter = (maxSimultaneousConnections <= 0) ? -1 : maxSimultaneousConnections;

            m_tcpListener = new TcpListener(
                    m_bindAll ? IPAddress.Any : IPAddress.Loopback,
                    port);

            // The same number is also given to TcpListener.Start as its pending-connection
            // backlog.
            m_tcpListener.Start(maxSimultaneousConnections);

            // Every accepted client is handled on this thread. If OnTCPConnected blocks in Join,
            // no further clients are accepted until it returns.
            // Stop() clears m_tcpListener and stops the listener, which ends a blocked AcceptTcpClient.
            TcpListener listener = m_tcpListener;
            m_listenerThread = new Thread(() => {
                try
                {
                    while (m_tcpListener == listener)
                    {
                        OnTCPConnected(listener.AcceptTcpClient());
                    }
                }
                catch (SocketException)
                {
                }

                listener.Stop();
            });
            m_listenerThread.Name = LISTENER_THREAD_NAME;
            m_listenerThread.Start();
        }

        /**
         * @param tcpClient new connection
         */
        private void OnTCPConnected(TcpClient tcpClient)
        {
            // Runs on the listener thread. With a limit of 2, the first client leaves the counter
            // at 1 and this returns at once. A second client, while the first is still open,
            // brings it to 0, so this call joins that client's processor.
            m_connectionCounter--; // last thread loop will join
            int last = m_connectionCounter;

            AbstractInputProcessor processor = null;
            try
            {
                Stream stream = tcpClient.GetStream();

                lock (m_streams)
                {
                    // Registered before the processor starts, so OnConnectionClosed, which looks
                    // the client up by key, finds the entry.
                    m_streams[tcpClient] = stream;
                }

                processor = new InputProcessor(this, tcpClient, stream);
                processor.Start();

                OnConnectionEstablished(this, tcpClient);
            }
            catch (System.Exception throwable)
            {
                // Failures while getting the stream or starting the processor go to the
                // OnThrowable callback instead of ending the accept loop.
                OnThrowable(this, tcpClient, throwable);
            }
            finally
            {
                try
                {
                    // processor is still null if the failure came before it was created, and then
                    // there is nothing to wait for.
                    if (last == 0 && processor != null)
                    {
                        processor.Join();
                    }
                }
                catch (ThreadInterruptedException)
                {
                }
            }
        }

        public TcpListener GetTCPListener()
        {
            return m_tcpListener;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Stop()
        {
            if (m_tcpListener == null)
            {
                throw new IOException(STR_SERVER_NOT_RUNNING);
            }

            try
            {
                m_tcpListener.Stop();
            }
            catch (IOException)
            {
                //ignore
            }

            // Clearing the field ends the listener thread's loop condition and lets Start be
            // called again.
            m_tcpListener = null;
        }

        private IDictionary<TcpClient, Stream> GetStreams()
        {
            return m_streams;
        }

        /// <summary>
        /// Ties one client connection to the server: each callback from the base processor goes to
        /// the matching server callback, with the server as sender and this connection's TcpClient.
        /// </summary>
        class InputProcessor : AbstractInputProcessor
        {

            private AbstractHTTPServer m_server;
            private TcpClient m_tcpClient;

            public InputProcessor(AbstractHTTPServer server, TcpClient tcpClient, Stream stream) : base(tcpClient, stream)
            {
                m_server = server;
                m_tcpClient = tcpClient;
            }

            public override void OnHTTPDocumentReceived(TcpClient tcpClient, HTTPHeader header, IDictionary<String, HTTPPart> data)
            {
                m_server.OnHTTPDocumentReceived(m_server, tcpClient, header, data);
            }

            public override void OnConnectionTimeout()
            {
                m_server.OnConnectionTimeout(m_server, m_tcpClient);
            }

            public override void OnThrowable(System.Exception throwable)
            {
                m_server.OnThrowable(m_server, m_tcpClient, throwable);
            }

            public override void OnConnectionClosed()
            {
                m_server.OnConnectionClosed(m_server, m_tcpClient);

                IDictionary<TcpClient, Stream> streams = m_server.GetStreams();

                Stream stream;
                lock (streams)
                {
                    // Uses the same lock as the registration in OnTCPConnected; the indexer throws
                    // KeyNotFoundException if this client has no entry.
                    stream = streams[m_tcpClient];
                    streams.Remove(m_tcpClient);
                    try
                    {
                        stream.Close();
                    }
                    catch (IOException)
                    {
                        //ignore
                    }
                }

                try
                {
                    m_tcpClient.Close();
                }
                catch (IOException)
                {
                    //ignore
                }

                // Returns the slot taken in OnTCPConnected. At the limit this raises the counter
                // from 0 to 1, so the next accepted client brings it back to 0 and triggers a Join
                // again.
                m_server.m_connectionCounter++;  // trigger this thread loop-end's condition
            }

            public override bool IsConnectionOpen()
            {
                return m_tcpClient.Connected;
            }

            public override long GetConnectionTimeout()
            {
                return m_server.GetConnectionTimeout();
            }
        }
    }
}
