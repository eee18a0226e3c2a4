// Stand-in for the outside library seldelio.sm3 (the SMM device maker's library, not served anywhere).
// Only the members that the application calls (Devices.cs, SMConnection). It relays every call to the
// SMM device of the device stand-in (stubs/DeviceStandIn) on 127.0.0.1:(STANDIN_PORT_BASE, default
// 12345) + 2. The relay connection starts with the line "SMM LIST" or "SMM OPEN <serial>"; after an
// open, each request is one text line, "<VERB> [args]\n", followed by <length> bytes for WRITE and
// LANGUAGE. Each answer is "OK <length>\n" plus <length> bytes, or "ERR <code> <text>\n". In online
// mode the device sends "DATA <length>\n" plus one SMOnlineData XML until the host sends "STOP\n";
// the device then ends with "END 0\n".
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace seldelio.sm3
{
    /// <summary>
    /// Receives the online data of an SMM device, one SMOnlineData XML per call. xml is null once
    /// the online mode has ended; error is then null after a stop, or the reason the device was lost.
    /// </summary>
    public delegate void SM3OnlineDataHandler(string xml, string error);

    /// <summary>
    /// A connected SMM device. Files are named "CurrentProject" (the current project) and by the
    /// paths that getFileList gives.
    /// </summary>
    public interface ISM3Device
    {
        string getSerialNumber();

        void open();

        void close();

        /// <summary>
        /// The measurement files on the device with a description of each.
        /// </summary>
        void getFileList(out string[] names, out string[] descriptions);

        string readFile(string name);

        /// <summary>
        /// Throws SM3WrongTypeException if the device does not take the file, e.g. a project
        /// written for another SM type.
        /// </summary>
        void writeFile(string name, string content);

        void writeLanguageFile(byte[] content);

        /// <summary>
        /// Starts the online mode with the interval in ms; the data goes to handler on a thread of
        /// its own until stopOnline.
        /// </summary>
        void startOnline(int interval, SM3OnlineDataHandler handler);

        /// <summary>
        /// Ends the online mode and returns when its last data has been handed on.
        /// </summary>
        void stopOnline();
    }

    /// <summary>
    /// The device refused a request; Message is its reason.
    /// </summary>
    public class SM3Exception : Exception
    {
        public SM3Exception(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// The device refused a file that is not meant for its SM type.
    /// </summary>
    public class SM3WrongTypeException : SM3Exception
    {
        public SM3WrongTypeException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// Finds the connected SMM devices.
    /// </summary>
    public static class SM3DeviceManager
    {
        public static IEnumerable<ISM3Device> getConnectedDevices()
        {
            List<ISM3Device> devices = new List<ISM3Device>();
            try
            {
                using (TcpClient client = SM3Device.Connect("SMM LIST"))
                {
                    NetworkStream stream = client.GetStream();
                    string serial;
                    while ((serial = SM3Device.ReadLine(stream)).Length > 0)
                        devices.Add(new SM3Device(serial));
                }
            }
            catch (SocketException)
            {
                // No device stand-in running: no device attached.
            }
            return devices;
        }
    }

    internal class SM3Device : ISM3Device
    {
        private readonly string m_serial;
        private TcpClient m_client;
        private NetworkStream m_stream;
        private Thread m_onlineThread;

        public SM3Device(string serial)
        {
            m_serial = serial;
        }

        public string getSerialNumber()
        {
            return m_serial;
        }

        public void open()
        {
            if (m_client != null)
                throw new SM3Exception("device already open");
            m_client = Connect("SMM OPEN " + m_serial);
            m_stream = m_client.GetStream();
            try
            {
                ReadAnswer();
            }
            catch (Exception)
            {
                close();
                throw;
            }
        }

        public void close()
        {
            if (m_client != null)
                m_client.Close();
            m_client = null;
            m_stream = null;
            if (m_onlineThread != null && m_onlineThread != Thread.CurrentThread)
                m_onlineThread.Join();
            m_onlineThread = null;
        }

        public void getFileList(out string[] names, out string[] descriptions)
        {
            List<string> nameList = new List<string>();
            List<string> descriptionList = new List<string>();
            foreach (string line in Request("FILES", null).Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = line.Split('\t');
                nameList.Add(parts[0]);
                descriptionList.Add(parts.Length > 1 ? parts[1] : "");
            }
            names = nameList.ToArray();
            descriptions = descriptionList.ToArray();
        }

        public string readFile(string name)
        {
            return Request("READ " + name, null);
        }

        public void writeFile(string name, string content)
        {
            byte[] body = Encoding.UTF8.GetBytes(content);
            Request("WRITE " + body.Length + " " + name, body);
        }

        public void writeLanguageFile(byte[] content)
        {
            Request("LANGUAGE " + content.Length, content);
        }

        public void startOnline(int interval, SM3OnlineDataHandler handler)
        {
            Request("ONLINE " + interval, null);
            NetworkStream stream = m_stream;
            m_onlineThread = new Thread(() => ReceiveOnline(stream, handler));
            m_onlineThread.IsBackground = true;
            m_onlineThread.Start();
        }

        public void stopOnline()
        {
            Thread thread = m_onlineThread;
            if (thread == null)
                return;
            try
            {
                Send("STOP", null);
            }
            catch (IOException)
            {
                // The device is gone; its thread ends by itself.
            }
            if (thread != Thread.CurrentThread)
                thread.Join();
            m_onlineThread = null;
        }

        /// <summary>
        /// Hands every DATA frame on until END or until the connection is lost.
        /// </summary>
        private static void ReceiveOnline(NetworkStream stream, SM3OnlineDataHandler handler)
        {
            string error = null;
            try
            {
                while (true)
                {
                    string[] head = ReadLine(stream).Split(new char[] { ' ' }, 3);
                    if (head[0] == "END")
                        break;
                    if (head[0] != "DATA" || head.Length < 2)
                        throw new IOException("connection to the SMM device lost");
                    handler(Encoding.UTF8.GetString(ReadBytes(stream, int.Parse(head[1]))), null);
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
            }
            handler(null, error);
        }

        private string Request(string line, byte[] body)
        {
            if (m_stream == null)
                throw new SM3Exception("device not open");
            if (m_onlineThread != null)
                throw new SM3Exception("device is in online mode");
            Send(line, body);
            return ReadAnswer();
        }

        private void Send(string line, byte[] body)
        {
            byte[] head = Encoding.UTF8.GetBytes(line + "\n");
            m_stream.Write(head, 0, head.Length);
            if (body != null)
                m_stream.Write(body, 0, body.Length);
        }

        /// <summary>
        /// Reads "OK &lt;length&gt;" plus its bytes; "ERR &lt;code&gt; &lt;text&gt;" throws.
        /// </summary>
        private string ReadAnswer()
        {
            string[] head = ReadLine(m_stream).Split(new char[] { ' ' }, 3);
            if (head[0] == "OK" && head.Length > 1)
                return Encoding.UTF8.GetString(ReadBytes(m_stream, int.Parse(head[1])));
            if (head[0] == "ERR" && head.Length > 2)
            {
                if (head[1] == "WRONGTYPE")
                    throw new SM3WrongTypeException(head[2]);
                throw new SM3Exception(head[2]);
            }
            throw new IOException("connection to the SMM device lost");
        }

        internal static TcpClient Connect(string firstLine)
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

        internal static string ReadLine(Stream stream)
        {
            List<byte> line = new List<byte>();
            int b;
            while ((b = stream.ReadByte()) != -1 && b != '\n')
                line.Add((byte)b);
            return Encoding.UTF8.GetString(line.ToArray());
        }

        private static byte[] ReadBytes(Stream stream, int count)
        {
            byte[] data = new byte[count];
            int done = 0;
            while (done < count)
            {
                int n = stream.Read(data, done, count - done);
                if (n <= 0)
                    throw new IOException("connection to the SMM device lost");
                done += n;
            }
            return data;
        }
    }
}
