// Stand-in for the USB side of the FTDI devices (SME and FCU): the FTDI driver stand-in
// (stubs/ftd2xx) reaches them over the relay port with one line:
//   "FTDI LIST"          answered with one line "<id hex> <serial> <description>" per device and an
//                        empty line
//   "FTDI OPEN <serial>" answered "OK" (then the connection carries the device's raw bytes until it
//                        closes) or "NO"
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace DeviceStandIn
{
    public interface IFtdiDevice
    {
        uint Id { get; }
        string Serial { get; }
        string Description { get; }
        void RunSession(Stream stream);
    }

    public class FtdiRelay
    {
        private readonly List<IFtdiDevice> m_devices = new List<IFtdiDevice>();

        public void Add(IFtdiDevice device)
        {
            m_devices.Add(device);
        }

        public void ServeRelay(string[] words, NetworkStream stream)
        {
            StringBuilder answer = new StringBuilder();
            IFtdiDevice opened = null;
            if (words.Length >= 2 && words[1] == "LIST")
            {
                foreach (IFtdiDevice device in m_devices)
                    answer.AppendFormat("{0:X8} {1} {2}\n", device.Id, device.Serial, device.Description);
                answer.Append("\n");
            }
            else if (words.Length >= 3 && words[1] == "OPEN")
            {
                opened = m_devices.Find(d => d.Serial == words[2]);
                answer.Append(opened != null ? "OK\n" : "NO\n");
            }
            byte[] bytes = Encoding.ASCII.GetBytes(answer.ToString());
            stream.Write(bytes, 0, bytes.Length);
            if (opened != null)
                opened.RunSession(stream);
        }

        /// <summary>
        /// Reads exactly count bytes; false when the connection ends first.
        /// </summary>
        public static bool ReadFully(Stream stream, byte[] buffer, int count)
        {
            int offset = 0;
            while (offset < count)
            {
                int n = stream.Read(buffer, offset, count - offset);
                if (n <= 0)
                    return false;
                offset += n;
            }
            return true;
        }

        /// <summary>
        /// Reads the "key value" lines of a data file into a dictionary (a key may repeat: the values
        /// are kept in order).
        /// </summary>
        public static List<KeyValuePair<string, string>> ReadSettings(string file)
        {
            List<KeyValuePair<string, string>> settings = new List<KeyValuePair<string, string>>();
            foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
            {
                string trimmed = line.Trim();
                if (trimmed.Length == 0 || trimmed.StartsWith("#"))
                    continue;
                int space = trimmed.IndexOf(' ');
                if (space < 0)
                    settings.Add(new KeyValuePair<string, string>(trimmed, ""));
                else
                    settings.Add(new KeyValuePair<string, string>(trimmed.Substring(0, space), trimmed.Substring(space + 1).Trim()));
            }
            return settings;
        }

        public static string Get(List<KeyValuePair<string, string>> settings, string key, string otherwise)
        {
            foreach (KeyValuePair<string, string> setting in settings)
                if (setting.Key == key)
                    return setting.Value;
            return otherwise;
        }
    }
}
