/*
 * Declares a callback that receives a status message string.
 */
#region Using Directives


#endregion

namespace ZenraVex.Communication
{
    public delegate void OnlineStatusMessageHandler(string status);
}
