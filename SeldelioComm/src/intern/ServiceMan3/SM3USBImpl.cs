using Seldelio.Comm.intern.ServiceMan3;

namespace Seldelio.Comm.intern.ServiceMan3
{
    /// <summary>
    /// USB communication implementation.
    /// </summary>
    public class SM3USBImpl : ICommunicationChannel
    {
        /// <summary>
        /// Creates a new instance of the SM3USBImpl class.
        /// </summary>
        public SM3USBImpl()
        {

        }

        /// <summary>
        /// The finalizer body is empty. Declaring a finalizer still puts every instance on the
        /// finalization queue, so collection takes an extra cycle.
        /// </summary>
        ~SM3USBImpl() 
        {
        }


        /// <summary>
        /// see ICommunicationChannel
        /// </summary>
        public void open()
        {
        }

        /// <summary>
        /// see ICommunicationChannel
        /// </summary>
        public void close() 
        {
        }

        /// <summary>
        /// see ICommunicationChannel.
        /// </summary>
        public void read(byte[] data, int offset, int len)
        {
        }

        /// <summary>
        /// see ICommunicationChannel
        /// </summary>
        public void write(byte[] data, int offset, int len)
        {
        }

        /// <summary>
        /// see ICommunicationChannel
        /// </summary>
        public void flush()
        {
        }
    }//End of SM3USBImpl
}
