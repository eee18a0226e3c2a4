namespace Seldelio.Comm.intern
{
    /// <summary>
    /// Target of SimpleLogger.setLoggerOutput: nothing, a log file, or the console.
    /// </summary>
    public enum simpleLoggerOutput
    {
        NULL,
        FILE,
        CONSOLE
    }
}
