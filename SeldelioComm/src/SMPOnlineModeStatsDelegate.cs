namespace Seldelio.Comm
{
    /// <summary>
    /// Like OnlineModeDelegate, plus the transfer statistics (null when xml is null).
    /// </summary>
    public delegate void SMPOnlineModeStatsDelegate(string xml, OnlineModeErrorCodeBitmask error, SMPOnlineModeStats stats);
}
