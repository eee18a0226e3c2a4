/*
 * Frames commands to and from a device as tag-length-value records over an ICommunicationChannel.
 * Each record is a 2-byte tag, a 2-byte payload length (both via BitConverter, so in the machine's
 * byte order) and then the payload. Writers build the whole record in one buffer, write it and
 * flush. Readers first call filter(), which reads the header into m_command and m_dataLength and
 * turns device error tags into exceptions, and then read exactly m_dataLength bytes. Because
 * filter() and the reader that follows share those two fields, each public read and write holds
 * lock(this) for the whole exchange.
 */
using System;
using Seldelio.Comm.Exception;
using System.IO;
using System.Text;
using System.Net.Sockets;

namespace Seldelio.Comm.intern
{
  public class CommandChannel
  {
    // Private members

    private ICommunicationChannel m_communicationChannel = null;
    /// <summary>
    /// Tag of the most recently read header, set by filter() and checked by readAck() and
    /// readByteArray() after the payload has been consumed.
    /// </summary>
    private ushort m_command = 0;
    /// <summary>
    /// Payload length of the most recently read header; whoever called filter() must read exactly
    /// this many bytes so the next read starts on a header.
    /// </summary>
    private ushort m_dataLength = 0;

    // public const ushort for TLV

    public const ushort MAX_TLV_CONTENT_LENGTH = System.UInt16.MaxValue - System.UInt16.MaxValue % 16;
    /// <summary>
    /// The header is a 2-byte tag plus a 2-byte length. The payload limit above works out to 65535
    /// - 65535 % 16 = 65535 - 15 = 65520, a multiple of 16 that the write methods enforce.
    /// </summary>
    public const ushort TLV_HEADER_SIZE = 4;

    // Constructors

    public CommandChannel(ICommunicationChannel communicationChannel)
    {
      m_communicationChannel = communicationChannel;
    }

    // Destructor 

    ~CommandChannel()
    {
    }

    // Methods

    public ICommunicationChannel getCommunicationChannel()
    {
      return this.m_communicationChannel;
    }

    /// <summary>
    /// Logs length bytes starting at offset as rows of 16 hex values under a 00..15 column ruler.
    /// Each row label is (i + 1) / 16 taken at i = 0, 16, 32..., giving 0, 1, 2; so 20 bytes print
    /// as one full row and a row of 4.
    /// </summary>
    private static void hexdump(byte[] byteArray, int offset, int length)
    {
      SimpleLogger.log.WriteLine("Hexdump length: " + length);

      SimpleLogger.log.Write("    ");
      for (int i = 0; i <= 15; i++)
      {
      SimpleLogger.log.Write("{0:d02} ", i);
      }
      SimpleLogger.log.WriteLine("\r\n___________________________________________________");
      SimpleLogger.log.Write("\r\n");

      for (int i = 0; i < length; i++)
      {
        if ((i % 16) == 0)
        {
        SimpleLogger.log.Write("{0:d02}| ", (i + 1) / 16);
        }

      SimpleLogger.log.Write("{0:x02} ", byteArray[offset + i]);

        // Ends the row after byte indices 15, 31, 47 and so on.
        if (!(i == 0) && (i + 1) % 16 == 0)
      {
          SimpleLogger.log.Write("\r\n");
        }
      }

      SimpleLogger.log.Write("\r\n");
    }

    /// <summary>
    /// Opens the channel under the same lock the read and write methods use, so no exchange can run
    /// while the channel is being opened.
    /// </summary>
    public void open()
    {
      lock (this)
      {
        try
        {
          m_communicationChannel.open();
        }
        catch (NativeException ex)
        {
          SimpleLogger.log.WriteLine(System.DateTime.Now.ToString("dd.MM.yyyy-HH:mm:ss.ffff") + " Native Exception: " + ex); 
          // The NativeException is only logged; it is not attached as the inner exception.
          throw new DeviceDisconnectedException();
        }
      }
    }

