/*
 * Holds the recording settings and up to MaxInputs input descriptions of a SME project, as
 * ProjectPropertiesConverter reads them from or writes them to the device. The enums have no
 * explicit values, so each member's position is the byte stored in the device layout. FindInput
 * turns an input name such as "IN2T" into an entry of inputDescriptions. getSensorEndVal and
 * getSensorRangeValString build on it to report an input's full scale in a requested unit.
 */
using System;
using ZenraVex.Utilities;

namespace ZenraVex.DataClasses
{
    /// <summary>
    /// Data container describing the project of a SME device: how it records, and its inputs.
    /// </summary>
    [Serializable]
    public class ProjectProperties : BasicDataClass
    {
        /// <summary>Maximum number of inputs of a SME device.</summary>
        public const int MaxInputs = 4;

        /// <summary>
        /// Members count from 0, e.g. MANUAL is 2; reordering them changes the bytes that are read
        /// and written.
        /// </summary>
        public enum RecMode { POINT, AUTO, MANUAL, EXTERNAL }
        public enum RecDataFormat { ACT, MIN_MAX, FAST }
        public enum RecRateUnit { ms, s, min }
        public enum RecTimeUnit { s, min, h }
        public enum RecTriggerSlope { Less, Greater }
        /// <summary>
        /// Each input is followed by its temperature channel, so TI_IN3T is 5.
        /// </summary>
        public enum RecTriggerInput { TI_IN1, TI_IN1T, TI_IN2, TI_IN2T, TI_IN3, TI_IN3T, TI_IN4, TI_IN4T, TI_MINUS, TI_PLUS }
        public enum RecAutoReady { OFF, ON }

        private string m_name = "";
        private RecMode m_recMode = RecMode.POINT;
        private RecDataFormat m_recDataFormat = RecDataFormat.ACT;
        /// <summary>
        /// Stored as a double, but written to the device as a rounded 16-bit value.
        /// </summary>
        private double m_recRate = 1;
        private RecRateUnit m_recRateUnit = RecRateUnit.s;
        private double m_recPreTrigger = 0;
        private RecTimeUnit m_recTimeUnit = RecTimeUnit.s;
        private RecTriggerInput m_recTriggerInput = RecTriggerInput.TI_IN1;
        private double m_recTriggerLevel = 0;
        private RecTriggerSlope m_recTriggerSlope = RecTriggerSlope.Greater;
        private RecAutoReady m_recAutoReady = RecAutoReady.OFF;
        /// <summary>
        /// The version numbers are not part of the device layout.
        /// </summary>
        private int m_majorVersion = 0;
        private int m_minorVersion = 0;
        /// <summary>
        /// Starts empty rather than null, so CheckAll and FindInput work on a fresh object.
        /// </summary>
        private InputDescription[] m_inputDescriptions = new InputDescription[0];

        public ProjectProperties()
            : base()
        {
        }

        public string name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public RecMode recMode
        {
            get { return m_recMode; }
            set { m_recMode = value; }
        }

        public RecDataFormat recDataFormat
        {
            get { return m_recDataFormat; }
            set { m_recDataFormat = value; }
        }

        public double recRate
        {
            get { return m_recRate; }
            set { m_recRate = value; }
        }

        public RecRateUnit recRateUnit
        {
            get { return m_recRateUnit; }
            set { m_recRateUnit = value; }
        }

        /// <summary>Pre-trigger time in recTimeUnit.</summary>
        public double recPreTrigger
        {
            get { return m_recPreTrigger; }
            set { m_recPreTrigger = value; }
        }

        public RecTimeUnit recTimeUnit
        {
            get { return m_recTimeUnit; }
            set { m_recTimeUnit = value; }
        }

        public RecTriggerInput recTriggerInput
        {
            get { return m_recTriggerInput; }
            set { m_recTriggerInput = value; }
        }

        public double recTriggerLevel
        {
            get { return m_recTriggerLevel; }
            set { m_recTriggerLevel = value; }
        }

        public RecTriggerSlope recTriggerSlope
        {
            get { return m_recTriggerSlope; }
            set { m_recTriggerSlope = value; }
        }

        public RecAutoReady recAutoReady
        {
            get { return m_recAutoReady; }
            set { m_recAutoReady = value; }
        }

        public int majorVersion
        {
            get { return m_majorVersion; }
            set { m_majorVersion = value; }
        }

        public int minorVersion
        {
            get { return m_minorVersion; }
            set { m_minorVersion = value; }
        }

