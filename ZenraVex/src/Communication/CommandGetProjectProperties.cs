/*
 * Builds a device command that asks for the project properties of one slot and turns the reply
 * into a ProjectProperties object. The nested handler, passed to the base command, parses the
 * second reply sequence, whose expected length is ProjectPropertiesConverter.streamLength.
 * properties stays null until that parsing succeeds.
 */
using System;
using ZenraVex.DataClasses;

namespace ZenraVex.Communication
{
	public class CommandGetProjectProperties : SMECommand
	{
		public CommandGetProjectProperties(int selectedSlot) : base(new byte[] { 0x41, 0x0, 0x2, 0x43 }, new InternalResponseHandler())
		{
			// The slot number is offset by 0x30 before it is sent; for example, slot 2 is sent as
			// the byte 0x32.
			parameterData.Add((byte)(0x30 + selectedSlot));
		}

		public ProjectProperties properties { get { return ((InternalResponseHandler)responseHandler).m_properties; } }

		private class InternalResponseHandler : GetResponseHandler
		{
			public ProjectProperties m_properties;

			public InternalResponseHandler() : base(10) { }
			public override uint GetSecondSeqLen() { return (uint)ProjectPropertiesConverter.streamLength; }

			public override ConnectionStatus HandleSecondSeq(byte[] seq)
			{
				try
				{
					// If conversion throws, m_properties keeps its previous value and the command
					// reports CONNECTION_ERROR.
					m_properties = ProjectPropertiesConverter.ConvertToProperties(seq);
					return ConnectionStatus.OK;
				}
				catch (Exception) { return ConnectionStatus.CONNECTION_ERROR; }
			}
		}
	}
}
