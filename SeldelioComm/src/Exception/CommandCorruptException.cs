namespace Seldelio.Comm.Exception
{
    /// <summary>
    /// A reply packet had an unexpected tag or length.
    /// </summary>
    public class CommandCorruptException : System.Exception
    {
        public CommandCorruptException()
        {
        }
    }
}
