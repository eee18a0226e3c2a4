/*
 * Declares a callback type that takes no arguments and returns nothing.
 */
#region Using Directives


#endregion

namespace ZenraVex
{
    public delegate void UpdateAsync();
}