    public void close()
    {
      lock (this)
      {
        m_communicationChannel.close();
      }
    }

    /// <summary>
    /// Reads the next record header. For the error tags 0xc001 to 0xc005 it reads and discards
    /// their payload before throwing, so the stream is left at the next header. For any other tag
    /// it returns with the payload still unread. Must run under the lock because it overwrites
    /// m_command and m_dataLength.
    /// </summary>
    private void filter()
    {
      byte[] head = new byte[4];
      head.Initialize();

      try
      {
        m_communicationChannel.read(head, 0, 4);
      }
      catch (NativeException ex)
      {
        SimpleLogger.log.WriteLine(System.DateTime.Now.ToString("dd.MM.yyyy-HH:mm:ss.ffff") + " Native Exception: " + ex);
        throw new DeviceDisconnectedException();
      }
      // For example header bytes 06 c0 04 00 on a little-endian machine give m_command 0xc006 and
      // m_dataLength 4.
      m_command = BitConverter.ToUInt16(head, 0);
      m_dataLength = BitConverter.ToUInt16(head, 2);

      // Only these five tags are treated as errors; any other tag, including 0xc006 which
      // readAck() expects, falls through and leaves its payload for the caller.
      switch (m_command)
      {
        case 0xc001: // Unknown parameter/command
        {
          // The payload is drained even though it is discarded; without this read its bytes would
          // be taken as the next header.
          byte[] buf = new byte[m_dataLength];
          try
          {
            m_communicationChannel.read(buf, 0, m_dataLength);
          }
          catch (NativeException ex)
          {
            SimpleLogger.log.WriteLine(System.DateTime.Now.ToString("dd.MM.yyyy-HH:mm:ss.ffff") + "Native Exception: " + ex);
            throw new DeviceDisconnectedException();
          }
          throw new ParameterUnknownException();
        }
        case 0xc002: // Operation failed
        {
          byte[] buf = new byte[m_dataLength];
          try
          {
            m_communicationChannel.read(buf, 0, m_dataLength);
          }
          catch (NativeException ex)
          {
            SimpleLogger.log.WriteLine(System.DateTime.Now.ToString("dd.MM.yyyy-HH:mm:ss.ffff") + " Native Exception: " + ex);
            throw new DeviceDisconnectedException();
          }
          throw new OperationFailedException();
        }
        case 0xc005:
        {
          byte[] buf = new byte[m_dataLength];
          try
          {
            m_communicationChannel.read(buf, 0, m_dataLength);
          }
          catch (NativeException ex)
          {
            SimpleLogger.log.WriteLine(System.DateTime.Now.ToString("dd.MM.yyyy-HH:mm:ss.ffff") + " Native Exception: " + ex);
            throw new DeviceDisconnectedException();
          }
          // Tag 0xc005 maps to the framework's InvalidOperationException rather than a
          // library-specific type.
          throw new System.InvalidOperationException();
        }
        case 0xc003:
        {
          byte[] buf = new byte[m_dataLength];
          try
          {
            m_communicationChannel.read(buf, 0, m_dataLength);
          }
          catch (NativeException ex)
          {
            SimpleLogger.log.WriteLine(System.DateTime.Now.ToString("dd.MM.yyyy-HH:mm:ss.ffff") + " Native Exception: " + ex);
            throw new DeviceDisconnectedException();
          }
          throw new DeviceNotReadyException();
        }
        case 0xc004:
        {
          byte[] buf = new byte[m_dataLength];
          try
          {
            m_communicationChannel.read(buf, 0, m_dataLength);
          }
          catch (NativeException ex)
          {
            SimpleLogger.log.WriteLine(System.DateTime.Now.ToString("dd.MM.yyyy-HH:mm:ss.ffff") + " Native Exception: " + ex);
            throw new DeviceDisconnectedException();
          }
          // Tag 0xc004 maps to System.IO.FileNotFoundException.
          throw new FileNotFoundException();
        }
      }
    }

