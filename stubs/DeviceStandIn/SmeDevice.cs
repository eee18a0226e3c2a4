// Stand-in for an SME (id 0x11A91010), reached through the FTDI driver stand-in. It follows the
// byte layouts that the application's classes define: request 'A' len_hi len_lo letter params;
// the project stream of ProjectPropertiesConverter, the memory parameters of
// MemoryParametersConverter, the 81-byte sensor record of SensorParametersConverter, 512-byte pages
// with the directory on page 7 (MemoryDirectoryConverter), the online records of
// CommandOnlineMeasurement and the bootloader steps of SMEConnection.SendLanguageFile.
// Data (data/sme/): device.txt (serial, version, rate, sensors), slot<n>.txt (the projects in the
// slots) and measurements/*.txt (stored measurements: a project, a date and values per channel in
// bar / °C), all text; the memory image is built from them at start. Slots written, the rate set
// and a flashed language are kept for the run.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;

namespace DeviceStandIn
{
    public class SmeDevice : IFtdiDevice
    {
        private const int PageLength = 512;
        private const int DirectoryPage = 7;
        private const int ProjectLength = 227;
        private const int MemoryParametersLength = 39;
        private const int SensorRecordLength = 81;
        private static readonly Encoding Latin1 = Encoding.GetEncoding("iso-8859-1");
        private static readonly string[] Modes = { "POINT", "AUTO", "MANUAL", "EXTERNAL" };
        private static readonly string[] Formats = { "ACT", "MIN_MAX", "FAST" };
        private static readonly string[] RateUnits = { "ms", "s", "min" };
        private static readonly string[] TimeUnits = { "s", "min", "h" };
        private static readonly string[] TriggerInputs = { "TI_IN1", "TI_IN1T", "TI_IN2", "TI_IN2T", "TI_IN3", "TI_IN3T", "TI_IN4", "TI_IN4T", "TI_MINUS", "TI_PLUS" };
        private static readonly string[] Slopes = { "Less", "Greater" };
        private static readonly string[] OffOn = { "OFF", "ON" };

        private readonly string m_version;
        private int m_rate;
        private readonly float[] m_pM = { 1, 1, 1, 1 }, m_pB = new float[4];
        private float m_tM = 1, m_tB;
        private int m_pMask, m_tMask;
        private readonly Dictionary<int, byte[]> m_slots = new Dictionary<int, byte[]>();
        private byte[] m_memory;
        private readonly byte[] m_flash = new byte[0x10000];
        private readonly string m_folder;
        private readonly object m_lock = new object();

        public SmeDevice(string folder)
        {
            m_folder = folder;
            List<KeyValuePair<string, string>> settings = FtdiRelay.ReadSettings(Path.Combine(folder, "device.txt"));
            Serial = FtdiRelay.Get(settings, "serial", "SME00001");
            Description = FtdiRelay.Get(settings, "description", "SME");
            m_version = FtdiRelay.Get(settings, "version", "01011");
            m_rate = int.Parse(FtdiRelay.Get(settings, "rate", "1000"));
            foreach (KeyValuePair<string, string> setting in settings)
            {
                if (setting.Key != "sensor")
                    continue;
                string[] words = setting.Value.Split(' ');
                int input = int.Parse(words[0]) - 1;
                float m = float.Parse(words[2], CultureInfo.InvariantCulture);
                float b = float.Parse(words[3], CultureInfo.InvariantCulture);
                if (words[1] == "P")
                {
                    m_pMask |= 1 << input;
                    m_pM[input] = m;
                    m_pB[input] = b;
                }
                else
                {
                    m_tMask |= 1 << input;
                    m_tM = m;
                    m_tB = b;
                }
            }
            for (int slot = 0; slot < 10; slot++)
            {
                string file = Path.Combine(folder, "slot" + slot + ".txt");
                if (File.Exists(file))
                    m_slots[slot] = EncodeProject(FtdiRelay.ReadSettings(file));
            }
            BuildMemory(Directory.GetFiles(Path.Combine(folder, "measurements"), "*.txt"));
        }

