/*
 * Base for devices driven through a CommandChannel: subclasses implement mode switching and
 * identification, while open and close pass through to the channel and clear the current mode so a
 * new one can be entered.
 */
using System;

namespace Seldelio.Comm.intern
{
	public abstract class SeldelioDevice : MarshalByRefObject, ISeldelioDevice
	{
		protected CommandChannel m_CommandChannel = null;
		protected IDeviceMode m_deviceMode = null;

		public abstract IDeviceMode enterMode(DeviceMode mode);

		public abstract void exitMode();

		public abstract DeviceType getDeviceType();

		public abstract string getDeviceID();

		public SeldelioDevice(CommandChannel channel)
		{
			m_CommandChannel = channel;
		}

		~SeldelioDevice() // destructor
		{
			m_CommandChannel.close();
		}

		public virtual void close()
		{
			this.m_CommandChannel.close();
			this.m_deviceMode = null;
		}

		public virtual void open()
		{
			this.m_CommandChannel.open();
			this.m_deviceMode = null;
		}
	}
}
