// Stand-in for the outside library WinUsbNet (a wrapper of Windows WinUSB, which does not exist
// on Linux/Mono). Only the members SMPUSBImpl calls. The devices and their pipes live in the
// device stand-in (stubs/DeviceStandIn): WinUsbManager lists the SMP devices it offers, and an
// opened UsbDevice carries bulk and control transfers to it over TCP on
// 127.0.0.1:(STANDIN_PORT_BASE, default 12345) + 2 as frames [u8 kind][u32 length][bytes]
// (kind 1 bulk data, 2 control read, 3 control write).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace WinUsbNet
{
    public class DeviceChangeEventArgs : EventArgs
    {
    }

    public class UsbDeviceCollection : ReadOnlyCollection<UsbDevice>
    {
        public UsbDeviceCollection(IList<UsbDevice> list) : base(list)
        {
        }
    }

    /// <summary>
    /// Lists the devices of one device interface (here: the SMP devices of the device stand-in).
    /// </summary>
    public class WinUsbManager : IDisposable
    {
        private readonly UsbDeviceCollection m_devices;

        /// <summary>Never raised: the stand-in's devices do not come and go.</summary>
        public event EventHandler<DeviceChangeEventArgs> DeviceChange;

        /// <summary>
        /// The deviceInterface argument is ignored in this stub: the list is whatever serials the
        /// relay answers to "SMP LIST", read up to the first empty line. The library instead
        /// enumerates the devices registered under that interface.
        /// </summary>
        public WinUsbManager(Guid deviceInterface)
        {
            List<UsbDevice> devices = new List<UsbDevice>();
            try
            {
                using (TcpClient client = Relay.Connect("SMP LIST"))
                {
                    NetworkStream stream = client.GetStream();
                    string serial;
                    while ((serial = Relay.ReadLine(stream)).Length > 0)
                        devices.Add(new UsbDevice(serial));
                }
            }
            catch (SocketException)
            {
                // No device stand-in running: no device attached.
            }
            m_devices = new UsbDeviceCollection(devices);
        }

        public UsbDeviceCollection UsbDevices
        {
            get { return m_devices; }
        }

        public void Dispose()
        {
        }
    }

    public class UsbDevice
    {
        private readonly string m_serial;
        private readonly PipeStream[] m_pipes = new PipeStream[16];
        private TcpClient m_client;
        private NetworkStream m_stream;
        private readonly Queue<byte[]> m_controlReplies = new Queue<byte[]>();
        private readonly object m_controlLock = new object();

        internal UsbDevice(string serial)
        {
            m_serial = serial;
            m_pipes[1] = new PipeStream(this, 0x81, true);
            m_pipes[3] = new PipeStream(this, 0x03, false);
        }

        public object Tag { get; set; }

        public bool IsOpen
        {
            get { return m_client != null; }
        }

        /// <summary>Indexed by endpoint number; null where the device has no endpoint.</summary>
        public PipeStream[] PipeStreams
        {
            get { return m_pipes; }
        }

        public void Open()
        {
            if (IsOpen)
                return;
            m_client = Relay.Connect("SMP OPEN " + m_serial);
            m_stream = m_client.GetStream();
            m_pipes[1].ClearReadBuffer();
            Thread reader = new Thread(ReceiveFrames);
            reader.IsBackground = true;
            reader.Start();
        }

        public void Close()
        {
            TcpClient client = m_client;
            m_client = null;
            if (client != null)
                client.Close();
        }

        public byte[] ControlRead(byte bmRequestType, byte bRequest, ushort wValue, ushort wIndex, ushort wLength)
        {
            lock (m_controlLock)
            {
                lock (m_controlReplies)
                {
                    m_controlReplies.Clear();
                }
                SendFrame(2, Setup((byte)(bmRequestType | 0x80), bRequest, wValue, wIndex, wLength, null));
                lock (m_controlReplies)
                {
                    while (m_controlReplies.Count == 0)
                    {
                        if (!IsOpen || !Monitor.Wait(m_controlReplies, 5000))
                            throw new IOException("control transfer failed");
                    }
                    byte[] reply = m_controlReplies.Dequeue();
                    if (reply.Length > wLength)
                        Array.Resize(ref reply, wLength);
                    return reply;
                }
            }
        }

        public void ControlWrite(byte bmRequestType, byte bRequest, ushort wValue, ushort wIndex, byte[] data)
        {
            SendFrame(3, Setup(bmRequestType, bRequest, wValue, wIndex, (ushort)(data == null ? 0 : data.Length), data));
        }

        private static byte[] Setup(byte requestType, byte request, ushort value, ushort index, ushort length, byte[] data)
        {
            byte[] setup = new byte[8 + (data == null ? 0 : data.Length)];
            setup[0] = requestType;
            setup[1] = request;
            Array.Copy(BitConverter.GetBytes(value), 0, setup, 2, 2);
            Array.Copy(BitConverter.GetBytes(index), 0, setup, 4, 2);
            Array.Copy(BitConverter.GetBytes(length), 0, setup, 6, 2);
            if (data != null)
                Array.Copy(data, 0, setup, 8, data.Length);
            return setup;
        }

        internal void SendFrame(byte kind, byte[] data)
        {
            NetworkStream stream = m_stream;
            if (!IsOpen)
                throw new IOException("device not open");
            byte[] frame = new byte[5 + data.Length];
            frame[0] = kind;
            Array.Copy(BitConverter.GetBytes(data.Length), 0, frame, 1, 4);
            Array.Copy(data, 0, frame, 5, data.Length);
            lock (stream)
            {
                stream.Write(frame, 0, frame.Length);
            }
        }

        private void ReceiveFrames()
        {
            NetworkStream stream = m_stream;
            try
            {
                byte[] head = new byte[5];
                while (Relay.ReadExactly(stream, head, 5))
                {
                    byte[] data = new byte[BitConverter.ToInt32(head, 1)];
                    if (!Relay.ReadExactly(stream, data, data.Length))
                        break;
                    if (head[0] == 1)
                    {
                        m_pipes[1].Received(data);
                    }
                    else
                    {
                        lock (m_controlReplies)
                        {
                            m_controlReplies.Enqueue(data);
                            Monitor.PulseAll(m_controlReplies);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Closed: the pipes report the loss below.
            }
            if (m_stream != stream)
                return;
            m_pipes[1].Received(null);
            lock (m_controlReplies)
            {
                Monitor.PulseAll(m_controlReplies);
            }
        }
    }

    /// <summary>
    /// One endpoint: the bulk-in pipe queues what the device sent, the bulk-out pipe sends.
    /// </summary>
    public class PipeStream : Stream
    {
        private readonly UsbDevice m_device;
        private readonly bool m_in;
        private readonly Queue<byte> m_received = new Queue<byte>();
        private bool m_lost;

        internal PipeStream(UsbDevice device, int pipeId, bool isIn)
        {
            m_device = device;
            PipeId = pipeId;
            m_in = isIn;
            ReadTimeout = 5000;
        }

        public int PipeId { get; private set; }

        public override int ReadTimeout { get; set; }

        public bool ReadUseShortPacket { get; set; }

        public override bool CanRead { get { return m_in; } }
        public override bool CanWrite { get { return !m_in; } }
        public override bool CanSeek { get { return false; } }
        public override bool CanTimeout { get { return true; } }

        /// <summary>null marks the connection to the device as lost.</summary>
        internal void Received(byte[] data)
        {
            lock (m_received)
            {
                if (data == null)
                    m_lost = true;
                else
                    foreach (byte b in data)
                        m_received.Enqueue(b);
                Monitor.PulseAll(m_received);
            }
        }

        public void ClearReadBuffer()
        {
            lock (m_received)
            {
                m_received.Clear();
                m_lost = false;
            }
        }

        /// <summary>
        /// Waits until at least one byte is there (at most ReadTimeout ms), then returns what is
        /// queued, up to count. Throws on timeout or a lost device; never returns 0.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count)
        {
            lock (m_received)
            {
                if (!WaitForData(ReadTimeout))
                    throw new IOException(m_lost ? "device lost" : "read timeout");
                int n = 0;
                while (n < count && m_received.Count > 0)
                    buffer[offset + n++] = m_received.Dequeue();
                return n;
            }
        }

        /// <summary>
        /// Returns -1 when no byte arrives within 50 ms, so draining the pipe at open ends quickly.
        /// </summary>
        public override int ReadByte()
        {
            lock (m_received)
            {
                if (!WaitForData(Math.Min(ReadTimeout, 50)))
                    return -1;
                return m_received.Dequeue();
            }
        }

        private bool WaitForData(int timeout)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeout);
            while (m_received.Count == 0 && !m_lost)
            {
                int left = (int)(end - DateTime.Now).TotalMilliseconds;
                if (left <= 0 || !Monitor.Wait(m_received, left))
                    break;
            }
            return m_received.Count > 0;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            byte[] data = new byte[count];
            Array.Copy(buffer, offset, data, 0, count);
            m_device.SendFrame(1, data);
        }

        public override void WriteByte(byte value)
        {
            m_device.SendFrame(1, new byte[] { value });
        }

        public override void Flush() { }
        public override long Length { get { throw new NotSupportedException(); } }
        public override long Position { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
        public override void SetLength(long value) { throw new NotSupportedException(); }
    }

    /// <summary>
    /// The connection to the device stand-in's relay port.
    /// </summary>
    internal static class Relay
    {
        public static TcpClient Connect(string firstLine)
        {
            int portBase = 12345;
            string env = Environment.GetEnvironmentVariable("STANDIN_PORT_BASE");
            if (!string.IsNullOrEmpty(env))
                portBase = int.Parse(env);
            TcpClient client = new TcpClient();
            client.NoDelay = true;
            client.Connect("127.0.0.1", portBase + 2);
            byte[] line = Encoding.ASCII.GetBytes(firstLine + "\n");
            client.GetStream().Write(line, 0, line.Length);
            return client;
        }

        public static string ReadLine(Stream stream)
        {
            StringBuilder line = new StringBuilder();
            int b;
            while ((b = stream.ReadByte()) != -1 && b != '\n')
                line.Append((char)b);
            return line.ToString();
        }

        public static bool ReadExactly(Stream stream, byte[] buffer, int count)
        {
            int done = 0;
            while (done < count)
            {
                int n = stream.Read(buffer, done, count - done);
                if (n <= 0)
                    return false;
                done += n;
            }
            return true;
        }
    }
}
