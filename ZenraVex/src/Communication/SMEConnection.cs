/*
 * Drives an SME device through an FTDI D2XX handle: opening, command exchange, continuous
 * reception, and loading an S19 file through the device's bootloader. Open must succeed first,
 * because Send, SendLanguageFile and Close all check IsConnected. Open finds the device by serial
 * number, requires protocol version 1 and widens the read timeout by the device's transmission
 * rate. Send purges the buffers and writes the command and its parameter bytes. It then either
 * reads the reply at once through Receive or hands a continuous handler to a background thread;
 * while IsReceiving is true, Send returns BUSY_ERROR. Ordinary reads share m_receiveBuffer, so
 * handlers get bytes that the next read overwrites.
 */
using System;
using System.IO;
using System.Threading;
using ZenraVex.Utilities;
using ZenraVex.DataClasses;

namespace ZenraVex.Communication
{
    public class SMEConnection: Connection
    {
        /// <summary>
        /// The version properties report 0 while not connected; Open fills them from
        /// CommandGetVersion.
        /// </summary>
        public int majorVersion
        {
            get
            {
                if (IsConnected())
                    return m_major;
                else
                    return 0;
            }
        }

        public int minorVersion
        {
            get
            {
                if (IsConnected())
                    return m_minor;
                else
                    return 0;
            }
        }

        public int protocolVersion
        {
            get
            {
                if (IsConnected())
                    return m_protocol;
                else
                    return 0;
            }
        }

        /// <summary>
        /// Passes an expected transmission rate of 0, so the read timeout is set from the device's
        /// own rate alone.
        /// </summary>
        public ConnectionStatus Open(DeviceInfo deviceInfo)
        {
            return Open(deviceInfo, 0);
        }
        
        public override ConnectionStatus Open(DeviceInfo deviceInfo, uint expectedTransmissionRate)
        {
            // Opening while already connected, or opening a non-SME device, fails before any
            // handle is touched.
            if (IsConnected() || deviceInfo.Device != DeviceInfo.DeviceType.SME)
                return ConnectionStatus.CONNECTION_ERROR;
            
            Connection.OnlineStatusMessage(StringLoader.getInstance().LoadString("KEY_SME_SHORT") + ": "+ StringLoader.getInstance().LoadString("KEY_COM_OPEN"));
            FT_STATUS status = FT_STATUS.FT_OTHER_ERROR;
            unsafe  
            {
                // fixed pins the serial number bytes so FT_OpenEx gets a stable pointer for the
                // duration of the call.
                fixed(byte* serialNumber = deviceInfo.SMEDeviceInfo.FTDIDeviceInfo.serialNumber) 
                    status = FTD2XX.FT_OpenEx(serialNumber, (uint)FT_OPEN_TYPE.FT_OPEN_BY_SERIAL_NUMBER, out m_hComm);
            }
            if (status != FT_STATUS.FT_OK)
            {
                OnlineStatusMessage("");
                return ConnectionStatus.CONNECTION_ERROR;
            }

            // m_isConnected is set before any command is sent, ahead of the steps that call Close
            // and Send, both of which first check IsConnected.
            m_isConnected = true;
           
            // D2XX timeouts are in milliseconds; read and write both start at m_minTimeout (10000)
            // for the version and rate queries.
            status = FTD2XX.FT_SetTimeouts(m_hComm, m_minTimeout, m_minTimeout);
            if (status != FT_STATUS.FT_OK)
            {
                Close();
                return ConnectionStatus.CONNECTION_ERROR;             
            }
            #region communication_version
            CommandGetVersion cmdGetVersion = new CommandGetVersion();
            if (Send(cmdGetVersion) != ConnectionStatus.OK)
            {
                Close();
                return ConnectionStatus.CONNECTION_ERROR;
            }
            // Only protocol version 1 is accepted. Any other version closes the handle and is
            // reported as PROTOCOL_ERROR rather than CONNECTION_ERROR.
            if (cmdGetVersion.protocol != 1)
            {
                Close();
                return ConnectionStatus.PROTOCOL_ERROR;
            }
            m_major = cmdGetVersion.major;
            m_minor = cmdGetVersion.minor;
            m_protocol = cmdGetVersion.protocol;
            #endregion
            #region transmission_rate
            CommandGetTransmissionRate cmdGetTransmissionRate = new CommandGetTransmissionRate();
            if (Send(cmdGetTransmissionRate) != ConnectionStatus.OK)
            {
                Close();
                return ConnectionStatus.CONNECTION_ERROR;
            }
            // The read timeout is m_minTimeout plus the larger of the caller's expected rate and
            // the device's rate. E.g. a device rate of 2000 with expected 0 gives a read timeout
            // of 12000, while the write timeout stays 10000.
            if (expectedTransmissionRate < (uint)cmdGetTransmissionRate.transmissionRate)
                expectedTransmissionRate = (uint)cmdGetTransmissionRate.transmissionRate;
            status = FTD2XX.FT_SetTimeouts(m_hComm, m_minTimeout + expectedTransmissionRate, m_minTimeout);
            if (status != FT_STATUS.FT_OK)
            {
                Close();
                return ConnectionStatus.CONNECTION_ERROR;
            }
            #endregion
            #region write last used device to settings
            // The device's identification is stored and the settings are serialized only after
            // every check has passed.
            BasicSettings.getInstance().LastUsedDeviceName = deviceInfo.GetIdentification();
            BasicSettings.SerializeObject(BasicSettings.getInstance());
            #endregion

            Connection.OnlineStatusMessage(StringLoader.getInstance().LoadString("KEY_SME_SHORT") + ": "+StringLoader.getInstance().LoadString("KEY_COM_CONNECTED"));
            return ConnectionStatus.OK;
        }
        
