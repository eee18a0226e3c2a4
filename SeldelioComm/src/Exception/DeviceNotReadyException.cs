namespace Seldelio.Comm.Exception
{
    /// <summary>
    /// The device answered "not ready" (0xc003); the caller may try again.
    /// </summary>
    public class DeviceNotReadyException : System.Exception
    {
        public DeviceNotReadyException()
        {
        }
    }
}