        public InputDescription[] inputDescriptions
        {
            get { return m_inputDescriptions; }
            set { m_inputDescriptions = value; }
        }

        /// <summary>
        /// True when the inputs are at most MaxInputs and the record rate is not negative.
        /// </summary>
        public bool CheckAll()
        {
            // A null array also fails the check.
            return m_inputDescriptions != null && m_inputDescriptions.Length <= MaxInputs && m_recRate >= 0;
        }

        /// <summary>
        /// Returns the description of an input type ("IN1", "IN1T", ...), or null.
        /// </summary>
        private InputDescription FindInput(string inputType, out bool temperature)
        {
            // Set before any other check, so the out value is defined even when null is returned.
            temperature = inputType != null && inputType.EndsWith("T");
            if (inputType == null || !inputType.StartsWith("IN") || m_inputDescriptions == null)
                return null;
            int number;
            // Strips "IN" and a trailing "T": "IN2T" leaves "2", and "IN3" leaves "3".
            string digits = inputType.Substring(2, inputType.Length - 2 - (temperature ? 1 : 0));
            // The number is 1-based and must lie within the current array: "IN5" with four inputs,
            // or "IN" with no digits, gives null.
            if (!int.TryParse(digits, out number) || number < 1 || number > m_inputDescriptions.Length)
                return null;
            // The entry itself may be null, and getSensorEndVal then treats it as an unknown
            // input.
            return m_inputDescriptions[number - 1];
        }

        /// <summary>
        /// Returns the full scale value of the input, converted to vUnit (0 for an unknown input).
        /// </summary>
        public double getSensorEndVal(string inputType, string vUnit)
        {
            bool temperature;
            InputDescription input = FindInput(inputType, out temperature);
            if (input == null)
                return 0;
            // Temperature channels use tFS and tUnit.
            if (temperature)
                return UnitConverter.convertValue(input.tFS, input.tUnit, vUnit);
            // An input with the AUX flag keeps its full scale in pFS but its unit in auxValUnit.
            if ((input.activeChannels & InputDescription.ActiveChannel.AUX) != 0)
                return UnitConverter.convertValue(input.pFS, input.auxValUnit, vUnit);
            return UnitConverter.convertValue(input.pFS, input.pUnit, vUnit);
        }

        /// <summary>
        /// Returns the range of the input as text, e.g. "0 bar - 400 bar". SME ranges start at 0.
        /// </summary>
        public string getSensorRangeValString(string inputType, string vUnit)
        {
            // The lower end is always 0, and {2} repeats the unit after both numbers; an unknown
            // input with vUnit "bar" gives "0 bar - 0 bar".
            return string.Format("{0} {2} - {1} {2}", 0, getSensorEndVal(inputType, vUnit), vUnit);
        }
    }

    /// <summary>
    /// One input of a SME project: its name, the pressure (or aux) and temperature channel with
    /// unit and full scale, and which of the channels are active.
    /// </summary>
    [Serializable]
    public class InputDescription : BasicDataClass
    {
        /// <summary>
        /// Flags can combine: P_CHANNEL | T_CHANNEL is 3.
        /// </summary>
        [Flags]
        public enum ActiveChannel
        {
            NONE_CHANNEL = 0,
            P_CHANNEL = 1,
            T_CHANNEL = 2,
            AUX = 4,
        }

        private string m_name = "";
        /// <summary>
        /// Default units kept until overwritten, e.g. by ProjectPropertiesConverter when it reads a
        /// stream.
        /// </summary>
        private string m_pUnit = "bar";
        private double m_pFS = 0;
        private string m_tUnit = "°C";
        private double m_tFS = 0;
        private string m_auxValUnit = "";
        private ActiveChannel m_activeChannels = ActiveChannel.NONE_CHANNEL;

        public InputDescription()
            : base()
        {
        }

        public string name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public string pUnit
        {
            get { return m_pUnit; }
            set { m_pUnit = value; }
        }

        public double pFS
        {
            get { return m_pFS; }
            set { m_pFS = value; }
        }

        public string tUnit
        {
            get { return m_tUnit; }
            set { m_tUnit = value; }
        }

        public double tFS
        {
            get { return m_tFS; }
            set { m_tFS = value; }
        }

        public string auxValUnit
        {
            get { return m_auxValUnit; }
            set { m_auxValUnit = value; }
        }

        public ActiveChannel activeChannels
        {
            get { return m_activeChannels; }
            set { m_activeChannels = value; }
        }
    }
}
