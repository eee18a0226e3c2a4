using System;


namespace Seldelio.Comm.intern.Http.Element
{
		/// <summary>
		/// This class models the HTTP header status line.<br />
		/// It also holds a dictionary of the standard status used by HTTP protocol.
		/// </summary>
		public class HTTPHeaderStatus
		{
				/**
				 * Internal numeric status code.
				 */
				private int m_statusCode;

				/**
				 * Internal status text linked to its numeric status.
				 */
				private string m_statusText;

				/**
				 * Constructor.
				 * 
				 * @param code
				 *                Numeric status code.
				 * @param text
				 *                String message.
				 */
				private HTTPHeaderStatus(int code, string text)
				{
						// The constructor is private, so the static fields below are the only
						// instances. Parse therefore returns shared objects that callers may
						// compare by reference.
						m_statusCode = code;
						m_statusText = text;
				}

				/**
				 * Accessor to get the numeric code value of this status instance.
				 * 
				 * @return
				 *         Numeric code value.
				 */
				public int GetCode()
				{
						// The code is fixed at construction and has no setter.
						return m_statusCode;
				}

				/**
				 * Accessor to get the text message of this status instance.
				 * 
				 * @return
				 *         Text message.
				 */
				public string GetText()
				{
						// This is the reason phrase alone, e.g. "Not Found" for 404, without the
						// numeric code in front.
						return m_statusText;
				}

				/**
				 * Used to get the HTTPHeaderStatus object corresponding to the corresponding status code.
				 * 
				 * @return
				 *         HTTPHeaderStatus object corresponding to given status code number, or null if not found.
				 */
				public static HTTPHeaderStatus Parse(int code)
				{
						// Codes are checked in ascending order against the shared fields. An
						// unknown code costs all 41 comparisons before null is returned. Only 100
						// and 101 are known in the 1xx range.
						if (STATUS_100.GetCode() == code)
						{
							return STATUS_100;
						}
						if (STATUS_101.GetCode() == code)
						{
								return STATUS_101;
						}
						// The 2xx range known here is 200 to 206. Any other 2xx code, e.g. 207,
						// falls through to null.
						if (STATUS_200.GetCode() == code)
						{
								return STATUS_200;
						}
						if (STATUS_201.GetCode() == code)
						{
								return STATUS_201;
						}
						if (STATUS_202.GetCode() == code)
						{
								return STATUS_202;
						}
						if (STATUS_203.GetCode() == code)
						{
								return STATUS_203;
						}
						if (STATUS_204.GetCode() == code)
						{
								return STATUS_204;
						}
						if (STATUS_205.GetCode() == code)
						{
								return STATUS_205;
						}
						if (STATUS_206.GetCode() == code)
						{
								return STATUS_206;
						}
						// The 3xx range known here is 300 to 307, with no gaps.
						if (STATUS_300.GetCode() == code)
						{
								return STATUS_300;
						}
						if (STATUS_301.GetCode() == code)
						{
								return STATUS_301;
						}
						if (STATUS_302.GetCode() == code)
						{
								return STATUS_302;
						}
						if (STATUS_303.GetCode() == code)
						{
								return STATUS_303;
						}
						if (STATUS_304.GetCode() == code)
						{
								return STATUS_304;
						}
						if (STATUS_305.GetCode() == code)
						{
								return STATUS_305;
						}
						if (STATUS_306.GetCode() == code)
						{
								// 306 is matched like any other code even though its text is
								// "Unused".
								return STATUS_306;
						}
						if (STATUS_307.GetCode() == code)
						{
								return STATUS_307;
						}
						// The 4xx range known here is 400 to 417. A code such as 418 or 429
						// returns null.
						if (STATUS_400.GetCode() == code)
						{
								return STATUS_400;
						}
						if (STATUS_401.GetCode() == code)
						{
								return STATUS_401;
						}
						if (STATUS_402.GetCode() == code)
						{
								return STATUS_402;
						}
						if (STATUS_403.GetCode() == code)
						{
								return STATUS_403;
						}
						if (STATUS_404.GetCode() == code)
						{
								return STATUS_404;
						}
						if (STATUS_405.GetCode() == code)
						{
								return STATUS_405;
						}
						if (STATUS_406.GetCode() == code)
						{
								return STATUS_406;
						}
						if (STATUS_407.GetCode() == code)
						{
								return STATUS_407;
						}
						if (STATUS_408.GetCode() == code)
						{
								return STATUS_408;
						}
						if (STATUS_409.GetCode() == code)
						{
								return STATUS_409;
						}
						if (STATUS_410.GetCode() == code)
						{
								return STATUS_410;
						}
						if (STATUS_411.GetCode() == code)
						{
								return STATUS_411;
						}
						if (STATUS_412.GetCode() == code)
						{
								return STATUS_412;
						}
						if (STATUS_413.GetCode() == code)
						{
								return STATUS_413;
						}
						if (STATUS_414.GetCode() == code)
						{
								return STATUS_414;
						}
						if (STATUS_415.GetCode() == code)
						{
								return STATUS_415;
						}
						if (STATUS_416.GetCode() == code)
						{
								return STATUS_416;
						}
						if (STATUS_417.GetCode() == code)
						{
								return STATUS_417;
						}
						// The 5xx range known here is 500 to 505.
						if (STATUS_500.GetCode() == code)
						{
								return STATUS_500;
						}
						if (STATUS_501.GetCode() == code)
						{
								return STATUS_501;
						}
						if (STATUS_502.GetCode() == code)
						{
								return STATUS_502;
						}
						if (STATUS_503.GetCode() == code)
						{
								return STATUS_503;
						}
						if (STATUS_504.GetCode() == code)
						{
								return STATUS_504;
						}
						if (STATUS_505.GetCode() == code)
						{
								return STATUS_505;
						}
						// Callers must handle null for any code outside the listed set, including
						// out-of-range values such as 0 or 600.
						return null;
				}

