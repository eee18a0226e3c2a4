/*
 * Exercises the Seldelio HTTP layer three ways: a server and a client talking over loopback, a
 * multipart document written by HTTPWriter and read back by HTTPReader in MIME and DIME form, and
 * a document fed to the reader one byte at a time. The nested classes record what arrives:
 * Recorder for the bare reader, AnsweringServer, which answers each request, and RecordingClient,
 * which signals an event once the answer is in.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Seldelio.Comm.intern.Http;
using Seldelio.Comm.intern.Http.Element;
using Xunit;

namespace ZenraVex.Tests
{
    public class HttpTests
    {
        [Fact]
        public void RequestAndResponseRoundTripThroughServerAndClient()
        {
            AnsweringServer server = new AnsweringServer();
            // Short timeouts keep an idle connection from holding up the test run for long.
            server.SetConnectionTimeout(500);
            // Port 0 lets the system choose a free port, which is read back from the listener
            // below.
            server.Start(0);
            try
            {
                int port = ((IPEndPoint)server.GetTCPListener().LocalEndpoint).Port;
                RecordingClient client = new RecordingClient();
                client.SetConnectionTimeout(500);
                TcpClient connection = client.Connect("127.0.0.1", port);

                HTTPHeader request = new HTTPHeader();
                request.SetType(HTTPHeaderType.POST);
                request.SetURI("/values");
                // The request is sent with keep-alive, so the connection stays open for the
                // server's answer to arrive on.
                client.SendHTTPDocument(connection, request, AttachmentType.MIME, ConnectionType.KEEP_ALIVE,
                        Parts("query", "text/plain", Encoding.ASCII.GetBytes("rate")));

                // The answer comes in on another thread; the wait ends after ten seconds, and the
                // assertion then fails instead of blocking.
                Assert.True(client.Answered.WaitOne(10000));
                connection.Close();
                Assert.Equal(HTTPHeaderType.POST, server.Request.GetHeaderType());
                Assert.Equal("/values", server.Request.GetURI());
                Assert.Equal(HTTPHeaderStatus.STATUS_201, client.Response.GetStatus());
                // The server answers "rate" from the request's query part with "rate=100", so this
                // checks the body went both ways.
                Assert.Equal("rate=100", Encoding.ASCII.GetString(client.Data["answer"].GetContent()));
            }
            finally
            {
                server.Stop();
            }
        }

        [Theory]
        [InlineData(AttachmentType.MIME)]
        [InlineData(AttachmentType.DIME)]
        public void MultipartBodyIsReadBackPartForPart(AttachmentType attachmentType)
        {
            // The binary part holds a CRLF and "--" and has a length that needs DIME padding.
            byte[] binary = { 0x0D, 0x0A, 0x2D, 0x2D, 0x00, 0xFF, 0x41 };
            // Two parts in one document, so the reader must split the body at the part boundaries.
            IDictionary<string, HTTPPart> parts = Parts("settings", "text/xml", Encoding.UTF8.GetBytes("<Settings/>"));
            // Taken from a second Parts dictionary, so both parts end up in one map under their
            // own ids.
            parts["values"] = Parts("values", "application/octet-stream", binary)["values"];
            HTTPHeader header = new HTTPHeader();
            header.SetType(HTTPHeaderType.POST);
            header.SetURI("/upload");
            // No TcpClient is needed: the document is only turned into bytes.
            byte[] bytes = HTTPWriter.ToBytes(null, header, attachmentType, ConnectionType.CLOSE, parts);

            Recorder recorder = new Recorder();
            HTTPReader reader = new HTTPReader(null, recorder);
            // The whole document is handed over in a single call; the split test covers reads that
            // come in pieces.
            reader.ProcessBytes(bytes, bytes.Length);

            Assert.True(reader.IsReady());
            Assert.Equal(2, recorder.Data.Count);
            Assert.Equal("<Settings/>", Encoding.UTF8.GetString(recorder.Data["settings"].GetContent()));
            // Seven bytes need one pad byte in DIME; getting them back unchanged shows the padding
            // and the delimiter-like bytes were not taken into the content.
            Assert.Equal(binary, recorder.Data["values"].GetContent());
            Assert.Equal("application/octet-stream",
                    recorder.Data["values"].GetProperties()[HTTPAttribute.CONTENT_TYPE.GetAttribute()]);
        }

        [Fact]
        public void DocumentSplitAcrossReadsIsReadOnceAndKeepsTheBytesAfterIt()
        {
            byte[] document = HTTPWriter.ToBytes(null, new HTTPHeader(), AttachmentType.MIME, ConnectionType.KEEP_ALIVE,
                    Parts("answer", "text/plain", Encoding.ASCII.GetBytes("hello")));
            byte[] next = Encoding.ASCII.GetBytes("GET /next HTTP/1.1\r\n");
            Recorder recorder = new Recorder();
            HTTPReader reader = new HTTPReader(null, recorder);

            // One reused buffer, as AbstractInputProcessor passes it: one byte a read, the rest stale.
            byte[] buffer = new byte[64];
            // Every byte but the last is fed alone, so the reader must keep partial state between
            // calls.
            for (int i = 0; i < document.Length - 1; i++)
            {
                buffer[0] = document[i];
                reader.ProcessBytes(buffer, 1);
                // The byte is overwritten after each call; the reader must have copied it, since
                // the next call reuses the buffer.
                buffer[0] = 0xFF;
                // No document may be reported before its last byte has arrived.
                Assert.Equal(0, recorder.Calls);
            }
            buffer[0] = document[document.Length - 1];
            // The last byte and the start of a next request arrive in the same read, right after
            // it in the buffer.
            next.CopyTo(buffer, 1);
            reader.ProcessBytes(buffer, 1 + next.Length);

            Assert.True(reader.IsReady());
            Assert.Equal(1, recorder.Calls);
            Assert.Equal(HTTPHeaderStatus.STATUS_200, recorder.Header.GetStatus());
            Assert.Equal("hello", Encoding.ASCII.GetString(recorder.Data["answer"].GetContent()));
            // The bytes after the document are kept for the next request, neither dropped nor read
            // into this one.
            Assert.Equal(next, reader.GetRemainingBytes());
        }

        /// <summary>
        /// Builds a map holding one part under id, with the content type set as the part's
        /// property.
        /// </summary>
        private static IDictionary<string, HTTPPart> Parts(string id, string contentType, byte[] content)
        {
            HTTPPart part = new HTTPPart();
            part.GetProperties()[HTTPAttribute.CONTENT_TYPE.GetAttribute()] = contentType;
            part.SetContent(content);
            IDictionary<string, HTTPPart> parts = new Dictionary<string, HTTPPart>();
            parts[id] = part;
            return parts;
        }

        /// <summary>
        /// Counts the reader's callbacks and keeps the header and parts of the last one.
        /// </summary>
        private class Recorder : IHTTPDocumentReceiver
        {
            public int Calls;
            public HTTPHeader Header;
            public IDictionary<string, HTTPPart> Data;

            public void OnHTTPDocumentReceived(TcpClient tcpClient, HTTPHeader header, IDictionary<string, HTTPPart> data)
            {
                Calls++;
                Header = header;
                Data = data;
            }
        }

        private class AnsweringServer : AbstractHTTPServer
        {
            public HTTPHeader Request;

            public AnsweringServer()
                : base(false)
            {
            }

            /// <summary>
            /// Keeps the request, then answers with status 201 and an "answer" part made from the
            /// request's "query" part, closing the connection.
            /// </summary>
            public override void OnHTTPDocumentReceived(AbstractHTTPSpot spot, TcpClient tcpClient, HTTPHeader header, IDictionary<string, HTTPPart> data)
            {
                Request = header;
                HTTPHeader response = new HTTPHeader();
                response.SetStatus(HTTPHeaderStatus.STATUS_201, null);
                // Throws if the request has no "query" part; OnThrowable below ignores errors, so
                // the client would then wait until its timeout.
                string query = Encoding.ASCII.GetString(data["query"].GetContent());
                SendHTTPDocument(tcpClient, response, AttachmentType.MIME, ConnectionType.CLOSE,
                        Parts("answer", "text/plain", Encoding.ASCII.GetBytes(query + "=100")));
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
            /// Errors are dropped, so a failure shows up only as an answer that never arrives.
            /// </summary>
            public override void OnThrowable(AbstractHTTPSpot spot, TcpClient tcpClient, Exception throwable)
            {
            }
        }

        private class RecordingClient : AbstractHTTPClient
        {
            /// <summary>
            /// Set only after Response and Data are assigned, so the test reads both after WaitOne
            /// returns.
            /// </summary>
            public readonly ManualResetEvent Answered = new ManualResetEvent(false);
            public HTTPHeader Response;
            public IDictionary<string, HTTPPart> Data;

            public override void OnHTTPDocumentReceived(AbstractHTTPSpot spot, TcpClient tcpClient, HTTPHeader header, IDictionary<string, HTTPPart> data)
            {
                Response = header;
                Data = data;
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

            public override void OnThrowable(AbstractHTTPSpot spot, TcpClient tcpClient, Exception throwable)
            {
            }
        }
    }
}
