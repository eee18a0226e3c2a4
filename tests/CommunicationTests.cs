/*
 * Runs SMPConnection against the SMP device provided through DeviceStandInFixture. Each test finds
 * the first SMP device over USB, opens a connection, and closes it in a finally block, so a failed
 * assertion still frees the device for the next test. The tests read the current project and a
 * measurement, write a project and read it back, check that failed requests leave an error text
 * and a usable connection, and run an online measurement until Stop. Every transfer names a device
 * path and returns a ConnectionStatus, and SerializationHelper.DeserializeObject turns the XML
 * replies into objects.
 */
using System.Collections.Generic;
using System.Threading;
using Xunit;
using ZenraVex.Communication;
using ZenraVex.DataClasses;
using ZenraVex.Utilities;

namespace ZenraVex.Tests
{
    /// <summary>
    /// The device search and SMPConnection against the SMP device of the running device stand-in.
    /// </summary>
    [Collection("DeviceStandIn")]
    public class CommunicationTests
    {
        /// <summary>
        /// The fixture parameter is unused here. The Collection attribute groups these tests with
        /// every class sharing that collection, and xUnit runs the tests of one collection one
        /// after another, so only one test talks to the device at a time.
        /// </summary>
        public CommunicationTests(DeviceStandInFixture standIn)
        {
        }

        /// <summary>
        /// Searches as the app's SMP jobs do (SMP filter), over USB only.
        /// </summary>
        private static DeviceInfo FindSmpDevice()
        {
            // This is the shared settings instance, so USB on, Ethernet off and no address prompt
            // stay set after this call.
            BasicSettings settings = BasicSettings.getInstance();
            settings.USBActive = true;
            settings.EthernetActive = false;
            settings.EthernetAskAdr = false;
            List<DeviceInfo> devices;
            // Enumerate reports success through its return value and the devices through the out
            // list. Only the first entry is used, so the SMP filter must find at least one device.
            Assert.True(Devices.Enumerate(out devices, DeviceInfo.DeviceType.SMP, DeviceInfo.DeviceType.unkown));
            return devices[0];
        }

        private static SMPConnection OpenSmp()
        {
            SMPConnection connection = new SMPConnection();
            // A status other than OK fails the test before the connection is returned, so callers
            // only ever get an opened connection.
            Assert.Equal(ConnectionStatus.OK, connection.Open(FindSmpDevice()));
            return connection;
        }

        [Fact]
        public void EnumerateWithSmpFilterFindsTheStandInDevice()
        {
            DeviceInfo device = FindSmpDevice();
            Assert.Equal(DeviceInfo.DeviceType.SMP, device.Device);
            // The ID string shows that the device came from the USB search that FindSmpDevice set
            // up.
            Assert.StartsWith("USB;", device.SMPDeviceInfo.DeviceIDStr);
        }

        [Fact]
        public void ReadsCurrentProjectDirectoryAndMeasurement()
        {
            SMPConnection connection = OpenSmp();
            try
            {
                string xml;
                // Reads the current project as XML text, and the project must describe at least
                // two inputs.
                Assert.Equal(ConnectionStatus.OK, connection.ReceiveFile("Projects/Current/Project.xml", out xml));
                SMPProjectProperties project = (SMPProjectProperties)SerializationHelper.DeserializeObject(typeof(SMPProjectProperties), xml, true);
                Assert.True(project.InputDescriptions.Count >= 2);

                string[] names;
                // The folder listing must include the measurement file that is read next.
                Assert.Equal(ConnectionStatus.OK, connection.ReceiveFileList("Measurements/SD", out names));
                Assert.Contains("M0001.scpm", names);

                Assert.Equal(ConnectionStatus.OK, connection.ReceiveFile("Measurements/SD/M0001.scpm", out xml));
                MeasurementList list = (MeasurementList)SerializationHelper.DeserializeObject(typeof(MeasurementList), xml, true);
                // The first channel of the first measurement must carry samples, not only its
                // description.
                Assert.NotEmpty(list.measurements[0].channels);
                Assert.NotEmpty(list.measurements[0].channels[0].actValues);
            }
            finally
            {
                connection.Close();
            }
        }

        [Fact]
        public void SentProjectReadsBack()
        {
            SMPConnection connection = OpenSmp();
            try
            {
                string xml;
                // Starts from a project already on the device, so the written copy is a complete
                // project that differs only in Comment.
                Assert.Equal(ConnectionStatus.OK, connection.ReceiveFile("Projects/SD/Hydraulic.scpd", out xml));
                SMPProjectProperties project = (SMPProjectProperties)SerializationHelper.DeserializeObject(typeof(SMPProjectProperties), xml, false);
                project.Comment = "written by CommunicationTests";

                // Called with the object alone, SerializeObject returns the XML text, and SendFile
                // stores it under a new name. Reading that name back shows that Comment and the
                // input count survive the round trip.
                Assert.Equal(ConnectionStatus.OK, connection.SendFile("Projects/SD/CommTest.scpd", SerializationHelper.SerializeObject(project)));
                Assert.Equal(ConnectionStatus.OK, connection.ReceiveFile("Projects/SD/CommTest.scpd", out xml));
                SMPProjectProperties readBack = (SMPProjectProperties)SerializationHelper.DeserializeObject(typeof(SMPProjectProperties), xml, false);
                Assert.Equal("written by CommunicationTests", readBack.Comment);
                Assert.Equal(project.InputDescriptions.Count, readBack.InputDescriptions.Count);
            }
            finally
            {
                connection.Close();
            }
        }

