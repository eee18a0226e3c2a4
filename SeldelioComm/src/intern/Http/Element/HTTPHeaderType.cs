using System;

namespace Seldelio.Comm.intern.Http.Element
{
    /// <summary>
    /// Closed set of request methods, plus RESPONSE, which marks a status line and has no method
    /// word of its own.
    /// </summary>
    public class HTTPHeaderType
    {
        public static HTTPHeaderType RESPONSE = new HTTPHeaderType(null);
        public static HTTPHeaderType GET = new HTTPHeaderType("GET");
        public static HTTPHeaderType HEAD = new HTTPHeaderType("HEAD");
        public static HTTPHeaderType POST = new HTTPHeaderType("POST");
        public static HTTPHeaderType PUT = new HTTPHeaderType("PUT");
        public static HTTPHeaderType DELETE = new HTTPHeaderType("DELETE");
        public static HTTPHeaderType NOTIFY = new HTTPHeaderType("NOTIFY");
        public static HTTPHeaderType M_SEARCH = new HTTPHeaderType("M-SEARCH");

        private static HTTPHeaderType[] REQUESTS = { GET, HEAD, POST, PUT, DELETE, NOTIFY, M_SEARCH };

        private string m_type;

        private HTTPHeaderType(string type)
        {
            m_type = type;
        }

        public string GetTypeString()
        {
            return m_type;
        }

        /// <summary>
        /// Returns the request method named by the word, or null when it is none (e.g. "HTTP/1.1").
        /// </summary>
        public static HTTPHeaderType Parse(string word)
        {
            foreach (HTTPHeaderType type in REQUESTS)
            {
                if (type.m_type.Equals(word, StringComparison.OrdinalIgnoreCase))
                {
                    return type;
                }
            }
            return null;
        }
    }
}
