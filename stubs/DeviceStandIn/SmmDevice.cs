// Stand-in for an SMM measuring device, reached through the relay port by the seldelio.sm3 stand-in
// (protocol described there). Files come from its data folder (a temporary copy): "CurrentProject"
// is currentproject.xml (SMProjectProperties XML), "Measurements/<name>" is measurements/<name>
// (MeasurementList XML of SM type). Online data is generated for the inputs of the current project.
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
    public class SmmDevice
    {
        public const string SerialNumber = "SMM-STANDIN-01";
        private const string CurrentProject = "CurrentProject";
        private const string MeasurementFolder = "Measurements/";

        private readonly string m_root;
        private readonly object m_fileLock = new object();

        public SmmDevice(string root)
        {
            m_root = root;
            Directory.CreateDirectory(Path.Combine(m_root, "measurements"));
        }

        /// <summary>
        /// "SMM LIST" lists the serial number (then an empty line); "SMM OPEN serial" answers
        /// "OK 0" and serves requests until the host closes the connection.
        /// </summary>
        public void ServeRelay(string[] words, NetworkStream stream)
        {
            if (words.Length > 1 && words[1] == "LIST")
            {
                Write(stream, SerialNumber + "\n\n", null);
                return;
            }
            if (words.Length < 3 || words[1] != "OPEN" || words[2] != SerialNumber)
                return;
            Answer(stream, "");

            string line;
            while ((line = Program.ReadLine(stream)).Length > 0)
            {
                string[] request = line.Split(new char[] { ' ' }, 3);
                try
                {
                    Serve(request, stream);
                }
                catch (DeviceError error)
                {
                    Write(stream, "ERR " + error.Code + " " + error.Message + "\n", null);
                }
            }
        }

        private void Serve(string[] request, NetworkStream stream)
        {
            string argument = request.Length > 1 ? request[1] : "";
            switch (request[0])
            {
                case "FILES":
                    Answer(stream, FileList());
                    break;
                case "READ":
                    lock (m_fileLock)
                        Answer(stream, File.ReadAllText(FilePath(argument)));
                    break;
                case "WRITE":
                    WriteFile(request.Length > 2 ? request[2] : "", ReadBody(stream, argument));
                    Answer(stream, "");
                    break;
                case "LANGUAGE":
                    byte[] language = ReadBody(stream, argument);
                    if (language.Length == 0)
                        throw new DeviceError("FORMAT", "empty language file");
                    lock (m_fileLock)
                        File.WriteAllBytes(Path.Combine(m_root, "language"), language);
                    Answer(stream, "");
                    break;
                case "ONLINE":
                    int interval;
                    if (!int.TryParse(argument, out interval) || interval < 1)
                        throw new DeviceError("FORMAT", "invalid interval");
                    RunOnline(stream, interval);
                    break;
                default:
                    throw new DeviceError("UNKNOWN", "unknown request " + request[0]);
            }
        }

        /// <summary>
        /// One line "Measurements/name\tdescription" per measurement file; the description is the
        /// measurement's name and start time from the file.
        /// </summary>
        private string FileList()
        {
            StringBuilder list = new StringBuilder();
            lock (m_fileLock)
            {
                string[] files = Directory.GetFiles(Path.Combine(m_root, "measurements"));
                Array.Sort(files, StringComparer.Ordinal);
                foreach (string file in files)
                {
                    string description = "";
                    try
                    {
                        XmlDocument doc = new XmlDocument();
                        doc.Load(file);
                        XmlNode measurement = doc.SelectSingleNode("/MeasurementList/measurements/Measurement");
                        DateTime start = XmlConvert.ToDateTime(measurement["dateTime"].InnerText, XmlDateTimeSerializationMode.Unspecified);
                        description = measurement["name"].InnerText + " " + start.ToString("dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture);
                    }
                    catch (Exception)
                    {
                        // Not a measurement the device can describe: listed without description.
                    }
                    list.Append(MeasurementFolder + Path.GetFileName(file) + "\t" + description + "\n");
                }
            }
            return list.ToString();
        }

        private string FilePath(string name)
        {
            string path = null;
            if (name == CurrentProject)
                path = Path.Combine(m_root, "currentproject.xml");
            else if (name.StartsWith(MeasurementFolder) && name.IndexOfAny(new char[] { '/', '\\' }, MeasurementFolder.Length) < 0
                && !name.EndsWith(".."))
                path = Path.Combine(Path.Combine(m_root, "measurements"), name.Substring(MeasurementFolder.Length));
            if (path == null || !File.Exists(path))
                throw new DeviceError("NOTFOUND", "no file " + name);
            return path;
        }

        /// <summary>
        /// Only the current project can be written, and only as a project of this device's SM type.
        /// </summary>
        private void WriteFile(string name, byte[] content)
        {
            if (name != CurrentProject)
                throw new DeviceError("REFUSED", "file " + name + " cannot be written");
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.LoadXml(Encoding.UTF8.GetString(content));
            }
            catch (XmlException ex)
            {
                throw new DeviceError("FORMAT", ex.Message);
            }
            if (doc.DocumentElement.LocalName != "SMProjectProperties")
                throw new DeviceError("WRONGTYPE", "project for another SM type (" + doc.DocumentElement.LocalName + ")");
            lock (m_fileLock)
                File.WriteAllBytes(Path.Combine(m_root, "currentproject.xml"), content);
        }

        /// <summary>
        /// Sends generated values of the current project's inputs until the host sends STOP (or
        /// goes away), then "END 0".
        /// </summary>
        private void RunOnline(NetworkStream stream, int interval)
        {
            XmlDocument project = new XmlDocument();
            lock (m_fileLock)
                project.Load(Path.Combine(m_root, "currentproject.xml"));
            List<string> inputs = new List<string>();
            foreach (XmlNode input in project.SelectNodes("/SMProjectProperties/SMInputDescriptions/SMInputDescription/inputType"))
                inputs.Add(input.InnerText);
            XmlNode format = project.SelectSingleNode("/SMProjectProperties/DataFormat");
            bool minMax = format == null || format.InnerText != "ACT";
            Answer(stream, "");

            ManualResetEvent stop = new ManualResetEvent(false);
            Thread sender = new Thread(() =>
            {
                try
                {
                    SendOnlineData(stream, interval, inputs, minMax, stop);
                }
                catch (IOException)
                {
                    // The host went away; the session loop ends too.
                }
            });
            sender.IsBackground = true;
            sender.Start();

            string line;
            while ((line = Program.ReadLine(stream)).Length > 0 && line != "STOP")
            {
            }
            stop.Set();
            sender.Join();
            if (line == "STOP")
                Write(stream, "END 0\n", null);
        }

        /// <summary>
        /// Every max(interval, 100) ms one SMOnlineData with the samples due since the last one:
        /// raw words (-20000..20000 span the input's range), one sine per channel.
        /// </summary>
        private static void SendOnlineData(NetworkStream stream, int interval, List<string> inputs, bool minMax, ManualResetEvent stop)
        {
            // Values at 1 ms are sent as 2 ms samples with min and max.
            int sampleInterval = Math.Max(interval, 2);
            DateTime start = DateTime.Now;
            long sent = 0;
            while (!stop.WaitOne(Math.Max(sampleInterval, 100)))
            {
                long due = (long)((DateTime.Now - start).TotalMilliseconds / sampleInterval);
                if (due <= sent)
                    continue;
                StringBuilder xml = new StringBuilder("<?xml version=\"1.0\"?>\n<SMOnlineData>\n  <channels>\n");
                for (int channel = 0; channel < inputs.Count; channel++)
                {
                    StringBuilder act = new StringBuilder(), min = new StringBuilder(), max = new StringBuilder();
                    for (long sample = sent; sample < due; sample++)
                    {
                        double seconds = sample * sampleInterval / 1000.0;
                        short value = (short)(15000 * Math.Sin(2 * Math.PI * seconds / 10 + channel));
                        act.Append(value.ToString("X4"));
                        min.Append(((short)(value - 500)).ToString("X4"));
                        max.Append(((short)(value + 500)).ToString("X4"));
                    }
                    xml.Append("    <Channel>\n      <SMType>SM</SMType>\n");
                    xml.Append("      <inputType>" + System.Security.SecurityElement.Escape(inputs[channel]) + "</inputType>\n");
                    xml.Append("      <interval>" + sampleInterval + "</interval>\n");
                    xml.Append("      <actValuesSerializedSM>" + act + "</actValuesSerializedSM>\n");
                    if (minMax || sampleInterval != interval)
                    {
                        xml.Append("      <minValuesSerializedSM>" + min + "</minValuesSerializedSM>\n");
                        xml.Append("      <maxValuesSerializedSM>" + max + "</maxValuesSerializedSM>\n");
                    }
                    xml.Append("    </Channel>\n");
                }
                xml.Append("  </channels>\n</SMOnlineData>\n");
                sent = due;
                byte[] body = Encoding.UTF8.GetBytes(xml.ToString());
                Write(stream, "DATA " + body.Length + "\n", body);
            }
        }

        private static byte[] ReadBody(Stream stream, string length)
        {
            int count;
            if (!int.TryParse(length, out count) || count < 0)
                throw new IOException("invalid length " + length);
            byte[] body = new byte[count];
            int done = 0;
            while (done < count)
            {
                int n = stream.Read(body, done, count - done);
                if (n <= 0)
                    throw new IOException("host went away");
                done += n;
            }
            return body;
        }

        private static void Answer(Stream stream, string text)
        {
            byte[] body = Encoding.UTF8.GetBytes(text);
            Write(stream, "OK " + body.Length + "\n", body);
        }

        private static void Write(Stream stream, string head, byte[] body)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(head);
            stream.Write(bytes, 0, bytes.Length);
            if (body != null)
                stream.Write(body, 0, body.Length);
        }

        /// <summary>
        /// A refused request, answered as "ERR code message".
        /// </summary>
        private class DeviceError : Exception
        {
            public readonly string Code;

            public DeviceError(string code, string message)
                : base(message)
            {
                Code = code;
            }
        }
    }
}
