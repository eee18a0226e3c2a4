/*
 * Requests a device's version. The constructor hands the base command a fixed four-byte request
 * and a private handler, and that handler turns the first reply sequence into major, minor and
 * protocol numbers. The public properties read these back by casting the inherited
 * responseHandler, so they rely on it still holding the constructor's handler. They stay 0 until a
 * reply has been handled with an OK status.
 */
#region Using Directives

using System.IO.Ports;
using ZenraVex.Communication;
using ZenraVex.DataClasses;
using ZenraVex.ViewClasses;
using ZenraVex.Utilities;

#endregion

namespace ZenraVex.Communication
{
    public class CommandGetVersion : SMECommand
    {
        #region Classes

        /// <summary>
        /// Reads ASCII digit bytes at positions 6 to 10 of the first reply sequence, so that
        /// sequence needs at least eleven bytes.
        /// </summary>
        private class InternalResponseHandler :
            GetResponseHandler
        {
            #region Properties

            public int m_major;
            public int m_minor;
            public int m_protocol;

            #endregion // Properties

            #region Construction

            public InternalResponseHandler()
                : base(11u)
            {
            }

            #endregion // Construction

            #region Methoden

            public override ConnectionStatus HandleFirstSeq(byte[] seq)
            {
                ConnectionStatus cs = base.HandleFirstSeq(seq);

                // Fields change only when the base check returns OK; any other status is passed
                // back and the earlier values stay.
                if (ConnectionStatus.OK == cs)
                {
                    // Subtracting 48, the code of '0', turns each digit byte into its value: bytes
                    // '1','2' give 1*10+2 = 12.
                    m_major =
                        ((seq[6] - 48) * 10) +
                        (seq[7] - 48);

                    m_minor =
                        ((seq[8] - 48) * 10) +
                        (seq[9] - 48);

                    m_protocol = seq[10] - 48;

                    cs = ConnectionStatus.OK;
                }

                return cs;
            }

            #endregion // Methoden
        }

        #endregion // Classes

        #region Construction

        public CommandGetVersion()
            : base(new byte[] { 65, 0, 1, 74 }, new InternalResponseHandler())
        {
        }

        #endregion // Construction

        #region Properties

        public int major
        {
            get
            {
                InternalResponseHandler irh = (InternalResponseHandler)responseHandler;
                return irh.m_major;
            }
        }
        
        public int minor
        {
            get
            {
                InternalResponseHandler irh = (InternalResponseHandler)responseHandler;
                return irh.m_minor;
            }
        }

        public int protocol
        {
            get
            {
                InternalResponseHandler irh = (InternalResponseHandler)responseHandler;
                return irh.m_protocol;
            }
        }

        #endregion Properties
    }
}
