using System;

namespace Seldelio.Comm
{
    /// <summary>
    /// Status of an online data packet. The low bits are the device's 4-byte status word; the two
    /// high bits are set only by the host.
    /// </summary>
    [Flags]
    public enum OnlineModeErrorCodeBitmask : uint
    {
        NO_PROBLEM = 0,
        SENSOR_LOST = 0x00000001,
        NO_DATA_FROM_DEVICE_WITHIN_INTERVAL = 0x00000002,
        DEVICE_DISCONNECTED = 0x40000000,
        ONLINE_MODE_EXITED = 0x80000000
    }
}
