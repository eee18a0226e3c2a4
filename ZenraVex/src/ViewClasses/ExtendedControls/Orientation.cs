/*
 * Lists horizontal and vertical; shares its name with the Windows Forms Orientation.
 */
namespace ZenraVex.ViewClasses.ExtendedControls
{
    public enum Orientation
    {
        Horizontal,
        Vertical,
    }
}