        /// <summary>
        /// Stops any running reception before closing the handle; the status message is cleared
        /// even when nothing was open.
        /// </summary>
        public override void Close()
        {
            if (IsConnected())
            {
                Connection.OnlineStatusMessage(StringLoader.getInstance().LoadString("KEY_SME_SHORT") + ": " + StringLoader.getInstance().LoadString("KEY_COM_CLOSE"));
                if (IsReceiving())
                    Stop();
                FT_STATUS status = FTD2XX.FT_Close(m_hComm);
                m_isConnected = false;
            }
            Connection.OnlineStatusMessage("");
        }

        public ConnectionStatus Send(SMECommand cmd)
        {
            ConnectionStatus status;

            if (!IsConnected())
                return ConnectionStatus.CONNECTION_ERROR;

            if (IsReceiving())
                return ConnectionStatus.BUSY_ERROR;

            // Purging both directions first discards stale bytes so they cannot be read as the
            // reply to this command.
            FT_STATUS ftStatus = FTD2XX.FT_Purge(m_hComm, (uint)FT_PURGE.FT_PURGE_RX | (uint)FT_PURGE.FT_PURGE_TX);
            if (ftStatus != FT_STATUS.FT_OK)
                return ConnectionStatus.CONNECTION_ERROR;

            // For a continuous handler the thread object is created here but started only after
            // both writes succeed.
            if (cmd.responseHandler is ContinuousResponseHandler)
            {
                Connection.OnlineStatusMessage(StringLoader.getInstance().LoadString("KEY_SME_SHORT") + ": " + StringLoader.getInstance().LoadString("KEY_ONLINE_RECEIVE"));
                m_receiveThread = new Thread(this.ReceiveThread);
            }
            else
            {
                Connection.OnlineStatusMessage(StringLoader.getInstance().LoadString("KEY_SME_SHORT") + ": " + StringLoader.getInstance().LoadString("KEY_RECEIVE"));
            }
            
            status = SendSequence(cmd.sendSeq);
            if (status != ConnectionStatus.OK)
                return ConnectionStatus.CONNECTION_ERROR;

            // Parameter bytes, when present, go out as a second write after the command bytes.
            if (cmd.parameterData != null && cmd.parameterData.Count > 0)
            {
                status = SendSequence(cmd.parameterData.ToArray());
                if (status != ConnectionStatus.OK)
                    return ConnectionStatus.CONNECTION_ERROR;
            }

            // Continuous reception returns OK at once; m_isReceiving and m_responseHandler are set
            // before Start so ReceiveThread finds its handler. Any other handler blocks in Receive
            // until the reply is read or a read times out.
            if (cmd.responseHandler is ContinuousResponseHandler)
            {
                m_isReceiving = true;
                m_responseHandler = (ContinuousResponseHandler)cmd.responseHandler;
                m_receiveThread.Start();
                return ConnectionStatus.OK;
            }

            return Receive(cmd.responseHandler);
        }
        
