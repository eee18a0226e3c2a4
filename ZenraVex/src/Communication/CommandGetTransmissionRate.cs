/*
 * Builds a fixed four-byte request whose nested handler, once the base handler accepts the first
 * reply sequence, takes the transmission rate from bytes 6 and 7 of it; the transmissionRate
 * property reads that value back from the handler.
 */
using ZenraVex.Utilities;

namespace ZenraVex.Communication
{
	public class CommandGetTransmissionRate : SMECommand
	{
		private class InternalResponseHandler : GetResponseHandler
		{
			public int m_transmissionRate;
			public InternalResponseHandler () : base (8)
			{
			}
			public override ConnectionStatus HandleFirstSeq (byte[] seq)
			{
				ConnectionStatus connectionStatus = base.HandleFirstSeq (seq);
				if (connectionStatus != ConnectionStatus.OK) {
					return connectionStatus;
				}
				// Big-endian: bytes 0x01 and 0x2C give 256 + 44 = 300.
				this.m_transmissionRate = (int)seq [6] << 8 | (int)seq [7];
				return ConnectionStatus.OK;
			}
		}
		public CommandGetTransmissionRate () : base (new byte[] {
			65,
			0,
			1,
			65
		}, new CommandGetTransmissionRate.InternalResponseHandler ())
		{
		}
		public int transmissionRate {
			get {
				return ((CommandGetTransmissionRate.InternalResponseHandler)this.responseHandler).m_transmissionRate;
			}
		}
	}
}