				/**
				 * Web standard status
				 */
				public static HTTPHeaderStatus STATUS_100 = new HTTPHeaderStatus(100, "Continue");

				/**
				 * Web standard status
				 */
				public static HTTPHeaderStatus STATUS_101 = new HTTPHeaderStatus(101,
								"Switching Protocols");

				/**
				 * Web standard status
				 */
				public static HTTPHeaderStatus STATUS_200 = new HTTPHeaderStatus(200, "OK");

				/**
				 * Web standard status
				 */
				public static HTTPHeaderStatus STATUS_201 = new HTTPHeaderStatus(201, "Created");

				/**
				 * Web standard status
				 */
				public static HTTPHeaderStatus STATUS_202 = new HTTPHeaderStatus(202, "Accepted");

				/**
				 * Web standard status
				 */
				public static HTTPHeaderStatus STATUS_203 = new HTTPHeaderStatus(203,
								"Non-Authoritative Information");

				/**
				 * Web standard status
				 */
				public static HTTPHeaderStatus STATUS_204 = new HTTPHeaderStatus(204, "No Content");

				/**
				 * Web standard status
				 */
				public static HTTPHeaderStatus STATUS_205 = new HTTPHeaderStatus(205,
								"Reset Content");

				/**
				 * Web standard status
				 */
				public static HTTPHeaderStatus STATUS_206 = new HTTPHeaderStatus(206,
								"Partial Content");

				/**
				 * Web standard status
				 */
				public static HTTPHeaderStatus STATUS_300 = new HTTPHeaderStatus(300,
								"Multiple Choices");

				/**
				 * Web standard status
				 */
				public static HTTPHeaderStatus STATUS_301 = new HTTPHeaderStatus(301,
								"Moved Permanently");

				/**
				 * Web standard status
				 */
				public static HTTPHeaderStatus STATUS_302 = new HTTPHeaderStatus(302, "Found");

				/**
				 * Web standard status
				 */
				public static HTTPHeaderStatus STATUS_303 = new HTTPHeaderStatus(303, "See Other");

				/**
				 * Web standard status
				 */
				public static HTTPHeaderStatus STATUS_304 = new HTTPHeaderStatus(304,
								"Not Modified");

				/**
				 * Web standard status
				 */
				public static HTTPHeaderStatus STATUS_305 = new HTTPHeaderStatus(305, "Use Proxy");

				/**
				 * Web standard status
				 */
				public static HTTPHeaderStatus STATUS_306 = new HTTPHeaderStatus(306, "Unused");

