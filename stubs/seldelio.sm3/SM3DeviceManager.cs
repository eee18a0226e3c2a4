// Stand-in for the outside library seldelio.sm3 (the SMM device maker's library, not served anywhere).
// Only the members that the application calls. The relay to the SMM device of the device stand-in is
// not here yet (SMM issue); until then no SMM device is connected, so the list is empty.
using System.Collections.Generic;

namespace seldelio.sm3
{
    /// <summary>
    /// A connected SMM device.
    /// </summary>
    public interface ISM3Device
    {
        string getSerialNumber();
    }

    /// <summary>
    /// Finds the connected SMM devices.
    /// </summary>
    public static class SM3DeviceManager
    {
        public static IEnumerable<ISM3Device> getConnectedDevices()
        {
            return new List<ISM3Device>();
        }
    }
}
