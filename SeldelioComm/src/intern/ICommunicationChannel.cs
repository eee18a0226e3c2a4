namespace Seldelio.Comm.intern
{
    /// <summary>
    /// Byte transport under CommandChannel. read fills exactly len bytes or throws
    /// Seldelio.Comm.Exception.NativeException; transport errors of write come out the same way.
    /// </summary>
    public interface ICommunicationChannel
    {
        void open();

        void close();

        void read(byte[] data, int offset, int len);

        void write(byte[] data, int offset, int len);

        void flush();
    }
}