        public uint Id { get { return 0x11A91010; } }
        public string Serial { get; private set; }
        public string Description { get; private set; }

        public void RunSession(Stream stream)
        {
            Thread online = null;
            bool[] onlineRuns = { false };
            byte[] header = new byte[4];
            try
            {
                while (FtdiRelay.ReadFully(stream, header, 1))
                {
                    if (header[0] == 0x42)
                    {
                        if (FtdiRelay.ReadFully(stream, header, 2) && header[0] == 0x19 && header[1] == 0x62)
                            RunBootloader(stream);
                        continue;
                    }
                    if (header[0] != 0x41 || !FtdiRelay.ReadFully(stream, header, 3))
                        continue;
                    byte[] parameters = new byte[((header[0] << 8) | header[1]) - 1];
                    if (!FtdiRelay.ReadFully(stream, parameters, parameters.Length))
                        break;
                    char letter = (char)header[2];
                    if (letter == 'E')
                    {
                        if (parameters.Length == 1 && parameters[0] == '1' && online == null)
                        {
                            onlineRuns[0] = true;
                            online = new Thread(() => SendOnlineValues(stream, onlineRuns));
                            online.IsBackground = true;
                            online.Start();
                        }
                        else if (parameters.Length == 1 && parameters[0] == '0' && online != null)
                        {
                            onlineRuns[0] = false;
                            online.Join();
                            online = null;
                            Send(stream, Ascii("SME OS0000"));
                        }
                    }
                    else
                        Send(stream, Answer(letter, parameters));
                }
            }
            finally
            {
                onlineRuns[0] = false;
            }
        }

