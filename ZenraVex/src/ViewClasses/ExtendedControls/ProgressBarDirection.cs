/*
 * Lists the two directions a progress bar can run: horizontal or vertical.
 */
namespace ZenraVex.ViewClasses.ExtendedControls
{
    public enum ProgressBarDirection
    {
        Horizontal,
        Vertical,
    }
}
