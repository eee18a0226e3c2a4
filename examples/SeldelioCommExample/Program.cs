using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Seldelio.Comm;
using Seldelio.Comm.Exception;
using Seldelio.Comm.intern.Http;
using Seldelio.Comm.intern.Http.Element;

namespace SeldelioCommExample
{
    /// <summary>
    /// The one short example of the Seldelio.Comm surface that the application does not reach.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // HttpExchange alone decides the exit code; SmpDeviceModes only prints, whatever it
            // finds.
            bool ok = HttpExchange();
            SmpDeviceModes();
            return ok ? 0 : 1;
        }

        /// <summary>
        /// The SMP device (the device stand-in, Ethernet on 127.0.0.1) enters and leaves production
        /// mode, then lists its SD measurements folder in parameter mode as FileListProvider's XML.
        /// </summary>
        private static void SmpDeviceModes()
        {
            string portBase = Environment.GetEnvironmentVariable("STANDIN_PORT_BASE");
            // An unset or empty variable falls back to 12345, while a value that is not an integer
            // makes int.Parse throw before any device is looked up.
            DeviceManager.EthernetCommandPort = string.IsNullOrEmpty(portBase) ? 12345 : int.Parse(portBase);
            foreach (ISeldelioDevice device in DeviceManager.getConnectedDevices(CommunicationType.ethernet, "127.0.0.1"))
            {
                try
                {
                    device.open();
                }
                catch (DeviceDisconnectedException)
                {
                    Console.WriteLine("no SMP device on 127.0.0.1:{0}; start the device stand-in first (README)", DeviceManager.EthernetCommandPort);
                    // Returning here ends the whole method, so devices later in the list are not
                    // tried once one cannot be opened.
                    return;
                }
                Console.WriteLine("SMP device {0}", device.getDeviceType());
                device.enterMode(DeviceMode.ProductionMode);
                Console.WriteLine("production mode entered");
                device.exitMode();
                Console.WriteLine("production mode left");
                // Each enterMode is matched by an exitMode before the next mode is entered; here
                // the returned object is cast to IParameterMode to read the directory, and any
                // other type would make the cast throw.
                IParameterMode parameterMode = (IParameterMode)device.enterMode(DeviceMode.ParameterMode);
                Console.WriteLine(parameterMode.readDirectory("Measurements/SD").getFileListAsXML());
                device.exitMode();
                device.close();
            }
        }

        /// <summary>
        /// A client posts one document with two parts (MIME) to a server on 127.0.0.1, which
        /// answers with the same parts as DIME records.
        /// </summary>
        private static bool HttpExchange()
        {
            ExampleServer server = new ExampleServer();
            server.SetConnectionTimeout(500);
            server.Start(0);
            // A TcpListener bound to port 0 gets a free port from the system, so the real port is
            // read back from its local endpoint for the client.
            int port = ((IPEndPoint)server.GetTCPListener().LocalEndpoint).Port;

            ExampleClient client = new ExampleClient();
            client.SetConnectionTimeout(500);
            TcpClient connection = client.Connect("127.0.0.1", port);

            HTTPHeader request = new HTTPHeader();
            request.SetType(HTTPHeaderType.POST);
            request.SetURI("/example");
            IDictionary<string, HTTPPart> parts = new Dictionary<string, HTTPPart>();
            parts["settings"] = CreatePart("text/xml", "<Settings><Rate>100</Rate></Settings>");
            parts["note"] = CreatePart("text/plain", "two parts in one document");
            // The server's reply is not returned here; it comes back on this connection through
            // ExampleClient.OnHTTPDocumentReceived.
            client.SendHTTPDocument(connection, request, AttachmentType.MIME, ConnectionType.KEEP_ALIVE, parts);

            // Waits at most 10000 ms for the client's callback. On false, the connection is still
            // closed and the server stopped before the result is returned.
            bool answered = client.Answered.WaitOne(10000);
            if (!answered)
            {
                Console.WriteLine("no answer from the server");
            }
            connection.Close();
            server.Stop();
            return answered;
        }

        private static HTTPPart CreatePart(string contentType, string text)
        {
            HTTPPart part = new HTTPPart();
            // The content type is stored under the name of the CONTENT_TYPE attribute, the same
            // key Print reads back.
            part.GetProperties()[HTTPAttribute.CONTENT_TYPE.GetAttribute()] = contentType;
            part.SetContent(Encoding.UTF8.GetBytes(text));
            return part;
        }

        internal static void Print(string who, HTTPHeader header, IDictionary<string, HTTPPart> data)
        {
            // TrimEnd removes only trailing white space, so a header of several lines still prints
            // over several lines.
            string startLine = Encoding.UTF8.GetString(header.ToBytes()).TrimEnd();
            Console.WriteLine("{0} received \"{1}\" with {2} parts:", who, startLine, data.Count);
            foreach (KeyValuePair<string, HTTPPart> entry in data)
            {
                string contentType;
                // A part without a content type leaves contentType null, and the line then shows
                // empty parentheses.
                entry.Value.GetProperties().TryGetValue(HTTPAttribute.CONTENT_TYPE.GetAttribute(), out contentType);
                Console.WriteLine("  {0} ({1}): {2}", entry.Key, contentType,
                        Encoding.UTF8.GetString(entry.Value.GetContent()));
            }
        }
    }

    /// <summary>
    /// Prints each request and sends its parts back as DIME records.
    /// </summary>
    internal class ExampleServer : AbstractHTTPServer
    {
        public ExampleServer()
            : base(false)
        {
        }

        public override void OnHTTPDocumentReceived(AbstractHTTPSpot spot, TcpClient tcpClient, HTTPHeader header, IDictionary<string, HTTPPart> data)
        {
            Program.Print("server", header, data);
            // The reply has a fresh header and ConnectionType.CLOSE, and it resends the received
            // dictionary unchanged, as DIME instead of MIME.
            SendHTTPDocument(tcpClient, new HTTPHeader(), AttachmentType.DIME, ConnectionType.CLOSE, data);
        }

        /// <summary>
        /// The example ignores connection events, so these overrides are empty here and in
        /// ExampleClient.
        /// </summary>
        public override void OnConnectionEstablished(AbstractHTTPSpot spot, TcpClient tcpClient)
        {
        }

        public override void OnConnectionClosed(AbstractHTTPSpot spot, TcpClient tcpClient)
        {
        }

        public override void OnConnectionTimeout(AbstractHTTPSpot spot, TcpClient tcpClient)
        {
        }

        /// <summary>
        /// A server error is only printed and does not set the client's Answered, so HttpExchange
        /// waits out its full timeout and returns false.
        /// </summary>
        public override void OnThrowable(AbstractHTTPSpot spot, TcpClient tcpClient, Exception throwable)
        {
            Console.WriteLine("server: " + throwable.Message);
        }
    }

    /// <summary>
    /// Prints the answer and signals it.
    /// </summary>
    internal class ExampleClient : AbstractHTTPClient
    {
        /// <summary>
        /// Starts unset and is set by the first reply; being a ManualResetEvent it stays set, so
        /// later replies change nothing.
        /// </summary>
        public readonly ManualResetEvent Answered = new ManualResetEvent(false);

        public override void OnHTTPDocumentReceived(AbstractHTTPSpot spot, TcpClient tcpClient, HTTPHeader header, IDictionary<string, HTTPPart> data)
        {
            Program.Print("client", header, data);
            Answered.Set();
        }

        public override void OnConnectionEstablished(AbstractHTTPSpot spot, TcpClient tcpClient)
        {
        }

        public override void OnConnectionClosed(AbstractHTTPSpot spot, TcpClient tcpClient)
        {
        }

        public override void OnConnectionTimeout(AbstractHTTPSpot spot, TcpClient tcpClient)
        {
        }

        /// <summary>
        /// As on the server, an error is only printed and Answered stays unset.
        /// </summary>
        public override void OnThrowable(AbstractHTTPSpot spot, TcpClient tcpClient, Exception throwable)
        {
            Console.WriteLine("client: " + throwable.Message);
        }
    }
}