        /// <summary>
        /// The answer to one command, or null for a command the SME does not know.
        /// </summary>
        private byte[] Answer(char letter, byte[] parameters)
        {
            lock (m_lock)
            {
                switch (letter)
                {
                    case 'J':
                        return Ascii("SME VR" + m_version);
                    case 'A':
                        return Concat(Ascii("SME TR"), new byte[] { (byte)(m_rate >> 8), (byte)m_rate });
                    case 'B':
                        if (parameters.Length != 2)
                            return null;
                        m_rate = (parameters[0] << 8) | parameters[1];
                        return Ascii("J.\r\n");
                    case 'I':
                        return Concat(Ascii("SME SP0051"), SensorRecord(m_pMask, m_tMask));
                    case 'C':
                        if (parameters.Length != 1)
                            return null;
                        byte[] project;
                        if (!m_slots.TryGetValue(parameters[0] - '0', out project))
                            project = new byte[ProjectLength];
                        return Concat(Ascii("SME PP" + (parameters[0] - '0').ToString("X4")), project);
                    case 'D':
                        if (parameters.Length != 1 + ProjectLength)
                            return null;
                        byte[] written = new byte[ProjectLength];
                        Array.Copy(parameters, 1, written, 0, ProjectLength);
                        m_slots[parameters[0] - '0'] = written;
                        return Ascii("J.\r\n");
                    case 'H':
                        if (parameters.Length != 4)
                            return null;
                        int first = (parameters[0] << 8) | parameters[1];
                        int last = (parameters[2] << 8) | parameters[3];
                        if (last < first || (last + 1) * PageLength > m_memory.Length)
                            return null;
                        byte[] pages = new byte[(last - first + 1) * PageLength];
                        Array.Copy(m_memory, first * PageLength, pages, 0, pages.Length);
                        return Concat(Ascii("SME 9X" + pages.Length.ToString("X8")), pages);
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// One record per transmission interval: a raw value per sensor channel (input by input,
        /// pressure before temperature), values moving along a sine over the lower part of the range.
        /// </summary>
        private void SendOnlineValues(Stream stream, bool[] runs)
        {
            int count = 0;
            try
            {
                SendOnlineRecords(stream, runs, ref count);
            }
            catch (IOException)
            {
                // The host has closed the connection.
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private void SendOnlineRecords(Stream stream, bool[] runs, ref int count)
        {
            while (runs[0])
            {
                List<byte> record = new List<byte>();
                int rate;
                lock (m_lock)
                {
                    rate = m_rate;
                    for (int input = 0; input < 4; input++)
                    {
                        if ((m_pMask & (1 << input)) != 0)
                            AddRaw(record, 10000 + 2000 * Math.Sin(count / 10.0 + input));
                        if ((m_tMask & (1 << input)) != 0)
                            AddRaw(record, 7000 + 100 * Math.Sin(count / 50.0));
                    }
                }
                Send(stream, Concat(Ascii("SME OV" + record.Count.ToString("X4")), record.ToArray()));
                count++;
                Thread.Sleep(Math.Max(10, rate));
            }
        }

        private void RunBootloader(Stream stream)
        {
            Send(stream, Ascii("\r\nSME Bootloader"));
            byte[] header = new byte[4];
            while (FtdiRelay.ReadFully(stream, header, 4))
            {
                int address = (header[1] << 8) | header[2];
                if (header[3] == 0x01)
                {
                    // Erase the block of 512 bytes that starts at the address.
                    for (int i = 0; i < 0x200 && address + i < m_flash.Length; i++)
                        m_flash[address + i] = 0xFF;
                    Send(stream, new byte[] { 0x4A });
                }
                else if (header[3] == 0x02)
                {
                    byte[] data = new byte[header[0]];
                    if (!FtdiRelay.ReadFully(stream, data, data.Length))
                        return;
                    byte sum = 0;
                    foreach (byte b in data)
                        sum += b;
                    Array.Copy(data, 0, m_flash, address, data.Length);
                    Send(stream, new byte[] { sum, 0x4A });
                }
                else if (header[3] == 0x03)
                {
                    byte[] data = new byte[header[0] + 1];
                    Array.Copy(m_flash, address, data, 0, header[0]);
                    data[header[0]] = 0x4A;
                    Send(stream, data);
                }
                else if (header[3] == 0x07)
                {
                    // Reset: the language now in the flash (0x1080, 1920 bytes) is kept for the run.
                    byte[] language = new byte[1920];
                    Array.Copy(m_flash, 0x1080, language, 0, language.Length);
                    File.WriteAllBytes(Path.Combine(m_folder, "language.bin"), language);
                    return;
                }
            }
        }

        /// <summary>
        /// Pages 0..6 are unused, page 7 is the directory, then each measurement: its first page
        /// (project, memory parameters, sensor record) and its value blocks from the next page on.
        /// </summary>
        private void BuildMemory(string[] files)
        {
            Array.Sort(files, StringComparer.Ordinal);
            List<byte> memory = new List<byte>(new byte[(DirectoryPage + 1) * PageLength]);
            byte[] directory = new byte[PageLength];
            directory[0] = (byte)files.Length;
            for (int n = 0; n < files.Length; n++)
            {
                int firstPage = memory.Count / PageLength;
                directory[4 + 2 * n] = (byte)(firstPage >> 8);
                directory[5 + 2 * n] = (byte)firstPage;
                memory.AddRange(EncodeMeasurement(FtdiRelay.ReadSettings(files[n])));
                while (memory.Count % PageLength != 0)
                    memory.Add(0);
            }
            int totalPages = memory.Count / PageLength;
            directory[2] = (byte)(totalPages >> 8);
            directory[3] = (byte)totalPages;
            m_memory = memory.ToArray();
            Array.Copy(directory, 0, m_memory, DirectoryPage * PageLength, PageLength);
        }

        private byte[] EncodeMeasurement(List<KeyValuePair<string, string>> settings)
        {
            bool minMax = FtdiRelay.Get(settings, "format", "ACT") == "MIN_MAX";
            int valueSize = minMax ? 4 : 2;
            // values IN<n>[T] v v v ... (for MIN_MAX: min max min max ...)
            Dictionary<string, double[]> values = new Dictionary<string, double[]>();
            int blocks = 0;
            foreach (KeyValuePair<string, string> setting in settings)
            {
                if (setting.Key != "values")
                    continue;
                string[] words = setting.Value.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                double[] numbers = new double[words.Length - 1];
                for (int i = 0; i < numbers.Length; i++)
                    numbers[i] = double.Parse(words[i + 1], CultureInfo.InvariantCulture);
                values[words[0]] = numbers;
                blocks = Math.Max(blocks, numbers.Length / (minMax ? 2 : 1));
            }
            int pMask = 0, tMask = 0, pSize = 0, tSize = 0;
            for (int input = 0; input < 4; input++)
            {
                if (values.ContainsKey("IN" + (input + 1)))
                {
                    pMask |= 1 << input;
                    pSize += valueSize;
                }
                if (values.ContainsKey("IN" + (input + 1) + "T"))
                {
                    tMask |= 1 << input;
                    tSize += valueSize;
                }
            }

            byte[] first = new byte[PageLength];
            Array.Copy(EncodeProject(settings), first, ProjectLength);
            int index = ProjectLength;
            DateTime date = DateTime.ParseExact(FtdiRelay.Get(settings, "date", "2000-01-01 00:00:00"), "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            index = PutNumber(first, index, (long)(date - new DateTime(2000, 1, 1)).TotalSeconds, 4);
            byte mask = (byte)(minMax ? 0x06 : 0x01);
            for (int input = 0; input < 8; input++)
                first[index++] = ((input < 4 ? pMask >> input : tMask >> (input - 4)) & 1) != 0 ? mask : (byte)0;
            // used, before and after the trigger, trigger block, ring length, T gap, P/T sizes, triggered
            index = PutNumber(first, index, blocks, 4);
            index = PutNumber(first, index, 0, 4);
            index = PutNumber(first, index, blocks, 4);
            index = PutNumber(first, index, 0, 4);
            index = PutNumber(first, index, blocks, 4);
            index = PutNumber(first, index, 0, 2);
            index = PutNumber(first, index, pSize, 2);
            index = PutNumber(first, index, tSize, 2);
            first[index++] = 1;
            Array.Copy(SensorRecord(pMask, tMask), 0, first, ProjectLength + MemoryParametersLength, SensorRecordLength);

            List<byte> result = new List<byte>(first);
            for (int block = 0; block < blocks; block++)
            {
                for (int input = 0; input < 4; input++)
                {
                    AddValues(result, values, "IN" + (input + 1), block, minMax, m_pM[input], m_pB[input]);
                    AddValues(result, values, "IN" + (input + 1) + "T", block, minMax, m_tM, m_tB);
                }
            }
            return result.ToArray();
        }

        private static void AddValues(List<byte> result, Dictionary<string, double[]> values, string channel, int block, bool minMax, float m, float b)
        {
            double[] numbers;
            if (!values.TryGetValue(channel, out numbers))
                return;
            for (int i = 0; i < (minMax ? 2 : 1); i++)
            {
                int at = block * (minMax ? 2 : 1) + i;
                AddRaw(result, at < numbers.Length ? (numbers[at] - b) / m : 0);
            }
        }

        private static void AddRaw(List<byte> result, double raw)
        {
            int value = (int)Math.Max(0, Math.Min(0xFFFF, Math.Round(raw)));
            result.Add((byte)(value >> 8));
            result.Add((byte)value);
        }

        /// <summary>
        /// The 81-byte sensor record: 5 unused bytes, 4 pressure blocks of 15 bytes (m, b, 7 unused),
        /// temperature m and b, 6 unused bytes, pressure mask, temperature mask.
        /// </summary>
        private byte[] SensorRecord(int pMask, int tMask)
        {
            byte[] record = new byte[SensorRecordLength];
            for (int input = 0; input < 4; input++)
            {
                PutFloat(record, 5 + 15 * input, m_pM[input]);
                PutFloat(record, 9 + 15 * input, m_pB[input]);
            }
            PutFloat(record, 65, m_tM);
            PutFloat(record, 69, m_tB);
            record[79] = (byte)pMask;
            record[80] = (byte)tMask;
            return record;
        }

        /// <summary>
        /// The project stream (227 bytes): name(16) mode format rate(2) rateUnit preTrigger(2)
        /// timeUnit triggerInput slope level(float) autoReady, then 4 inputs of 49 bytes: name(16)
        /// active(1: P 1, T 2, AUX 4) pUnit(8) pFS(float) tUnit(8) tFS(float) auxUnit(8).
        /// Text: "name", "mode", "format", "rate n unit", "pretrigger n unit",
        /// "trigger input slope level", "autoready", "input n PT pUnit pFS tUnit tFS [auxUnit:x] name".
        /// </summary>
        private static byte[] EncodeProject(List<KeyValuePair<string, string>> settings)
        {
            byte[] project = new byte[ProjectLength];
            PutText(project, 0, 16, FtdiRelay.Get(settings, "name", ""));
            project[16] = Code(Modes, FtdiRelay.Get(settings, "mode", "POINT"));
            project[17] = Code(Formats, FtdiRelay.Get(settings, "format", "ACT"));
            string[] rate = FtdiRelay.Get(settings, "rate", "1 s").Split(' ');
            PutNumber(project, 18, int.Parse(rate[0]), 2);
            project[20] = Code(RateUnits, rate[1]);
            string[] preTrigger = FtdiRelay.Get(settings, "pretrigger", "0 s").Split(' ');
            PutNumber(project, 21, int.Parse(preTrigger[0]), 2);
            project[23] = Code(TimeUnits, preTrigger[1]);
            string[] trigger = FtdiRelay.Get(settings, "trigger", "TI_IN1 Greater 0").Split(' ');
            project[24] = Code(TriggerInputs, trigger[0]);
            project[25] = Code(Slopes, trigger[1]);
            PutFloat(project, 26, float.Parse(trigger[2], CultureInfo.InvariantCulture));
            project[30] = Code(OffOn, FtdiRelay.Get(settings, "autoready", "OFF"));
            foreach (KeyValuePair<string, string> setting in settings)
            {
                if (setting.Key != "input")
                    continue;
                string[] words = setting.Value.Split(new[] { ' ' }, 7);
                int index = 31 + 49 * (int.Parse(words[0]) - 1);
                string name = words.Length > 6 ? words[6] : "";
                string auxUnit = "";
                if (name.StartsWith("aux:"))
                {
                    auxUnit = name.Substring(4, name.IndexOf(' ') - 4);
                    name = name.Substring(name.IndexOf(' ') + 1);
                }
                PutText(project, index, 16, name);
                project[index + 16] = (byte)((words[1].Contains("P") ? 1 : 0) | (words[1].Contains("T") ? 2 : 0) | (words[1].Contains("A") ? 4 : 0));
                PutText(project, index + 17, 8, words[2]);
                PutFloat(project, index + 25, float.Parse(words[3], CultureInfo.InvariantCulture));
                PutText(project, index + 29, 8, words[4]);
                PutFloat(project, index + 37, float.Parse(words[5], CultureInfo.InvariantCulture));
                PutText(project, index + 41, 8, auxUnit);
            }
            return project;
        }

        private static byte Code(string[] names, string name)
        {
            int code = Array.IndexOf(names, name);
            if (code < 0)
                throw new FormatException("unknown value " + name);
            return (byte)code;
        }

        private static int PutNumber(byte[] target, int index, long value, int length)
        {
            for (int i = 0; i < length; i++)
                target[index + i] = (byte)(value >> (8 * (length - 1 - i)));
            return index + length;
        }

        private static void PutFloat(byte[] target, int index, float value)
        {
            byte[] bytes = BitConverter.GetBytes(value);
            Array.Reverse(bytes);
            Array.Copy(bytes, 0, target, index, 4);
        }

        private static void PutText(byte[] target, int index, int length, string text)
        {
            byte[] bytes = Latin1.GetBytes(text);
            Array.Copy(bytes, 0, target, index, Math.Min(length, bytes.Length));
        }

        private static byte[] Ascii(string text)
        {
            return Encoding.ASCII.GetBytes(text);
        }

        private static byte[] Concat(byte[] first, byte[] second)
        {
            byte[] result = new byte[first.Length + second.Length];
            first.CopyTo(result, 0);
            second.CopyTo(result, first.Length);
            return result;
        }

        private static void Send(Stream stream, byte[] answer)
        {
            if (answer == null)
                return;
            lock (stream)
            {
                stream.Write(answer, 0, answer.Length);
            }
        }
    }
}