    /// <summary>
    /// Reads one record through readInt() and accepts it only if its tag is 0xc006; the integer
    /// value is ignored. A length other than 4 fails inside readInt() with CommandCorruptException
    /// before the tag is checked. The lock taken again inside readInt() is re-entered by the same
    /// thread, which Monitor allows.
    /// </summary>
    public void readAck()
    {
      lock (this)
      {
        this.readInt();

        if (m_command != 0xc006)
        {
          throw new OperationFailedException();
        }
      }
    }

    /// <summary>
    /// Returns a 4-byte payload as a signed Int32 whatever its tag; callers that care about the tag
    /// must check m_command. A payload of any other length is still read in full so the stream
    /// stays aligned, then logged and rejected with CommandCorruptException.
    /// </summary>
    public int readInt()
    {
      lock (this)
      {
        filter();

        // A zero-length payload gives an empty array and goes through the else branch with a read
        // of 0 bytes.
        byte[] payload = new byte[m_dataLength];

        if (m_dataLength == 4)
        {
          try
          {
            m_communicationChannel.read(payload, 0, 4);
          }
          catch (NativeException ex)
          {
            SimpleLogger.log.WriteLine(System.DateTime.Now.ToString("dd.MM.yyyy-HH:mm:ss.ffff") + " Native Exception: " + ex);
            throw new DeviceDisconnectedException();
          }
          // Same byte order as writeInt uses; bytes 2a 00 00 00 give 42 on a little-endian
          // machine.
          int inhalt = BitConverter.ToInt32(payload, 0);
          return inhalt;
        }
        else
        {
          try
          {
            m_communicationChannel.read(payload, 0, m_dataLength);
          }
          catch (NativeException ex)
          {
            SimpleLogger.log.WriteLine(System.DateTime.Now.ToString("dd.MM.yyyy-HH:mm:ss.ffff") + " Native Exception: " + ex);
            throw new DeviceDisconnectedException();
          }

          SimpleLogger.log.WriteLine(System.DateTime.Now.ToString("dd.MM.yyyy-HH:mm:ss.ffff") + " Unexpected data length: " + m_dataLength);
          throw new CommandCorruptException();
        }
      }
    }

    /// <summary>
    /// Decodes the whole payload of the next record as UTF-8 without checking its tag; an empty
    /// payload yields an empty string.
    /// </summary>
    public string readString()
    {
      lock (this)
      {
        filter();
        byte[] payload = new byte[m_dataLength];

        try
        {
          m_communicationChannel.read(payload, 0, m_dataLength);
        }
        catch (NativeException ex)
        {
          SimpleLogger.log.WriteLine(System.DateTime.Now.ToString("dd.MM.yyyy-HH:mm:ss.ffff") + " Native Exception: " + ex);
          throw new DeviceDisconnectedException();
        }

        UTF8Encoding encoder = new UTF8Encoding();
        string value = encoder.GetString(payload);


        return value;
      }
    }

    /// <summary>
    /// Returns the next record's payload only if its tag equals expectedTag. The payload is read
    /// before the check, so a mismatch still leaves the stream at the next header. At most the
    /// first 64 bytes are dumped to the log together with both tags before CommandCorruptException
    /// is thrown.
    /// </summary>
    public byte[] readByteArray(ushort expectedTag)
    {
      lock (this)
      {
        filter();
        byte[] payload = new byte[m_dataLength];

        try
        {
          m_communicationChannel.read(payload, 0, m_dataLength);
        }
        catch (NativeException ex)
        {
          SimpleLogger.log.WriteLine(System.DateTime.Now.ToString("dd.MM.yyyy-HH:mm:ss.ffff") + " Native Exception: " + ex);
          throw new DeviceDisconnectedException();
        }

        // check tag if expected
        if (m_command != expectedTag)
        {
          CommandChannel.hexdump(payload, 0, payload.Length > 64 ? 64 : payload.Length);
          SimpleLogger.log.WriteLine(System.DateTime.Now.ToString("dd.MM.yyyy-HH:mm:ss.ffff") + " Command: got {0:x02} expected {1:x02} m_dataLength {2}", m_command, expectedTag, m_dataLength);
          throw new CommandCorruptException();
        }
        return payload;
      }
    }

