/*
 * Holds the first line of an HTTP message and converts it from and to UTF-8 bytes. The line is
 * either a request line (method, URI, version) or a status line (version, status code, reason
 * text). FromBytes decides which by whether the first word parses as an HTTPHeaderType, fills the
 * fields, and throws ArgumentException for malformed lines. ToBytes writes the line back according
 * to m_type, followed by CRLF. A new instance defaults to a response with HTTP1_1 and STATUS_200.
 */
using System;
using System.Text;
using Seldelio.Comm.intern.Http;

namespace Seldelio.Comm.intern.Http.Element
{
    public class HTTPHeader
    {
        private const String STR_CANT_PARSE_HEADER = "Can't parse header: ";

        private const String NEW_LINE = "\r\n";

        private HTTPHeaderType m_type = HTTPHeaderType.RESPONSE;
        private HTTPHeaderVersion m_version = HTTPHeaderVersion.HTTP1_1;
        private HTTPHeaderStatus m_status = HTTPHeaderStatus.STATUS_200;
        private string m_uri;
        /// <summary>
        /// Reason text that replaces the status's own text when not null; FromBytes sets it only
        /// when the line has text after the code.
        /// </summary>
        private string m_alternativeStatusText;

        public void SetType(HTTPHeaderType type)
        {
            m_type = type;
        }

        public HTTPHeaderType GetHeaderType()
        {
            return m_type;
        }

        public void SetVersion(HTTPHeaderVersion version)
        {
            m_version = version;
        }

        public HTTPHeaderVersion GetVersion()
        {
            return m_version;
        }

        public void SetURI(String uri)
        {
            m_uri = uri;
        }

        public String GetURI()
        {
            return m_uri;
        }

        /**
         * @param alternativeStatusText eg. "OK" for code 200
         */
        public void SetStatus(HTTPHeaderStatus status, String alternativeStatusText)
        {
            m_status = status;
            m_alternativeStatusText = alternativeStatusText;
        }

        public HTTPHeaderStatus GetStatus()
        {
            return m_status;
        }

        public String GetStatusText()
        {
            if (m_alternativeStatusText != null)
            {
                return m_alternativeStatusText;
            }

            return m_status.GetText();
        }

