namespace Seldelio.Comm.Exception
{
    /// <summary>
    /// The device answered "operation failed" (0xc002), or an ack was expected and not received.
    /// </summary>
    public class OperationFailedException : System.Exception
    {
        public OperationFailedException()
        {
        }
    }
}
