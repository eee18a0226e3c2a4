using System.Threading;

namespace ZenraVex.Communication
{
    /// <summary>
    /// Base of the device connections (SME, SMP, SMM). It holds the connection state flags, stops a
    /// running online measurement and forwards status texts to whoever listens to
    /// OnOnlineStatusMessage (the status line of the main window).
    /// </summary>
    public abstract class Connection
    {
        /// <summary>
        /// Receives a status text together with its running number.
        /// </summary>
        public delegate void OnOnlineStatusMessageHandler(string status, uint counter);

        /// <summary>
        /// Raised for every status text. The counter rises with every message, starting at 1, so a
        /// listener can drop messages that arrive out of order.
        /// </summary>
        public static event OnOnlineStatusMessageHandler OnOnlineStatusMessage;

        private static int s_statusMessageCounter = 0;

        /// <summary>
        /// Sends a status text to the listeners of OnOnlineStatusMessage.
        /// </summary>
        public static void OnlineStatusMessage(string status)
        {
            uint counter = (uint)Interlocked.Increment(ref s_statusMessageCounter);
            OnOnlineStatusMessageHandler handler = OnOnlineStatusMessage;
            if (handler != null)
                handler(status, counter);
        }

        /// <summary>
        /// true between a successful Open and Close.
        /// </summary>
        protected bool m_isConnected = false;

        /// <summary>
        /// true while an online measurement is received; cleared by Stop.
        /// </summary>
        protected bool m_isReceiving = false;

        /// <summary>
        /// Set once the stop sequence has gone out; it is not reset, a connection runs one online
        /// measurement.
        /// </summary>
        protected bool m_hasSentStopSeq = false;

        public abstract ConnectionStatus Open(DeviceInfo deviceInfo, uint expectedTransmissionRate);

        public abstract void Close();

        public abstract ConnectionStatus SendLanguageFile(string filePath);

        /// <summary>
        /// Tells the device to end the online measurement and waits until its receiving has ended.
        /// </summary>
        public abstract void SendStopSequence();

        protected abstract ConnectionStatus Receive(ResponseHandler responseHandler);

        /// <summary>
        /// Stops a running online measurement. The stop sequence is sent only while receiving, so a
        /// second call does nothing.
        /// </summary>
        public void Stop()
        {
            if (IsReceiving())
            {
                SendStopSequence();
                m_isReceiving = false;
            }
        }

        public bool IsConnected()
        {
            return m_isConnected;
        }

        public bool IsReceiving()
        {
            return m_isReceiving;
        }
    }
}
