/*
 * Talks to an FCU through an FTDI D2XX handle using a protocol of one-letter requests and
 * fixed-size answers. Open finds the device by serial number, stores the handle in m_hComm and
 * sets the read and write timeouts. Receive and Send build their requests and pass them to
 * Exchange. Exchange purges the buffers, writes the request, reads the whole answer and checks the
 * echoed letter. m_isConnected is the shared state: Exchange refuses to run without it, and Close
 * releases the handle only once.
 */
using System;

namespace ZenraVex.Communication
{
    /// <summary>
    /// Connection to an FCU over an FTDI D2XX handle. The FCU holds a product code and a factor:
    ///   read:  'R'                          -> 'R', product code (4), factor (float 4)
    ///   write: 'W', product code (4), factor (float 4) -> 'W'
    /// Numbers are big-endian like those of the SME. An FCU that does not answer within the read
    /// timeout gives CONNECTION_ERROR_FCU_NO_ANSWER.
    /// </summary>
    public class FCUConnection
    {
        /// <summary>
        /// Read and write timeout in milliseconds, passed to FT_SetTimeouts; a read that has fewer
        /// bytes when it runs out is reported as no answer.
        /// </summary>
        private const uint m_timeout = 1000;
        /// <summary>
        /// Bytes after the letter: product code (4) plus factor (4).
        /// </summary>
        private const int m_valuesLength = 8;

        private UIntPtr m_hComm;
        private bool m_isConnected;

        public ConnectionStatus Open(DeviceInfo deviceInfo)
        {
            // A second Open on a connected instance is refused, so the handle it already holds is
            // not overwritten.
            if (m_isConnected || deviceInfo.Device != DeviceInfo.DeviceType.FCU)
                return ConnectionStatus.CONNECTION_ERROR;
            FT_STATUS status;
            unsafe
            {
                fixed (byte* serialNumber = deviceInfo.FCUDeviceInfo.FTDIDeviceInfo.serialNumber)
                    status = FTD2XX.FT_OpenEx(serialNumber, (uint)FT_OPEN_TYPE.FT_OPEN_BY_SERIAL_NUMBER, out m_hComm);
            }
            if (status != FT_STATUS.FT_OK)
                return ConnectionStatus.CONNECTION_ERROR;
            // Set before FT_SetTimeouts so that Close, on the failure path just below, really
            // closes the handle that was just opened.
            m_isConnected = true;
            if (FTD2XX.FT_SetTimeouts(m_hComm, m_timeout, m_timeout) != FT_STATUS.FT_OK)
            {
                Close();
                return ConnectionStatus.CONNECTION_ERROR;
            }
            return ConnectionStatus.OK;
        }

        public ConnectionStatus Receive(out uint productCode, out float factor)
        {
            // Both outputs stay zero on any failure.
            productCode = 0;
            factor = 0;
            byte[] answer = new byte[1 + m_valuesLength];
            ConnectionStatus status = Exchange(new byte[] { (byte)'R' }, answer);
            if (status != ConnectionStatus.OK)
                return status;
            // Big-endian assembly: the bytes 00 01 02 03 give 0x00010203 = 66051.
            productCode = (uint)answer[1] << 24 | (uint)answer[2] << 16 | (uint)answer[3] << 8 | answer[4];
            factor = (float)ConversionHelper.ConvertToDouble(answer, 5);
            return ConnectionStatus.OK;
        }

        public ConnectionStatus Send(uint productCode, float factor)
        {
            byte[] request = new byte[1 + m_valuesLength];
            request[0] = (byte)'W';
            // For i = 0 the shift is 24, so the highest byte goes first, the same order Receive
            // reads.
            for (int i = 0; i < 4; i++)
                request[1 + i] = (byte)(productCode >> (24 - 8 * i));
            byte[] factorBytes = BitConverter.GetBytes(factor);
            // BitConverter gives machine byte order; reversing on little-endian hosts makes the
            // float big-endian.
            if (BitConverter.IsLittleEndian)
                Array.Reverse(factorBytes);
            Array.Copy(factorBytes, 0, request, 5, ConversionHelper.floatLength);
            // The FCU answers a write with the single letter 'W' and nothing else.
            return Exchange(request, new byte[1]);
        }

        public void Close()
        {
            if (m_isConnected)
            {
                FTD2XX.FT_Close(m_hComm);
                m_isConnected = false;
            }
        }

        /// <summary>
        /// Writes the request and reads answer.Length bytes, of which the first must repeat the
        /// request's letter.
        /// </summary>
        private ConnectionStatus Exchange(byte[] request, byte[] answer)
        {
            if (!m_isConnected)
                return ConnectionStatus.CONNECTION_ERROR;
            // Purging both directions drops stale bytes, so an old reply is not read as this
            // answer. If the purge fails, the write is skipped and the check below returns
            // CONNECTION_ERROR.
            FT_STATUS status = FTD2XX.FT_Purge(m_hComm, (uint)FT_PURGE.FT_PURGE_RX | (uint)FT_PURGE.FT_PURGE_TX);
            uint count = 0;
            unsafe
            {
                fixed (byte* requestPtr = request)
                {
                    if (status == FT_STATUS.FT_OK)
                        status = FTD2XX.FT_Write(m_hComm, requestPtr, (uint)request.Length, out count);
                    if (status != FT_STATUS.FT_OK || count != request.Length)
                        return ConnectionStatus.CONNECTION_ERROR;
                }
                fixed (byte* answerPtr = answer)
                    status = FTD2XX.FT_Read(m_hComm, answerPtr, (uint)answer.Length, out count);
            }
            if (status != FT_STATUS.FT_OK)
                return ConnectionStatus.CONNECTION_ERROR;
            // A short read means the timeout ran out before the whole answer arrived.
            if (count < answer.Length)
                return ConnectionStatus.CONNECTION_ERROR_FCU_NO_ANSWER;
            // The first byte must echo the request letter, e.g. 'R' for Receive; any other byte is
            // a protocol error.
            return answer[0] == request[0] ? ConnectionStatus.OK : ConnectionStatus.PROTOCOL_ERROR;
        }
    }
}
