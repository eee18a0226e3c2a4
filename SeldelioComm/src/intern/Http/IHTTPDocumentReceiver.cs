using System.Collections.Generic;
using System.Net.Sockets;
using Seldelio.Comm.intern.Http.Element;

namespace Seldelio.Comm.intern.Http
{
    /// <summary>
    /// Takes the parts of a document once it has been read, keyed by their Content-ID.
    /// </summary>
    public interface IHTTPDocumentReceiver
    {
        void OnHTTPDocumentReceived(TcpClient tcpClient, HTTPHeader header, IDictionary<string, HTTPPart> data);
    }
}
