using System;

namespace Seldelio.Comm
{
    /// <summary>
    /// One entry of a device directory listing.
    /// </summary>
    public class ListEntry
    {
        public string name;
        public uint size;
        public DateTime dateTime;
        public FileType type;
    }
}
