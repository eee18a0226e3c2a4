// Stand-in for an FCU (id 0x11A91030), reached through the FTDI driver stand-in. Its data file
// data/fcu/<serial>.txt holds "description", "productCode" and "factor"; "silent" makes a unit
// that never answers (as one that is switched off). Written values are kept for the run.
// Protocol (see FCUConnection): 'R' -> 'R' code(4) factor(float 4); 'W' code(4) factor(4) -> 'W';
// numbers big-endian.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace DeviceStandIn
{
    public class FcuDevice : IFtdiDevice
    {
        private readonly bool m_silent;
        private uint m_productCode;
        private float m_factor;
        private readonly object m_lock = new object();

        public FcuDevice(string file)
        {
            List<KeyValuePair<string, string>> settings = FtdiRelay.ReadSettings(file);
            Serial = Path.GetFileNameWithoutExtension(file);
            Description = FtdiRelay.Get(settings, "description", "FCU");
            m_silent = FtdiRelay.Get(settings, "silent", null) != null;
            m_productCode = Convert.ToUInt32(FtdiRelay.Get(settings, "productCode", "0"), 16);
            m_factor = float.Parse(FtdiRelay.Get(settings, "factor", "1"), CultureInfo.InvariantCulture);
        }

        public uint Id { get { return 0x11A91030; } }
        public string Serial { get; private set; }
        public string Description { get; private set; }

        public void RunSession(Stream stream)
        {
            byte[] request = new byte[9];
            while (FtdiRelay.ReadFully(stream, request, 1))
            {
                if (m_silent)
                    continue;
                if (request[0] == 'R')
                {
                    byte[] answer = new byte[9];
                    answer[0] = (byte)'R';
                    lock (m_lock)
                    {
                        for (int i = 0; i < 4; i++)
                            answer[1 + i] = (byte)(m_productCode >> (24 - 8 * i));
                        byte[] factor = BitConverter.GetBytes(m_factor);
                        Array.Reverse(factor);
                        Array.Copy(factor, 0, answer, 5, 4);
                    }
                    stream.Write(answer, 0, answer.Length);
                }
                else if (request[0] == 'W' && FtdiRelay.ReadFully(stream, request, 8))
                {
                    lock (m_lock)
                    {
                        m_productCode = (uint)request[0] << 24 | (uint)request[1] << 16 | (uint)request[2] << 8 | request[3];
                        Array.Reverse(request, 4, 4);
                        m_factor = BitConverter.ToSingle(request, 4);
                    }
                    stream.Write(new byte[] { (byte)'W' }, 0, 1);
                }
            }
        }
    }
}
