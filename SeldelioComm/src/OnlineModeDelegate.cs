namespace Seldelio.Comm
{
    /// <summary>
    /// Receives one online data packet as SMPOnlineData XML. xml is null when the device is
    /// disconnected or online mode has ended.
    /// </summary>
    public delegate void OnlineModeDelegate(string xml, OnlineModeErrorCodeBitmask error);
}
