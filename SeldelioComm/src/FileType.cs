namespace Seldelio.Comm
{
    /// <summary>
    /// Kind of a ListEntry.
    /// </summary>
    public enum FileType
    {
        DIRECTORY,
        FILE
    }
}
