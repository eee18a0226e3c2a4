namespace ZenraVex.Communication
{
    /// <summary>
    /// Calibration of one SME sensor channel: m * raw + b gives the value in sensorUnit (bar for
    /// the pressure inputs, °C for temperature). targetUnit is the unit the channel shows.
    /// </summary>
    public class SensorParameterData
    {
        public double m = 1.0;
        public double b = 0.0;
        public string sensorUnit;
        public string targetUnit;

        public SensorParameterData(string sensorUnit)
        {
            this.sensorUnit = sensorUnit;
        }
    }

    /// <summary>
    /// The sensors connected to a SME (the 81-byte sensor record, see SensorParametersConverter):
    /// bit i of pChannelMask / tChannelMask is set when input i+1 has a pressure / temperature
    /// sensor; a mask of 0 means no sensor.
    /// </summary>
    public class SensorParameters
    {
        public int pChannelMask;
        public int tChannelMask;
        public SensorParameterData[] pChannelData = new SensorParameterData[4];
        public SensorParameterData tChannelData = new SensorParameterData("°C");

        public SensorParameters(byte pChannelMask, byte tChannelMask)
        {
            this.pChannelMask = pChannelMask;
            this.tChannelMask = tChannelMask;
            for (int i = 0; i < pChannelData.Length; i++)
                pChannelData[i] = new SensorParameterData("bar");
        }

        public bool IsPChannelActive(int inputIndex)
        {
            return ((pChannelMask >> inputIndex) & 0x01) != 0;
        }

        public bool IsTChannelActive(int inputIndex)
        {
            return ((tChannelMask >> inputIndex) & 0x01) != 0;
        }
    }
}
