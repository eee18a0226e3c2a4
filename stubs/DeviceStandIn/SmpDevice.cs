// Stand-in for an SMP measuring device: it answers the CommandChannel protocol of Seldelio.Comm
// (packets [u16 tag][u16 length][payload], little-endian) over Ethernet (TCP) and over the USB
// relay used by the WinUsbNet stand-in. Files come from its data folder (a temporary copy):
// "smp://name/..." is the folder data/smp/name/..., a single name without extension is the file
// name.xml (smp://currentproject -> currentproject.xml), "file://x" is file/x.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml;

namespace DeviceStandIn
{
    public class SmpDevice
    {
        /// <summary>"SMP without CAN", one of the two types the application accepts.</summary>
        public const int DeviceType = 0x05397FB1;
        public const string SerialNumber = "SMP-STANDIN-01";

        private const ushort TAG_ACK = 0xC006;
        private const ushort TAG_UNKNOWN_PARAMETER = 0xC001;
        private const ushort TAG_OPERATION_FAILED = 0xC002;
        private const ushort TAG_FILE_NOT_FOUND = 0xC004;
        private const ushort TAG_OPERATION_INVALID = 0xC005;
        private const int MAX_PAYLOAD = 65520;

        // Relay frames on the USB relay connection: [u8 kind][u32 length][bytes]
        private const byte FRAME_BULK = 1;
        private const byte FRAME_CONTROL_READ = 2;
        private const byte FRAME_CONTROL_WRITE = 3;

        /// <summary>The device's channel numbering of online data (index = channel number).</summary>
        private static readonly string[] ChannelMap =
            {"IN1", "IN1T", "IN2", "IN2T", "IN3", "IN3T", "IN4", "IN5", "IN6", "IN6T", "IN7", "IN7T", "IN8",
             "IN8T", "IN9", "IN10", "CANX1", "CANX1T", "CANX2", "CANX2T", "CANX3", "CANX3T", "CANX4", "CANX4T",
             "CANX5", "CANX5T", "CANX6", "CANX6T", "CANX7", "CANX7T", "CANX8", "CANX8T", "CANY1", "CANY1T",
             "CANY2", "CANY2T", "CANY3", "CANY3T", "CANY4", "CANY4T", "CANY5", "CANY5T", "CANY6", "CANY6T",
             "CANY7", "CANY7T", "CANY8", "CANY8T", "CALC1", "CALC2", "CALC3", "CALC4", "D-IN", "D-OUT"};

        private static readonly string[] StorageFolders =
            {"projects_sd", "projects_usb", "projects_flash", "measurements_sd", "measurements_usb",
             "measurements_flash", "picture_sd", "picture_usb", "picture_flash"};

        private readonly string m_root;
        private readonly object m_fileLock = new object();

        public SmpDevice(string root)
        {
            m_root = root;
            foreach (string folder in StorageFolders)
                Directory.CreateDirectory(Path.Combine(m_root, folder));
        }

        /// <summary>
        /// Runs one host connection until it closes (Ethernet: the TCP stream).
        /// </summary>
        public void RunSession(Stream stream)
        {
            new Session(this, stream, data => stream.Write(data, 0, data.Length)).Run();
        }

