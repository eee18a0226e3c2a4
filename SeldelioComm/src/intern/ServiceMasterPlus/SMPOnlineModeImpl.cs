/*
 * Runs the device's online measuring mode over a CommandChannel and turns each received packet
 * into an XML document passed to a callback. startInternal sends the start command with the
 * requested interval, reads back the interval the device will use, derives the timeouts from it
 * and starts a receive thread. That thread locks the channel while it parses channel blocks and
 * fills timestamp gaps by repeating the last value. It delivers the XML to either an
 * OnlineModeDelegate or an SMPOnlineModeStatsDelegate. The onlineModeActive flag is shared: stop
 * clears it and waits, and the thread then ends the mode with the device and reports
 * ONLINE_MODE_EXITED.
 */
using System;
using System.Text;
using System.Threading;
using System.Xml;
using Seldelio.Comm.intern;

namespace Seldelio.Comm.intern.ServiceMasterPlus
{
    public class SMPOnlineModeImpl : MarshalByRefObject, IOnlineMode, IDeviceMode, IDisposable
    {
        public SMPOnlineModeImpl(CommandChannel channel)
        {
            this.m_CommandChannel = channel;
        }

        /// <summary>
        /// Only marks the object; a running receive thread is not stopped, and later start or stop
        /// calls throw InvalidOperationException.
        /// </summary>
        public void Dispose()
        {
            this.m_disposed = true;
        }

        /// <summary>
        /// Each channel block starts with a 12-byte header. The channel number sits at offset 0 and
        /// the data length at offset 2, two bytes each, and the timestamp at offset 4 takes eight
        /// bytes. All are read with BitConverter in machine byte order.
        /// </summary>
        public const int CHANNEL_HEADER_LENGTH = 12;
        public const int CHANNEL_HEADER_OFFSET = 4;
        public const int CHANNEL_HEADER_LENGTH_OFFSET = 2;
        public const int CHANNEL_HEADER_TIMESTAMP_OFFSET = 4;
        public const int CHANNEL_HEADER_CHANNELNUMBER_OFFSET = 0;

        /// <summary>
        /// These defaults hold until startInternal sets both to 5000 ms plus twice the device
        /// interval.
        /// </summary>
        private int m_oneChannelTimeout = NO_DATA_ON_ONE_CHANNEL_TIMEOUT_MS;
        private int m_allChannelsTimeout = NO_DATA_ON_ALL_CHANNELS_ONLINEMODE_TIMEOUT_MS;
        private const int NO_DATA_ON_ONE_CHANNEL_TIMEOUT_MS = 5000;
        private const int NO_DATA_ON_ALL_CHANNELS_ONLINEMODE_TIMEOUT_MS = 5000;

        /// <summary>
        /// A measurement whose high byte equals INVALID_VALUE_HIGH_BYTE and whose low byte equals
        /// INVALID_VALUE_LOW_BYTE marks the sensor as lost.
        /// </summary>
        private const int    INVALID_VALUE_HIGH_BYTE = 0x79;
        private const int    INVALID_VALUE_LOW_BYTE = 0x18;

        private const string SM_ONLINE_DATA = "SMPOnlineData";
        private const string OBJ_VERSION_ELEMENT_NAME = "objVersion";
        private const string SM_TYPE_ELEMENT_NAME = "SMType";
        private const string CHANNELS_ELEMENT_NAME = "channels";
        private const string CHANNEL_ELEMENT_NAME = "Channel";
        private const string INPUT_TYPE_ELEMENT_NAME = "inputType";
        private const string INTERVAL_ELEMENT_NAME = "interval";
        private const string ACT_VALUES_SERIALIZED_SM_ELEMENT_NAME = "actValuesSerializedSMP";
        private const string MIN_VALUES_SERIALIZED_SM_ELEMENT_NAME = "minValuesSerializedSMP";
        private const string MAX_VALUES_SERIALIZED_SM_ELEMENT_NAME = "maxValuesSerializedSMP";
        private const string OBJ_VERSION_VALUE = "1";
        private const string SM_TYPE_VALUE = "SMP";
        private const string CHANNEL_OBJ_VERSION_VALUE = "1";
        private const string CHANNEL_SM_TYPE_VALUE = "SMP";

