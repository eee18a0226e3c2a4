using System;
using System.Text.RegularExpressions;
using System.Drawing;
using ZenraVex.Utilities;

namespace ZenraVex.DataClasses
{
	/// <summary>
	/// Represents a filter setting for a SMP/SCPT-sensor channel
	/// </summary>
	[Serializable]
	public class SMPInputDescription : BasicDataClass
	{
		/// <summary>
		/// Name's setter cuts longer input to this many characters before trimming.
		/// </summary>
		private const int m_maxNameLength = 16;

		// properties
		private string m_inputType = "IN1";
		private string m_Unit = "";
		/// <summary>
		/// Gets or sets the physical unit of this input
		/// </summary>
		/// <value>a string value containing the shortcut for the physical unit</value>
		public string Unit
		{
			get { return m_Unit; }
			set { m_Unit = value; }
		}
		private double m_Duration;
		/// <summary>
		/// Gets or sets the duration for the measurement of raw-data
		/// </summary>
		/// <value>The duration in seconds</value>
		public double Duration
		{
			get { return m_Duration; }
			set { m_Duration = value; }
		}
		private double m_PreTrigger;

		/// <summary>
		/// Gets or sets the pretrigger for the measurement of raw-data
		/// </summary>
		/// <value>The pretrigger in seconds</value>
		public double PreTrigger
		{
			get { return m_PreTrigger; }
			set { m_PreTrigger = value; }
		}
		private bool m_AutoRepeat = false;

		/// <summary>
		/// Gets or sets the indicator that states, if the filter condition 
		/// has to be auto repeated.
		/// The default value is false.
		/// </summary>
		/// <value>indicator for autorepeat</value>
		public bool AutoRepeat
		{
			get { return m_AutoRepeat; }
			set { m_AutoRepeat = value; }
		}
		private string m_ProjectName = "";

		/// <summary>
		/// Gets or sets the name of the project, where the input belongs to.
		/// </summary>
		/// <value>The name of the project</value>
		public string ProjectName
		{
			get { return m_ProjectName; }
			set { m_ProjectName = value; }
		}
		private string m_Comment = "";

		/// <summary>
		/// Gets or sets a comment for this sensor input
		/// </summary>
		/// <value>The comment</value>
		public string Comment
		{
			get { return m_Comment; }
			set { m_Comment = value; }
		}
		private uint m_Priority = 1;

		/// <summary>
		/// Gets or sets the priority of this input
		/// </summary>
		/// <value>The priority</value>
		public uint Priority
		{
			get { return m_Priority; }
			set { m_Priority = value; }
		}

		private Color m_Color = Color.Blue;
		/// <summary>
		/// Gets or sets the color of the input (data will be shown in this color)
		/// </summary>
		/// <value>The color</value>
		[System.Xml.Serialization.XmlIgnore()]
		public Color color
		{
			get { return m_Color; }
			set { m_Color = value; }
		}
		private static Color[] m_SMPColorList=new Color[]{Color.FromArgb(0,102,204),
			Color.FromArgb(255,102,0),
			Color.FromArgb(0,153,204),
			Color.FromArgb(204,153,0),
			Color.FromArgb(51,102,153),
			Color.FromArgb(204,102,51),
			Color.FromArgb(204,153,102),
			Color.FromArgb(102,153,153),
			Color.FromArgb(255,204,0),
			Color.FromArgb(204,0,0),
			Color.FromArgb(0,51,204),
			Color.FromArgb(102,153,102),
			Color.FromArgb(204,204,204),
			Color.FromArgb(153,153,153),
			Color.FromArgb(102,102,102),
			Color.FromArgb(0,0,0)};
		/// <summary>
		/// Gets or sets the colorId of the input (data will be shown in this color)
		/// </summary>
		/// <value>The colorId</value>
		private uint m_ColorId = 0;
		public uint ColorSerialized
		{
			get { return m_ColorId; }
			set {
				m_ColorId = value;
				// Any id maps to a palette entry by modulo, so out-of-range values wrap round.
				// With 16 colors, id 17 gives entry 1. Only m_Color is updated here, while the
				// color property itself is left out of XML.
				m_Color = m_SMPColorList[value % m_SMPColorList.Length];
			}
		}

		private string m_Name = "";

		/// <summary>
		/// Gets or sets the symbolic name of the SMP filter channel. 
		/// The length is limited to 16 characters, will be 
		/// truncated otherwise.
		/// </summary>
		/// <value>The symbolic name</value>
		public string Name
		{
			get { return m_Name; }
			set
			{
				// Length is checked before trimming. A 20-character value with padding is cut to
				// 16 and then trimmed, so the stored name can be shorter than 16. A null value
				// throws.
				if (value.Length <= m_maxNameLength)
				{
					m_Name = value.Trim();
				}
				else
				{
					m_Name = value.Substring(0, m_maxNameLength).Trim();
				}
			}
		}