        /// <summary>
        /// Returns CONNECTION_ERROR without device traffic when the file cannot be loaded or yields
        /// no accepted data records. Each later step runs only while status is OK. Once the file
        /// has loaded, the reset is always sent.
        /// </summary>
        public override ConnectionStatus SendLanguageFile(string filePath)
        {
            ConnectionStatus status;
            int numLines;

            if (!IsConnected())
                return ConnectionStatus.CONNECTION_ERROR;

            if (IsReceiving())
                return ConnectionStatus.BUSY_ERROR;
            
            numLines = LoadS19File(filePath);
            status = ConnectionStatus.CONNECTION_ERROR;
            if (numLines > 0)
            {
                Connection.OnlineStatusMessage(StringLoader.getInstance().LoadString("KEY_SME_SHORT") + ": " + StringLoader.getInstance().LoadString("KEY_SEND") + " " + filePath);
                FTD2XX.FT_Purge(m_hComm, (uint)FT_PURGE.FT_PURGE_RX | (uint)FT_PURGE.FT_PURGE_TX);
                // Boot Request
                status = SendSequence(new byte[] {0x42 ,0x19 ,0x62});
                if (status == ConnectionStatus.OK)
                    status = ReceiveBootloader();

                // Erase App
                if (status == ConnectionStatus.OK)
                {
                    // Each erase step expects exactly one byte back, 0x4A. A different byte gives
                    // PROTOCOL_ERROR; a missing byte gives CONNECTION_ERROR.
                    if ((status = SendSequence(new byte[] { 0xFF, 0x10, 0x80, 0x01 })) == ConnectionStatus.OK)
                        status = ReceiveAnswer(new byte[] { 0x4A });
                }
                // Erase Offset
                if (status == ConnectionStatus.OK)
                {
                    if ((status = SendSequence(new byte[] { 0xFF, 0x12, 0x00, 0x01 })) == ConnectionStatus.OK)
                        status = ReceiveAnswer(new byte[] { 0x4A });
                }
                // Erase Linear
                if (status == ConnectionStatus.OK)
                {
                    if ((status = SendSequence(new byte[] { 0xFF, 0x14, 0x00, 0x01 })) == ConnectionStatus.OK)
                        status = ReceiveAnswer(new byte[] { 0x4A });
                }
                // Erase Cal
                if (status == ConnectionStatus.OK)
                {
                    if ((status = SendSequence(new byte[] { 0xFF, 0x16, 0x00, 0x01 })) == ConnectionStatus.OK)
                        status = ReceiveAnswer(new byte[] { 0x4A });
                }

                // Writes the image in blocks of at most 64 bytes: a length byte, the 16-bit target
                // address high byte first, 0x02, then the data. With BUFFER_LEN 1920 this makes 30
                // blocks, the first at 0x1080 (0x10, 0x80) and the second at 0x10C0. The device
                // must answer with the block's byte sum followed by 0x4A.
                int offset = 0;
                while (status == ConnectionStatus.OK && offset < S19_buffer.Length)
                {
                    byte icWriteLen = (byte)Math.Min(64, S19_buffer.Length - offset);
                    byte[] seq1 = new byte[4 + icWriteLen];
                    Array.Copy(S19_buffer, offset, seq1, 4, icWriteLen);
                    // The checksum covers only the data bytes, not the four header bytes.
                    byte[] checkSumBase = new byte[icWriteLen];
                    Array.Copy(seq1, 4, checkSumBase, 0, icWriteLen);
                    seq1[0] = icWriteLen;
                    seq1[1] = (byte)(((ADR_BEGINN+offset) >> 8) & 0xff);
                    seq1[2] = (byte)((ADR_BEGINN + offset) & 0xff);
                    seq1[3] = 0x02;
                    offset += icWriteLen;

                    if ((status = SendSequence(seq1)) == ConnectionStatus.OK)
                        status = ReceiveAnswer(new byte[] { BuildSMEChecksum(checkSumBase), 0x4A });
                }

                // Reads the image back in requests of at most 255 bytes; 1920 gives seven requests
                // of 255 and one of 135. Each 4-byte request ends in 0x03, and the expected answer
                // is the same slice of S19_buffer followed by 0x4A.
                offset = 0;
                while (status == ConnectionStatus.OK && offset < S19_buffer.Length)
                {
                    byte icWriteLen = (byte)Math.Min(255, S19_buffer.Length - offset);
                    byte[] seq1 = new byte[1 + icWriteLen];
                    Array.Copy(S19_buffer, offset, seq1, 0, icWriteLen);
                    seq1[seq1.Length-1] = 0x4A;
                    byte[] seq2 = new byte[4];
                    seq2[0] = icWriteLen;
                    seq2[1] = (byte)(((ADR_BEGINN + offset) >> 8) & 0xff);
                    seq2[2] = (byte)((ADR_BEGINN + offset) & 0xff);
                    seq2[3] = 0x03;
                    offset += icWriteLen;

                    if ((status = SendSequence(seq2)) == ConnectionStatus.OK)
                        status = ReceiveAnswer(seq1);
                }

                // Send reset command

                FTD2XX.FT_Purge(m_hComm, (uint)FT_PURGE.FT_PURGE_RX | (uint)FT_PURGE.FT_PURGE_TX);
                Connection.OnlineStatusMessage(StringLoader.getInstance().LoadString("KEY_SME_SHORT") + ": " + StringLoader.getInstance().LoadString("KEY_SEND") + " " + StringLoader.getInstance().LoadString("KEY_RESET"));
                // The reset request is 0xFF, two zero bytes, then 0x07, sent after purging so
                // earlier replies do not linger.
                byte[] seq = new byte[4];
                seq[0] = 0xFF;
                seq[3] = 0x07;

                // The reset is sent even after a failure. Its result replaces status only when
                // everything before it succeeded, so the first error is the one reported.
                ConnectionStatus resetStatus = SendSequence(seq);
                if (status == ConnectionStatus.OK)
                    status = resetStatus;
            }
            return status;
        }

