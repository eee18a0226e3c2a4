/*
 * Lists border looks from none to shadow; shares its name with the Windows Forms BorderStyle.
 */
namespace ZenraVex.ViewClasses.ExtendedControls
{
    public enum BorderStyle
    {
        None,
        Single,
        Raised3D,
        Sunken3D,
        Shadow,
    }
}
