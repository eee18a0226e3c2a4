/*
 * Lists two flood styles for progress drawing: standard and horizontal.
 */
namespace ZenraVex.ViewClasses.ExtendedControls
{
    public enum ProgressFloodStyle
    {
        Standard,
        Horizontal,
    }
}
