using System;

namespace Seldelio.Comm.intern.ServiceMasterPlus
{
    /// <summary>
    /// Service Master Plus implementation of the <code>IProductionMode</code> interface. The mode
    /// has no commands of its own; the channel it is given is neither kept, opened nor closed.
    /// </summary>
    public class SMPProductionModeImpl : MarshalByRefObject, IProductionMode
    {
        public SMPProductionModeImpl(CommandChannel channel)
        {
        }

        /// <summary>
        /// see IDisposable
        /// </summary>
        public void Dispose()
        {
        }
    }
}
