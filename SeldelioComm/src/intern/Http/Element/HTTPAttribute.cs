/*
 * Holds the fixed set of header names the stack recognises, each wrapping its canonical spelling.
 */
namespace Seldelio.Comm.intern.Http.Element
{
    /// <summary>
    /// Closed set of the header attributes the stack knows; GetAttribute gives the canonical name
    /// that HTTPAttributeManager maps any spelling to.
    /// </summary>
    public class HTTPAttribute
    {
        /// <summary>
        /// HTTPAttributeManager.FormatPropertyKey matches these names ignoring case. A new
        /// attribute is normalised only if it also gets an entry there.
        /// </summary>
        public static HTTPAttribute HOST = new HTTPAttribute("Host");
        public static HTTPAttribute SERVER = new HTTPAttribute("Server");
        public static HTTPAttribute REFERER = new HTTPAttribute("Referer");
        public static HTTPAttribute USER_AGENT = new HTTPAttribute("User-Agent");
        public static HTTPAttribute LOCATION = new HTTPAttribute("Location");
        public static HTTPAttribute CACHE_CONTROL = new HTTPAttribute("Cache-Control");
        public static HTTPAttribute COOKIE = new HTTPAttribute("Cookie");
        public static HTTPAttribute SET_COOKIE = new HTTPAttribute("Set-Cookie");
        public static HTTPAttribute ACCEPT_LANGUAGE = new HTTPAttribute("Accept-Language");
        public static HTTPAttribute MAN = new HTTPAttribute("MAN");
        public static HTTPAttribute MX = new HTTPAttribute("MX");
        public static HTTPAttribute ST = new HTTPAttribute("ST");
        public static HTTPAttribute EXT = new HTTPAttribute("EXT");
        public static HTTPAttribute USN = new HTTPAttribute("USN");
        public static HTTPAttribute CONTENT_TYPE = new HTTPAttribute("Content-Type");
        public static HTTPAttribute CONTENT_LENGTH = new HTTPAttribute("Content-Length");
        public static HTTPAttribute CONTENT_ID = new HTTPAttribute("Content-ID");
        public static HTTPAttribute CONNECTION = new HTTPAttribute("Connection");

        /// <summary>
        /// Canonical name, used as the dictionary key once HTTPAttributeManager has normalised a
        /// key.
        /// </summary>
        private string m_attribute;

        /// <summary>
        /// The constructor is private, so the static fields above are the only instances. The shown
        /// code compares attributes through their GetAttribute strings, not by instance.
        /// </summary>
        private HTTPAttribute(string attribute)
        {
            m_attribute = attribute;
        }

        public string GetAttribute()
        {
            return m_attribute;
        }
    }
}