        public void FromBytes(byte[] bytes)
        {
            // The whole input is treated as one line, and trimming drops surrounding whitespace
            // including a trailing CRLF. So the bytes of "HTTP/1.0 200 OK\r\n" parse the same as
            // without the CRLF.
            String str = System.Text.Encoding.UTF8.GetString(bytes).Trim();
            int firstSpaceIndex = str.IndexOf(" ");

            // A line with no space, such as an empty one, matches neither branch: the method
            // returns silently and every field keeps its previous value.
            if (firstSpaceIndex > 0)
            { // first word length > 0  e.g. "GET /index..."

                // first word = "GET" or "HTTP/1.0"

                String firstWord = str.Substring(0, firstSpaceIndex).Trim();

                // A null result means the first word is not a request method, and the line is then
                // tried as a response.
                HTTPHeaderType type = HTTPHeaderType.Parse(firstWord);

                if (type != null)
                { // found type in first word  e.g. "GET /index..."

                    // REQUEST
                    // e.g. "GET /index? HTTP/1.0"

                    this.m_type = type;

                    // last word = e.g. "HTTP/1.0"

                    int lastSpaceIndex = str.LastIndexOf(" ");

                    // Rejects a request line with only one space, such as "GET /index", where the
                    // last space is also the first.
                    if (lastSpaceIndex > firstSpaceIndex && lastSpaceIndex + 1 < str.Length)
                    { // last space 2 words after first space and not last char

                        String lastWord = str.Substring(lastSpaceIndex + 1);
                        HTTPHeaderVersion version = HTTPHeaderVersion.Parse(lastWord);

                        // For "GET /index? HTTP/1.0" the first space is at 3 and the last at 11,
                        // so the URI is the trimmed text between them, "/index?". A URI containing
                        // spaces is kept whole because only the first and last spaces are used.
                        if (version != null)
                        { // found version in last word  e.g. "GET /index? HTTP/1.0"
                            this.m_version = version;

                            // uri = between first and last word  e.g. "GET /index? HTTP/1.0"

                            this.m_uri = str.Substring(firstSpaceIndex, lastSpaceIndex - firstSpaceIndex).Trim();
                        }
                        else
                        {
                            throw new ArgumentException(STR_CANT_PARSE_HEADER + str);
                        }
                    }
                    else
                    {
                        throw new ArgumentException(STR_CANT_PARSE_HEADER + str);
                    }
                }
                else
                { // not found type in first word

                    // RESPONSE
                    // e.g. "HTTP/1.0 200 OK"

                    HTTPHeaderVersion version = HTTPHeaderVersion.Parse(firstWord);

                    if (version != null)
                    { // found version  e.g. "HTTP/1.0 200 OK"
                        this.m_version = version;

                        // For "HTTP/1.0 200 OK" the first space is at 8 and the second at 12,
                        // giving code "200" and reason text "OK". "HTTP/1.0 404" has no second
                        // space, so the code is the rest of the line and the reason text keeps its
                        // previous value.
                        int secondSpaceIndex = str.IndexOf(" ", firstSpaceIndex + 1);

                        if (secondSpaceIndex == -1)
                        { // no more space found

                            String numberCode = str.Substring(firstSpaceIndex).Trim();
                            try
                            {
                                // An unknown code gives null from Parse and an ArgumentException,
                                // which the FormatException handler below does not catch. A
                                // non-numeric code makes int.Parse throw FormatException, which is
                                // wrapped in an ArgumentException.
                                this.m_status = HTTPHeaderStatus.Parse(int.Parse(numberCode));

                                if (this.m_status == null)
                                { // status code can't be parsed
                                    throw new ArgumentException(STR_CANT_PARSE_HEADER + str);
                                }
                            }
                            catch (FormatException e)
                            { // status code can't be parsed
                                throw new ArgumentException(STR_CANT_PARSE_HEADER + str, e);
                            }
                        }
                        else
                        { // found more space

                            // Requires a non-empty code between the first two spaces and at least
                            // one character after the second. "HTTP/1.0  200", with two adjacent
                            // spaces, is rejected because 9 is not greater than 8 + 1.
                            if (secondSpaceIndex > firstSpaceIndex + 1 &&
                                secondSpaceIndex + 1 < str.Length)
                            { // found word size > 0  AND  found something after last space

                                String numberCode = str.Substring(firstSpaceIndex, secondSpaceIndex - firstSpaceIndex).Trim();
                                try
                                {
                                    this.m_status = HTTPHeaderStatus.Parse(int.Parse(numberCode));

                                    if (this.m_status == null)
                                    { // status code can't be parsed
                                        throw new ArgumentException(STR_CANT_PARSE_HEADER + str);
                                    }

                                    // Everything after the second space is kept, so the reason
                                    // text may contain spaces, as in "Not Found".
                                    this.m_alternativeStatusText = str.Substring(secondSpaceIndex).Trim();
                                }
                                catch (FormatException e)
                                { // status code can't be parsed
                                    throw new ArgumentException(STR_CANT_PARSE_HEADER + str, e);
                                }
                            }
                            else
                            {
                                throw new ArgumentException(STR_CANT_PARSE_HEADER + str);
                            }
                        }
                    }
                    else
                    {
                        // Reached when the first word is neither a request method nor a version.
                        throw new ArgumentException(STR_CANT_PARSE_HEADER + str);
                    }
                }
            }
        }

        /// <summary>
        /// Writes only the start line and its CRLF; header fields and the blank line that ends an
        /// HTTP header are not added here. Any type other than RESPONSE is written as a request
        /// using m_uri, which StringBuilder appends as nothing while it is still null.
        /// </summary>
        public byte[] ToBytes()
        {
            StringBuilder buffer = new StringBuilder();
            // max. length unknown -> StringBuilder

            if (!HTTPHeaderType.RESPONSE.Equals(m_type))
            { // it's a HTTP header REQUEST:  "GET /index? HTTP/1.0"
                buffer.Append(m_type.GetTypeString());
                buffer.Append(" ");
                buffer.Append(m_uri);
                buffer.Append(" ");
                buffer.Append(this.m_version.GetVersion());
            }
            else
            { // it's a HTTP header RESPONSE:  "HTTP/1.0 200 OK"
                buffer.Append(this.m_version.GetVersion());
                buffer.Append(" ");
                // GetStatusText prefers the reason text, so a parsed "HTTP/1.0 404 Missing" is
                // written back with "Missing".
                buffer.Append(this.m_status.GetCode());
                buffer.Append(" ");
                buffer.Append(this.GetStatusText());
            }

            buffer.Append(NEW_LINE);

            return Encoding.UTF8.GetBytes(buffer.ToString());
        }
    }
}