    /// <summary>
    /// Sends length bytes of data from offset as one record under tag. length is checked against
    /// 65520, and data must hold at least offset + length bytes or Array.Copy throws before
    /// anything is written.
    /// </summary>
    public void writeByteArray(ushort tag, byte[] data, int offset, ushort length)
    {
      lock (this)
      {
        if (length > MAX_TLV_CONTENT_LENGTH)
        {
          throw new ArgumentException();
        }

        // For length 10 the buffer is 14 bytes: tag at 0-1, length at 2-3, payload at 4-13.
        byte[] command = new byte[length + TLV_HEADER_SIZE];

        // This Array.Copy overload copies from index 0 of the source to index 0 of command.
        System.Array.Copy(BitConverter.GetBytes((ushort)tag), command, sizeof(ushort));
        System.Array.Copy(BitConverter.GetBytes((ushort)length), 0, command, sizeof(ushort), sizeof(ushort));
        System.Array.Copy(data, offset, command, TLV_HEADER_SIZE, length);

        try
        {
          m_communicationChannel.write(command, 0, command.Length);
          m_communicationChannel.flush();
        }
        catch (NativeException ex)
        {
          SimpleLogger.log.WriteLine(System.DateTime.Now.ToString("dd.MM.yyyy-HH:mm:ss.ffff") + " Native Exception: " + ex);
          throw new DeviceDisconnectedException();
        }
      }
    }

    /// <summary>
    /// Sends an 8-byte record: tag, fixed length 4, then value in machine byte order. For tag
    /// 0x0016 and value 2 on a little-endian machine the bytes are 16 00 04 00 02 00 00 00.
    /// </summary>
    public void writeInt(ushort tag, UInt32 value)
    {
      lock (this)
      {
        byte[] command;
        command = new byte[sizeof(ushort) + sizeof(ushort) + sizeof(uint)];

        try
        {
          System.Array.Copy(System.BitConverter.GetBytes((ushort)tag), 0, command, 0, sizeof(ushort));
          System.Array.Copy(System.BitConverter.GetBytes((ushort)4), 0, command, sizeof(ushort), sizeof(ushort));
          System.Array.Copy(System.BitConverter.GetBytes((uint)value), 0, command, sizeof(ushort) + sizeof(ushort), sizeof(uint));

          m_communicationChannel.write(command, 0, command.Length);
          m_communicationChannel.flush();
        }
        catch (NativeException ex)
        {
          SimpleLogger.log.WriteLine(System.DateTime.Now.ToString("dd.MM.yyyy-HH:mm:ss.ffff") + " Native Exception: " + ex);
          throw new DeviceDisconnectedException();
        }
      }
    }

