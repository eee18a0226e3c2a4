using System;
using ZenraVex.Utilities;

namespace ZenraVex.Communication
{
    /// <summary>
    /// Starts the SME's online values: 'A', length 2, 'E', '1' ("CONTINUOUS 1"); the stop sequence
    /// is the same command with '0' ("CONTINUOUS 0"). The device then sends one record per
    /// transmission interval:
    ///   "SME OV" + 4 ASCII hex digits N, then N bytes: one raw value (ConversionHelper) per active
    ///   sensor channel, input by input, pressure before temperature (the order of ChannelBuilder).
    /// After the stop sequence it ends with "SME OS0000".
    /// Each record goes to the data handler on the receive thread. The response handler is called
    /// asynchronously (BeginInvoke): OMR_UPDATE after a record, OMR_MAX_SAVE_TIME every maxDuration
    /// seconds, OMR_WRITE_TEMP_FILE every 30 s, OMR_COMPLETE after the stop and OMR_ERROR when the
    /// stream breaks.
    /// </summary>
    public class CommandOnlineMeasurement : SMECommand
    {
        public CommandOnlineMeasurement(OnlineMeasurementDataHandler dataHandler, OnlineMeasurementResponseHandler responseHandler, int transmissionRate, int maxDuration)
            : base(new byte[] { 0x41, 0x00, 0x02, 0x45 }, new InternalResponseHandler(dataHandler, responseHandler, maxDuration))
        {
            parameterData.Add((byte)'1');
        }

        private class InternalResponseHandler : ContinuousResponseHandler
        {
            private const int m_tempFileUpdateFreq_s = 30;

            private OnlineMeasurementDataHandler m_dataHandler;
            private OnlineMeasurementResponseHandler m_responseHandler;
            private TimeSpan m_maxSaveTime;
            private DateTime m_maxSaveTimeStamp;
            private DateTime m_tempFileUpdateTimeStamp;
            private IAsyncResult m_lastUpdateCall;
            private uint m_secondSeqLen;

            public InternalResponseHandler(OnlineMeasurementDataHandler dataHandler, OnlineMeasurementResponseHandler responseHandler, int maxDuration)
                : base(10, new byte[] { 0x41, 0x00, 0x02, 0x45, (byte)'0' })
            {
                m_dataHandler = dataHandler;
                m_responseHandler = responseHandler;
                m_maxSaveTime = new TimeSpan(0, 0, 0, Math.Max(1, maxDuration));
                m_maxSaveTimeStamp = BasicSettings.getInstance().IgnoreMaxMeasureTime ? DateTime.MaxValue : DateTime.Now + m_maxSaveTime;
                m_tempFileUpdateTimeStamp = DateTime.Now + new TimeSpan(0, 0, m_tempFileUpdateFreq_s);
            }

            public override ConnectionStatus HandleFirstSeq(byte[] seq)
            {
                ConnectionStatus result = base.HandleFirstSeq(seq);
                if (result != ConnectionStatus.OK)
                    return result;
                if (seq[4] != 'O' || (seq[5] != 'V' && seq[5] != 'S'))
                    return ConnectionStatus.CONNECTION_ERROR;
                if (!UInt32.TryParse(System.Text.Encoding.ASCII.GetString(seq, 6, 4), System.Globalization.NumberStyles.HexNumber, System.Globalization.NumberFormatInfo.InvariantInfo, out m_secondSeqLen))
                    return ConnectionStatus.CONNECTION_ERROR;
                if (seq[5] == 'S')
                {
                    m_secondSeqLen = 0;
                    hasStopped = true;
                    // OMR_COMPLETE comes after the last OMR_UPDATE has been handled, off the receive thread.
                    IAsyncResult lastUpdate = m_lastUpdateCall;
                    OnlineMeasurementResponseHandler handler = m_responseHandler;
                    System.Threading.ThreadPool.QueueUserWorkItem(delegate
                    {
                        if (lastUpdate != null)
                            lastUpdate.AsyncWaitHandle.WaitOne();
                        handler(OnlineMeasurementResponse.OMR_COMPLETE);
                    });
                }
                return ConnectionStatus.OK;
            }

            public override uint GetSecondSeqLen()
            {
                return m_secondSeqLen;
            }

            public override ConnectionStatus HandleSecondSeq(byte[] seq)
            {
                byte[] record = new byte[m_secondSeqLen];
                Array.Copy(seq, 0, record, 0, m_secondSeqLen);
                ConnectionStatus status = m_dataHandler(record, 0);
                if (status != ConnectionStatus.OK)
                    return status;

                if (m_lastUpdateCall == null || m_lastUpdateCall.IsCompleted)
                    m_lastUpdateCall = m_responseHandler.BeginInvoke(OnlineMeasurementResponse.OMR_UPDATE, null, null);
                if (DateTime.Now >= m_maxSaveTimeStamp)
                {
                    m_responseHandler.BeginInvoke(OnlineMeasurementResponse.OMR_MAX_SAVE_TIME, null, null);
                    m_maxSaveTimeStamp = DateTime.Now + m_maxSaveTime;
                    m_tempFileUpdateTimeStamp = DateTime.Now + new TimeSpan(0, 0, m_tempFileUpdateFreq_s);
                }
                else if (DateTime.Now >= m_tempFileUpdateTimeStamp)
                {
                    m_responseHandler.BeginInvoke(OnlineMeasurementResponse.OMR_WRITE_TEMP_FILE, null, null);
                    m_tempFileUpdateTimeStamp = DateTime.Now + new TimeSpan(0, 0, m_tempFileUpdateFreq_s);
                }
                return ConnectionStatus.OK;
            }

            public override void HandleError()
            {
                m_responseHandler.BeginInvoke(OnlineMeasurementResponse.OMR_ERROR, null, null);
            }
        }
    }
}
