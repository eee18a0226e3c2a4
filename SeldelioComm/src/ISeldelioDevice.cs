using System;

namespace Seldelio.Comm
{
    /// <summary>
    /// A device reached through Seldelio.Comm. open/close run the transport; between them one mode at
    /// a time is entered with enterMode and left with exitMode.
    /// </summary>
    public interface ISeldelioDevice
    {
        void open();

        void close();

        DeviceType getDeviceType();

        string getDeviceID();

        IDeviceMode enterMode(DeviceMode mode);

        void exitMode();
    }
}