        /// <summary>
        /// Does nothing once m_hasSentStopSeq is set, and sets the flag even when nothing was
        /// receiving. While receiving, it writes the handler's stop sequence, then Join waits for
        /// ReceiveThread to leave its loop. That needs the handler to report hasStopped or a reply
        /// to fail.
        /// </summary>
        public override void SendStopSequence()
        {
            if (m_hasSentStopSeq)
                return;
            if (IsReceiving())
            {
                SendSequence(m_responseHandler.stopSeq);
                if (m_receiveThread != null)
                {
                    m_receiveThread.Join();
                    m_receiveThread = null;
                }
            }
            m_hasSentStopSeq = true;
        }

        /// <summary>
        /// A partial write counts as failure: FT_Write must accept the whole array.
        /// </summary>
        private ConnectionStatus SendSequence(byte[] sendSeq)
        {
            {
                FT_STATUS status;
                uint numBytesWritten;
                unsafe
                {
                    #pragma warning disable 0675
                    fixed (byte* intPtrSendSeq = sendSeq)
                    {
                        status = FTD2XX.FT_Write(m_hComm, intPtrSendSeq, (uint)sendSeq.Length, out numBytesWritten);
                    }
#pragma warning restore 0675
                }
                if (status != FT_STATUS.FT_OK || numBytesWritten != sendSeq.Length)
                    return ConnectionStatus.CONNECTION_ERROR;
                return ConnectionStatus.OK;
            }
        }
        
