using System;

namespace Seldelio.Comm.intern.Http.Element
{
    /// <summary>
    /// Closed set of the protocol versions of a start line.
    /// </summary>
    public class HTTPHeaderVersion
    {
        public static HTTPHeaderVersion HTTP1_0 = new HTTPHeaderVersion("HTTP/1.0");
        public static HTTPHeaderVersion HTTP1_1 = new HTTPHeaderVersion("HTTP/1.1");

        private string m_version;

        private HTTPHeaderVersion(string version)
        {
            m_version = version;
        }

        public string GetVersion()
        {
            return m_version;
        }

        /// <summary>
        /// Returns the version named by the word, or null when it is none.
        /// </summary>
        public static HTTPHeaderVersion Parse(string word)
        {
            if (HTTP1_1.m_version.Equals(word, StringComparison.OrdinalIgnoreCase))
            {
                return HTTP1_1;
            }
            if (HTTP1_0.m_version.Equals(word, StringComparison.OrdinalIgnoreCase))
            {
                return HTTP1_0;
            }
            return null;
        }
    }
}