        [Fact]
        public void MissingFileGivesErrorWithMessageAndConnectionStaysUsable()
        {
            SMPConnection connection = OpenSmp();
            try
            {
                string xml;
                // A missing file and, below, a missing folder must each fail and leave a non-empty
                // text in GetLastReceivedError.
                Assert.NotEqual(ConnectionStatus.OK, connection.ReceiveFile("Measurements/SD/missing.scpm", out xml));
                Assert.False(string.IsNullOrEmpty(connection.GetLastReceivedError()));

                string[] names;
                Assert.NotEqual(ConnectionStatus.OK, connection.ReceiveFileList("Measurements/Nowhere", out names));
                Assert.False(string.IsNullOrEmpty(connection.GetLastReceivedError()));

                // After the two failures a normal read still succeeds, and the error text becomes
                // null, so a successful request clears the previous error.
                Assert.Equal(ConnectionStatus.OK, connection.ReceiveFile("Projects/Current/Project.xml", out xml));
                Assert.Null(connection.GetLastReceivedError());
            }
            finally
            {
                connection.Close();
            }
        }

        [Fact]
        public void OnlineMeasurementDeliversProjectChannelsAndCompletesAfterStop()
        {
            SMPConnection connection = OpenSmp();
            // The callbacks and the test thread share these lists and events. The lists are
            // changed only under a lock, and the test waits on the events with a 10-second limit.
            List<string> packets = new List<string>();
            List<OnlineMeasurementResponse> responses = new List<OnlineMeasurementResponse>();
            ManualResetEvent dataArrived = new ManualResetEvent(false);
            ManualResetEvent completed = new ManualResetEvent(false);
            try
            {
                string xml;
                Assert.Equal(ConnectionStatus.OK, connection.ReceiveFile("Projects/Current/Project.xml", out xml));
                SMPProjectProperties project = (SMPProjectProperties)SerializationHelper.DeserializeObject(typeof(SMPProjectProperties), xml, true);

                // The data callback receives each online packet as text and answers OK. The
                // response callback records every report and sets completed for anything other
                // than OMR_UPDATE.
                ConnectionStatus status = connection.StartOnlineMeasurement(100, 60,
                    delegate (string file)
                    {
                        lock (packets)
                            packets.Add(file);
                        dataArrived.Set();
                        return DataInterprationResult.OK;
                    },
                    delegate (OnlineMeasurementResponse response)
                    {
                        lock (responses)
                            responses.Add(response);
                        if (response != OnlineMeasurementResponse.OMR_UPDATE)
                            completed.Set();
                    });
                Assert.Equal(ConnectionStatus.OK, status);
                Assert.True(dataArrived.WaitOne(10000), "no online data");
                // Files cannot be read while the online mode runs.
                Assert.Equal(ConnectionStatus.BUSY_ERROR, connection.ReceiveFile("Projects/Current/Project.xml", out xml));

                // Stop must end the online mode with exactly one report, OMR_COMPLETE, and no
                // OMR_UPDATE before it.
                connection.Stop();
                Assert.True(completed.WaitOne(10000), "no completion after Stop");
                Assert.Equal(new List<OnlineMeasurementResponse> { OnlineMeasurementResponse.OMR_COMPLETE }, responses);
                // The handler stops again on OMR_COMPLETE; that must do nothing.
                connection.Stop();

                // Each project input type goes through a Channel's inputType property, so both
                // sides of the comparison below pass through the same property.
                List<string> projectInputs = new List<string>();
                foreach (SMPInputDescription input in project.InputDescriptions)
                    projectInputs.Add(new Channel { inputType = input.inputType }.inputType);
                // Only the first packet is parsed, and every one of its channels must name an
                // input type of the current project.
                SMPOnlineData data = (SMPOnlineData)SerializationHelper.DeserializeObject(typeof(SMPOnlineData), packets[0], false);
                Assert.NotEmpty(data.channels);
                foreach (Channel channel in data.channels)
                    Assert.Contains(channel.inputType, projectInputs);
            }
            finally
            {
                connection.Close();
            }
            // After Close the connection must report that it is no longer connected.
            Assert.False(connection.IsConnected());
        }
    }
}