        private CommandChannel m_CommandChannel;    // opened communication channel in command mode

        /// <summary>
        /// Written by startInternal, stop and the receive thread; the thread's loop runs while it
        /// is true.
        /// </summary>
        private bool onlineModeActive;
        private Delegate m_onlineModeDelegate;      // callback if any packet has been received
        private Thread m_oThread;                   // thread to receive packages
        private bool m_disposed;                    // this object has been disposed
        /// <summary>
        /// The interval the device returned at start; in the gap check one interval spans
        /// m_measDataInterval * 10 timestamp units.
        /// </summary>
        private int m_measDataInterval;

        /// <summary>
        /// Indexed by channel number. Once set during a run, the channel is left out of every later
        /// XML document until a new thread reallocates the array.
        /// </summary>
        private bool[] m_invalidChannel;

        /// <summary>
        /// measurementsToHexString sets this to SENSOR_LOST. It is reset at the start of each
        /// packet and ORed into the error passed to the callback.
        /// </summary>
        private OnlineModeErrorCodeBitmask seldelioCommError;

        /// <summary>
        /// Renders one of the three values in each 6-byte record, chosen by offset: act at +0, min
        /// at +2, max at +4. Each value becomes four characters, high byte first, with each nibble
        /// mapped through hexList. For example, length 12 holds two records and gives 8 characters.
        /// </summary>
        private string measurementsToHexString(byte[] data, int offset, int length, int channelNumber)
        {
            int j = 0;
            byte[] res;
            if (length > 0)
            {
                // length / 3 * 2 gives 4 characters per 6 bytes.
                res = new byte[(length / 3) * 2];
                for (int i = 0; i < length; i += 6)
                {
                    // On the first invalid record, the whole result is replaced by the four
                    // characters of the invalid value and any records already rendered are
                    // dropped. The channel is also marked invalid.
                    if (data[offset + i + 1] == INVALID_VALUE_HIGH_BYTE && data[offset + i] == INVALID_VALUE_LOW_BYTE)
                    {
                        m_invalidChannel[channelNumber] = true;
                        seldelioCommError = OnlineModeErrorCodeBitmask.SENSOR_LOST;
                        res = new byte[4];
                        res[0] = hexList[0x7];
                        res[1] = hexList[0x9];
                        res[2] = hexList[0x1];
                        res[3] = hexList[0x8];

                        SimpleLogger.log.WriteLine(DateTime.Now.ToString("dd.MM.yyyy-HH:mm:ss.ffff") +  " received invalid value on channel {0}", channelNumber);
                        break;
                    }
                    res[j++] = hexList[data[offset + i + 1] >> 4];
                    res[j++] = hexList[data[offset + i + 1] & 0xf];
                    res[j++] = hexList[data[offset + i] >> 4];
                    res[j++] = hexList[data[offset + i] & 0xf];
                }
            }
            else
            {
                // The caller passes zero length only when a channel has hit its one-channel
                // timeout. It is reported with the same four characters and marked invalid.
                m_invalidChannel[channelNumber] = true;
                seldelioCommError = OnlineModeErrorCodeBitmask.SENSOR_LOST;
                res = new byte[4];
                res[0] = hexList[0x7];
                res[1] = hexList[0x9];
                res[2] = hexList[0x1];
                res[3] = hexList[0x8];

                SimpleLogger.log.WriteLine(DateTime.Now.ToString("dd.MM.yyyy-HH:mm:ss.ffff") + " timeout on channel {0}", channelNumber);
            }

            ASCIIEncoding enc = new ASCIIEncoding();
            return enc.GetString(res);
        }

