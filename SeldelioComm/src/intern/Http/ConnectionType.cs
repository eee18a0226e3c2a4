/*
 * Only two instances, CLOSE and KEEP_ALIVE, exist, each holding its token string; the private
 * constructor permits no others.
 */
namespace Seldelio.Comm.intern.Http
{
	public class ConnectionType
	{
		public static ConnectionType CLOSE = new ConnectionType("close");
		public static ConnectionType KEEP_ALIVE = new ConnectionType("keep-alive");

		private string m_type;
		private ConnectionType(string type)
		{
			m_type = type;
		}

		public string GetTypeString()
		{
			return m_type;
		}
	}
}
