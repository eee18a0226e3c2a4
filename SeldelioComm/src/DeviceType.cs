namespace Seldelio.Comm
{
    /// <summary>
    /// Device type as the device reports it (a 4-byte integer).
    /// </summary>
    public enum DeviceType : int
    {
        SMPWithoutCan = 0x05397FB1,
        SMPWithCan = 0x000004D2
    }
}
