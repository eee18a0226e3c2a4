// Stand-in for the measuring devices themselves (no device is attached here). One console program
// simulates the device families on 127.0.0.1, one class per family (SmpDevice, ...). Each family
// serves its files from data/<family>/, copied to a temporary folder at start, so written files
// are kept for this run only.
//
// Ports, all from one base (argument 1, else env STANDIN_PORT_BASE, else 12345):
//   base     SMP Ethernet command port (TCP, the CommandChannel byte stream)
//   base+1   discovery announcements (UDP, sent to 127.0.0.1 only)
//   base+2   relay for the USB/FTDI/sm3 stand-ins in stubs/ (TCP). A relay client sends one text
//            line "<FAMILY> <VERB> [args]\n"; the rest of the connection belongs to that family.
// Option --stdin: end (and delete the temporary folder) when standard input closes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace DeviceStandIn
{
    public static class Program
    {
        /// <summary>
        /// Relay handlers by family name ("SMP", ...). A handler gets the words of the first line
        /// and owns the stream until it returns.
        /// </summary>
        private static readonly Dictionary<string, Action<string[], NetworkStream>> m_relayHandlers =
            new Dictionary<string, Action<string[], NetworkStream>>();

        private static string m_workFolder;

        public static int Main(string[] args)
        {
            int portBase = 12345;
            string env = Environment.GetEnvironmentVariable("STANDIN_PORT_BASE");
            bool untilStdinCloses = false;
            foreach (string arg in args)
            {
                if (arg == "--stdin")
                    untilStdinCloses = true;
                else
                    env = arg;
            }
            if (!string.IsNullOrEmpty(env))
                portBase = int.Parse(env);

            string dataFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
            m_workFolder = Path.Combine(Path.GetTempPath(), "DeviceStandIn-" + System.Diagnostics.Process.GetCurrentProcess().Id);
            CopyFolder(dataFolder, m_workFolder);

            SmpDevice smp = new SmpDevice(Path.Combine(m_workFolder, "smp"));
            m_relayHandlers["SMP"] = smp.ServeRelay;
            m_relayHandlers["SMM"] = new SmmDevice(Path.Combine(m_workFolder, "smm")).ServeRelay;
            FtdiRelay ftdi = new FtdiRelay();
            ftdi.Add(new SmeDevice(Path.Combine(m_workFolder, "sme")));
            string[] fcuFiles = Directory.GetFiles(Path.Combine(m_workFolder, "fcu"), "*.txt");
            Array.Sort(fcuFiles, StringComparer.Ordinal);
            foreach (string file in fcuFiles)
                ftdi.Add(new FcuDevice(file));
            m_relayHandlers["FTDI"] = ftdi.ServeRelay;

            TcpListener commandListener = new TcpListener(IPAddress.Loopback, portBase);
            commandListener.Start();
            StartThread(() => AcceptLoop(commandListener, client => smp.RunSession(client.GetStream())));

            TcpListener relayListener = new TcpListener(IPAddress.Loopback, portBase + 2);
            relayListener.Start();
            StartThread(() => AcceptLoop(relayListener, Relay));

            StartThread(() => Announce(portBase));

            Console.WriteLine("DeviceStandIn ready: SMP command port {0}, announcements to 127.0.0.1:{1}, relay port {2}, data {3}",
                portBase, portBase + 1, portBase + 2, m_workFolder);
            Console.CancelKeyPress += (s, e) => DeleteWorkFolder();

            if (untilStdinCloses)
            {
                while (Console.In.ReadLine() != null)
                {
                }
                DeleteWorkFolder();
                return 0;
            }
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        private static void StartThread(ThreadStart start)
        {
            Thread thread = new Thread(start);
            thread.IsBackground = true;
            thread.Start();
        }

        private static void AcceptLoop(TcpListener listener, Action<TcpClient> serve)
        {
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                client.NoDelay = true;
                StartThread(() =>
                {
                    try
                    {
                        serve(client);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("connection ended: " + ex.Message);
                    }
                    finally
                    {
                        client.Close();
                    }
                });
            }
        }

        /// <summary>
        /// Reads the first line of a relay connection and hands the connection to its family.
        /// </summary>
        private static void Relay(TcpClient client)
        {
            NetworkStream stream = client.GetStream();
            string[] words = ReadLine(stream).Split(' ');
            Action<string[], NetworkStream> handler;
            if (m_relayHandlers.TryGetValue(words[0], out handler))
                handler(words, stream);
        }

        /// <summary>
        /// Reads one line (up to '\n') byte by byte, so nothing after it is consumed.
        /// </summary>
        public static string ReadLine(Stream stream)
        {
            StringBuilder line = new StringBuilder();
            int b;
            while ((b = stream.ReadByte()) != -1 && b != '\n')
                line.Append((char)b);
            return line.ToString().TrimEnd('\r');
        }

        /// <summary>
        /// Announces the SMP device once a second as "SMP;<command port>" to 127.0.0.1:base+1.
        /// </summary>
        private static void Announce(int portBase)
        {
            using (UdpClient udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                byte[] message = Encoding.ASCII.GetBytes("SMP;" + portBase);
                IPEndPoint target = new IPEndPoint(IPAddress.Loopback, portBase + 1);
                while (true)
                {
                    try
                    {
                        udp.Send(message, message.Length, target);
                    }
                    catch (SocketException)
                    {
                        // Nobody listens: an ICMP "port unreachable" may surface on the next send.
                    }
                    Thread.Sleep(1000);
                }
            }
        }

        private static void CopyFolder(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)), true);
            foreach (string dir in Directory.GetDirectories(from))
                CopyFolder(dir, Path.Combine(to, Path.GetFileName(dir)));
        }

        private static void DeleteWorkFolder()
        {
            try
            {
                Directory.Delete(m_workFolder, true);
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// Bytes handed from one thread to another (a relayed USB pipe). Read waits for data; it
    /// returns 0 only after Close.
    /// </summary>
    public class ByteQueue : Stream
    {
        private readonly Queue<byte> m_bytes = new Queue<byte>();
        private bool m_closed;

        public void Add(byte[] data, int offset, int count)
        {
            lock (m_bytes)
            {
                for (int i = 0; i < count; i++)
                    m_bytes.Enqueue(data[offset + i]);
                Monitor.PulseAll(m_bytes);
            }
        }

        public override void Close()
        {
            lock (m_bytes)
            {
                m_closed = true;
                Monitor.PulseAll(m_bytes);
            }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            lock (m_bytes)
            {
                while (m_bytes.Count == 0 && !m_closed)
                    Monitor.Wait(m_bytes);
                int n = 0;
                while (n < count && m_bytes.Count > 0)
                    buffer[offset + n++] = m_bytes.Dequeue();
                return n;
            }
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            Add(buffer, offset, count);
        }

        public override bool CanRead { get { return true; } }
        public override bool CanSeek { get { return false; } }
        public override bool CanWrite { get { return true; } }
        public override long Length { get { throw new NotSupportedException(); } }
        public override long Position { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public override void Flush() { }
        public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
        public override void SetLength(long value) { throw new NotSupportedException(); }
    }
}
