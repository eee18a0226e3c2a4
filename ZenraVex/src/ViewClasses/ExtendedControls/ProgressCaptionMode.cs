/*
 * Lists what a progress caption shows: nothing, a percentage, the value, or custom text.
 */
namespace ZenraVex.ViewClasses.ExtendedControls
{
    public enum ProgressCaptionMode
    {
        None,
        Percent,
        Value,
        Custom,
    }
}
