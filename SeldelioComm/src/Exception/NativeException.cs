namespace Seldelio.Comm.Exception
{
    /// <summary>
    /// Thrown by an ICommunicationChannel when the transport fails. CommandChannel turns it into
    /// DeviceDisconnectedException.
    /// </summary>
    public class NativeException : System.Exception
    {
        public NativeException(int code, System.Exception inner)
            : base("native error " + code, inner)
        {
        }
    }
}