    /// <summary>
    /// Sends a record whose payload is value1 as 4 bytes followed by value2 as UTF-8 with no
    /// terminator. The size check covers only the string bytes, so the length field (string bytes +
    /// 4) is at most 65524 and still fits a ushort. For "abc" it is 7 and the record is 11 bytes.
    /// </summary>
    public void writeIntAndString(ushort tag, UInt32 value1, string value2)
    {
      lock (this)
      {
        byte[] command;
        byte[] valueAsByte;

        UTF8Encoding encoder = new UTF8Encoding();
        valueAsByte = encoder.GetBytes(value2);

        if (valueAsByte.Length > MAX_TLV_CONTENT_LENGTH)
        {
          throw new ArgumentException();
        }
        command = new byte[sizeof(ushort) + sizeof(ushort) + sizeof(uint) + valueAsByte.Length];
        try
        {
          System.Array.Copy(System.BitConverter.GetBytes((ushort)tag), 0, command, 0, sizeof(ushort));
          System.Array.Copy(System.BitConverter.GetBytes((ushort)(valueAsByte.Length + 4)), 0, command, sizeof(ushort), sizeof(ushort));
          System.Array.Copy(System.BitConverter.GetBytes((uint)value1), 0, command, sizeof(ushort) + sizeof(ushort), sizeof(uint));
          System.Array.Copy(valueAsByte, 0, command, sizeof(ushort) + sizeof(ushort) + sizeof(uint), valueAsByte.Length);

          m_communicationChannel.write(command, 0, command.Length);
          m_communicationChannel.flush();
        }
        catch (NativeException ex)
        {
          SimpleLogger.log.WriteLine(System.DateTime.Now.ToString("dd.MM.yyyy-HH:mm:ss.ffff") + " Native Exception: " + ex);
          throw new DeviceDisconnectedException();
        }
      }
    }

    /// <summary>
    /// Sends a 12-byte record with length field 8: value1 then value2, each in machine byte order.
    /// </summary>
    public void write2Ints(ushort tag, UInt32 value1, UInt32 value2)
    {
      lock (this)
      {
        byte[] command = new byte[sizeof(ushort) + sizeof(ushort) + sizeof(uint) + sizeof(uint)];

        try
        {
          System.Array.Copy(System.BitConverter.GetBytes((ushort)tag), 0, command, 0, sizeof(ushort));
          System.Array.Copy(System.BitConverter.GetBytes((ushort)8), 0, command, sizeof(ushort), sizeof(ushort));
          System.Array.Copy(System.BitConverter.GetBytes((uint)value1), 0, command, sizeof(ushort) + sizeof(ushort), sizeof(uint));
          System.Array.Copy(System.BitConverter.GetBytes((uint)value2), 0, command, sizeof(ushort) + sizeof(ushort) + sizeof(uint), sizeof(uint));

          m_communicationChannel.write(command, 0, command.Length);
          m_communicationChannel.flush();
        }
        catch (NativeException ex)
        {
          SimpleLogger.log.WriteLine(System.DateTime.Now.ToString("dd.MM.yyyy-HH:mm:ss.ffff") + " Native Exception: " + ex);
          throw new DeviceDisconnectedException();
        }
      }
    }

    /// <summary>
    /// Sends parameter as UTF-8 bytes with no terminator, so the receiver depends on the length
    /// field. An empty string produces a header-only record with length 0.
    /// </summary>
    public void writeString(ushort tag, string parameter)
    {
      lock (this)
      {
        byte[] command;
        byte[] valueAsByte;

        UTF8Encoding encoder = new UTF8Encoding();
        valueAsByte = encoder.GetBytes(parameter);

        if (valueAsByte.Length > MAX_TLV_CONTENT_LENGTH)
        {
          throw new ArgumentException();
        }
        command = new byte[sizeof(ushort) + sizeof(ushort) + valueAsByte.Length];
        try
        {
          System.Array.Copy(System.BitConverter.GetBytes((ushort)tag), 0, command, 0, sizeof(ushort));
          System.Array.Copy(System.BitConverter.GetBytes((ushort)valueAsByte.Length), 0, command, sizeof(ushort), sizeof(ushort));
          System.Array.Copy(valueAsByte, 0, command, sizeof(ushort) + sizeof(ushort), valueAsByte.Length);

          m_communicationChannel.write(command, 0, command.Length);
          m_communicationChannel.flush();
        }
        catch (NativeException ex)
        {
          SimpleLogger.log.WriteLine(System.DateTime.Now.ToString("dd.MM.yyyy-HH:mm:ss.ffff") + " Native Exception: " + ex);
          throw new DeviceDisconnectedException();
        }
      }
    }
  }
}
