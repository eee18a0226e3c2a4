namespace ZenraVex.Communication
{
    /// <summary>
    /// Sets the interval of the SME's online values in ms: 'A', length 3, 'B', then the rate as two
    /// big-endian bytes (the counterpart of CommandGetTransmissionRate, 'A'). The device answers
    /// with the set acknowledgement "J.\r\n".
    /// </summary>
    public class CommandSetTransmissionRate : SMECommand
    {
        public CommandSetTransmissionRate(int transmissionRate)
            : base(new byte[] { 0x41, 0x00, 0x03, 0x42 }, new SetResponseHandler())
        {
            parameterData.Add((byte)((transmissionRate >> 8) & 0xff));
            parameterData.Add((byte)(transmissionRate & 0xff));
        }
    }
}
