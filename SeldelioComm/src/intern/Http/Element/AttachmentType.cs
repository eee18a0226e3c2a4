namespace Seldelio.Comm.intern.Http.Element
{
    /// <summary>
    /// How a document with more than one part is packed: MIME multipart with a boundary, or DIME records.
    /// </summary>
    public enum AttachmentType
    {
        MIME,
        DIME
    }
}
