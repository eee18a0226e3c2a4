using System;

namespace Seldelio.Comm.intern.ServiceMasterPlus
{
    /// <summary>
    /// Service Master Plus implementation of the <code>IProductionMode</code> interface. Like
    /// SMPParameterModeImpl it keeps the channel it is given and does not open or close it.
    /// </summary>
    public class SMPProductionModeImpl : MarshalByRefObject, IProductionMode
    {
        private CommandChannel m_CommandChannel;

        private bool m_disposed = false;

        public SMPProductionModeImpl(CommandChannel channel)
        {
            m_CommandChannel = channel;
        }

        /// <summary>
        /// see IDisposable
        /// </summary>
        public void Dispose()
        {
            m_disposed = true;
        }
    }
}
