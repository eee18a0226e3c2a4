using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Seldelio.Comm.intern;
using Seldelio.Comm.intern.ServiceMasterPlus;
using WinUsbNet;

namespace Seldelio.Comm
{
    /// <summary>
    /// Finds SMP devices over USB (WinUSB) and Ethernet (TCP). The Ethernet background scan
    /// listens for the devices' announcements: UDP datagrams "SMP;&lt;command port&gt;" on
    /// EthernetDiscoveryPort. It only listens, it sends nothing.
    /// </summary>
    public static class DeviceManager
    {
        /// <summary>
        /// WinUSB device interface of the SMP devices (the first commit does not name it).
        /// </summary>
        private static readonly Guid SMP_DEVICE_INTERFACE = new Guid("5e9a1c52-3f4b-4d0e-9a77-1f0c2b6d8e41");

        /// <summary>
        /// A device that has not announced itself for this long is no longer listed.
        /// </summary>
        private const int ANNOUNCEMENT_TIMEOUT_MS = 5000;

        private static readonly object m_lock = new object();
        private static UdpClient m_scanClient;
        private static readonly Dictionary<IPEndPoint, DateTime> m_announced = new Dictionary<IPEndPoint, DateTime>();

        static DeviceManager()
        {
            EthernetCommandPort = 12345;
            EthernetDiscoveryPort = 12346;
        }

        /// <summary>
        /// TCP port of a device given by address (the application's setting EthernetPort1).
        /// </summary>
        public static int EthernetCommandPort { get; set; }

        /// <summary>
        /// UDP port the background scan listens on (the application's setting EthernetPort2).
        /// </summary>
        public static int EthernetDiscoveryPort { get; set; }

        public static void enableBackgroundScan()
        {
            lock (m_lock)
            {
                if (m_scanClient != null)
                {
                    return;
                }
                UdpClient client = new UdpClient(new IPEndPoint(IPAddress.Any, EthernetDiscoveryPort));
                m_scanClient = client;
                Thread thread = new Thread(() => scan(client));
                thread.IsBackground = true;
                thread.Start();
            }
        }

        public static void disableBackgroundScan()
        {
            lock (m_lock)
            {
                if (m_scanClient != null)
                {
                    m_scanClient.Close();
                }
                m_scanClient = null;
                m_announced.Clear();
            }
        }

        private static void scan(UdpClient client)
        {
            try
            {
                while (true)
                {
                    IPEndPoint sender = new IPEndPoint(IPAddress.Any, 0);
                    string[] announcement = Encoding.ASCII.GetString(client.Receive(ref sender)).Split(';');
                    int port;
                    if (announcement.Length == 2 && announcement[0] == "SMP" && int.TryParse(announcement[1], out port))
                    {
                        lock (m_lock)
                        {
                            if (m_scanClient == client)
                            {
                                m_announced[new IPEndPoint(sender.Address, port)] = DateTime.Now;
                            }
                        }
                    }
                }
            }
            catch (System.Exception)
            {
                // The client was closed by disableBackgroundScan.
            }
        }

        /// <summary>
        /// USB: the devices WinUSB lists. Ethernet: the device at addr, or with an empty addr the
        /// devices the background scan has heard from. all: both.
        /// </summary>
        public static IEnumerable<ISeldelioDevice> getConnectedDevices(CommunicationType type, string addr)
        {
            List<ISeldelioDevice> devices = new List<ISeldelioDevice>();
            if (type == CommunicationType.usb || type == CommunicationType.all)
            {
                foreach (UsbDevice usbDevice in SMPUSBImpl.FindDevices(SMP_DEVICE_INTERFACE))
                {
                    devices.Add(new SMPDeviceImpl(new CommandChannel(new SMPUSBImpl(usbDevice))));
                }
            }
            if (type == CommunicationType.ethernet || type == CommunicationType.all)
            {
                if (!string.IsNullOrEmpty(addr))
                {
                    devices.Add(new SMPDeviceImpl(new CommandChannel(new EthernetImpl(addr, EthernetCommandPort))));
                }
                else
                {
                    lock (m_lock)
                    {
                        foreach (KeyValuePair<IPEndPoint, DateTime> announced in m_announced)
                        {
                            if (DateTime.Now.Subtract(announced.Value).TotalMilliseconds < ANNOUNCEMENT_TIMEOUT_MS)
                            {
                                devices.Add(new SMPDeviceImpl(new CommandChannel(new EthernetImpl(announced.Key.Address.ToString(), announced.Key.Port))));
                            }
                        }
                    }
                }
            }
            return devices;
        }
    }
}
