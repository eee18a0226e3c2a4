/*
 * Defines a result of interpreting data and three callback signatures: one takes a byte stream
 * with an index, two take a file string.
 */
#region Using Directives


#endregion

namespace ZenraVex.Communication
{
    public enum DataInterprationResult
    {
        OK = 0,
        FormatError,
        StopDemanded
    }

    public delegate ConnectionStatus OnlineMeasurementDataHandler(
        byte[] stream, int index);

    public delegate DataInterprationResult OnlineSMPMeasurementDataHandler(
        string file);

    public delegate DataInterprationResult OnlineSMMeasurementDataHandler(
        string file);
}