		/// <summary>
		/// The default is eSCPT, the first enum member.
		/// </summary>
		private SensorType m_Sensor = 0;
		/// <summary>
		/// Gets or sets the sensor type (SCPT or DC/DC sensor)
		/// </summary>
		/// <value>The sensor type</value>
		public SensorType Sensor
		{
			get { return m_Sensor; }
			set { m_Sensor = value; }
		}

		private ScalingType m_Scaling;
		/// <summary>
		/// Gets or sets the type of scaling (full or manual)
		/// </summary>
		/// <value>Full or manual scaling</value>
		public ScalingType Scaling
		{
			get { return m_Scaling; }
			set { m_Scaling = value; }
		}

		private double m_LowerScaling;
		/// <summary>
		/// Only in "Analogue Sensor" mode!
		/// Gets or sets the physical value that scales the input to the lower scaling value.
		/// </summary>
		/// <value>The lower scaling physical value.</value>
		public double LowerScaling
		{
			get { return m_LowerScaling; }
			set { m_LowerScaling = value; }
		}

		private double m_UpperScaling;
		/// <summary>
		/// Only in "Analogue Sensor" mode!
		/// Gets or sets the physical value that scales the input to the 
		/// upper scaling value.
		/// </summary>
		/// <value>The upper scaling physical value.</value>
		public double UpperScaling
		{
			get { return m_UpperScaling; }
			set { m_UpperScaling = value; }
		}

		private double m_LowerRange;
		/// <summary>
		/// Only in "Analogue Sensor" mode!
		/// Gets or sets the lower range physical value.
		/// </summary>
		/// <value>The lower range physical value.</value>
		public double LowerRange
		{
			get { return m_LowerRange; }
			set { m_LowerRange = value; }
		}

		private double m_UpperRange;
		/// <summary>
		/// Only in "Analogue Sensor" mode!
		/// Gets or sets the upper range physical value.
		/// </summary>
		/// <value>The upper range physical value.</value>
		public double UpperRange
		{
			get { return m_UpperRange; }
			set { m_UpperRange = value; }
		}

		private SignalUnitType m_SignalUnit;
		/// <summary>
		/// Only in "Analogue Sensor" mode!
		/// Gets or sets the electrical unit of the analogue input signal.
		/// </summary>
		/// <value>The signal unit.</value>
		public SignalUnitType SignalUnit
		{
			get { return m_SignalUnit; }
			set { m_SignalUnit = value; }
		}

		/// <summary>
		/// Only in "Analogue Sensor" mode!
		/// Gets the name of the electrical unit of the analogue input signal.
		/// (used to give name back to the SMP/SCPT-Sensor)
		/// </summary>
		/// <value>The name of the signal unit.</value>
		[System.Xml.Serialization.XmlIgnore()]
		public string SignalUnitName
		{
			get 
			{
				StringLoader sl = StringLoader.getInstance();
				switch (m_SignalUnit)
				{
					case SignalUnitType.V:
						return sl.LoadString("KEY_UNIT_VOLTAGE_V");
					case SignalUnitType.mA :
						return sl.LoadString("KEY_UNIT_CURRENT_MA");
					default :
						// Any SignalUnitType other than V or mA gives this placeholder instead of
						// a localized name.
						return "???";
				}
			}
		}

		private double m_LowerSignalRange;
		/// <summary>
		/// Only in "Analogue Sensor" mode!
		/// Gets or sets the lower range electrical value.
		/// </summary>
		/// <value>The lower range electrical value.</value>
		public double LowerSignalRange
		{
			get { return m_LowerSignalRange; }
			set { m_LowerSignalRange = value; }
		}

		private double m_UpperSignalRange;
		/// <summary>
		/// Only in "Analogue Sensor" mode!
		/// Gets or sets the upper range electrical value.
		/// </summary>
		/// <value>The upper range electrical value.</value>
		public double UpperSignalRange
		{
			get { return m_UpperSignalRange; }
			set { m_UpperSignalRange = value; }
		}

		/// <summary>
		/// The lowest double is the default, so this level sits at the bottom of the range until a
		/// value is set.
		/// </summary>
		private double m_Attention = -Double.MaxValue;
		/// <summary>
		/// Gets or sets the attention level.
		/// The default value is: -Double.MaxValue
		/// </summary>
		/// <value>The attention level.</value>
		public double Attention
		{
			get { return m_Attention; }
			set { m_Attention = value; }
		}

		/// <summary>
		/// This starts at the same lowest double as Attention until a value is set.
		/// </summary>
		private double m_Alarm = -Double.MaxValue;
		/// <summary>
		/// Gets or sets the alarm level.
		/// The default value is: -Double.MaxValue
		/// </summary>
		/// <value>The alarm level.</value>
		public double Alarm
		{
			get { return m_Alarm; }
			set { m_Alarm = value; }
		}

		private string m_CAN_VID = "";
		/// <summary>
		/// Gets or sets the VID-string of the sensor (of the  CAN module)
		/// </summary>
		/// <value>The VID-string.</value>
		public string CAN_VID
		{
			get { return m_CAN_VID; }
			set { m_CAN_VID = value; }
		}

