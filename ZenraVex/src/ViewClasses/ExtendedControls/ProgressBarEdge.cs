/*
 * Lists the edge shapes for a progress bar: none, rectangular or rounded.
 */
namespace ZenraVex.ViewClasses.ExtendedControls
{
    public enum ProgressBarEdge
    {
        None,
        Rectangle,
        Rounded,
    }
}
