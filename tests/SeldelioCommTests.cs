/*
 * Exercises SMPParameterModeImpl against scripted byte traffic with no device attached. Each test
 * queues reply packets on a MemoryChannel, calls one parameter-mode operation through a fresh
 * CommandChannel, then checks both the parsed result and the exact bytes the host wrote. Packet
 * builds the framing used in both directions: a 16-bit tag, a 16-bit payload length, then the
 * payload. WithLength prepends the 32-bit total that opens a multi-packet transfer. Replies must
 * be queued before the call, because read never waits for more data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Seldelio.Comm;
using Seldelio.Comm.Exception;
using Seldelio.Comm.intern;
using Seldelio.Comm.intern.ServiceMasterPlus;
using Xunit;

namespace ZenraVex.Tests
{
    /// <summary>
    /// The library without a device: parameter mode over CommandChannel over an in-memory transport
    /// that replays the device's reply packets and records what the host sends.
    /// </summary>
    public class SeldelioCommTests
    {
        /// <summary>
        /// Transport whose open, close and flush do nothing. Reads consume Replies in order and
        /// writes append to Sent, so a test sees everything the host sent as one concatenated byte
        /// stream.
        /// </summary>
        private class MemoryChannel : ICommunicationChannel
        {
            public readonly Queue<byte> Replies = new Queue<byte>();
            public readonly MemoryStream Sent = new MemoryStream();

            public void open() { }
            public void close() { }
            public void flush() { }

            public void read(byte[] data, int offset, int len)
            {
                // A read asking for more bytes than are queued fails at once with a
                // NativeException wrapping a TimeoutException, as a silent device would. Nothing
                // is dequeued in that case, so the queue is left as it was.
                if (Replies.Count < len)
                {
                    throw new NativeException(0, new TimeoutException());
                }
                for (int i = 0; i < len; i++)
                {
                    data[offset + i] = Replies.Dequeue();
                }
            }

            public void write(byte[] data, int offset, int len)
            {
                Sent.Write(data, offset, len);
            }

            /// <summary>
            /// Queues one whole framed packet, so one call stands for one device reply.
            /// </summary>
            public void Reply(ushort tag, byte[] payload)
            {
                foreach (byte b in Packet(tag, payload))
                {
                    Replies.Enqueue(b);
                }
            }
        }

        /// <summary>
        /// BitConverter uses the machine byte order, so on a little-endian host tag 7 with a 3-byte
        /// payload becomes 07 00 03 00 followed by the three payload bytes.
        /// </summary>
        private static byte[] Packet(ushort tag, byte[] payload)
        {
            return BitConverter.GetBytes(tag).Concat(BitConverter.GetBytes((ushort)payload.Length)).Concat(payload).ToArray();
        }

        private static byte[] WithLength(uint total, byte[] part)
        {
            // The 32-bit total counts the whole transfer, not just this part; for example,
            // WithLength(5, {1,2}) announces five bytes of which this packet carries two.
            return BitConverter.GetBytes(total).Concat(part).ToArray();
        }

        /// <summary>
        /// A zero status word, used as the payload of the 0xc006 replies that acknowledge each step
        /// of a write.
        /// </summary>
        private static readonly byte[] Ack = BitConverter.GetBytes(0u);

        /// <summary>
        /// xUnit builds a new instance of the test class for every test, so each test starts with
        /// an empty queue and an empty Sent stream.
        /// </summary>
        private MemoryChannel m_channel = new MemoryChannel();

        private SMPParameterModeImpl NewParameterMode()
        {
            return new SMPParameterModeImpl(new CommandChannel(m_channel));
        }

        [Fact]
        public void ReadDirectory_ParsesTheListingIntoTheFileList()
        {
            byte[] listing = Encoding.UTF8.GetBytes(
                "Run1.scmd\t1234\t24.12.2023 13:05:09\tFILE\n" +
                "Archive\t0\t01.02.2024 08:00:00\tDIR\n" +
                "broken line\n" +
                "Bad.scmd\tx\t01.02.2024 08:00:00\tFILE\n");
            // The listing arrives in a 0x07 packet with the total length and a 0x08 follow-up.
            m_channel.Reply(7, WithLength((uint)listing.Length, listing.Take(20).ToArray()));
            // The cut after 20 bytes falls inside the first listing line, so the parser must join
            // both packets before splitting the text into lines.
            m_channel.Reply(8, listing.Skip(20).ToArray());

            FileListProvider provider = NewParameterMode().readDirectory("Measurements/SD");

            Assert.Equal(Packet(6, Encoding.UTF8.GetBytes("smp://measurements_sd")), m_channel.Sent.ToArray());
            List<ListEntry> list = provider.getFileList();
            // Only two entries remain: the line without tabs and the line whose size is not a
            // number are both dropped.
            Assert.Equal(2, list.Count);
            Assert.Equal("Run1.scmd", list[0].name);
            Assert.Equal(1234u, list[0].size);
            // The listing writes dates in day.month.year order.
            Assert.Equal(new DateTime(2023, 12, 24, 13, 5, 9), list[0].dateTime);
            Assert.Equal(FileType.FILE, list[0].type);
            Assert.Equal(FileType.DIRECTORY, list[1].type);

            string xml = provider.getFileListAsXML();
            // In the XML output, type 1 marks a file, type 0 marks a directory, and the date is
            // written in ISO form.
            Assert.Contains("<directoryEntry type=\"1\" name=\"Run1.scmd\" size=\"1234\" dateTime=\"2023-12-24T13:05:09\" />", xml);
            Assert.Contains("<directoryEntry type=\"0\" name=\"Archive\"", xml);
        }

        [Fact]
        public void ReadXMLFile_CurrentProjectIsReadAsParameterText()
        {
            // The non-ASCII character becomes two UTF-8 bytes, so this checks that the joined
            // reply is decoded as UTF-8.
            string project = "<SMPProjectProperties>\u00e4</SMPProjectProperties>";
            byte[] bytes = Encoding.UTF8.GetBytes(project);
            m_channel.Reply(0x17, WithLength((uint)bytes.Length, bytes.Take(10).ToArray()));
            m_channel.Reply(0x18, bytes.Skip(10).ToArray());

            Assert.Equal(project, NewParameterMode().readXMLFile("Projects/Current/Project.xml"));
            Assert.Equal(Packet(9, Encoding.UTF8.GetBytes("smp://currentproject")), m_channel.Sent.ToArray());
        }

        [Fact]
        public void ReadBinaryFile_MapsThePathAndJoinsThePackets()
        {
            m_channel.Reply(0x10, WithLength(5, new byte[] { 1, 2 }));
            m_channel.Reply(0x11, new byte[] { 3, 4, 5 });

            byte[] data = NewParameterMode().readBinaryFile("Measurements/SD/Run1.scmd");

            Assert.Equal(new byte[] { 1, 2, 3, 4, 5 }, data);
            Assert.Equal(Packet(9, Encoding.UTF8.GetBytes("smp://measurements_sd/Run1.scmd")), m_channel.Sent.ToArray());
        }

        [Fact]
        public void ReadBinaryFile_MoreBytesThanDeclaredIsRejected()
        {
            // Three bytes arrive where only two were announced.
            m_channel.Reply(0x10, WithLength(2, new byte[] { 1, 2, 3 }));

            Assert.Throws<InvalidDataException>(() => NewParameterMode().readBinaryFile("Firmware/OsCab.cab"));
        }

        [Fact]
        public void WriteXMLFile_SendsHeaderAndDataBetweenTwoAcks()
        {
            // One acknowledgement answers the header and one answers the data; Assert.Empty at the
            // end shows that both were consumed.
            m_channel.Reply(0xc006, Ack);
            m_channel.Reply(0xc006, Ack);

            NewParameterMode().writeXMLFile("Projects/SD/Test.scpd", "<a/>");

            byte[] path = Encoding.UTF8.GetBytes("smp://projects_sd/Test.scpd");
            // The 0x12 header carries the data length (4 for "<a/>") followed by the target URI;
            // the 0x13 packet then carries the content.
            byte[] expected = Packet(0x12, WithLength(4, path)).Concat(Packet(0x13, Encoding.UTF8.GetBytes("<a/>"))).ToArray();
            Assert.Equal(expected, m_channel.Sent.ToArray());
            Assert.Empty(m_channel.Replies);
        }

        [Fact]
        public void WriteFile_WrongAckTagFails()
        {
            // A reply shaped like an acknowledgement but sent under the wrong tag must not be
            // taken as success.
            m_channel.Reply(0x17, Ack);

            Assert.Throws<OperationFailedException>(() => NewParameterMode().writeBinaryFile("Language/Language.xml", new byte[1]));
        }

        [Fact]
        public void UnknownPath_ThrowsBeforeAnythingIsSent()
        {
            SMPParameterModeImpl mode = NewParameterMode();

            // Unmappable paths, and a bare "Projects" with no storage location, fail during path
            // mapping.
            Assert.Throws<DirectoryNotFoundException>(() => mode.readXMLFile("Unknown/Place/x.xml"));
            Assert.Throws<DirectoryNotFoundException>(() => mode.readDirectory("Projects"));
            Assert.Equal(0, m_channel.Sent.Length);
        }

        [Fact]
        public void ErrorReplies_BecomeExceptionsAndKeepTheStreamAligned()
        {
            SMPParameterModeImpl mode = NewParameterMode();
            // The 0xc004 and 0xc003 replies carry payloads that must be read and discarded. The
            // third call succeeding shows that both were fully consumed and the stream stayed in
            // step.
            m_channel.Reply(0xc004, new byte[] { 9, 9 });
            m_channel.Reply(0xc003, new byte[] { 9 });
            m_channel.Reply(0x10, WithLength(1, new byte[] { 7 }));

            Assert.Throws<DirectoryNotFoundException>(() => mode.readDirectory("Projects/FLASH"));
            Assert.Throws<DeviceNotReadyException>(() => mode.readBinaryFile("Pictures/USB/a.jpg"));
            Assert.Equal(new byte[] { 7 }, mode.readBinaryFile("Pictures/USB/a.jpg"));
        }

        [Fact]
        public void TransportFailure_IsReportedAsDisconnected()
        {
            // No reply is queued, so the first read times out, and that transport error surfaces
            // as DeviceDisconnectedException.
            Assert.Throws<DeviceDisconnectedException>(() => NewParameterMode().restart());
        }

        [Fact]
        public void DisposedParameterMode_RefusesWork()
        {
            SMPParameterModeImpl mode = NewParameterMode();
            mode.Dispose();

            Assert.Throws<InvalidOperationException>(() => mode.readXMLFile("Projects/Current"));
        }
    }
}
