/*
 * Implements the device commands over the CommandChannel. Entering a mode sends a command record
 * and waits for the acknowledgement, except for online mode, which only wraps the channel. Only
 * one mode can be active at a time. exitMode sends the leave command for any other mode and then
 * disposes the mode object.
 */
using System;

namespace Seldelio.Comm.intern.ServiceMasterPlus
{
    public class SMPDeviceImpl : SeldelioDevice
    {
        // Constructors

        public SMPDeviceImpl(CommandChannel channel)
            : base(channel)
        {
        }
        // Destructor

        ~SMPDeviceImpl()		// destructor
		{
		}

        // Methods

        public override IDeviceMode enterMode(DeviceMode mode)
        {
            // A mode must be exited before another is entered; calling enterMode twice throws
            // InvalidOperationException.
            if( this.m_deviceMode != null)
                throw new InvalidOperationException();

            switch (mode)
            {
                case DeviceMode.OnlineMode:
                    // Online mode sends no request to the device, and exitMode likewise sends
                    // nothing for it.
                    this.m_deviceMode = new SMPOnlineModeImpl(this.m_CommandChannel);
                    break;
                case DeviceMode.ParameterMode:
                    // The acknowledgement must arrive before the mode object is created; if
                    // readAck throws, m_deviceMode stays null.
                    this.m_CommandChannel.writeInt(0x0002, 0);
                    this.m_CommandChannel.readAck();
                    this.m_deviceMode = new SMPParameterModeImpl(this.m_CommandChannel);
                    break;
                case DeviceMode.ProductionMode:
                    this.m_CommandChannel.writeInt(0x0003, 0);
                    this.m_CommandChannel.readAck();
                    this.m_deviceMode = new SMPProductionModeImpl(this.m_CommandChannel);
                    break;
                default:
                    throw new ArgumentException();
            }
            return this.m_deviceMode;
        }

        public override void exitMode()
        {
            if (this.m_deviceMode != null)
            {
                if( this.m_deviceMode.GetType() != typeof(SMPOnlineModeImpl) )
                {
                    // If readAck throws here, the mode is neither disposed nor cleared, so
                    // exitMode can be called again.
                    this.m_CommandChannel.writeInt(0x0005, 0);
                    this.m_CommandChannel.readAck();
                }
                this.m_deviceMode.Dispose();
                this.m_deviceMode = null;
            }
        }

        public override DeviceType getDeviceType()
        {
            // Locking the channel object, the same object CommandChannel locks on internally,
            // keeps this request and its reply together against other callers.
            lock (this.m_CommandChannel)
            {
                DeviceType deviceType;
                this.m_CommandChannel.writeInt(0x0016, 2);
                deviceType = (DeviceType)this.m_CommandChannel.readInt();
                return deviceType;
            }
        }

        public override string getDeviceID()
        {
            lock (this.m_CommandChannel)
            {
                // Same tag as getDeviceType but with value 1; the reply is read as a UTF-8 string.
                this.m_CommandChannel.writeInt(0x0016, 1);
                Console.WriteLine(this.m_CommandChannel.getCommunicationChannel());
                // The prefix depends on the exact runtime type of the channel, so subclasses of
                // SMPUSBImpl or EthernetImpl get no prefix.
                if (this.m_CommandChannel.getCommunicationChannel().GetType() == typeof(SMPUSBImpl))
                {
                    return "USB;" + this.m_CommandChannel.readString();
                }
                else
                {
                    if (this.m_CommandChannel.getCommunicationChannel().GetType() == typeof(EthernetImpl))
                    {
                        return "Ethernet;" + this.m_CommandChannel.readString();
                    }
                    else
                    {
                        return this.m_CommandChannel.readString();
                    }
                }
            }
        }
    }
}
