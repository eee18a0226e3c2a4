namespace ZenraVex.Communication
{
    /// <summary>
    /// Open modes of FTD2XX.FT_OpenEx (the same values as FTD2XX.FT_OPEN_BY_SERIAL_NUMBER).
    /// </summary>
    public enum FT_OPEN_TYPE : uint
    {
        FT_OPEN_BY_SERIAL_NUMBER = FTD2XX.FT_OPEN_BY_SERIAL_NUMBER
    }

    /// <summary>
    /// Buffers that FTD2XX.FT_Purge clears (the same values as FTD2XX.FT_PURGE_RX / FT_PURGE_TX).
    /// </summary>
    public enum FT_PURGE : uint
    {
        FT_PURGE_RX = FTD2XX.FT_PURGE_RX,
        FT_PURGE_TX = FTD2XX.FT_PURGE_TX
    }
}