        /// <summary>
        /// USB relay: "SMP LIST" lists the serial numbers (one a line, then an empty line);
        /// "SMP OPEN serial" turns the connection into relay frames for one opened device.
        /// </summary>
        public void ServeRelay(string[] words, NetworkStream stream)
        {
            if (words.Length > 1 && words[1] == "LIST")
            {
                byte[] list = Encoding.ASCII.GetBytes(SerialNumber + "\n\n");
                stream.Write(list, 0, list.Length);
                return;
            }
            if (words.Length < 3 || words[1] != "OPEN" || words[2] != SerialNumber)
                return;

            ByteQueue bulkOut = new ByteQueue();
            Action<byte, byte[]> sendFrame = (kind, data) =>
            {
                byte[] frame = new byte[5 + data.Length];
                frame[0] = kind;
                Array.Copy(BitConverter.GetBytes(data.Length), 0, frame, 1, 4);
                Array.Copy(data, 0, frame, 5, data.Length);
                lock (stream)
                {
                    stream.Write(frame, 0, frame.Length);
                }
            };
            Thread session = new Thread(() =>
            {
                try
                {
                    new Session(this, bulkOut, data => sendFrame(FRAME_BULK, data)).Run();
                }
                catch (Exception ex)
                {
                    Console.WriteLine("SMP USB session ended: " + ex.Message);
                }
            });
            session.IsBackground = true;
            session.Start();

            try
            {
                byte[] head = new byte[5];
                while (ReadExactly(stream, head, 5))
                {
                    byte[] data = new byte[BitConverter.ToInt32(head, 1)];
                    if (!ReadExactly(stream, data, data.Length))
                        break;
                    if (head[0] == FRAME_BULK)
                        bulkOut.Add(data, 0, data.Length);
                    else if (head[0] == FRAME_CONTROL_READ)
                        sendFrame(FRAME_CONTROL_READ, ControlRead(data));
                    // FRAME_CONTROL_WRITE: the host's heartbeat (line state toggle) needs no answer.
                }
            }
            finally
            {
                bulkOut.Close();
            }
        }

        /// <summary>
        /// Control reads: setup [bmRequestType][bRequest][u16 wValue][u16 wIndex][u16 wLength].
        /// GET_DESCRIPTOR gives the device and string descriptors, the clear-to-send poll (0xA1,
        /// 0x20) gives {1}: this device is always ready to receive.
        /// </summary>
        private byte[] ControlRead(byte[] setup)
        {
            // The wLength field in setup bytes 6 and 7 is never read, so each descriptor comes
            // back whole; a USB device that follows the standard returns at most wLength bytes of
            // a descriptor.
            byte requestType = setup[0];
            byte request = setup[1];
            ushort value = BitConverter.ToUInt16(setup, 2);
            if (requestType == 0xA1 && request == 0x20)
                return new byte[] { 1 };
            if (requestType == 0x80 && request == 6 && value == 0x0100)
                return new byte[] { 18, 1, 0x00, 0x02, 0, 0, 0, 64, 0x34, 0x12, 0x78, 0x56, 0, 1, 1, 2, 3, 1 };
            if (requestType == 0x80 && request == 6 && (value >> 8) == 3)
            {
                // Index 0 gives an empty string descriptor (just the two header bytes) in this
                // stub, whereas under the USB standard string descriptor 0 holds the list of
                // language IDs the device supports; the language ID in wIndex is also ignored
                // here.
                string[] strings = { "", "StandIn", "SMP", SerialNumber };
                int index = value & 0xFF;
                byte[] text = Encoding.Unicode.GetBytes(index < strings.Length ? strings[index] : "");
                byte[] descriptor = new byte[text.Length + 2];
                descriptor[0] = (byte)descriptor.Length;
                descriptor[1] = 3;
                Array.Copy(text, 0, descriptor, 2, text.Length);
                return descriptor;
            }
            // Any other control read gets an empty reply in this stub, whereas a USB device
            // answers a request it does not support by stalling the control pipe.
            return new byte[0];
        }

        private static bool ReadExactly(Stream stream, byte[] buffer, int count)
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

        /// <summary>
        /// Maps a device path onto the data folder; null when it does not name a place there.
        /// </summary>
        private string Resolve(string path)
        {
            string rest;
            if (path.StartsWith("smp://"))
                rest = path.Substring(6);
            else if (path.StartsWith("file://"))
                rest = "file/" + path.Substring(7);
            else
                return null;

            List<string> segments = new List<string>();
            foreach (string segment in rest.Split('/'))
            {
                if (segment == "." || segment == ".." || segment.IndexOf('\\') >= 0)
                    return null;
                if (segment.Length > 0)
                    segments.Add(segment);
            }
            if (segments.Count == 0)
                return null;
            string full = Path.Combine(m_root, string.Join("/", segments.ToArray()));
            if (segments.Count == 1 && !Directory.Exists(full) && Path.GetExtension(full).Length == 0)
                full += ".xml";
            return full;
        }