        /// <summary>
        /// Only SMEResponseHandler instances are accepted; any other handler gives PROTOCOL_ERROR
        /// without reading.
        /// </summary>
        protected override ConnectionStatus Receive(ResponseHandler responseHandler)
        {
            SMEResponseHandler handler = null;
            if (responseHandler is SMEResponseHandler)
                handler = (SMEResponseHandler)responseHandler;
            else
                return ConnectionStatus.PROTOCOL_ERROR;

            uint seqLen = handler.GetFirstSeqLen();
            ConnectionStatus status = ReceiveSequence(seqLen);
            if (status != ConnectionStatus.OK)
                return status;
            status = handler.HandleFirstSeq(m_receiveBuffer);
             
            // If the handler rejects the sequence, the loop resynchronizes by reading one byte at
            // a time and sliding a window of seqLen bytes through m_receiveBufferTemp. Example
            // with seqLen 14: b0..b13 is rejected, b14 arrives and the window becomes b1..b14,
            // then b2..b15, until the handler accepts or a read times out.
            bool firstByteSaved = true;
            while (status != ConnectionStatus.OK && ReceiveSequence(1) == ConnectionStatus.OK)
            {
                // The first pass copies from the original sequence in m_receiveBuffer, whose byte
                // 0 the one-byte read has just replaced with the new byte. Later passes shift the
                // window in place and append that new byte at the end.
                for (int i = 1; i < seqLen; i++)
                {
                    if (firstByteSaved)
                        m_receiveBufferTemp[i - 1] = m_receiveBuffer[i];
                    else
                        m_receiveBufferTemp[i - 1] = m_receiveBufferTemp[i];
                }
                firstByteSaved = false;
                m_receiveBufferTemp[seqLen - 1] = m_receiveBuffer[0];
                status = handler.HandleFirstSeq(m_receiveBufferTemp);
            }

            // When the loop ended on a failed read, the handler's last rejection status is what is
            // returned.
            if (status != ConnectionStatus.OK)
                return status;

            // A second length of 0 means the reply has no second part.
            seqLen = handler.GetSecondSeqLen();
            
            if (seqLen > 0)
            {
                // Sequences that fit the 32 KiB buffer are read in one go and get the same
                // byte-by-byte resynchronization as the first sequence.
                if (seqLen <= m_receiveBuffer.Length)
                {
                    status = ReceiveSequence(seqLen);
                    if (status != ConnectionStatus.OK)
                        return status;
                    status = handler.HandleSecondSeq(m_receiveBuffer);

                    firstByteSaved = true;
                    while (status != ConnectionStatus.OK && ReceiveSequence(1) == ConnectionStatus.OK)
                    {
                        for (int i = 1; i < seqLen; i++)
                        {
                            if (firstByteSaved)
                                m_receiveBufferTemp[i - 1] = m_receiveBuffer[i];
                            else
                                m_receiveBufferTemp[i - 1] = m_receiveBufferTemp[i];
                        }
                        firstByteSaved = false;
                        m_receiveBufferTemp[seqLen - 1] = m_receiveBuffer[0];
                        status = handler.HandleSecondSeq(m_receiveBufferTemp);
                    }

                    if (status != ConnectionStatus.OK)
                        return status;
                }
                else
                {
                    // Longer sequences are read in buffer-sized chunks into a new array and
                    // checked once, without resynchronization; e.g. 70000 bytes give two chunks of
                    // 32768 and a remainder of 4464.
                    byte[] data = new byte[seqLen];

                    uint numCycles = seqLen / (uint)m_receiveBuffer.Length;
                    uint remainder = seqLen % (uint)m_receiveBuffer.Length;
                    int offset = 0;
                    for (uint cycle = 0; cycle < numCycles; cycle++)
                    {
                        status = ReceiveSequence((uint)m_receiveBuffer.Length);
                        if (status != ConnectionStatus.OK)
                            return status;
                        Array.Copy(m_receiveBuffer, 0, data, offset, m_receiveBuffer.Length);
                        offset += m_receiveBuffer.Length;
                    }
                    if (remainder > 0)
                    {
                        status = ReceiveSequence(remainder);
                        if (status != ConnectionStatus.OK)
                            return status;
                        Array.Copy(m_receiveBuffer, 0, data, offset, remainder);
                    }
					status = handler.HandleSecondSeq(data);
                    if (status != ConnectionStatus.OK)
                        return status;
                }
            }
            // A dot is reported as progress after every complete reply.
            Connection.OnlineStatusMessage(".");
            return ConnectionStatus.OK;
        }

        /// <summary>
        /// Reads up to 90 single bytes, collecting those from 32 to 127 as text until it contains
        /// "Bootloader", then purges whatever follows. A failed read gives CONNECTION_ERROR; 90
        /// bytes without the text give PROTOCOL_ERROR.
        /// </summary>
        private ConnectionStatus ReceiveBootloader()
        {
            FT_STATUS status;
            uint numBytesRead;
            bool foundBootloader = false;
            ConnectionStatus conStatus = ConnectionStatus.OK;
            string receiveText = "";
            unsafe
            {
                #pragma warning disable 0675
                fixed (byte* intPtrRecBuff = m_receiveBuffer)
                {
                    for (int i = 0; i < 90 && !foundBootloader && conStatus == ConnectionStatus.OK; i++)
                    {
                        status = FTD2XX.FT_Read(m_hComm, intPtrRecBuff, 1, out numBytesRead);

                        if (status != FT_STATUS.FT_OK || numBytesRead != 1)
                            conStatus = ConnectionStatus.CONNECTION_ERROR;
                        else if (m_receiveBuffer[0] >= ' ' && m_receiveBuffer[0] < 128)
                        {
                            receiveText += (char)m_receiveBuffer[0];
                            if (receiveText.Contains("Bootloader"))
                            {
                                foundBootloader = true;
                                FTD2XX.FT_Purge(m_hComm, (uint)FT_PURGE.FT_PURGE_RX | (uint)FT_PURGE.FT_PURGE_TX);
                            }
                        }
                    }
                }
                #pragma warning restore 0675
            }
            if (!foundBootloader && conStatus == ConnectionStatus.OK)
                conStatus = ConnectionStatus.PROTOCOL_ERROR;
            

            return conStatus;
        }