				/**
				 * Web standard status
				 */
				public static HTTPHeaderStatus STATUS_307 = new HTTPHeaderStatus(307,
								"Temporary Redirect");

				/**
				 * Web standard status
				 */
				public static HTTPHeaderStatus STATUS_400 = new HTTPHeaderStatus(400,
								"Bad Request");

				/**
				 * Web standard status
				 */
				public static HTTPHeaderStatus STATUS_401 = new HTTPHeaderStatus(401,
								"Unauthorized");

				/**
				 * Web standard status
				 */
				public static HTTPHeaderStatus STATUS_402 = new HTTPHeaderStatus(402,
								"Payment Required");

				/**
				 * Web standard status
				 */
				public static HTTPHeaderStatus STATUS_403 = new HTTPHeaderStatus(403, "Forbidden");

				/**
				 * Web standard status
				 */
				public static HTTPHeaderStatus STATUS_404 = new HTTPHeaderStatus(404, "Not Found");

				/**
				 * Web standard status
				 */
				public static HTTPHeaderStatus STATUS_405 = new HTTPHeaderStatus(405,
								"Method Not Allowed");

				/**
				 * Web standard status
				 */
				public static HTTPHeaderStatus STATUS_406 = new HTTPHeaderStatus(406,
								"Not Acceptable");

				/**
				 * Web standard status
				 */
				public static HTTPHeaderStatus STATUS_407 = new HTTPHeaderStatus(407,
								"Proxy Authentication Required");

				/**
				 * Web standard status
				 */
				public static HTTPHeaderStatus STATUS_408 = new HTTPHeaderStatus(408,
								"Request Timeout");

				/**
				 * Web standard status
				 */
				public static HTTPHeaderStatus STATUS_409 = new HTTPHeaderStatus(409, "Conflict");

				/**
				 * Web standard status
				 */
				public static HTTPHeaderStatus STATUS_410 = new HTTPHeaderStatus(410, "Gone");

				/**
				 * Web standard status
				 */
				public static HTTPHeaderStatus STATUS_411 = new HTTPHeaderStatus(411,
								"Length Required");

				/**
				 * Web standard status
				 */
				public static HTTPHeaderStatus STATUS_412 = new HTTPHeaderStatus(412,
								"Precondition Failed");

				/**
				 * Web standard status
				 */
				public static HTTPHeaderStatus STATUS_413 = new HTTPHeaderStatus(413,
								"Request Entity Too Large");

				/**
				 * Web standard status
				 */
				public static HTTPHeaderStatus STATUS_414 = new HTTPHeaderStatus(414,
								"Request-URI Too Long");

				/**
				 * Web standard status
				 */
				public static HTTPHeaderStatus STATUS_415 = new HTTPHeaderStatus(415,
								"Unsupported Media Type");

				/**
				 * Web standard status
				 */
				public static HTTPHeaderStatus STATUS_416 = new HTTPHeaderStatus(416,
								"Requested Range Not Satisfiable");

				/**
				 * Web standard status
				 */
				public static HTTPHeaderStatus STATUS_417 = new HTTPHeaderStatus(417,
								"Expectation Failed");

				/**
				 * Web standard status
				 */
				public static HTTPHeaderStatus STATUS_500 = new HTTPHeaderStatus(500,
								"Internal Server Error");

				/**
				 * Web standard status
				 */
				public static HTTPHeaderStatus STATUS_501 = new HTTPHeaderStatus(501,
								"Not Implemented");

				/**
				 * Web standard status
				 */
				public static HTTPHeaderStatus STATUS_502 = new HTTPHeaderStatus(502, "Bad Gateway");

				/**
				 * Web standard status
				 */
				public static HTTPHeaderStatus STATUS_503 = new HTTPHeaderStatus(503,
								"Service Unavailable");

				/**
				 * Web standard status
				 */
				public static HTTPHeaderStatus STATUS_504 = new HTTPHeaderStatus(504,
								"Gateway Timeout");

				/**
				 * Web standard status
				 */
				public static HTTPHeaderStatus STATUS_505 = new HTTPHeaderStatus(505,
								"HTTP Version Not Supported");
		}
}
