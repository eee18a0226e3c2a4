/*
 * Requires implementers to expose a ulong value, read by GetCS and written by SetCS.
 */
#region Using Directives


#endregion

namespace ZenraVex.Utilities
{
    interface IChecksum
    {
        ulong GetCS();
        void SetCS(ulong cs);
    }
}
