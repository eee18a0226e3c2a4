/*
 * Tests an SMM device from discovery through file transfer to online streaming, all through
 * SMConnection. FindSmm sets the BasicSettings singleton before enumerating and requires exactly
 * one SMM. ReadProject fetches CurrentProject as XML, deserializes it without the built-in check,
 * then verifies its cs field with Checksum. Checksum reaches the private calcCS of
 * SerializationHelper by reflection, so a rename or signature change there breaks these tests at
 * run time rather than at compile time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml.Serialization;
using Xunit;
using ZenraVex.Communication;
using ZenraVex.DataClasses;
using ZenraVex.Utilities;

namespace ZenraVex.Tests
{
    /// <summary>
    /// An SMM device found by Devices.Enumerate and driven by SMConnection (through the seldelio.sm3
    /// stand-in) against the running device stand-in.
    /// </summary>
    [Collection("DeviceStandIn")]
    public class SmmTests
    {
        private static DeviceInfo FindSmm()
        {
            List<DeviceInfo> devices;
            // These settings live on a shared singleton, so the values set here persist for later
            // tests.
            BasicSettings.getInstance().USBActive = true;
            BasicSettings.getInstance().EthernetAskAdr = false;
            Assert.True(Devices.Enumerate(out devices, DeviceInfo.DeviceType.SMM, DeviceInfo.DeviceType.unkown));
            DeviceInfo device = devices.Single();
            Assert.Equal(DeviceInfo.DeviceType.SMM, device.Device);
            Assert.Equal("SMM-STANDIN-01", device.SMMDeviceInfo.serialNumberStr);
            return device;
        }

        private static SMProjectProperties ReadProject(SMConnection connection)
        {
            string xml;
            Assert.Equal(ConnectionStatus.OK, connection.ReceiveFile("CurrentProject", out xml));
            // Passing false skips the built-in checksum check and its warning box; the next line
            // checks the sum instead.
            SMProjectProperties project = (SMProjectProperties)SerializationHelper.DeserializeObject(typeof(SMProjectProperties), xml, false);
            Assert.Equal(project.cs, Checksum(xml));
            return project;
        }

        /// <summary>
        /// The checksum that SerializationHelper.DeserializeObject(type, text, true) checks (without
        /// its warning box).
        /// </summary>
        private static ulong Checksum(string xml)
        {
            // The parameter types pick the overload taking a MemoryStream, because calcCS is also
            // called with a project object later in this file. If no match is found, GetMethod
            // returns null and the Invoke below throws.
            MethodInfo calcCS = typeof(SerializationHelper).GetMethod("calcCS", BindingFlags.NonPublic | BindingFlags.Static, null, new[] { typeof(MemoryStream) }, null);
            // The XML is hashed as its UTF-8 bytes. The result is unboxed to ulong, so calcCS must
            // return exactly that type.
            return (ulong)calcCS.Invoke(null, new object[] { new MemoryStream(Encoding.UTF8.GetBytes(xml)) });
        }

        [Fact]
        public void DeviceIsListedAndItsProjectFileListAndMeasurementAreRead()
        {
            SMConnection connection = new SMConnection();
            Assert.Equal(ConnectionStatus.OK, connection.Open(FindSmm()));
            try
            {
                SMProjectProperties project = ReadProject(connection);
                Assert.Equal(new[] { "IN1", "IN2", "IN3" }, project.SMInputDescriptions.Select(i => i.inputType));

                string[] names, descriptions;
                Assert.Equal(ConnectionStatus.OK, connection.ReceiveFileList(out names, out descriptions));
                // The list gives device-side paths, which ReceiveFile accepts directly, as the
                // next call shows.
                Assert.Equal(new[] { "Measurements/M0001.scmm", "Measurements/M0002.scmm" }, names);
                // Each description joins the measurement name with its time in day.month.year
                // form.
                Assert.Equal("M0001 02.03.2026 09:30:00", descriptions[0]);

                string xml;
                Assert.Equal(ConnectionStatus.OK, connection.ReceiveFile(names[0], out xml));
                MeasurementList list = (MeasurementList)SerializationHelper.DeserializeObject(typeof(MeasurementList), xml, false);
                Assert.Equal(list.GetCS(), Checksum(xml));
                Measurement measurement = list.measurements.Single();
                Assert.Equal(Measurement.ServiceMasterType.SM, measurement.SMType);
                Channel in1 = measurement.channels[0];
                Assert.Equal(60, in1.actValues.Count);
                Assert.All(in1.actValues, v => Assert.InRange(v, 0, 400));

                // A missing file yields PROTOCOL_ERROR and leaves an error that
                // GetLastReceivedError returns.
                Assert.Equal(ConnectionStatus.PROTOCOL_ERROR, connection.ReceiveFile("Measurements/M9999.scmm", out xml));
                Assert.NotNull(connection.GetLastReceivedError());
            }
            finally
            {
                connection.Close();
            }
            // Close must also clear the connected state.
            Assert.False(connection.IsConnected());
        }

        [Fact]
        public void ProjectAndLanguageFileAreWrittenAndAProjectOfAnotherSmTypeIsRefused()
        {
            DeviceInfo device = FindSmm();
            SMConnection connection = new SMConnection();
            Assert.Equal(ConnectionStatus.OK, connection.Open(device, 0u));
            SMProjectProperties project = ReadProject(connection);
            project.SMInputDescriptions[1].upperRange = 100;
            // Editing a field changes the content, so cs is recomputed from the object before
            // serializing.
            project.cs = SerializationHelper.calcCS(project);
            Assert.Equal(ConnectionStatus.OK, connection.SendFile("CurrentProject", SerializationHelper.SerializeObject(project)));

            // An SMPProjectProperties is refused as the wrong SM type, so the project stored on
            // the device remains the edited one.
            Assert.Equal(ConnectionStatus.WRONG_SM_TYPE_ERROR,
                connection.SendFile("CurrentProject", SerializationHelper.SerializeObject(new SMPProjectProperties())));

            string language = Path.GetTempFileName();
            try
            {
                File.WriteAllText(language, "<Language />");
                Assert.Equal(ConnectionStatus.OK, connection.SendLanguageFile(language));
            }
            finally
            {
                File.Delete(language);
            }
            connection.Close();

            // A fresh connection shows the edit was stored on the device, not held by the old
            // connection.
            connection = new SMConnection();
            Assert.Equal(ConnectionStatus.OK, connection.Open(device));
            Assert.Equal(100, ReadProject(connection).SMInputDescriptions[1].upperRange);
            connection.Close();
        }

        [Fact]
        public void OnlineDataArrivesForTheProjectsChannelsUntilStopped()
        {
            SMConnection connection = new SMConnection();
            // 50 is used as the connection rate and again as the online interval, which every
            // packet's channel then reports.
            Assert.Equal(ConnectionStatus.OK, connection.Open(FindSmm(), 50));
            SMProjectProperties project = ReadProject(connection);

            List<SMOnlineData> packets = new List<SMOnlineData>();
            List<OnlineMeasurementResponse> responses = new List<OnlineMeasurementResponse>();
            ManualResetEvent enough = new ManualResetEvent(false);
            ManualResetEvent ended = new ManualResetEvent(false);
            XmlSerializer serializer = new XmlSerializer(typeof(SMOnlineData));
            // Runs on the receive thread with one XML document per packet. After the third packet
            // it sets enough, so the main thread can stop the stream; it returns OK to accept each
            // packet.
            OnlineSMMeasurementDataHandler data = xml =>
            {
                lock (packets)
                {
                    packets.Add((SMOnlineData)serializer.Deserialize(new StringReader(xml)));
                    if (packets.Count >= 3)
                        enough.Set();
                }
                return DataInterprationResult.OK;
            };
            // Any response sets ended, so the wait below only proves that some response came;
            // Single then requires exactly one, OMR_COMPLETE.
            OnlineMeasurementResponseHandler response = r =>
            {
                lock (responses)
                    responses.Add(r);
                ended.Set();
            };

            Assert.Equal(ConnectionStatus.OK, connection.StartOnlineMeasurement(50, 1000, data, response));
            try
            {
                // Waits at most 10 s for three packets.
                Assert.True(enough.WaitOne(10000));
                string busy;
                // While streaming, file requests are refused with BUSY_ERROR.
                Assert.Equal(ConnectionStatus.BUSY_ERROR, connection.ReceiveFile("CurrentProject", out busy));
            }
            finally
            {
                // Stop runs in finally, so the stream ends even when an assertion above fails.
                connection.Stop();
            }
            Assert.True(ended.WaitOne(5000));
            Assert.Equal(OnlineMeasurementResponse.OMR_COMPLETE, responses.Single());
            Assert.True(connection.GetLastReceivedError(Seldelio.Comm.OnlineModeErrorCodeBitmask.ONLINE_MODE_EXITED));
            int received = packets.Count;
            // No packet may arrive in the 300 ms after completion.
            Thread.Sleep(300);
            Assert.Equal(received, packets.Count);
            connection.Close();

            SMInputDescription in1 = project.SMInputDescriptions[0];
            foreach (SMOnlineData packet in packets)
            {
                Assert.Equal(project.SMInputDescriptions.Select(i => i.inputType), packet.channels.Select(c => c.inputType));
                Channel channel = packet.channels[0];
                Assert.Equal(50, channel.interval);
                Assert.NotEmpty(channel.actValues);
                Assert.Equal(channel.actValues.Count, channel.maxValues.Count);
                // Scaling with the project's IN1 range must bring every value into
                // lowerRange..upperRange.
                channel.ScaleSMValues(in1.lowerRange, in1.upperRange);
                Assert.All(channel.actValues, v => Assert.InRange(v, in1.lowerRange, in1.upperRange));
            }
        }
    }
}
