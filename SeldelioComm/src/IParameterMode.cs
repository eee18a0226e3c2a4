namespace Seldelio.Comm
{
    /// <summary>
    /// Parameter mode: reads and writes the device's files, given as "Area/Store[/name]" paths.
    /// </summary>
    public interface IParameterMode : IDeviceMode
    {
        byte[] readBinaryFile(string path);

        FileListProvider readDirectory(string path);

        string readXMLFile(string path);

        void restart();

        void writeBinaryFile(string path, byte[] data);

        void writeXMLFile(string path, string XMLFile);
    }
}
