using System;
using System.IO;
using System.Net.Sockets;
using Seldelio.Comm.Exception;

namespace Seldelio.Comm.intern.ServiceMasterPlus
{
    /// <summary>
    /// TCP channel to one SMP device. It carries the same packet stream as the USB channel.
    /// Every socket error comes out as NativeException, which CommandChannel turns into
    /// DeviceDisconnectedException.
    /// </summary>
    public class EthernetImpl : ICommunicationChannel
    {
        /// <summary>
        /// As long as SMPUSBImpl waits for one read (4 attempts of 7000 ms).
        /// </summary>
        private const int READ_TIMEOUT = 28000;

        private readonly string m_address;
        private readonly int m_port;
        private TcpClient m_client;
        private NetworkStream m_stream;

        public EthernetImpl(string address, int port)
        {
            m_address = address;
            m_port = port;
        }

        public void open()
        {
            try
            {
                m_client = new TcpClient();
                m_client.NoDelay = true;
                m_client.Connect(m_address, m_port);
                m_stream = m_client.GetStream();
                m_stream.ReadTimeout = READ_TIMEOUT;
            }
            catch (System.Exception ex)
            {
                close();
                throw new NativeException(0, ex);
            }
        }

        public void close()
        {
            if (m_client != null)
            {
                m_client.Close();
            }
            m_client = null;
            m_stream = null;
        }

        /// <summary>
        /// Fills exactly len bytes; a closed connection or a timeout throws NativeException.
        /// </summary>
        public void read(byte[] data, int offset, int len)
        {
            try
            {
                int done = 0;
                while (done < len)
                {
                    int n = m_stream.Read(data, offset + done, len - done);
                    if (n <= 0)
                    {
                        throw new IOException("connection closed by the device");
                    }
                    done += n;
                }
            }
            catch (System.Exception ex)
            {
                throw new NativeException(0, ex);
            }
        }

        public void write(byte[] data, int offset, int len)
        {
            try
            {
                m_stream.Write(data, offset, len);
            }
            catch (System.Exception ex)
            {
                throw new NativeException(0, ex);
            }
        }

        public void flush()
        {
            try
            {
                m_stream.Flush();
            }
            catch (System.Exception ex)
            {
                throw new NativeException(0, ex);
            }
        }
    }
}