        private string ListDirectory(string folder)
        {
            StringBuilder list = new StringBuilder();
            string[] dirs = Directory.GetDirectories(folder);
            string[] files = Directory.GetFiles(folder);
            Array.Sort(dirs, StringComparer.Ordinal);
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string dir in dirs)
                list.AppendFormat("{0}\t0\t{1}\tDIR\n", Path.GetFileName(dir),
                    Directory.GetLastWriteTime(dir).ToString("dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture));
            foreach (string file in files)
                list.AppendFormat("{0}\t{1}\t{2}\tFILE\n", Path.GetFileName(file), new FileInfo(file).Length,
                    File.GetLastWriteTime(file).ToString("dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture));
            return list.ToString();
        }

        /// <summary>
        /// Channel numbers of the input descriptions of the current project, in project order.
        /// </summary>
        private List<int> ProjectChannels()
        {
            List<int> channels = new List<int>();
            XmlDocument project = new XmlDocument();
            lock (m_fileLock)
            {
                project.Load(Path.Combine(m_root, "currentproject.xml"));
            }
            foreach (XmlNode node in project.SelectNodes("/SMPProjectProperties/InputDescriptions/SMPInputDescription/inputType"))
            {
                string input = node.InnerText.Trim();
                int channel = Array.IndexOf(ChannelMap, input);
                if (channel < 0 && input.StartsWith("e"))
                    channel = Array.IndexOf(ChannelMap, input.Substring(1));
                if (channel >= 0 && !channels.Contains(channel))
                    channels.Add(channel);
            }
            return channels;
        }

        /// <summary>
        /// One host connection: its mode and, in online mode, the thread that sends the data.
        /// </summary>
        private class Session
        {
            private readonly SmpDevice m_device;
            private readonly Stream m_input;
            private readonly Action<byte[]> m_send;
            private readonly object m_sendLock = new object();
            private ushort m_mode;              // 0, or the command that entered the mode (2, 3)
            private Thread m_onlineThread;
            private volatile bool m_online;

            public Session(SmpDevice device, Stream input, Action<byte[]> send)
            {
                m_device = device;
                m_input = input;
                m_send = send;
            }

            public void Run()
            {
                try
                {
                    ushort tag;
                    byte[] payload;
                    while (ReadPacket(out tag, out payload))
                        Handle(tag, payload);
                }
                finally
                {
                    StopOnline();
                }
            }

            private bool ReadPacket(out ushort tag, out byte[] payload)
            {
                byte[] head = new byte[4];
                tag = 0;
                payload = null;
                if (!ReadExactly(m_input, head, 4))
                    return false;
                tag = BitConverter.ToUInt16(head, 0);
                payload = new byte[BitConverter.ToUInt16(head, 2)];
                return ReadExactly(m_input, payload, payload.Length);
            }

            private void Send(ushort tag, byte[] payload)
            {
                byte[] packet = new byte[4 + payload.Length];
                Array.Copy(BitConverter.GetBytes(tag), 0, packet, 0, 2);
                Array.Copy(BitConverter.GetBytes((ushort)payload.Length), 0, packet, 2, 2);
                Array.Copy(payload, 0, packet, 4, payload.Length);
                lock (m_sendLock)
                {
                    m_send(packet);
                }
            }

            private void SendInt(ushort tag, int value)
            {
                Send(tag, BitConverter.GetBytes(value));
            }

            /// <summary>
            /// First packet [u32 total length][first bytes] with firstTag, the rest with appendTag.
            /// </summary>
            private void SendFramed(ushort firstTag, ushort appendTag, byte[] data)
            {
                int first = Math.Min(data.Length, MAX_PAYLOAD - 4);
                byte[] payload = new byte[4 + first];
                Array.Copy(BitConverter.GetBytes((uint)data.Length), payload, 4);
                Array.Copy(data, 0, payload, 4, first);
                Send(firstTag, payload);
                for (int sent = first; sent < data.Length; sent += MAX_PAYLOAD)
                {
                    byte[] chunk = new byte[Math.Min(MAX_PAYLOAD, data.Length - sent)];
                    Array.Copy(data, sent, chunk, 0, chunk.Length);
                    Send(appendTag, chunk);
                }
            }

            private void Handle(ushort tag, byte[] payload)
            {
                switch (tag)
                {
                    case 0x0001: // SET_ONLINE_MODE [u32 300][u32 interval ms]
                        if (m_online || payload.Length != 8)
                        {
                            SendInt(TAG_OPERATION_INVALID, 0);
                            break;
                        }
                        int interval = Math.Max(10, BitConverter.ToInt32(payload, 4));
                        SendInt(0x0001, interval);
                        m_online = true;
                        m_onlineThread = new Thread(() =>
                        {
                            try
                            {
                                SendOnlineData(interval);
                            }
                            catch (Exception ex)
                            {
                                // The host went away (or the project cannot be read): stop sending.
                                Console.WriteLine("SMP online data ended: " + ex.Message);
                            }
                        });
                        m_onlineThread.IsBackground = true;
                        m_onlineThread.Start();
                        break;
                    case 0x0002: // SET_PARAMETER_MODE
                    case 0x0003: // SET_PRODUCTION_MODE
                        m_mode = tag;
                        SendInt(TAG_ACK, 0);
                        break;
                    case 0x0005: // EXIT_MODE, also ends online mode
                        StopOnline();
                        m_mode = 0;
                        SendInt(TAG_ACK, 0);
                        break;
                    case 0x0006: // READ_DIRECTORY
                        ReadDirectory(Encoding.UTF8.GetString(payload));
                        break;
                    case 0x0009: // READ_FILE
                        ReadFile(Encoding.UTF8.GetString(payload));
                        break;
                    case 0x0012: // WRITE_FILE [u32 length][path]
                        WriteFile(BitConverter.ToUInt32(payload, 0), Encoding.UTF8.GetString(payload, 4, payload.Length - 4));
                        break;
                    case 0x0014: // RESTART
                        m_mode = 0;
                        SendInt(TAG_ACK, 0);
                        break;
                    case 0x0015: // SET_DEVICE_PARAMETER, production mode only
                        SendInt(m_mode == 0x0003 ? TAG_ACK : TAG_OPERATION_INVALID, 0);
                        break;
                    case 0x0016: // GET_DEVICE_PARAMETER: 1 = device id, 2 = device type
                        uint parameter = payload.Length == 4 ? BitConverter.ToUInt32(payload, 0) : 0;
                        if (parameter == 1)
                            Send(0x0017, Encoding.UTF8.GetBytes(SerialNumber));
                        else if (parameter == 2)
                            SendInt(0x0017, DeviceType);
                        else
                            SendInt(TAG_UNKNOWN_PARAMETER, 0);
                        break;
                    default:
                        SendInt(TAG_UNKNOWN_PARAMETER, 0);
                        break;
                }
            }

            private bool InFileMode()
            {
                if (m_mode == 0x0002 || m_mode == 0x0003)
                    return true;
                SendInt(TAG_OPERATION_INVALID, 0);
                return false;
            }

            private void ReadDirectory(string path)
            {
                if (!InFileMode())
                    return;
                string folder = m_device.Resolve(path);
                if (folder == null || !Directory.Exists(folder))
                {
                    SendInt(TAG_FILE_NOT_FOUND, 0);
                    return;
                }
                SendFramed(0x0007, 0x0008, Encoding.UTF8.GetBytes(m_device.ListDirectory(folder)));
            }

            private void ReadFile(string path)
            {
                if (!InFileMode())
                    return;
                string file = m_device.Resolve(path);
                if (file == null || !File.Exists(file))
                {
                    SendInt(TAG_FILE_NOT_FOUND, 0);
                    return;
                }
                byte[] data;
                lock (m_device.m_fileLock)
                {
                    data = File.ReadAllBytes(file);
                }
                // The current project is answered as a device parameter (0x17/0x18).
                if (path == "smp://currentproject")
                    SendFramed(0x0017, 0x0018, data);
                else
                    SendFramed(0x0010, 0x0011, data);
            }

            private void WriteFile(uint length, string path)
            {
                if (!InFileMode())
                    return;
                string file = m_device.Resolve(path);
                if (file == null || !Directory.Exists(Path.GetDirectoryName(file)) || Directory.Exists(file))
                {
                    SendInt(TAG_FILE_NOT_FOUND, 0);
                    return;
                }
                SendInt(TAG_ACK, 0);
                MemoryStream data = new MemoryStream();
                while (data.Length < length)
                {
                    ushort tag;
                    byte[] payload;
                    if (!ReadPacket(out tag, out payload))
                        return;
                    if (tag != 0x0013 || data.Length + payload.Length > length)
                    {
                        SendInt(TAG_OPERATION_FAILED, 0);
                        return;
                    }
                    data.Write(payload, 0, payload.Length);
                }
                lock (m_device.m_fileLock)
                {
                    File.WriteAllBytes(file, data.ToArray());
                }
                SendInt(TAG_ACK, 0);
            }

            private void StopOnline()
            {
                m_online = false;
                if (m_onlineThread != null)
                    m_onlineThread.Join();
                m_onlineThread = null;
            }

            /// <summary>
            /// Sends the samples due since the start, at most every 100 ms: per channel of the
            /// current project a block [u16 channel][u16 n*6][u64 time of the last sample in
            /// 0.1 ms][n x (i16 act, i16 min, i16 max)], raw values within +-20000.
            /// </summary>
            private void SendOnlineData(int interval)
            {
                List<int> channels = m_device.ProjectChannels();
                DateTime start = DateTime.Now;
                long samples = 0;
                while (m_online)
                {
                    Thread.Sleep(Math.Max(interval, 100));
                    if (!m_online)
                        break;
                    long due = (long)(DateTime.Now - start).TotalMilliseconds / interval;
                    int n = (int)Math.Min(due - samples, 1000);
                    if (n < 1)
                        continue;
                    MemoryStream blocks = new MemoryStream();
                    BinaryWriter writer = new BinaryWriter(blocks);
                    foreach (int channel in channels)
                    {
                        writer.Write((ushort)channel);
                        writer.Write((ushort)(n * 6));
                        writer.Write((ulong)((samples + n) * interval * 10));
                        for (long i = samples + 1; i <= samples + n; i++)
                        {
                            double seconds = i * interval / 1000.0;
                            short act = (short)(15000 * Math.Sin(2 * Math.PI * seconds / 10 + channel));
                            writer.Write(act);
                            writer.Write((short)(act - 1000));
                            writer.Write((short)(act + 1000));
                        }
                    }
                    samples += n;
                    SendOnlinePacket(blocks.ToArray());
                }
            }

            /// <summary>
            /// Tag 0x19 [u32 length of the blocks][u32 status][blocks...], the rest in 0x20 packets.
            /// </summary>
            private void SendOnlinePacket(byte[] blocks)
            {
                int first = Math.Min(blocks.Length, MAX_PAYLOAD - 8);
                byte[] payload = new byte[8 + first];
                Array.Copy(BitConverter.GetBytes((uint)blocks.Length), payload, 4);
                Array.Copy(blocks, 0, payload, 8, first);
                lock (m_sendLock)
                {
                    Send(0x0019, payload);
                    for (int sent = first; sent < blocks.Length; sent += MAX_PAYLOAD)
                    {
                        byte[] chunk = new byte[Math.Min(MAX_PAYLOAD, blocks.Length - sent)];
                        Array.Copy(blocks, sent, chunk, 0, chunk.Length);
                        Send(0x0020, chunk);
                    }
                }
            }
        }
    }
}
