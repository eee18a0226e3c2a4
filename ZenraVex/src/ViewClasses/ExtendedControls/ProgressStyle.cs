/*
 * Lists whether progress is drawn dashed or solid.
 */
namespace ZenraVex.ViewClasses.ExtendedControls
{
    public enum ProgressStyle
    {
        Dashed,
        Solid,
    }
}
