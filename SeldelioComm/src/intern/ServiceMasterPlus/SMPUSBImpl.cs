/*
 * Carries a byte channel to a device over WinUSB. Static helpers find devices and read their name
 * strings. open() opens the device, drains stale input from pipe 1 and starts a thread that sends
 * a control request every 2000 ms. receive() reads pipe 1 in chunks of up to 4096 bytes with
 * retries. transmit() writes pipe 3 in chunks of up to 4088 bytes, waiting for a nonzero ready
 * byte over the control pipe whenever more than 10000 bytes have been counted. transmit, sendBulk
 * and sendControlMSG lock the same instance, so heartbeat requests never interleave with a send.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using WinUsbNet;
using Seldelio.Comm;
using Seldelio.Comm.Exception;

namespace Seldelio.Comm.intern.ServiceMasterPlus
{
    public class SMPUSBImpl : ICommunicationChannel
    {

        /// <summary>
        /// Used by read() and as the deadline of the ready poll in transmit(). receive() sets the
        /// pipe timeout to a third of its argument, so each read attempt waits up to 7000 ms.
        /// </summary>
        private const int PIPE_LONG_READ_TIMEOUT = 21000;
        /// <summary>
        /// Read timeout given at open() to read-only pipes, before pipe 1 is drained.
        /// </summary>
        private const int PIPE_SHORT_READ_TIMEOUT = 2500;
        public const int WRITE_TIMEOUT_IN_MILLISECONDS = 50;
        /// <summary>
        /// Threshold for m_bytesSentCounter: once the count passes it, transmit() waits for the
        /// ready byte before sending the next chunk.
        /// </summary>
        public const int CTS_CHECK_EVERY_NUMBER_OF_BYTES = 10000;
        public const int CONNECTION_HEART_BEAT_INTERVAL = 2000;
        public const int MAX_SEND_AT_ONCE_DATA_SIZE = 4088;
        public const int MAX_READ_AT_ONCE_DATA_SIZE = 4096;

        public const ushort	USB_HEADER_TYPE_PACKET							= 1;
        public const ushort USB_HEADER_TYPE_ACK								= 2;
        public const ushort USB_HEADER_TYPE_NACK							= 3;
        
        /// <summary>
        /// Shared by all instances; each FindDevices call disposes the previous manager and creates
        /// a new one.
        /// </summary>
        static WinUsbManager m_WinUsb;

        private UsbDevice m_device;

        /// <summary>
        /// Bytes counted toward the next ready check. The count carries over between transmit()
        /// calls and drops to 0 when a check starts.
        /// </summary>
        private int m_bytesSentCounter = 0;

        private byte[] m_receiveBuffer = new byte[65543];
        private ushort m_sequenceNumber = 0;
        private bool m_ack = true;
        private bool m_packetReceived = false;
        private int m_dataReadByHigherLayer = 0;

        private Thread m_oThread;
        private bool m_connectionHeartBeat = false;
        /// <summary>
        /// The list is static, so endpoint entries from every open() on every instance accumulate
        /// in it.
        /// </summary>
        private static List<EndpointItem> endpointItemList = new List<EndpointItem>();

        /// <summary>
        /// Prints bytes to the console in rows of 16, below a header of column numbers 00 to 15.
        /// Row labels are (i+1)/16 at i = 0, 16, 32, which gives 0, 1, 2.
        /// </summary>
        private static void hexdump(byte[] byteArray, int offset, int length)
        {
            Console.WriteLine("Hexdump length: " + length);
            Console.Write("    ");
            for (int i = 0; i <= 15; i++)
            {
                Console.Write("{0:d02} ", i);
            }
            Console.WriteLine("\r\n___________________________________________________");
            Console.Write("\r\n");
            for (int i = 0; i < length; i++)
            {
                if ((i % 16) == 0)
                {
                    Console.Write("{0:d02}| ", (int)((i + 1) / 16));
                }
                Console.Write("{0:x02} ", byteArray[offset + i]);
                if (((i + 1) % 16) == 0)
                {
                    Console.Write("\r\n");
                }
            }
            Console.Write("\r\n");
        }

        /// <summary>
        /// Replaces the shared manager with one for the given interface GUID and returns its device
        /// list. The change handler only logs.
        /// </summary>
        public static UsbDeviceCollection FindDevices(Guid guid)
        {

            if (m_WinUsb != null) m_WinUsb.Dispose();
            m_WinUsb = new WinUsbManager(guid);
            m_WinUsb.DeviceChange += new EventHandler<DeviceChangeEventArgs>(OnDeviceChange);

            return m_WinUsb.UsbDevices;
        }

        /// <summary>
        /// Reads the 18-byte device descriptor with standard request 6 and wValue 0x100. Bytes 14,
        /// 15 and 16 are the manufacturer, product and serial-number string indexes, whose strings
        /// are joined with '/'. On failure the result is "Can't open: " plus the message and Tag
        /// stays unset; the device is closed either way.
        /// </summary>
        public static string GetDeviceName(UsbDevice dev)
        {
            string deviceName = "";

            try
            {
                dev.Open();
                byte[] desc = dev.ControlRead(0, 6, 0x100, 0, 18);
                // Find position of Description-Strings
                deviceName = GetStringDescriptor(dev, desc[14]);
                deviceName += '/';
                deviceName += GetStringDescriptor(dev, desc[15]);
                deviceName += '/';
                deviceName += GetStringDescriptor(dev, desc[16]);
                dev.Tag = deviceName;
            }
            catch (System.Exception ex)
            {
                deviceName = "Can't open: " + ex.Message;
            }
            dev.Close();
            return deviceName;
        }

        /// <summary>
        /// Requests string descriptor iString (wValue 0x300 | index) in language 1033. Byte 0 is
        /// the total length including a 2-byte header, so the UTF-16 text runs from byte 2 for b[0]
        /// - 2 bytes: b[0] = 10 gives 4 characters. Index 0 yields "".
        /// </summary>
        private static string GetStringDescriptor(UsbDevice dev, int iString)
        {
            if (iString != 0)
            {
                byte[] b = dev.ControlRead(0, 6, (ushort)((uint)iString | 0x300), 1033, 0xFF);
                if (b.Length >= 4)
                    return System.Text.Encoding.Unicode.GetString(b, 2, b[0] - 2);
            }
            return "";
        }

        private void DeviceDetached()
        {
            SimpleLogger.log.WriteLine("Detached");
            m_device = null;
        }
        
        private static void OnDeviceChange(object sender, DeviceChangeEventArgs e)
        {
            SimpleLogger.log.WriteLine("device change event");
        }

        public SMPUSBImpl(UsbDevice device)
        {
            m_device = device;
        }

        ~SMPUSBImpl()
        {
            m_device = null;
        }

        /// <summary>
        /// Returns null instead of throwing, which transmit() treats as a failed poll.
        /// </summary>
        private byte[] receiveControlMSG(byte bmRequestType, byte bRequest, ushort wValue, ushort wIndex, ushort wLength)
        {
            try
            {
                return m_device.ControlRead(bmRequestType, bRequest, wValue, wIndex, wLength);
            }
            catch (System.Exception ex)
            {
                SimpleLogger.log.WriteLine(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Errors are logged and swallowed, so a failed heartbeat does not end its thread. The lock
        /// keeps these writes out of a running transmit().
        /// </summary>
        private void sendControlMSG(byte[] arbData, byte bmRequestType, byte bRequest, ushort wValue, ushort wIndex)
        {
            lock (this)
            {
                try
                {
                    m_device.ControlWrite(bmRequestType, bRequest, wValue, wIndex, arbData);
                }
                catch (System.Exception ex)
                {
                    SimpleLogger.log.WriteLine(ex.Message);
                    return;
                }
            }
        }

        /// <summary>
        /// Loops until close() aborts it. Each CONNECTION_HEART_BEAT_INTERVAL ms it sends request
        /// 0x22 with type 0x21. The flag starts false, so wValue goes 0, 1, 0 and so on.
        /// </summary>
        private void connectionHeartBeatThread(Object oThreadParameter)
        {
            while (true)
            {
                if (m_connectionHeartBeat)
                {
                    m_connectionHeartBeat = false;
                    sendControlMSG(null, 0x21, 0x22, 0x0001, 0x0000);
                }
                else
                {
                    m_connectionHeartBeat = true;
                    sendControlMSG(null, 0x21, 0x22, 0x0000, 0x0000);
                }
                Thread.Sleep(CONNECTION_HEART_BEAT_INTERVAL);
            }
        }


        /// <summary>
        /// A failed Open is logged and rethrown as DeviceDisconnectedException, and nothing after
        /// it runs.
        /// </summary>
        public void open()
        {
            try
            {
                m_device.Open();
            }
            catch (System.Exception ex)
            {
                SimpleLogger.log.WriteLine("Unable to open device: " + ex.Message);
                throw new DeviceDisconnectedException();
            }
            
            
            // show all endpoints
            endpointItemList.Add(new EndpointItem("Control", -1));
            // Each pipe is logged. Pipes that only read also get the short timeout, full-packet
            // reads and an emptied buffer.
            foreach (PipeStream ps in m_device.PipeStreams)
            {
                if (ps != null)
                {
                    String str = ps.PipeId.ToString();

                    if (ps.CanRead && ps.CanWrite)
                    {
                        str += " (In, Out)";
                    }
                    else
                    {
                        if (ps.CanRead)
                        {
                            ps.ReadTimeout = PIPE_SHORT_READ_TIMEOUT;
                            ps.ReadUseShortPacket = false;
                            ps.ClearReadBuffer();
                            str += " (In)";
                        }
                        if (ps.CanWrite)
                        {
                            str += " (Out)";
                        }
                    }
                    SimpleLogger.log.WriteLine("Endpoint found: " + str);
                    endpointItemList.Add(new EndpointItem(str, ps.PipeId));
                }
            }

            SimpleLogger.log.WriteLine("reading pipe until no more data will be received");
            // Reads pipe 1 one byte at a time until ReadByte returns -1 or throws, so leftover
            // input is not taken as a reply. The count is logged only when an exception ends the
            // loop.
            int i = 0;
            int blank = 0;
            PipeStream pipeBulkIn = m_device.PipeStreams[1];
            try
            {
                while (i > -1)
                {
                    i = pipeBulkIn.ReadByte();
                    blank++;
                }
            }
            catch (System.Exception ex)
            {
                SimpleLogger.log.WriteLine(ex.Message);
                SimpleLogger.log.WriteLine("Read " + blank + " bytes");
            }
            pipeBulkIn.ReadTimeout = PIPE_LONG_READ_TIMEOUT;

            m_oThread = new Thread(connectionHeartBeatThread);
            m_oThread.Priority = ThreadPriority.AboveNormal;
            m_oThread.Start(this);
            while (m_oThread.IsAlive == false) ;

            m_dataReadByHigherLayer = 0;
            SimpleLogger.log.WriteLine("Device attached.");
        }

        /// <summary>
        /// Does nothing unless the device is open. It stops the heartbeat, sends a last request
        /// with wValue 0, and waits 500 ms before closing the device.
        /// </summary>
        public void close()
        {
            if ((m_device != null) && m_device.IsOpen)
            {
                m_oThread.Abort();
                sendControlMSG(null, 0x21, 0x22, 0x0000, 0x0000);
                SimpleLogger.log.WriteLine("closing device");
                m_dataReadByHigherLayer = 0;
                Thread.Sleep(500);
                m_device.Close();
            }
        }

        public void read(byte[] data, int offset, int len)
        {
            receive(data, offset, len, PIPE_LONG_READ_TIMEOUT);
        }

        public void write(byte[] data, int offset, int len)
        {
            transmit(data, offset, len);
        }

        /// <summary>
        /// Fills exactly len bytes at offset. The pipe timeout per attempt is timeout / 3, which is
        /// 7000 ms for the 21000 that read() passes.
        /// </summary>
        public void receive(byte[] data, int offset, int len, int timeout)
        {
            int n = 0;
            int totalData = 0;
            int trans = 0;
            PipeStream pipeBulkIn = m_device.PipeStreams[1];
            pipeBulkIn.ReadTimeout = timeout / 3;

            // Single-byte path: on -1 it logs and throws NativeException, as a failed chunk read
            // below does.
            if (len == 1)
            {
                n = pipeBulkIn.ReadByte();
                if (n == -1)
                {
                    n = 0;
                    SimpleLogger.log.WriteLine("############ Read Byte Error #############");
                    throw new NativeException(0, null);
                }
                else
                {
                    data[offset] = (byte)n;
                    n = 1;
                    return;
                }
            }

            // Each pass asks for at most 4096 bytes and advances by what Read returned. For len
            // 10000 that is 4096, 4096 and then 1808, or more passes if a read comes back short.
            while (totalData < len)
            {
                trans = (MAX_READ_AT_ONCE_DATA_SIZE < (len - totalData)) ? MAX_READ_AT_ONCE_DATA_SIZE : (len - totalData);
                // retry-- < 1 lets a chunk fail three times and throws on the fourth failure. With
                // timeout 21000, a chunk can take four 7000 ms attempts.
                int retry = 3;
                while(true)
                {
                    try
                    {
                        n = pipeBulkIn.Read(data, offset + totalData, trans);
                    }
                    catch (System.Exception ex)
                    {
                        SimpleLogger.log.WriteLine(System.DateTime.Now.ToString("dd.MM.yyyy-HH:mm:ss.ffff") + "Read timeout");
                        if (retry-- < 1)
                        {
                            throw new NativeException(0, ex);
                        }
                        continue;
                    }
                    break;
                }
                totalData += n;
            }
        }

        /// <summary>
        /// Holds the lock for the whole call, and the counter grows before each chunk is sent.
        /// Starting from 0, len 12000 sends 4088 and 4088 (count 8176); the last 3824 bytes raise
        /// the count to 12000, so it resets to 0 and the ready poll runs before that chunk. Any
        /// failure, including the poll timeout, is rethrown as NativeException.
        /// </summary>
        public void transmit(byte[] data, int offset, int len)
        {
            lock (this)
            {
                int n = 0;
                int i = 0;
                byte[] p;
                bool ack = false;
                try
                {
                    while (i < len)
                    {
                        n = ((len - i) > MAX_SEND_AT_ONCE_DATA_SIZE) ? MAX_SEND_AT_ONCE_DATA_SIZE : (len - i);
                        m_bytesSentCounter += n;
                        if (m_bytesSentCounter > CTS_CHECK_EVERY_NUMBER_OF_BYTES)
                        {
                            m_bytesSentCounter = 0;
                            // Polls until a nonzero byte comes: a 0 byte waits 200 ms and a
                            // failed read waits 500 ms. After PIPE_LONG_READ_TIMEOUT ms without
                            // one, as long as a read may wait, the device counts as lost.
                            DateTime readyDeadline = DateTime.Now.AddMilliseconds(PIPE_LONG_READ_TIMEOUT);
                            do
                            {
                                if (DateTime.Now > readyDeadline)
                                {
                                    throw new TimeoutException("device not ready");
                                }
                                p = receiveControlMSG(0x21, 0x20, 0x0000, 0x0000, 1);
                                if ((p != null) && (p.Length > 0))
                                {
                                    if (p[0] == 0)
                                    {
                                        Thread.Sleep(200);
                                    }
                                    else
                                    {
                                        ack = true;
                                    }
                                }
                                else
                                {
                                    Thread.Sleep(500);
                                    SimpleLogger.log.Write(".");
                                }
                            } while (ack == false);
                            ack = false;
                        }
                        sendBulk(data, offset + i, n);
                        i += n;
                        Thread.Sleep(1);
                    }
                }
                catch (System.Exception e)
                {
                    throw new NativeException(0, e);
                }
            }
        }

        /// <summary>
        /// Writes to pipe 3. A buffer of exactly one element goes out as data[0] via WriteByte; any
        /// other buffer is written as len bytes from offset.
        /// </summary>
        private void sendBulk(byte[] data, int offset, int len)
        {
            lock (this)
            {
                PipeStream pipeBulkOut = m_device.PipeStreams[3];
            
                if (data.Length == 1)
                {
                    pipeBulkOut.WriteByte(data[0]);
                }
                else
                {
                    pipeBulkOut.Write(data, offset, len);
                }
            }
        }

        /// <summary>
        /// Empty, since transmit() hands each chunk straight to the pipe and this class keeps
        /// nothing buffered.
        /// </summary>
        public void flush()
        {
        }

    }
}