        /// <summary>
        /// Reads exactly answer.Length bytes and compares them in order. The first mismatch gives
        /// PROTOCOL_ERROR and a short read gives CONNECTION_ERROR. answer must fit the 32 KiB
        /// receive buffer; the largest used here is 256 bytes.
        /// </summary>
        private ConnectionStatus ReceiveAnswer(byte[] answer)
        {
            FT_STATUS status;
            uint numBytesRead;
            ConnectionStatus conStatus = ConnectionStatus.OK;
            unsafe
            {
                #pragma warning disable 0675
                fixed (byte* intPtrRecBuff = m_receiveBuffer)
                {
                    status = FTD2XX.FT_Read(m_hComm, intPtrRecBuff, (uint)answer.Length, out numBytesRead);

                    if (status != FT_STATUS.FT_OK || numBytesRead!= answer.Length)
                        conStatus = ConnectionStatus.CONNECTION_ERROR;
                    else
                    {
                        for (int i = 0; i < answer.Length && conStatus == ConnectionStatus.OK; i++)
                        {
                            if (m_receiveBuffer[i] != answer[i])
                                conStatus = ConnectionStatus.PROTOCOL_ERROR;
                        }
                        // The progress dot follows every complete read, whether or not the bytes
                        // matched.
                        Connection.OnlineStatusMessage(".");
                    }
                }
                #pragma warning restore 0675
            }
            return conStatus;
        }


        /// <summary>
        /// Reads exactly len bytes into m_receiveBuffer from index 0; fewer bytes within the read
        /// timeout are a CONNECTION_ERROR.
        /// </summary>
        private ConnectionStatus ReceiveSequence(uint len)
        {
            FT_STATUS status;
            uint numBytesRead;
            unsafe
            {
                // len must not exceed m_receiveBuffer.Length; Receive splits longer second
                // sequences into chunks.
                fixed (byte* intPtrRecBuff = m_receiveBuffer)
                    status = FTD2XX.FT_Read(m_hComm, intPtrRecBuff, len, out numBytesRead);
            }
            if (status != FT_STATUS.FT_OK || numBytesRead != len)
                return ConnectionStatus.CONNECTION_ERROR;
            return ConnectionStatus.OK;
        }

        /// <summary>
        /// Runs on the thread Send starts for a continuous handler, calling Receive for one reply
        /// after another until the handler reports hasStopped. The first failed reply calls
        /// HandleError and ends the loop.
        /// </summary>
        private void ReceiveThread()
        {
            while (m_responseHandler != null)
            {
                if (Receive(m_responseHandler) == ConnectionStatus.OK)
                {
                    if (m_responseHandler.hasStopped)
                        break;
                }
                else
                {
                    m_responseHandler.HandleError();
                    break;
                }
            }
        }

        /// <summary>
        /// Sums all bytes modulo 256 through byte wrap-around, e.g. 0xF0 + 0x20 gives 0x10.
        /// </summary>
        private byte BuildSMEChecksum(byte[] data)
        {
            byte checksum = 0;
            for (int i = 0; i < data.Length; i++)
            {
                checksum += data[i];
            }
            return checksum;
        }