        /// <summary>
        /// Repeats the channel's last act value numberOfValues times, in the same four-character
        /// form, to fill the values missing before a block; zero gives an empty string.
        /// </summary>
        private string generateCopiedMeasurementsString(byte data0, byte data1, uint numberOfValues)
        {
            if (numberOfValues == 0) {
                return "";
            }
            byte[] res = new byte[numberOfValues * 4];
            for (int i = 0; i < numberOfValues * 4; i += 4)
            {
                res[i] = hexList[data1 >> 4];
                res[i + 1] = hexList[data1 & 0xf];
                res[i + 2] = hexList[data0 >> 4];
                res[i + 3] = hexList[data0 & 0xf];
            }

            ASCIIEncoding enc = new ASCIIEncoding();
            return enc.GetString(res);
        }

        public static readonly byte[] hexList = {
            0x30, 0x31, 0x32, 0x33,
            0x34, 0x35, 0x36, 0x37,
            0x38, 0x39, 0x41, 0x42,
            0x43, 0x44, 0x45, 0x46
        };

        /// <summary>
        /// Runs until onlineModeActive is cleared, a read returns null while the mode is active, or
        /// a packet throws. Only the first case ends with ONLINE_MODE_EXITED; the others report
        /// DEVICE_DISCONNECTED.
        /// </summary>
        private void onlineModeReceiveThread(object oThreadParameter)
        {
            SimpleLogger.log.WriteLine("Thread started");

            bool first = false;
            OnlineModeErrorCodeBitmask commError = OnlineModeErrorCodeBitmask.NO_PROBLEM;
            byte[] data;
            DateTime lastPackageTime = System.DateTime.Now;
            DateTime startTime = System.DateTime.Now;

            uint timeElapsed = 0;
            Int64 totalBytes = 0;

            uint maxDataRate = 0;
            uint maxTime = 0;

            uint minInterval = UInt32.MaxValue;
            uint maxInterval = 0;

            SMPOnlineModeStats stats = new SMPOnlineModeStats();
            stats.averageDataRate = 0;
            stats.channelCounter = 0;
            stats.dataLength = 0;
            stats.dataRate = 0;
            stats.deltaTime = 0;
            stats.maxDataRate = 0;
            stats.maxInterval = 0;
            stats.maxTime = 0;
            stats.measurementsCounter = 0;
            stats.minInterval = 0;
            stats.runningTime = startTime.Subtract(startTime);

            // Per-channel state covers channel numbers 0 to 53, and the block check below rejects
            // larger numbers.
            UInt64[] lastTimeStamp = new UInt64[54];
            Byte[,] lastMeasData = new Byte[54, 2];
            m_invalidChannel = new bool[54];
            DateTime[] lastValidTimestamp = new DateTime[54];
            for (int i = 0; i < 54; i++)
            {
                lastTimeStamp[i] = 0;
                lastMeasData[i, 0] = 0;
                lastMeasData[i, 1] = 0;
                m_invalidChannel[i] = false;
                lastValidTimestamp[i] = startTime;
            }

            // The lock is held for the whole run, so other code locking the same channel waits
            // until the thread ends.
            lock (m_CommandChannel)
            {
                do
                {
                    //only continue online mode as long as this is the intention
                    data = SMPCmdChannelUtils.readOnlineData(m_CommandChannel);
                    // A null result is handled after this block: while the mode is still active it
                    // counts as a timeout or an unexpected answer.
                    if (data != null)
                    {
                        try
                        {
                            // The first four bytes are the device's error word, read as a UInt32
                            // further down; channel blocks start at offset 4.
                            int pos = 4;
                            uint validChannelCounter = 0;
                            uint channelCounter = 0;
                            UInt64 timestamp = 0;
                            UInt16 channelNumber = 0;
                            UInt16 dataLength = 0;
                            uint measurementsCounter = 0;
                            uint countOfMeas = 0;
                            seldelioCommError = OnlineModeErrorCodeBitmask.NO_PROBLEM;

                            XmlDocument xmlDocument = new XmlDocument();
                            XmlElement smpOnlineData = xmlDocument.CreateElement(SM_ONLINE_DATA);
                            xmlDocument.AppendChild(smpOnlineData);

                            XmlElement objVersionElement = xmlDocument.CreateElement(OBJ_VERSION_ELEMENT_NAME);
                            objVersionElement.AppendChild(xmlDocument.CreateTextNode(OBJ_VERSION_VALUE));
                            smpOnlineData.AppendChild(objVersionElement);

                            XmlElement smTypeElement = xmlDocument.CreateElement(SM_TYPE_ELEMENT_NAME);
                            smTypeElement.AppendChild(xmlDocument.CreateTextNode(SM_TYPE_VALUE));
                            smpOnlineData.AppendChild(smTypeElement);

                            XmlElement channelsElement = xmlDocument.CreateElement(CHANNELS_ELEMENT_NAME);
                            smpOnlineData.AppendChild(channelsElement);

                            if (data.Length > 4)
                            {
                                do
                                {
                                    countOfMeas = 0;
                                    timestamp = 0;
                                    // A cut-off header or a malformed block ends parsing of this
                                    // packet, but channels already added are still delivered.
                                    if (pos + CHANNEL_HEADER_LENGTH > data.Length)
                                    {
                                        SimpleLogger.log.WriteLine(DateTime.Now.ToString("dd.MM.yyyy-HH:mm:ss.ffff") + " incomplete channel header at position {0}", pos);
                                        break;
                                    }
                                    channelNumber = BitConverter.ToUInt16(data, pos);
                                    dataLength = BitConverter.ToUInt16(data, pos + CHANNEL_HEADER_LENGTH_OFFSET);
                                    // A block is accepted only if its channel number fits the
                                    // arrays, its length is a whole number of 6-byte records and
                                    // it lies within the packet.
                                    if (channelNumber >= m_invalidChannel.Length || dataLength % 6 != 0 || pos + CHANNEL_HEADER_LENGTH + dataLength > data.Length)
                                    {
                                        SimpleLogger.log.WriteLine(DateTime.Now.ToString("dd.MM.yyyy-HH:mm:ss.ffff") + " malformed channel block, channel: {0} length: {1}", channelNumber, dataLength);
                                        break;
                                    }
                                    // A lastTimeStamp of 0 means there was no earlier block, so a
                                    // channel's first block never counts as a gap.
                                    if (dataLength > 0 && m_invalidChannel[channelNumber] == false)
                                    {
                                        lastValidTimestamp[channelNumber] = System.DateTime.Now;
                                        timestamp = BitConverter.ToUInt64(data, pos + CHANNEL_HEADER_TIMESTAMP_OFFSET);
                                        // The block's first record is dated timestamp minus one
                                        // interval per record. If that lies more than one interval
                                        // after the previous timestamp, the difference divided by
                                        // the interval gives the number of missing values.
                                        // Example: interval 100, three records, timestamp 50000,
                                        // previous 44000. Then 50000 - 3000 = 47000, the gap of
                                        // 3000 exceeds 1000, and countOfMeas is 3.
                                        if (lastTimeStamp[channelNumber] > 0 && (((Int64)timestamp - (Int64)(dataLength / 6) * (Int64)(UInt32)(m_measDataInterval * 10)) - (Int64)lastTimeStamp[channelNumber]) > (Int64)(UInt32)(m_measDataInterval * 10))
                                        {
                                            countOfMeas = (UInt32)(((Int64)timestamp - (Int64)(dataLength / 6) * (Int64)(UInt32)(m_measDataInterval * 10)) - (Int64)lastTimeStamp[channelNumber]) / (UInt32)(10 * m_measDataInterval);
                                            SimpleLogger.log.WriteLine(DateTime.Now.ToString("dd.MM.yyyy-HH:mm:ss.ffff") +  " Timestamp error, channel: {0} missing: {1}ms ({2} Values) last Act: {3:x02} {4:x02}", channelNumber, (ulong)(((Int64)timestamp - (Int64)(dataLength / 6) * (Int64)(UInt32)(m_measDataInterval * 10)) - (Int64)lastTimeStamp[channelNumber]) / 10, countOfMeas, lastMeasData[channelNumber, 0], lastMeasData[channelNumber, 1]);
                                            SimpleLogger.log.WriteLine("Length: " + dataLength);
                                        }

                                        lastTimeStamp[channelNumber] = timestamp;
                                    }

                                    // pos now points at the block's records, and dataLength is
                                    // added at the end of the iteration.
                                    pos += CHANNEL_HEADER_LENGTH;

                                    // A channel appears in the document if it sent data, or if it
                                    // sent nothing for longer than m_oneChannelTimeout. In the
                                    // second case it goes through the zero-length path of
                                    // measurementsToHexString and is marked invalid.
                                    if (dataLength > 0 || (System.DateTime.Now.Subtract(lastValidTimestamp[channelNumber]).TotalMilliseconds > m_oneChannelTimeout))
                                    {
                                        if(m_invalidChannel[channelNumber] == false)
                                        {
                                            //Channel dataNode
                                            XmlElement channelElement = xmlDocument.CreateElement(CHANNEL_ELEMENT_NAME);
                                            channelsElement.AppendChild(channelElement);

                                            objVersionElement = xmlDocument.CreateElement(OBJ_VERSION_ELEMENT_NAME);
                                            objVersionElement.AppendChild(xmlDocument.CreateTextNode(CHANNEL_OBJ_VERSION_VALUE));
                                            channelElement.AppendChild(objVersionElement);

                                            smTypeElement = xmlDocument.CreateElement(SM_TYPE_ELEMENT_NAME);
                                            smTypeElement.AppendChild(xmlDocument.CreateTextNode(CHANNEL_SM_TYPE_VALUE));
                                            channelElement.AppendChild(smTypeElement);

                                            XmlElement inputTypeElement = xmlDocument.CreateElement(INPUT_TYPE_ELEMENT_NAME);
                                            inputTypeElement.AppendChild(xmlDocument.CreateTextNode(SMPCommandParameterOptions.SMPChannelMap[channelNumber]));
                                            channelElement.AppendChild(inputTypeElement);

                                            XmlElement intervalElement = xmlDocument.CreateElement(INTERVAL_ELEMENT_NAME);
                                            intervalElement.AppendChild(xmlDocument.CreateTextNode(Convert.ToString(m_measDataInterval)));
                                            channelElement.AppendChild(intervalElement);

                                            XmlElement actListElement = xmlDocument.CreateElement(ACT_VALUES_SERIALIZED_SM_ELEMENT_NAME);
                                            // Each list is the gap filler followed by the block's
                                            // values, so the receiver sees an evenly spaced
                                            // series; act, min and max get the same filler.
                                            actListElement.AppendChild(xmlDocument.CreateTextNode(generateCopiedMeasurementsString(lastMeasData[channelNumber, 0], lastMeasData[channelNumber, 1], countOfMeas) + measurementsToHexString(data, pos, dataLength, channelNumber)));
                                            channelElement.AppendChild(actListElement);

                                            XmlElement minListElement = xmlDocument.CreateElement(MIN_VALUES_SERIALIZED_SM_ELEMENT_NAME);
                                            minListElement.AppendChild(xmlDocument.CreateTextNode(generateCopiedMeasurementsString(lastMeasData[channelNumber, 0], lastMeasData[channelNumber, 1], countOfMeas) + measurementsToHexString(data, pos + 2, dataLength, channelNumber)));
                                            channelElement.AppendChild(minListElement);

                                            XmlElement maxListElement = xmlDocument.CreateElement(MAX_VALUES_SERIALIZED_SM_ELEMENT_NAME);
                                            maxListElement.AppendChild(xmlDocument.CreateTextNode(generateCopiedMeasurementsString(lastMeasData[channelNumber, 0], lastMeasData[channelNumber, 1], countOfMeas) + measurementsToHexString(data, pos + 4, dataLength, channelNumber)));
                                            channelElement.AppendChild(maxListElement);

                                            if (m_measDataInterval < minInterval)
                                            {
                                                minInterval = (uint)m_measDataInterval;
                                            }

                                            if (m_measDataInterval > maxInterval)
                                            {
                                                maxInterval = (uint)m_measDataInterval;
                                            }

                                            // Counts only the records received, not the filled
                                            // ones.
                                            measurementsCounter += (uint)(dataLength / 6);
                                            // The last record's act bytes, low then high, are kept
                                            // to fill the next gap on this channel.
                                            lastMeasData[channelNumber, 0] = data[pos + dataLength - 6];
                                            lastMeasData[channelNumber, 1] = data[pos + dataLength - 5];
                                            ++validChannelCounter;
                                        }
                                    }

                                    channelCounter++;
                                    // Skipping the records lands on the next channel header; the
                                    // loop ends when pos reaches the end of the packet.
                                    pos += dataLength;
                                } while (pos < data.Length);
                            }

                            // Combines the device error word and this packet's SENSOR_LOST flag
                            // into one bitmask.
                            commError = (OnlineModeErrorCodeBitmask)(BitConverter.ToUInt32(data, 0) | (uint)seldelioCommError);

                            // The first packet is not delivered. It only restarts the per-channel
                            // and packet clocks, so the timeouts count from the first data.
                            if (!first)
                            {
                                for (int i = 0; i < 54; ++i)
                                {
                                    lastValidTimestamp[i] = System.DateTime.Now;
                                }
                                first = true;
                                lastPackageTime = System.DateTime.Now;
                                maxInterval = 0;
                                commError &= ~OnlineModeErrorCodeBitmask.NO_DATA_FROM_DEVICE_WITHIN_INTERVAL;
                            }
                            else if (validChannelCounter > 0)
                            {
                                // The callback is stored as a plain Delegate and called according
                                // to its runtime type.
                                if (this.m_onlineModeDelegate is OnlineModeDelegate)
                                {
                                    ((OnlineModeDelegate)this.m_onlineModeDelegate)(xmlDocument.OuterXml, commError);
                                    lastPackageTime = System.DateTime.Now;
                                }
                                else if (this.m_onlineModeDelegate is SMPOnlineModeStatsDelegate) {
                                    DateTime now = System.DateTime.Now;
                                    // deltaTime is the time in milliseconds since the last
                                    // delivered packet, and maxTime ignores values of 1,000,000 ms
                                    // or more.
                                    stats.deltaTime = (UInt32)now.Subtract(lastPackageTime).TotalMilliseconds;
                                    lastPackageTime = now;
                                    stats.runningTime = now.Subtract(startTime);
                                    maxTime = ((stats.deltaTime > maxTime) && (stats.deltaTime < 1000000)) ? stats.deltaTime : maxTime;
                                    timeElapsed += stats.deltaTime;
                                    totalBytes += data.Length;

                                    // Once 10 s have accumulated, the average becomes bytes * 1000
                                    // / ms, so 120000 bytes over 12000 ms give 10000. Both sums
                                    // then restart.
                                    if (timeElapsed > 10000) //calculate each 10 seconds avg data rate
                                    {
                                        stats.averageDataRate = (UInt32)(totalBytes * 1000) / timeElapsed;
                                        totalBytes = 0;
                                        timeElapsed = 0;
                                    }

                                    // When the delta is zero, the previous dataRate is kept so
                                    // nothing is divided by zero.
                                    if (stats.deltaTime > 0)
                                    {
                                        stats.dataRate = (UInt32)(((UInt32)data.Length * 1000) / stats.deltaTime);
                                    }

                                    maxDataRate = stats.dataRate > maxDataRate ? stats.dataRate : maxDataRate;

                                    stats.channelCounter = channelCounter;
                                    stats.dataLength = (UInt32)data.Length;
                                    stats.maxDataRate = maxDataRate;
                                    stats.maxTime = maxTime;
                                    stats.measurementsCounter = measurementsCounter;
                                    stats.minInterval = minInterval;
                                    stats.maxInterval = maxInterval;

                                    ((SMPOnlineModeStatsDelegate)this.m_onlineModeDelegate)(xmlDocument.OuterXml, commError, stats);
                                }
                            }
                            else
                            {
                                // A packet with no valid channels is logged. Once no packet has
                                // been delivered for longer than m_allChannelsTimeout, the loop
                                // ends as if stop had been called.
                                SimpleLogger.log.WriteLine(DateTime.Now.ToString("dd.MM.yyyy-HH:mm:ss.ffff") +  " received empty data packet");
                                if (System.DateTime.Now.Subtract(lastPackageTime).TotalMilliseconds > m_allChannelsTimeout)
                                {
                                    SimpleLogger.log.WriteLine(DateTime.Now.ToString("dd.MM.yyyy-HH:mm:ss.ffff") +  " Stopped onlineMode, no data");
                                    onlineModeActive = false;
                                }
                            }
                        }
                        catch (System.Exception ex)
                        {
                            // Any failure while handling a packet sends writeInt(5, 0), closes the
                            // channel and reports DEVICE_DISCONNECTED with null XML and stats.
                            // Errors from each of these steps are ignored, and returning releases
                            // the lock.
                            SimpleLogger.log.WriteLine(DateTime.Now.ToString("dd.MM.yyyy-HH:mm:ss.ffff") +  " Exception in onlineModeThread: " + ex);
                            try { m_CommandChannel.writeInt(5, 0); }
                            catch { }

                            try { m_CommandChannel.close(); }
                            catch { }
                            onlineModeActive = false;
                            try
                            {
                                if (this.m_onlineModeDelegate is OnlineModeDelegate)
                                    ((OnlineModeDelegate)m_onlineModeDelegate)(null, OnlineModeErrorCodeBitmask.DEVICE_DISCONNECTED);
                                else if (this.m_onlineModeDelegate is SMPOnlineModeStatsDelegate)
                                    ((SMPOnlineModeStatsDelegate)m_onlineModeDelegate)(null, OnlineModeErrorCodeBitmask.DEVICE_DISCONNECTED, null);
                            }
                            catch { }
                            return;
                        }

                        // In a do-while loop, continue jumps to the condition, so a cleared flag
                        // ends the loop after the current packet.
                        continue;
                    }

                    // Null data while the mode is still active ends the mode with writeInt(5, 0),
                    // close and DEVICE_DISCONNECTED, as on an exception.
                    if (onlineModeActive == true)
                    {
                        try { m_CommandChannel.writeInt(5, 0); }
                        catch { }

                        m_CommandChannel.close();
                        SimpleLogger.log.WriteLine(DateTime.Now.ToString("dd.MM.yyyy-HH:mm:ss.ffff") +  " Error onlineMode timeout or unexpected command");
                        if (this.m_onlineModeDelegate is OnlineModeDelegate)
                            ((OnlineModeDelegate)m_onlineModeDelegate)(null, OnlineModeErrorCodeBitmask.DEVICE_DISCONNECTED);
                        else if (this.m_onlineModeDelegate is SMPOnlineModeStatsDelegate)
                            ((SMPOnlineModeStatsDelegate)m_onlineModeDelegate)(null, OnlineModeErrorCodeBitmask.DEVICE_DISCONNECTED, null);
                        onlineModeActive = false;
                        return;
                    }
                } while (onlineModeActive == true);

                // On a normal end, sends writeInt(5, 0), then reads and discards packets until
                // readOnlineData returns null, and only then reports ONLINE_MODE_EXITED.
                m_CommandChannel.writeInt(5, 0);
                SimpleLogger.log.WriteLine(DateTime.Now.ToString("dd.MM.yyyy-HH:mm:ss.ffff") +  " OnlineMode end, wait for device response");

                do
                {
                    data = SMPCmdChannelUtils.readOnlineData(m_CommandChannel);
                } while (data != null);

                SimpleLogger.log.WriteLine(DateTime.Now.ToString("dd.MM.yyyy-HH:mm:ss.ffff") +  " Device acked onlinemode end");
                if (this.m_onlineModeDelegate is OnlineModeDelegate)
                    ((OnlineModeDelegate)m_onlineModeDelegate)(null, OnlineModeErrorCodeBitmask.ONLINE_MODE_EXITED);
                else if (this.m_onlineModeDelegate is SMPOnlineModeStatsDelegate)
                    ((SMPOnlineModeStatsDelegate)m_onlineModeDelegate)(null, OnlineModeErrorCodeBitmask.ONLINE_MODE_EXITED, null);
            }
        }

