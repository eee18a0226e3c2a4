/*
 * Exercises the SMP device API end to end: each test gets a device from DeviceManager over USB or
 * Ethernet, opens it, enters a mode with enterMode, works through the returned mode interface,
 * then calls exitMode and finally close. The constructor points DeviceManager's static Ethernet
 * ports at the fixture's port base, so every test talks to the same running device on the loopback
 * address. All tests share one xUnit collection, so they run one after another and only one test
 * holds the device at a time. Every test closes the device in a finally block, so the next test
 * can open it again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Seldelio.Comm;
using ZenraVex.DataClasses;
using ZenraVex.Utilities;
using Xunit;

namespace ZenraVex.Tests
{
    /// <summary>
    /// An SMP device through Seldelio.Comm (DeviceManager, SMPDeviceImpl, CommandChannel, SMPUSBImpl
    /// over the WinUsbNet stand-in, EthernetImpl) against the running device stand-in.
    /// </summary>
    [Collection("DeviceStandIn")]
    public class SmpDeviceTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so the static ports are set again before
        /// each one; the command port is the base and the discovery port the next number, e.g. a
        /// base of 5000 gives 5000 and 5001.
        /// </summary>
        public SmpDeviceTests(DeviceStandInFixture standIn)
        {
            DeviceManager.EthernetCommandPort = standIn.PortBase;
            DeviceManager.EthernetDiscoveryPort = standIn.PortBase + 1;
        }

        /// <summary>
        /// Single throws unless exactly one device answers at the loopback address, so finding no
        /// device or two devices fails the test here.
        /// </summary>
        private static ISeldelioDevice Ethernet()
        {
            return DeviceManager.getConnectedDevices(CommunicationType.ethernet, "127.0.0.1").Single();
        }

        /// <summary>
        /// USB discovery takes no address, so the argument is empty.
        /// </summary>
        private static ISeldelioDevice Usb()
        {
            return DeviceManager.getConnectedDevices(CommunicationType.usb, "").Single();
        }

        /// <summary>
        /// The device is closed in finally even when the type assertion fails, so it is never left
        /// open for the next caller; the returned ID starts with the transport, as the asserts
        /// below show.
        /// </summary>
        private static string Identify(ISeldelioDevice device)
        {
            device.open();
            try
            {
                Assert.Equal(DeviceType.SMPWithoutCan, device.getDeviceType());
                return device.getDeviceID();
            }
            finally
            {
                device.close();
            }
        }

        [Fact]
        public void DevicesAreFoundOverUsbEthernetAndTheBackgroundScan()
        {
            Assert.Equal("USB;SMP-STANDIN-01", Identify(Usb()));
            Assert.Equal("Ethernet;SMP-STANDIN-01", Identify(Ethernet()));

            // With the background scan on, the combined query is polled every 200 ms for at most
            // 30 rounds, about 6 s, until both the USB and the Ethernet entry are listed.
            DeviceManager.enableBackgroundScan();
            try
            {
                List<ISeldelioDevice> devices = null;
                for (int i = 0; i < 30 && (devices == null || devices.Count < 2); i++)
                {
                    Thread.Sleep(200);
                    devices = new List<ISeldelioDevice>(DeviceManager.getConnectedDevices(CommunicationType.all, ""));
                }
                // Sorting the IDs makes the check independent of the order in which the scan lists
                // the devices.
                Assert.Equal(new[] { "Ethernet;SMP-STANDIN-01", "USB;SMP-STANDIN-01" }, devices.Select(Identify).OrderBy(id => id));
            }
            finally
            {
                DeviceManager.disableBackgroundScan();
            }
            // Once the scan is disabled, the combined query is expected to return a single device
            // again.
            Assert.Single(DeviceManager.getConnectedDevices(CommunicationType.all, ""));
        }

        [Fact]
        public void ParameterModeReadsProjectDirectoryAndFilesAndReportsAMissingFile()
        {
            ISeldelioDevice device = Usb();
            device.open();
            try
            {
                IParameterMode parameters = (IParameterMode)device.enterMode(DeviceMode.ParameterMode);

                // Read as the application reads them: the project for online mode, a measurement for the readout.
                string project = parameters.readXMLFile("Projects/Current/Project.xml");
                // Deserializing the text proves that what came over USB is well-formed project XML
                // whose two inputs are IN1 and IN2.
                SMPProjectProperties properties = (SMPProjectProperties)SerializationHelper.DeserializeObject(typeof(SMPProjectProperties), project, false);
                Assert.Equal(new[] { "IN1", "IN2" }, properties.InputDescriptions.Select(input => input.inputType));

                string[] names = parameters.readDirectory("Measurements/SD").getFileList().Select(e => e.name).ToArray();
                Assert.Equal(new[] { "M0001.scpm", "M0002.scpm" }, names);
                MeasurementList measurements = (MeasurementList)SerializationHelper.DeserializeObject(typeof(MeasurementList), parameters.readXMLFile("Measurements/SD/M0002.scpm"), false);
                // Both channels of the first measurement in M0002 carry 30 actual values.
                Assert.Equal(new[] { 30, 30 }, measurements.measurements[0].channels.Select(channel => channel.actValues.Count));

                // A missing file and a missing directory come back as the standard IO exceptions,
                // not as empty results.
                Assert.Throws<FileNotFoundException>(() => parameters.readXMLFile("Measurements/SD/none.scpm"));
                Assert.Throws<DirectoryNotFoundException>(() => parameters.readDirectory("Measurements/SD/none"));
                // The channel stays in step after the error replies.
                Assert.Equal(project, parameters.readXMLFile("Projects/Current"));
                device.exitMode();
            }
            finally
            {
                device.close();
            }
        }

        [Fact]
        public void ProductionModeHoldsTheDeviceUntilItIsLeft()
        {
            ISeldelioDevice device = Ethernet();
            device.open();
            try
            {
                Assert.IsAssignableFrom<IProductionMode>(device.enterMode(DeviceMode.ProductionMode));
                // While production mode is held, entering another mode throws
                // InvalidOperationException.
                Assert.Throws<InvalidOperationException>(() => device.enterMode(DeviceMode.ParameterMode));
                device.exitMode();
                // Leaving waited for its ack, so the next mode's replies are in step.
                IParameterMode parameters = (IParameterMode)device.enterMode(DeviceMode.ParameterMode);
                Assert.Contains("name=\"M0001.scpm\"", parameters.readDirectory("Measurements/SD").getFileListAsXML());
                device.exitMode();
            }
            finally
            {
                device.close();
            }
        }

        [Fact]
        public void AWrittenFileIsReadBack()
        {
            // More than 10000 bytes, so the USB channel also polls clear-to-send.
            string text = "<SMPProjectProperties><Comment>" + new string('x', 30000) + "</Comment></SMPProjectProperties>";
            ISeldelioDevice device = Usb();
            device.open();
            try
            {
                IParameterMode parameters = (IParameterMode)device.enterMode(DeviceMode.ParameterMode);
                // The doubled slash in the write path still stores the file as
                // Projects/SD/Written.scpd, as the read and the directory listing below show.
                parameters.writeXMLFile("Projects/SD//Written.scpd", text);
                Assert.Equal(text, parameters.readXMLFile("Projects/SD/Written.scpd"));
                Assert.Contains("Written.scpd", parameters.readDirectory("Projects/SD").getFileList().Select(e => e.name));
                device.exitMode();
            }
            finally
            {
                device.close();
            }
        }

        [Fact]
        public void OnlineModeDeliversTheProjectChannelsAndStops()
        {
            List<string> xml = new List<string>();
            List<OnlineModeErrorCodeBitmask> errors = new List<OnlineModeErrorCodeBitmask>();
            // The callback runs on another thread, so these events let the test wait at most 10 s
            // each, and the lock keeps the two lists consistent for the checks after close.
            ManualResetEvent received = new ManualResetEvent(false);
            ManualResetEvent exited = new ManualResetEvent(false);

            ISeldelioDevice device = Ethernet();
            device.open();
            try
            {
                IOnlineMode online = (IOnlineMode)device.enterMode(DeviceMode.OnlineMode);
                // Every callback records its error code, but only callbacks that carry data add to
                // xml; ONLINE_MODE_EXITED signals that the stop has finished.
                online.start(TimeSpan.FromMilliseconds(50), (data, error) =>
                {
                    lock (xml)
                    {
                        errors.Add(error);
                        if (data != null)
                        {
                            xml.Add(data);
                            received.Set();
                        }
                        if (error == OnlineModeErrorCodeBitmask.ONLINE_MODE_EXITED)
                        {
                            exited.Set();
                        }
                    }
                });
                Assert.True(received.WaitOne(10000));
                online.stop();
                // The test waits for the exited code after stop and before exitMode, so the mode
                // is not left while data is still arriving.
                Assert.True(exited.WaitOne(10000));
                device.exitMode();
            }
            finally
            {
                device.close();
            }

            // The lists are read after close; the received event being set guarantees that xml has
            // at least one entry.
            string first = xml[0];
            Assert.StartsWith("<SMPOnlineData>", first);
            Assert.Contains("<inputType>IN1</inputType>", first);
            Assert.Contains("<inputType>IN2</inputType>", first);
            Assert.Contains("<interval>50</interval>", first);
            // Actual values arrive as upper-case hex in groups of four digits, at least one group.
            Assert.Matches("<actValuesSerializedSMP>([0-9A-F]{4})+</actValuesSerializedSMP>", first);
            Assert.Equal(OnlineModeErrorCodeBitmask.NO_PROBLEM, errors[0]);
        }
    }
}