        /// <summary>
        /// Parses a Motorola S-record file into S19_buffer and returns the number of accepted data
        /// records. It returns 0 on any failure: a line not starting with 'S', a wrong record
        /// checksum, or any exception such as a missing file, bad hex digits or an empty line.
        /// </summary>
        private int LoadS19File(string file)
        {
            int numLines = 0;
            try
            {
                // Zeroing first means addresses the file does not cover are sent as 0.
                for (int i = 0; i < BUFFER_LEN; i++)
                    S19_buffer[i] = 0;

                string[] s19_lines = File.ReadAllLines(file);
                foreach (string s19 in s19_lines)
                {
                    uint address = 0;
                    byte numBytes = 0;
                    byte dataStartIndx = 0;
                    byte checksum = 0;
                    if (s19[0] != 'S')
                    {
                        numLines = 0;
                        break;
                    }

                    if (s19.Length >= 4)
                    {
                        numBytes = Byte.Parse(s19.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
                        checksum += numBytes;
                    }

                    // Only S1, S2 and S3 set a data start. For any other type dataStartIndx stays
                    // 0, so the record is neither stored, checked nor counted.
                    switch (s19[1])
                    {
                        case '1':
                            address = UInt32.Parse(s19.Substring(4, 4), System.Globalization.NumberStyles.HexNumber);
                            dataStartIndx = 8;
                            break;
                        case '2':
                            address = UInt32.Parse(s19.Substring(4, 6), System.Globalization.NumberStyles.HexNumber);
                            dataStartIndx = 10;
                            break;
                        case '3':
                            address = UInt32.Parse(s19.Substring(4, 8), System.Globalization.NumberStyles.HexNumber);
                            dataStartIndx = 12;
                            break;
                        case '4':   // Reserved
                            break;
                        case '5':   // Count of records
                            break;
                        case '6':   // Count of records
                            break;
                        case '7':   // 32-bit start address
                            break;
                        case '8':   // 24-bit start address
                            break;
                        case '9':   // 16-bit start address
                            break;
                    }
                    // The record checksum sums the count, every address byte, the data and the
                    // checksum byte itself; the total must be 0xFF modulo 256.
                    checksum += (byte)((address >> 24) & 0xff);
                    checksum += (byte)((address >> 16) & 0xff);
                    checksum += (byte)((address >> 8) & 0xff);
                    checksum += (byte)(address & 0xff);

                    if (dataStartIndx > 0 && numBytes > dataStartIndx)
                    {
                        // Each byte lands at its address minus ADR_BEGINN; bytes outside 0x1080 to
                        // 0x17FF are still summed but not stored.
                        int s19_index = (int)address - ADR_BEGINN;
                        // Data characters end where the checksum pair begins, at (count + 1) * 2.
                        // E.g. an S1 record with count 0x13 has data in characters 8 to 39 and its
                        // checksum at 40.
                        for (; dataStartIndx < (numBytes + 1) * 2 && dataStartIndx < s19.Length - 2; dataStartIndx += 2)
                        {
                            byte curByte = Byte.Parse(s19.Substring(dataStartIndx, 2), System.Globalization.NumberStyles.HexNumber);
                            checksum += curByte;
                            if (s19_index >= 0 && s19_index < S19_buffer.Length)
                                S19_buffer[s19_index] = curByte;
                            s19_index++;
                        }
                        checksum += Byte.Parse(s19.Substring(dataStartIndx, 2), System.Globalization.NumberStyles.HexNumber);
                        if (checksum != 255)
                        {
                            numLines = 0;
                            break;
                        }

                        numLines++;
                    }

                }
            }
            catch (Exception)
            {
                numLines = 0;
            }
            return numLines;
        }

        /// <summary>
        /// Image of device addresses 0x1080 to 0x17FF, filled by LoadS19File and sent by
        /// SendLanguageFile.
        /// </summary>
        private byte[] S19_buffer = new byte[BUFFER_LEN];
        
        /// <summary>
        /// m_receiveBuffer takes every read; m_receiveBufferTemp holds the sliding window used when
        /// a handler rejects a sequence.
        /// </summary>
        private byte[] m_receiveBuffer = new byte[32*1024];
        private byte[] m_receiveBufferTemp = new byte[32 * 1024];

        /// <summary>
        /// Set by Send for continuous reception, and read by ReceiveThread and SendStopSequence.
        /// </summary>
        private ContinuousResponseHandler m_responseHandler;

        private Thread m_receiveThread = null;

        /// <summary>
        /// Base read and write timeout, in milliseconds, passed to FT_SetTimeouts.
        /// </summary>
        private const uint m_minTimeout = 10000;

        /// <summary>
        /// ADR_BEGINN is the device address of S19_buffer[0] and the base of the addresses in the
        /// write and read-back headers; BUFFER_LEN fixes the image size.
        /// </summary>
        private const int ADR_BEGINN   = 0x1080;
        private const int BUFFER_LEN   = 1920;
        /// <summary>
        /// Handle from FT_OpenEx, used by every D2XX call until Close.
        /// </summary>
        private UIntPtr m_hComm;

        private int m_major;
        private int m_minor;
        private int m_protocol;



        public SMEConnection()
        {}
    }
}