        /// <summary>
        /// Typed entry point; startInternal also accepts an SMPOnlineModeStatsDelegate.
        /// </summary>
        public void start(TimeSpan interval, OnlineModeDelegate onlineModeDelegate)
        {
            startInternal(interval, onlineModeDelegate);
        }

        /// <summary>
        /// The delegate and timeouts are set, and onlineModeActive is true, before the thread
        /// starts, so its first loop check sees an active mode. The write2Ints and readInt exchange
        /// runs on the calling thread. For example, a device answer of 500 sets both timeouts to
        /// 5000 + 1000 = 6000 ms.
        /// </summary>
        public void startInternal(TimeSpan interval, Delegate onlineModeDelegate)
        {
            if (this.m_disposed)
                throw new System.InvalidOperationException("online mode not active");

            if (onlineModeDelegate == null)
                throw new ArgumentException();

            m_onlineModeDelegate = onlineModeDelegate;

            m_CommandChannel.write2Ints(1, 300, (UInt32)interval.TotalMilliseconds);
            m_measDataInterval = m_CommandChannel.readInt();

            SimpleLogger.log.WriteLine(DateTime.Now.ToString("dd.MM.yyyy-HH:mm:ss.ffff") +  " Device acked onlineMode start - interval: " + m_measDataInterval);

            m_oneChannelTimeout = NO_DATA_ON_ONE_CHANNEL_TIMEOUT_MS + 2 * m_measDataInterval;
            m_allChannelsTimeout = NO_DATA_ON_ALL_CHANNELS_ONLINEMODE_TIMEOUT_MS + 2 * m_measDataInterval;
            onlineModeActive = true;

            m_oThread = new Thread(new ParameterizedThreadStart(onlineModeReceiveThread));
            m_oThread.Priority = ThreadPriority.AboveNormal;
            m_oThread.Start(m_CommandChannel);

            // Busy-waits until the thread is running, so start returns only after it has begun.
            do
            {
            } while (!m_oThread.IsAlive);
        }

        /// <summary>
        /// Clears the flag and busy-waits until the thread has finished. On a normal end that
        /// includes the device's acknowledgement and the ONLINE_MODE_EXITED callback. If no thread
        /// was started it returns at once.
        /// </summary>
        public void stop()
        {
            if (this.m_disposed)
                throw new System.InvalidOperationException("online mode not active");

            onlineModeActive = false;

            do
            {
            } while (m_oThread != null && m_oThread.IsAlive);

            m_oThread = null;
        }
    }
}
