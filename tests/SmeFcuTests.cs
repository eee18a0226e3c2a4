/*
 * Drives SME and FCU devices end to end through the application's connection, command and
 * converter classes, in the same sequences the application's own jobs use. Find locates a device
 * by serial number via Devices.Enumerate; its first type argument acts as an include filter and
 * its second as an exclude filter, with unkown meaning no filter. Commands are objects handed to
 * Send, which fills their result fields (pageData, properties, transmissionRate) when it returns
 * OK. Each test opens its own connection and closes it in finally. The collection attribute makes
 * the classes in this collection run one at a time against the devices.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using ZenraVex.Communication;
using ZenraVex.DataClasses;
using Xunit;

namespace ZenraVex.Tests
{
    /// <summary>
    /// SME and FCU devices through the FTDI driver stand-in and the device stand-in
    /// (stubs/DeviceStandIn/data/sme, data/fcu), driven by the application's own classes as its
    /// readout, online, language and device property jobs drive them.
    /// </summary>
    [Collection("DeviceStandIn")]
    public class SmeFcuTests
    {
        /// <summary>
        /// Single throws unless exactly one listed device's identification contains the serial, so
        /// a missing or duplicated device fails the test right here.
        /// </summary>
        private static DeviceInfo Find(DeviceInfo.DeviceType pos, DeviceInfo.DeviceType neg, string serial)
        {
            List<DeviceInfo> devices;
            Devices.Enumerate(out devices, pos, neg);
            return devices.Single(d => d.GetIdentification().Contains(serial));
        }

        private static SMEConnection OpenSme(uint rate)
        {
            SMEConnection connection = new SMEConnection();
            // The rate is passed straight to Open; the readout tests pass 0, while the online test
            // opens with the rate it streams at.
            Assert.Equal(ConnectionStatus.OK, connection.Open(Find(DeviceInfo.DeviceType.SME, DeviceInfo.DeviceType.unkown, "SME00001"), rate));
            return connection;
        }

        [Fact]
        public void EnumerateListsTheSmeAndFcuDevicesByFilter()
        {
            List<DeviceInfo> devices;
            // the readout's search: everything but FCUs
            Assert.True(Devices.Enumerate(out devices, DeviceInfo.DeviceType.unkown, DeviceInfo.DeviceType.FCU));
            // Single also proves that exactly one SME is listed.
            DeviceInfo sme = devices.Single(d => d.Device == DeviceInfo.DeviceType.SME);
            Assert.Equal("SME00001", sme.SMEDeviceInfo.FTDIDeviceInfo.serialNumberStr);
            Assert.Equal("SM-Ethernet SME", sme.SMEDeviceInfo.FTDIDeviceInfo.descriptionStr);
            Assert.DoesNotContain(devices, d => d.Device == DeviceInfo.DeviceType.FCU);

            // the FCU dialog's search
            Assert.True(Devices.Enumerate(out devices, DeviceInfo.DeviceType.FCU, DeviceInfo.DeviceType.unkown));
            // OrderBy makes the check independent of the order in which devices are enumerated.
            Assert.Equal(new[] { "FCU00001", "FCU00002" }, devices.Select(d => d.FCUDeviceInfo.FTDIDeviceInfo.serialNumberStr).OrderBy(s => s));
            Assert.All(devices, d => Assert.Equal(DeviceInfo.DeviceType.FCU, d.Device));
        }

        [Fact]
        public void ReadoutGivesTheDirectoryAndStoredValuesInPhysicalUnits()
        {
            SMEConnection connection = OpenSme(0);
            try
            {
                // Page 7 alone holds the memory directory. MemoryDirectoryConverter turns it into
                // one page range per stored measurement, here pages 8–9 and 10–11.
                CommandGetPages directory = new CommandGetPages(7, 7);
                Assert.Equal(ConnectionStatus.OK, connection.Send(directory));
                List<MemoryMeasurementRange> ranges = MemoryDirectoryConverter.Convert(directory.pageData);
                Assert.Equal(new[] { 8, 10 }, ranges.Select(r => r.firstPageIndex));
                Assert.Equal(new[] { 9, 11 }, ranges.Select(r => r.lastPageIndex));

                CommandGetPages pages = new CommandGetPages(ranges[0].firstPageIndex, ranges[0].lastPageIndex);
                Assert.Equal(ConnectionStatus.OK, connection.Send(pages));
                // The converter yields physical values, which are compared within a tolerance; IN2
                // gets a looser 0.05.
                Measurement measurement = MemoryMeasurementConverter.Convert(pages.pageData);
                Assert.Equal("Pump start", measurement.name);
                Assert.Equal(new DateTime(2026, 3, 2, 10, 15, 0), measurement.dateTime);
                Assert.Equal(1000.0, measurement.interval);
                // IN1T carries °C while IN1 carries bar, so one input can yield two channels.
                Assert.Equal(new[] { "IN1", "IN1T", "IN2" }, measurement.channels.Select(c => c.inputType));
                Assert.Equal(new[] { "bar", "°C", "bar" }, measurement.channels.Select(c => c.unit));
                AssertValues(new[] { 12.5, 48.25, 103.4, 151.0, 149.99, 150.02 }, measurement.channels[0].actValues, 0.005);
                AssertValues(new[] { 21.5, 22.0, 22.75, 23.5, 24.0, 24.25 }, measurement.channels[1].actValues, 0.005);
                AssertValues(new[] { 3.0, 10.0, 25.5, 40.0, 41.0, 39.5 }, measurement.channels[2].actValues, 0.05);

                // a point measurement stored as minimum and maximum
                pages = new CommandGetPages(ranges[1].firstPageIndex, ranges[1].lastPageIndex);
                Assert.Equal(ConnectionStatus.OK, connection.Send(pages));
                measurement = MemoryMeasurementConverter.Convert(pages.pageData);
                Assert.Equal("Load cycle", measurement.name);
                // This measurement stores a minimum and a maximum per point, so it is checked
                // through minValues and maxValues.
                Assert.Equal(Measurement.DataType.MIN_MAX, measurement.dataType);
                AssertValues(new[] { 100.0, 95.5, 90.0 }, measurement.channels.Single().minValues, 0.005);
                AssertValues(new[] { 120.0, 130.25, 140.0 }, measurement.channels.Single().maxValues, 0.005);
            }
            finally
            {
                connection.Close();
            }
        }

        private static void AssertValues(double[] expected, List<double> actual, double tolerance)
        {
            // The lengths must match exactly. Each value then only has to lie within ± tolerance;
            // for example, 149.99 with 0.005 accepts anything from 149.985 to 149.995.
            Assert.Equal(expected.Length, actual.Count);
            for (int i = 0; i < expected.Length; i++)
                Assert.InRange(actual[i], expected[i] - tolerance, expected[i] + tolerance);
        }

        [Fact]
        public void ProjectPropertiesOfASlotReadBackAfterAWrite()
        {
            SMEConnection connection = OpenSme(0);
            try
            {
                // Slot 1 holds a stored project. Reading it first yields a complete object, so the
                // write below changes only the edited fields.
                CommandGetProjectProperties read = new CommandGetProjectProperties(1);
                Assert.Equal(ConnectionStatus.OK, connection.Send(read));
                ProjectProperties properties = read.properties;
                Assert.Equal("Leak test", properties.name);
                Assert.Equal(ProjectProperties.RecDataFormat.MIN_MAX, properties.recDataFormat);
                Assert.Equal(ProjectProperties.RecTriggerInput.TI_IN2, properties.recTriggerInput);
                Assert.Equal(5.5, properties.recTriggerLevel);
                Assert.Equal("psi", properties.inputDescriptions[0].pUnit);

                properties.name = "Leak test 2";
                properties.recRate = 250;
                properties.recRateUnit = ProjectProperties.RecRateUnit.ms;
                properties.inputDescriptions[2].name = "Tank";
                // ActiveChannel is combined as flags, so P and T together activate both channels
                // of the third input.
                properties.inputDescriptions[2].activeChannels = InputDescription.ActiveChannel.P_CHANNEL | InputDescription.ActiveChannel.T_CHANNEL;
                properties.inputDescriptions[2].tUnit = "°F";
                properties.inputDescriptions[2].pFS = 16.5;
                Assert.Equal(ConnectionStatus.OK, connection.Send(new CommandSetProjectProperties(1, properties)));

                read = new CommandGetProjectProperties(1);
                Assert.Equal(ConnectionStatus.OK, connection.Send(read));
                // Comparing the serialized streams checks that every field round-trips, not only
                // the few asserted below.
                Assert.Equal(ProjectPropertiesConverter.ConvertToStream(properties), ProjectPropertiesConverter.ConvertToStream(read.properties));
                Assert.Equal("Leak test 2", read.properties.name);
                Assert.Equal(250.0, read.properties.recRate);
                Assert.Equal("°F", read.properties.inputDescriptions[2].tUnit);
                Assert.Equal(16.5, read.properties.inputDescriptions[2].pFS);
            }
            finally
            {
                connection.Close();
            }
        }

        [Fact]
        public void OnlineStreamDeliversRecordsUntilStopped()
        {
            // The same rate goes to Open, to the device's transmission rate and to the online
            // command. Thread.Sleep(3 * rate) below treats it as milliseconds.
            const int rate = 50;
            SMEConnection connection = OpenSme(rate);
            try
            {
                // the steps of OnlineMeasurementHandler.Start for an SME
                Assert.Equal(ConnectionStatus.OK, connection.Send(new CommandSetTransmissionRate(rate)));
                // Unlike slot 1 above, this fetches the project the online data follows. Together
                // with the sensor parameters, it lets the converter build the channels IN1, IN1T
                // and IN2 before any data arrives.
                CommandGetProjectProperties project = new CommandGetProjectProperties(ProjectPropertyType.eReceiveProject);
                Assert.Equal(ConnectionStatus.OK, connection.Send(project));
                CommandGetSensorParameters sensors = new CommandGetSensorParameters();
                Assert.Equal(ConnectionStatus.OK, connection.Send(sensors));
                OnlineMeasurementSMEConverter converter = new OnlineMeasurementSMEConverter(project.properties, sensors.parameters, rate);
                Assert.Equal(new[] { "IN1", "IN1T", "IN2" }, converter.measurement.channels.Select(c => c.inputType));

                int receiveThread = 0;
                bool responseOnReceiveThread = false;
                List<OnlineMeasurementResponse> responses = new List<OnlineMeasurementResponse>();
                // Runs on the connection's receive thread. It records that thread's id and locks
                // the converter against concurrent use while converting a record.
                OnlineMeasurementDataHandler data = (stream, index) =>
                {
                    receiveThread = Thread.CurrentThread.ManagedThreadId;
                    lock (converter)
                        return converter.Convert(stream, index);
                };
                // responseOnReceiveThread turns true if any response is raised on the thread that
                // delivered data; the test requires responses to arrive on a different thread.
                OnlineMeasurementResponseHandler response = r =>
                {
                    lock (responses)
                    {
                        responses.Add(r);
                        responseOnReceiveThread |= Thread.CurrentThread.ManagedThreadId == receiveThread;
                    }
                };
                // Send returns once streaming has started, and the connection then reports
                // IsReceiving until Stop is called.
                Assert.Equal(ConnectionStatus.OK, connection.Send(new CommandOnlineMeasurement(data, response, rate, 60)));
                Assert.True(connection.IsReceiving());
                // another command waits for the end of the stream
                Assert.Equal(ConnectionStatus.BUSY_ERROR, connection.Send(new CommandGetTransmissionRate()));

                // Polls for up to 100 × 50 ms = 5 s until at least five records have arrived.
                for (int i = 0; i < 100 && converter.measurement.channels[0].actValues.Count < 5; i++)
                    Thread.Sleep(50);
                connection.Stop();
                // IsReceiving is already false right after Stop, but OMR_COMPLETE can arrive
                // later, hence the second poll.
                Assert.False(connection.IsReceiving());
                for (int i = 0; i < 100 && !responses.Contains(OnlineMeasurementResponse.OMR_COMPLETE); i++)
                    Thread.Sleep(50);

                lock (responses)
                {
                    Assert.Contains(OnlineMeasurementResponse.OMR_UPDATE, responses);
                    // COMPLETE must be the last response, after at least one UPDATE, with no ERROR
                    // anywhere.
                    Assert.Equal(OnlineMeasurementResponse.OMR_COMPLETE, responses.Last());
                    Assert.DoesNotContain(OnlineMeasurementResponse.OMR_ERROR, responses);
                    Assert.False(responseOnReceiveThread);
                }
                int count = converter.measurement.channels[0].actValues.Count;
                Assert.True(count >= 5);
                // Every record adds one value to each channel, so all the lists share the same
                // count.
                Assert.All(converter.measurement.channels, c => Assert.Equal(count, c.actValues.Count));
                // IN1: raw 10000 +- 2000 with m 0.01, b -1 (bar); IN1T: raw 7000 +- 100 with m 0.01, b -50 (°C)
                Assert.All(converter.measurement.channels[0].actValues, v => Assert.InRange(v, 79.0, 119.0));
                Assert.All(converter.measurement.channels[1].actValues, v => Assert.InRange(v, 19.0, 21.0));
                Thread.Sleep(3 * rate);
                // With rate 50 this waits 150 ms, and no value may be added in that time after
                // stopping.
                Assert.Equal(count, converter.measurement.channels[0].actValues.Count);

                // After the stream ends, ordinary commands are accepted again, and the rate set
                // before streaming is still in effect.
                CommandGetTransmissionRate getRate = new CommandGetTransmissionRate();
                Assert.Equal(ConnectionStatus.OK, connection.Send(getRate));
                Assert.Equal(rate, getRate.transmissionRate);
            }
            finally
            {
                connection.Close();
            }
        }

        [Fact]
        public void LanguageFileGoesThroughTheBootloader()
        {
            // A unique temp name keeps runs from clashing on the same file; the finally block
            // deletes it.
            string file = Path.Combine(Path.GetTempPath(), "smefcu-language-" + Guid.NewGuid().ToString("N") + ".s19");
            List<string> lines = new List<string> { "S00600004844521B" };
            // Builds 120 S1 records of 16 data bytes each, covering 0x1080 up to 0x1800 (1920
            // bytes).
            for (int address = 0x1080; address < 0x1080 + 1920; address += 16)
            {
                // 19 is the record's byte count: two address bytes, sixteen data bytes and the
                // checksum.
                List<byte> record = new List<byte> { 19, (byte)(address >> 8), (byte)address };
                for (int i = 0; i < 16; i++)
                    record.Add((byte)(address + 7 * i));
                // The checksum is the ones' complement of the low byte of the sum of count,
                // address and data bytes; for example, a sum of 0x1234 gives 0xCB.
                record.Add((byte)~record.Aggregate(0, (sum, b) => sum + b));
                // Each byte is written as two uppercase hex digits after the S1 record type.
                lines.Add("S1" + string.Concat(record.Select(b => b.ToString("X2"))));
            }
            lines.Add("S9030000FC");
            File.WriteAllLines(file, lines);
            SMEConnection connection = OpenSme(0);
            try
            {
                // SendLanguageFile takes the file by path; only the returned status is checked.
                Assert.Equal(ConnectionStatus.OK, connection.SendLanguageFile(file));
            }
            finally
            {
                connection.Close();
                File.Delete(file);
            }
        }

        [Fact]
        public void FcuProductCodeAndFactorAreWrittenAndReadBack()
        {
            FCUConnection connection = new FCUConnection();
            Assert.Equal(ConnectionStatus.OK, connection.Open(Find(DeviceInfo.DeviceType.FCU, DeviceInfo.DeviceType.unkown, "FCU00001")));
            try
            {
                uint productCode;
                float factor;
                // Receive returns the device's product code and factor through out parameters;
                // FCU00001 starts at SCVF_0_100 with factor 1.
                Assert.Equal(ConnectionStatus.OK, connection.Receive(out productCode, out factor));
                Assert.Equal((uint)FCUProjectProperties.ProductCodeType.SCVF_0_100, productCode);
                Assert.Equal(1.0f, factor);

                Assert.Equal(ConnectionStatus.OK, connection.Send((uint)FCUProjectProperties.ProductCodeType.SCF_0_2500, 0.987f));
                Assert.Equal(ConnectionStatus.OK, connection.Receive(out productCode, out factor));
                Assert.Equal((uint)FCUProjectProperties.ProductCodeType.SCF_0_2500, productCode);
                // Exact float equality means the factor must come back bit for bit as it was sent.
                Assert.Equal(0.987f, factor);
            }
            finally
            {
                connection.Close();
            }
        }

        [Fact]
        public void SilentFcuGivesNoAnswer()
        {
            FCUConnection connection = new FCUConnection();
            Assert.Equal(ConnectionStatus.OK, connection.Open(Find(DeviceInfo.DeviceType.FCU, DeviceInfo.DeviceType.unkown, "FCU00002")));
            try
            {
                uint productCode;
                float factor;
                // FCU00002 opens normally but never answers, so both reading and writing report
                // CONNECTION_ERROR_FCU_NO_ANSWER.
                Assert.Equal(ConnectionStatus.CONNECTION_ERROR_FCU_NO_ANSWER, connection.Receive(out productCode, out factor));
                Assert.Equal(ConnectionStatus.CONNECTION_ERROR_FCU_NO_ANSWER, connection.Send(0x04020100, 1.0f));
            }
            finally
            {
                connection.Close();
            }
        }
    }
}
