using System.IO.Ports;
using System.Windows.Forms;

namespace ZenraVex.Communication
{
	/// <summary>
	/// Base class of all response handler
	/// </summary>
	public abstract class ResponseHandler
	{
		protected ResponseHandler()
		{
		}
		


	}
	/// <summary>
	/// Base class for all response handler of SM equipment
	/// </summary>
	public abstract class SMEResponseHandler : ResponseHandler
	{
		/// <summary>
		/// Number of bytes read for the first part of every reply.
		/// </summary>
		private uint m_firstSeqLen;
		
		public SMEResponseHandler(uint firstSeqLen)
		{
			m_firstSeqLen = firstSeqLen;
		}

		public uint GetFirstSeqLen()
		{
			return m_firstSeqLen;
		}
		
		/// <summary>
		/// Zero means the reply has no second part.
		/// </summary>
		public virtual uint GetSecondSeqLen()
		{
			return 0;
		}

		/// <summary>
		/// Verifies the first sequence
		/// </summary>
		public abstract ConnectionStatus HandleFirstSeq(byte[] seq);
		
		/// <summary>
		/// Verifies the second sequence (if GetSecondSeqLen() > 0)
		/// </summary>
		public virtual ConnectionStatus HandleSecondSeq(byte[] seq)
		{
			// A handler that reports a nonzero second length must override this, or every second
			// part fails.
			return ConnectionStatus.UNKNOWN_ERROR;
		}
	}
	
	/// <summary>
	/// Base class for all response handler that begin with "SME" and whose length is unknown (GET command)
	/// </summary>
	public abstract class GetResponseHandler : SMEResponseHandler
	{
		/// <summary>
		/// Creates a ResponseHandler
		/// </summary>
		/// <param name="firstSeqLen">Length of first sequence to read (has to contain at least 4 bytes for "SME ")</param>
		public GetResponseHandler(uint firstSeqLen) : base(firstSeqLen)
		{		
		}

		public override ConnectionStatus HandleFirstSeq(byte[] seq)
		{
			// Only replies starting with the four bytes "SME " pass. The length is tested first,
			// so a shorter reply gives CONNECTION_ERROR instead of an index error.
			ConnectionStatus status = ConnectionStatus.OK;
			
			// begin of seq: SME^
			if (seq.Length < 4 || seq[0] != 'S' || seq[1] != 'M' || seq[2] != 'E' || seq[3] != ' ')
				status = ConnectionStatus.CONNECTION_ERROR;
				
			return status;
		}
	}

	/// <summary>
	/// Base class for all response handler that begin with "SME" and whose length is unknown (CONTINUOUS 0 1,...)
	/// </summary>
	public abstract class ContinuousResponseHandler : GetResponseHandler
	{
		private bool m_hasStopped;
		private byte[] m_stopSeq;
		
		public ContinuousResponseHandler(uint firstSeqLen, byte[] stopSeq) : base(firstSeqLen)
		{
			// The array is kept by reference, not copied.
			m_stopSeq = stopSeq;
		}
		
		/// <summary>
		/// true: CONTINUOUS 0 was sent, no FALSE measurement values to handle anymore
		/// </summary>
		public bool hasStopped
		{
			get { return m_hasStopped; }
			// Starts false; only subclasses can set it.
			protected set { m_hasStopped = value; }
		}
		
		public byte[] stopSeq
		{
			get { return m_stopSeq; }
		}
		
		/// <summary>
		/// Handles the communication errors: checksum error, overrun error...
		/// </summary>
		public abstract void HandleError();
	}
}