		private string m_CAN_REV = "";
		/// <summary>
		/// Gets or sets the revision-string of the sensor (of the CAN module)
		/// </summary>
		/// <value>The revision-string.</value>
		public string CAN_REV
		{
			get { return m_CAN_REV; }
			set { m_CAN_REV = value; }
		}
		private string m_CAN_PCODE = "";
		/// <summary>
		/// Gets or sets the PCODE-string of the sensor (of the CAN module)
		/// </summary>
		/// <value>The PCODE-string.</value>
		public string CAN_PCODE
		{
			get { return m_CAN_PCODE; }
			set { m_CAN_PCODE = value; }
		}

		private string m_CAN_SER = "";
		/// <summary>
		/// Gets or sets the serial number-string of the sensor (of the CAN module)
		/// </summary>
		/// <value>The serial number-string.</value>
		public string CAN_SER
		{
			get { return m_CAN_SER; }
			set { m_CAN_SER = value; }
		}

		private SlopeType m_Slope;
		/// <summary>
		/// Only in "Analogue Sensor" mode!
		/// Gets or sets the slope type of the Analogue Sensor signal processing.
		/// </summary>
		/// <value>The slope.</value>
		public SlopeType Slope
		{
			get { return m_Slope; }
			set { m_Slope = value; }
		}

		private LogicalDOUTOperationType m_LogicalDOUTOperation;
		/// <summary>
		/// Only in "Digital Output" mode!
		/// Gets or sets the type of operation that is used to connect two 
		/// sensor inputs to one DOUT.
		/// </summary>
		/// <value>The logical D-OUT operation.</value>
		public LogicalDOUTOperationType LogicalDOUTOperation
		{
			get { return m_LogicalDOUTOperation; }
			set { m_LogicalDOUTOperation = value; }
		}

		private DOUTTriggerType m_DOUTTriggerA;
		/// <summary>
		/// Only in "Digital Output" mode!
		/// Gets or sets the type of comparison used for trigger condition A.
		/// </summary>
		/// <value>The D-OUT trigger A.</value>
		public DOUTTriggerType DOUTTriggerA
		{
			get { return m_DOUTTriggerA; }
			set { m_DOUTTriggerA = value; }
		}

		private DOUTTriggerType m_DOUTTriggerB;
		/// <summary>
		/// Only in "Digital Output" mode!
		/// Gets or sets the type of comparison used for trigger condition B.
		/// </summary>
		/// <value>The D-OUT trigger B.</value>
		public DOUTTriggerType DOUTTriggerB
		{
			get { return m_DOUTTriggerB; }
			set { m_DOUTTriggerB = value; }
		}

		private string m_ConditionA = "";
		/// <summary>
		/// Only in "Calculation" mode!
		/// Gets or sets the formula for calculaion of condition A (analog out 1).
		/// </summary>
		/// <value>The condition A.</value>
		public string ConditionA
		{
			get { return m_ConditionA; }
			set { m_ConditionA = value; }
		}

		private string m_ConditionB = "";
		/// <summary>
		/// Only in "Calculation" mode!
		/// Gets or sets the formula for calculation of condition B (analog out 2).
		/// </summary>
		/// <value>The condition B.</value>
		public string ConditionB
		{
			get { return m_ConditionB; }
			set { m_ConditionB = value; }
		}

		/// <summary>
		/// Members are numbered from zero in this order. Reordering them changes the stored numeric
		/// values.
		/// </summary>
		public enum ScalingType {
			eFS,
			eManual
		}

		/// <summary>
		/// Members are numbered from zero in declaration order, and m_Sensor's default of 0 maps to
		/// eSCPT. Inserting or reordering members changes the meaning of stored values.
		/// </summary>
		public enum SensorType {
			eSCPT,
			eAnalogueSensor,
			eVADCModule,
			eSCPTCAN,
			eFCANModule,
			eDIN,
			eDOUT,
			eCALC
		}
		public string inputType
		{
			get { return m_inputType; }
			set { m_inputType = value; }
		}
		public bool IsAnalogue
		{
			get
			{
				// The name must end in "IN" and one or more digits. "IN1" and "AIN12" match, while
				// "IN1A" and "D-IN" do not.
				return Regex.IsMatch(m_inputType, @"IN\d+$");
			}
		}
		public static bool IsDigital(string input_name)
		{
			// Only these two exact, case-sensitive names count as digital.
			return (input_name == "D-IN" || input_name == "D-OUT");
		}
		public enum SignalUnitType {
			V,
			mA
		}

		public enum SlopeType {
			eRising,
			eFalling
		}
		/// <summary>
		/// The numeric values follow declaration order, so reordering changes stored settings.
		/// </summary>
		public enum LogicalDOUTOperationType {
			e1A,
			e2A_AND_B,
			e2A_OR_B
		}
		/// <summary>
		/// The numeric values follow declaration order, so reordering changes stored settings.
		/// </summary>
		public enum DOUTTriggerType {
			eLevel,
			eWindow,
			eClock,
			eExtern
		}
		public SMPInputDescription() : base() { }
	}
}
