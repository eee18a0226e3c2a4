#region using...

using System;
using System.Collections.Generic;
using System.Data.OleDb ;
using System.ComponentModel ;
using System.Globalization;
using ZenraVex.Utilities;
using ZenraVex.Communication;

#endregion

namespace ZenraVex.DataClasses
{
    #region serializable class settings
    [Serializable]
    #endregion serializable class settings
    /// <summary>
    /// Data container describing the general settings of a SMP project.
    /// </summary>
    public class SMPProjectProperties : BasicDataClass, ZenraVex.Utilities.IChecksum
    {
        #region enum
        ///<summary>
        ///<para>Type of can protocols.</para>
        ///</summary>
        public enum CANProtocolType : int
        {
            ///<summary>
            ///CANopen
            ///</summary>
            eCANopen = 0,
        }
        ///<summary>
        ///<para>Type of data format.</para>
        ///</summary>
        public enum DataFormatType:int
        {
            ///<summary>
            ///ACT
            ///</summary>
            ACT = 0,
            ///<summary>
            ///ACT+MIN+MAX
            ///</summary>
            ACT_MIN_MAX = 1,
            ///<summary>
            ///ACT-FAST
            ///</summary>
            FAST = 2,
        }
        ///<summary>
        ///<para>Type of Operations in case of logical start trigger combination.</para>
        ///</summary>
        public enum LogicalStartOperationType : int
        {            
            ///<summary>
            ///A
            ///</summary>
            e1A = 0,
            ///<summary>
            ///A AND B
            ///</summary>
            e2A_AND_B = 1,
            ///<summary>
            ///A OR B
            ///</summary>
            e2A_OR_B = 2,			
        }
        ///<summary>
        ///<para>Type of Operations in case of logical stop trigger combination.</para>
        ///</summary>
        public enum LogicalStopOperationType : int
        {
            ///<summary>
            ///C
            ///</summary>
            e1C = 0,
            ///<summary>
            ///C AND D
            ///</summary>
            e2C_AND_D = 1,
            ///<summary>
            ///C OR D
            ///</summary>
            e2C_OR_D = 2,			
        }
        ///<summary>
        ///<para>Type of display style for 8th column.</para>
        ///</summary>
        public enum Num8SecondColType: int
        {
            ///<summary>
            ///MIN
            ///</summary>
            eMin = 0,
            ///<summary>
            ///MAX
            ///</summary>
            eMax = 1,
            ///<summary>
            ///FS
            ///</summary>
            eFS = 2,
        }
        ///<summary>
        ///<para>Type of projects.</para>
        ///</summary>		
        public enum RecProjectType : int
        {			
            ///<summary>
            ///Start-Stop project.
            ///</summary>
            eStartStop = 0,
            ///<summary>
            ///Single darta point project.
            ///</summary>
            ePoint = 1,
            ///<summary>
            ///Single trigger project
            ///</summary>
            eTrigger = 2,
            ///<summary>
            ///Logical tirgger project
            ///</summary>
            eTriggerLogic = 3,
        }
        ///<summary>
        ///<para>Type of SMP Record.</para>
        ///</summary>
        public enum RecordType: int
        {
            ///<summary>
            ///Rate
            ///</summary>
            eRate = 0,
            ///<summary>
            ///2000 points
            ///</summary>
            e2000Points = 1,
            ///<summary>
            ///4000 points
            ///</summary>
            e4000Points = 2,
            ///<summary>
            ///8000 points
            ///</summary>
            e8000Points = 3,
            ///<summary>
            ///16000 points
            ///</summary>
            e16000Points = 4,
            
        }
        ///<summary>
        ///<para>Type of start triggers.</para>
        ///</summary>
        public enum StartTriggerType : int
        {
            ///<summary>
            ///Level trigger.
            ///</summary>
            eLevel = 0,
            ///<summary>
            ///Window trigger.
            ///</summary>
            eWindow = 1,
            ///<summary>
            ///Clock trigger.
            ///</summary>
            eClock = 2,
            ///<summary>
            ///Extern trigger.
            ///</summary>
            eExtern = 3,
            ///<summary>
            ///Manual trigger
            ///</summary>
            eManual = 4,
        }
        ///<summary>
        ///<para>Type of stop triggers.</para>
        ///</summary>
        public enum StopTriggerType : int
        {
            ///<summary>
            ///Level trigger.
            ///</summary>
            eLevel = 0,
            ///<summary>
            ///Window trigger.
            ///</summary>
            eWindow = 1,
            ///<summary>
            ///Clock trigger.
            ///</summary>
            eClock = 2,
            ///<summary>
            ///Extern trigger.
            ///</summary>
            eExtern = 3,
            ///<summary>
            ///Time trigger
            ///</summary>
            eTime = 4,
        }
        ///<summary>
        ///<para>Type of flow measuring unit.</para>
        ///</summary>
        public enum UnitFlowType : int
        {
            ///<summary>
            ///g/min
            ///</summary>
            g_per_min = 0,
            ///<summary>
            ///l/min
            ///</summary>
            l_per_min = 1,
            ///<summary>
            ///cm<sup>3</sup>/min
            ///<para>Denotes the qauntity of fluid measured by cubic&nbsp;centimeter(s) per miute.</para>
            ///</summary>
            cm3_per_min = 2,
        }
        ///<summary>
        ///<para>Type of power measuring unit.</para>
        ///</summary>
        public enum UnitPowerType : int
        {
            ///<summary>
            ///kW
            ///</summary>
            KW = 0,
            ///<summary>
            ///HP
            ///</summary>
            HP = 1,
        }
        ///<summary>
        ///<para>Type of pressure measuring unit.</para>
        ///</summary>
        public enum UnitPressureType : int 
        {
            ///<summary>
            ///psi
            ///</summary>
            psi = 0,
            ///<summary>
            ///bar
            ///</summary>
            bar = 1,
            ///<summary>
            ///mbar
            ///</summary>
            mbar = 2,
            ///<summary>
            ///MPa
            ///</summary>
            MPa = 3,
            ///<summary>
            ///kPa
            ///</summary>
            kPa = 4,
            ///<summary>
            ///kg/cm<sup>2</sup>
            ///<para>Denotes the quantity of kilogram(s) per square centimeter.</para>
            ///</summary>
            kg_cm2 = 5,			
        }
        ///<summary>
        ///<para>Type of revolution process measuring unit.</para>
        ///</summary>
        public enum UnitRevolutionType : int
        {
            ///<summary>
            ///RPM
            ///</summary>
            RPM = 0,
            ///<summary>
            ///U/min
            ///</summary>
            U_min = 1,
            ///<summary>
            ///1/min
            ///</summary>
            _1_min = 2,
            ///<summary>
            ///T/min
            ///</summary>
            T_min = 3,			
        }
        ///<summary>
        ///<para>Type of temparature measuring unit.</para>
        ///</summary>
        public enum UnitTempType : int
        {
            ///<summary>
            ///Celsius
            ///</summary>
            C = 0,
            ///<summary>
            ///Fahrenheit
            ///</summary>
            F = 1,			
            ///<summary>
            ///Kelfon
            ///</summary>
            K = 2,
        }
        ///<summary>
        ///<para>Type of SMP view modus.</para>
        ///</summary>
        public enum ViewModeType:int
        {
            ///<summary>
            ///Numeric 8 channel view modus
            ///</summary>
            eNumeric8 = 0,				
            ///<summary>
            ///Numeric 4 channel view modus
            ///</summary>
            eNumeric4 = 1,		
            ///<summary>
            ///Gauge channel view modus
            ///</summary>
            eGauge = 2,			
            ///<summary>
            ///Bar graph channel view modus
            ///</summary>
            eBarGraph = 3,
            ///<summary>
            ///Curve channel view modus
            ///</summary>
            eCurve = 4,
        }
        ///<summary>
        ///<para>Type of X axis scaling.</para>
        ///</summary>
        public enum XAxisScalingType : int
        {
            ///<summary>
            ///Automatic
            ///</summary>
            eAuto = 0,
            ///<summary>
            ///Library
            ///</summary>
            eLibrary = 1,
        }
        ///<summary>
        ///<para>Type of X axis time scaling.</para>
        ///</summary>
        public enum XAxisTimeScalingType : int
        {
            ///<summary>
            ///6 seconds
            ///</summary>
            e6s = 0,
            ///<summary>
            ///60 seconds
            ///</summary>
            e60s = 1,
            ///<summary>
            ///6 minutes
            ///</summary>
            e6min = 2,			
        }
        #endregion enum

        #region fields


        /// <summary>
        /// The maximum length of Name. The setter enforces it by truncating.
        /// </summary>
        private const int m_maxNameLength=16;
        private XAxisScalingType m_XAxisScaling=XAxisScalingType.eLibrary;
        private XAxisTimeScalingType m_XAxisTimeScaling=XAxisTimeScalingType.e60s;
        private string m_XAxisChannel="";
        private bool m_Grid=true;
        private Num8SecondColType m_Num8SecondCol=Num8SecondColType.eMax;
        private ulong m_cs;
        private double m_Duration=10000;
        private ViewModeType m_ViewMode=ViewModeType.eNumeric8;
        private string m_Name=null; //Series name

        private RecProjectType m_RecProject=RecProjectType.eStartStop;
        private double m_PreTrigger=0;
        private bool m_AutoRepeat=false;
        private string m_ProjectName;
        private string m_Comment="";
        private LogicalStartOperationType m_LogicalStartOperation=LogicalStartOperationType.e1A;
        private LogicalStopOperationType m_LogicalStopOperation=LogicalStopOperationType.e1C;
        private StartTriggerType m_TriggerTypeA=StartTriggerType.eManual;
        private StartTriggerType m_TriggerTypeB=StartTriggerType.eManual;
        private StopTriggerType m_TriggerTypeC=StopTriggerType.eTime;
        private StopTriggerType m_TriggerTypeD=StopTriggerType.eTime;
        /// <summary>
        /// The "--" default matches no condition format, so the level, window and clock checks
        /// never fire on it.
        /// </summary>
        private string m_ConditionA="--";
        private string m_ConditionB="--";
        private string m_ConditionC="--";
        private string m_ConditionD="--";


        private UnitPressureType m_UnitPressure=UnitPressureType.bar;
        private UnitTempType m_UnitTemp=UnitTempType.C;
        private UnitFlowType m_UnitFlow=UnitFlowType.l_per_min;
        private UnitRevolutionType m_UnitRevolution=UnitRevolutionType.U_min;
        private UnitPowerType m_UnitPower=UnitPowerType.KW;
        private bool m_PowerSave=false;
        private DataFormatType m_DataFormat=DataFormatType.ACT_MIN_MAX;
        private RecordType m_Record=RecordType.eRate;
        private double m_RecordRate=1;
        private bool m_CANStatus=true;
        private bool m_CANXActive=true;
        private CANProtocolType m_CANXProtocol=CANProtocolType.eCANopen;
        private string m_CANXStandard="2.0A";
        private uint m_CANXBaudrate=1000;
        private bool m_CANX_LSS=true;
        private bool m_CANX_SYNC=true;
        private bool m_CANYActive=true;
        private CANProtocolType m_CANYProtocol=CANProtocolType.eCANopen;
        private string m_CANYStandard="2.0A";
        private uint m_CANYBaudrate=1000;
        private bool m_CANY_LSS=true;
        private bool m_CANY_SYNC=true;
        private uint m_RemoteTransRate=3000;
        private List<SMPInputDescription> m_InputDescriptions = new List<SMPInputDescription>();
 
        #endregion fields

        #region public methods

        /// <summary>The ViewMode of the smp.
        /// </summary>
        public ViewModeType ViewMode
        {
            get
            {
                return m_ViewMode;
            }
            set
            {
                m_ViewMode=value;
            }
        }
        /// <summary>
        /// The Name of the serie.
        /// </summary>
        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                // Names are cut to 16 characters first and trimmed afterwards. A name whose 16th
                // character is a space therefore ends up shorter than 16.
                if (value.Length<=m_maxNameLength)
                    m_Name=value.Trim();
                else
                    m_Name=value.Substring(0,m_maxNameLength).Trim();
            }
        }

        /// <summary>The XAxistScaling of the smp.
        /// </summary>
        public XAxisScalingType XAxisScaling
        {
            get
            {
                return m_XAxisScaling;
            }
            set
            {
                m_XAxisScaling=value;
            }
        }
        /// <summary>The XAxisTimeScaling of of the smp.
        /// </summary>
        public XAxisTimeScalingType XAxisTimeScaling
        {
            get
            {
                return m_XAxisTimeScaling;
            }
            set
            {
                m_XAxisTimeScaling=value;
            }
        }
        /// <summary>The XAxisChannel of the smp.
        /// </summary>
        public string XAxisChannel
        {
            get
            {
                return m_XAxisChannel;
            }
            set
            {
                m_XAxisChannel=value;
            }
        }
        /// <summary>The Grid modus of the smp.
        /// </summary>
        public bool Grid
        {
            get
            {
                return m_Grid;
            }
            set
            {
                m_Grid=value;
            }
        }
        /// <summary>The Num8SecondCol modus of the smp.
        /// </summary>
        public Num8SecondColType Num8SecondCol
        {
            get
            {
                return m_Num8SecondCol;
            }
            set
            {
                m_Num8SecondCol=value;
            }
        }

        /// <summary>The RecProjectmodus of the smp.
        /// 
        /// </summary>
        public RecProjectType RecProject
        {
            get
            {
                return m_RecProject;
            }
            set
            {
                m_RecProject=value;
            }
        }		
        /// <summary>
        /// The Duration modus of the smp.
        /// </summary>
        public double Duration
        {
            get
            {
                return m_Duration;
            }
            set
            {
                m_Duration=value;
            }
        }
        /// <summary>
        /// The PreTrigger modus of the smp.
        /// </summary>
        public double PreTrigger
        {
            get
            {
                return m_PreTrigger;
            }
            set
            {
                m_PreTrigger=value;
            }
        }
        /// <summary>
        /// The AutoRepeat modus of the smp.
        /// </summary>
        public bool AutoRepeat
        {
            get
            {
                return m_AutoRepeat;
            }
            set
            {
                m_AutoRepeat=value;
            }
        }	
        /// <summary>
        /// The ProjectName modus of the smp.
        /// </summary>
        public string ProjectName
        {
            get
            {
                return m_ProjectName;
            }
            set
            {
                m_ProjectName=value;
            }
        }
        /// <summary>
        /// The Comment modus of the smp.
        /// </summary>
        public string Comment
        {
            get
            {
                return m_Comment;
            }
            set
            {
                // Carriage returns are dropped and line feeds are kept. A null value throws here.
                m_Comment=value.Replace("\r","");
            }
        }
        /// <summary>
        /// The LocicalStartOperation modus of the smp.
        /// </summary>
        public LogicalStartOperationType LogicalStartOperation
        {
            get
            {
                return m_LogicalStartOperation;
            }
            set
            {
                m_LogicalStartOperation=value;
            }
        }
        /// <summary>
        /// The LogicalStopOperation modus of the smp.
        /// </summary>
        public LogicalStopOperationType LogicalStopOperation
        {
            get
            {
                return m_LogicalStopOperation;
            }
            set
            {
                m_LogicalStopOperation=value;
            }
        }
        /// <summary>
        /// The StartTriggerA modus of the smp.
        /// </summary>
        public StartTriggerType TriggerTypeA
        {
            get
            {
                return m_TriggerTypeA;
            }
            set
            {
                m_TriggerTypeA=value;
            }
        }
        /// <summary>
        /// The StartTriggerB modus of the smp.
        /// </summary>
        public StartTriggerType TriggerTypeB
        {
            get
            {
                return m_TriggerTypeB;
            }
            set
            {
                m_TriggerTypeB=value;
            }
        }
        /// <summary>
        /// The StopTriggerC modus of the smp.
        /// </summary>
        public StopTriggerType TriggerTypeC
        {
            get
            {
                return m_TriggerTypeC;
            }
            set
            {
                m_TriggerTypeC=value;
            }
        }
        /// <summary>
        /// The StopTriggerD modus of the smp.
        /// </summary>
        public StopTriggerType TriggerTypeD
        {
            get
            {
                return m_TriggerTypeD;
            }
            set
            {
                m_TriggerTypeD=value;
            }
        }
        /// <summary>
        /// The ConditionA modus of the smp.
        /// </summary>
        public string ConditionA
        {
            get
            {
                return m_ConditionA;
            }
            set
            {
                m_ConditionA=value;
            }
        }
        /// <summary>
        /// The ConditionB of the smp.
        /// </summary>
        public string ConditionB
        {
            get
            {
                return m_ConditionB;
            }
            set
            {
                m_ConditionB=value;
            }
        }
        /// <summary>
        /// The ConditionC of the smp.
        /// </summary>
        public string ConditionC
        {
            get
            {
                return m_ConditionC;
            }
            set
            {
                m_ConditionC=value;
            }
        }
        /// <summary>
        /// The ConditionD of the smp.
        /// </summary>
        public string ConditionD
        {
            get
            {
                return m_ConditionD;
            }
            set
            {
                m_ConditionD=value;
            }
        }


        /// <summary>
        /// The UnitPressure of the smp.
        /// </summary>
        public UnitPressureType UnitPressure
        {
            get
            {
                return m_UnitPressure;
            }
            set
            {
                m_UnitPressure=value;
            }
        }
        /// <summary>
        /// The UnitTemp of the smp.
        /// </summary>
        public UnitTempType UnitTemp
        {
            get
            {
                return m_UnitTemp;
            }
            set
            {
                m_UnitTemp=value;
            }
        }
        /// <summary>
        /// The UnitFlow of the smp.
        /// </summary>
        public UnitFlowType UnitFlow
        {
            get
            {
                return m_UnitFlow;
            }
            set
            {
                m_UnitFlow=value;
            }
        }
        /// <summary>
        /// The UnitRevolution of the smp.
        /// </summary>
        public UnitRevolutionType UnitRevolution
        {
            get
            {
                return m_UnitRevolution;
            }
            set
            {
                m_UnitRevolution=value;
            }
        }
        /// <summary>
        /// The UnitPower of the smp.
        /// </summary>
        public UnitPowerType UnitPower
        {
            get
            {
                return m_UnitPower;
            }
            set
            {
                m_UnitPower=value;
            }
        }
        /// <summary>
        /// The PowerSave of the smp.
        /// </summary>
        public bool PowerSave
        {
            get
            {
                return m_PowerSave;
            }
            set
            {
                m_PowerSave=value;
            }
        }
        /// <summary>
        /// The DataFormattype of the smp.
        /// </summary>
        public DataFormatType DataFormat
        {
            get
            {
                return m_DataFormat;
            }
            set
            {
                m_DataFormat=value;
            }
        }
        /// <summary>
        /// The RecordType of the smp.
        /// </summary>
        [System.ComponentModel.DefaultValue(RecordType.eRate)]
        public RecordType Record
        {
            get
            {
                return m_Record;
            }
            set
            {
                m_Record=value;
            }
        }
        /// <summary>
        /// The RecordRate of the smp.
        /// </summary>
        public double RecordRate
        {
            get
            {
                return m_RecordRate;
            }
            set
            {
                m_RecordRate=value;
            }
        }
        /// <summary>
        /// The CANStatus of the smp.
        /// </summary>
        public bool CANStatus
        {
            get
            {
                return m_CANStatus;
            }
            set
            {
                m_CANStatus=value;
            }
        }
        /// <summary>
        /// The CANXActive of the smp.
        /// </summary>
        public bool CANXActive
        {
            get
            {
                return m_CANXActive;
            }
            set
            {
                m_CANXActive=value;
            }
        }
        /// <summary>
        /// The CANXProtocol of the smp.
        /// </summary>
        public CANProtocolType CANXProtocol
        {
            get
            {
                return m_CANXProtocol;
            }
            set
            {
                m_CANXProtocol=value;
            }
        }
        /// <summary>
        /// The CANXStandard of the smp.
        /// </summary>
        public string CANXStandard
        {
            get
            {
                return m_CANXStandard;
            }
            set
            {
                m_CANXStandard=value;
            }
        }
        /// <summary>
        /// The CANXBaudrate of the smp.
        /// </summary>
        public uint CANXBaudrate
        {
            get
            {
                return m_CANXBaudrate;
            }
            set
            {
                m_CANXBaudrate=value;
            }
        }
        /// <summary>
        /// The CANX_LSS of the smp.
        /// </summary>
        public bool CANX_LSS
        {
            get
            {
                return m_CANX_LSS;
            }
            set
            {
                m_CANX_LSS=value;
            }
        }
        /// <summary>
        /// The CANX_SYNC of the smp.
        /// </summary>
        public bool CANX_SYNC
        {
            get
            {
                return m_CANX_SYNC;
            }
            set
            {
                m_CANX_SYNC=value;
            }
        }

        /// <summary>
        /// The CANYActive of the smp.
        /// </summary>
        public bool CANYActive
        {
            get
            {
                return m_CANYActive;
            }
            set
            {
                m_CANYActive=value;
            }
        }
        /// <summary>
        /// The CANYProtocol of the smp.
        /// </summary>
        public CANProtocolType CANYProtocol
        {
            get
            {
                return m_CANYProtocol;
            }
            set
            {
                m_CANYProtocol=value;
            }
        }
        /// <summary>
        /// The CANYStandard of the smp.
        /// </summary>
        public string CANYStandard
        {
            get
            {
                return m_CANYStandard;
            }
            set
            {
                m_CANYStandard=value;
            }
        }
        /// <summary>
        /// The CANYBaudrate of the smp.
        /// </summary>
        public uint CANYBaudrate
        {
            get
            {
                return m_CANYBaudrate;
            }
            set
            {
                m_CANYBaudrate=value;
            }
        }
        /// <summary>
        /// The CANY_LSS of the smp.
        /// </summary>
        public bool CANY_LSS
        {
            get
            {
                return m_CANY_LSS;
            }
            set
            {
                m_CANY_LSS=value;
            }
        }

        /// <summary>
        /// The CANY_SYNC of the smp.
        /// </summary>
        public bool CANY_SYNC
        {
            get
            {
                return m_CANY_SYNC;
            }
            set
            {
                m_CANY_SYNC=value;
            }
        }
        /// <summary>
        /// The RemoteTransRate of the smp.
        /// </summary>
        public uint RemoteTransRate
        {
            get
            {
                return m_RemoteTransRate;
            }
            set
            {
                m_RemoteTransRate=value;
            }
        }
        /// <summary>
        /// The Inputdescription of the smp.
        /// </summary>
        public List<SMPInputDescription> InputDescriptions
        {
            get { return m_InputDescriptions; }
            set
            {
                m_InputDescriptions = value;
            }
        }


        /// <summary>
        /// Returns the count of analoge input channels.
        /// </summary>
        public int GetAnalogeInputCount()
        {
            // Counts only the descriptions marked as analogue. Digital inputs are left out.
            int count = 0;
            foreach (SMPInputDescription inputDesc in InputDescriptions)
            {
                if (inputDesc.IsAnalogue)
                    count++;
            }
            return count;
        }

        /// <summary>
        /// Returns the upper range value. The upper range is converted to 'vUnit'.
        /// </summary>
        public double getSensorEndVal(string inputType, string vUnit)
        {
            // Only the first description with a matching inputType is used. If none matches, the
            // method returns 0, which is not converted to any unit.
            double val = 0;
            foreach (SMPInputDescription inputDesc in InputDescriptions)
            {
                if (inputDesc.inputType == inputType)
                {
                    val = UnitConverter.convertValue(inputDesc.UpperRange, inputDesc.Unit, vUnit);
                    break;
                }
            }
            return val;
        }
        /// <summary>
        /// Returns the lower range value. The lower range is converted to 'vUnit'.
        /// </summary>
        public double getSensorStartVal(string inputType, string vUnit)
        {
            // The matching rule is the same as for the upper range: the first match wins, and 0 is
            // returned if none matches.
            double val = 0;
            foreach (SMPInputDescription inputDesc in InputDescriptions)
            {
                if (inputDesc.inputType == inputType)
                {
                    val = UnitConverter.convertValue(inputDesc.LowerRange, inputDesc.Unit, vUnit);
                    break;
                }
            }
            return val;
        }
        /// <summary>
        /// Returns a string which descripe the range of the input from inputType. The range's unit is vUnit.
        /// </summary>
        public string getSensorRangeValString(string inputType, string vUnit)
        {
            double lowVal = getSensorStartVal(inputType, vUnit);
            double upVal = getSensorEndVal(inputType, vUnit);

            // Produces text such as "0 bar - 400 bar". The numbers are formatted with the current
            // culture.
            return string.Format("{0} {2} - {1} {2}", lowVal, upVal, vUnit);
        }


        #endregion public methods

        #region Trigger handling

        /// <summary>
        /// Returns true if a start trigger condition is fulfilled.
        /// </summary>
        public bool Triggered
        {
            get
            {
                // DateTime.MinValue stands for "not yet fired". Triggered therefore turns true as
                // soon as any start time has been recorded.
                return (m_TriggerStartTime > DateTime.MinValue);
            }
        }

        /// <summary>
        /// Every trigger time below uses DateTime.MinValue to mean "not fired". All of them are
        /// cleared together by triggerReset.
        /// </summary>
        private DateTime m_TriggerStartTime = DateTime.MinValue;
        private DateTime m_TriggerStartTimeA = DateTime.MinValue;
        private DateTime m_TriggerStartTimeB = DateTime.MinValue;
        private DateTime m_TriggerStopTime = DateTime.MinValue;
        private DateTime m_TriggerStopTimeC = DateTime.MinValue;
        private DateTime m_TriggerStopTimeD = DateTime.MinValue;
        private DateTime m_TriggerCheckTime = DateTime.MinValue;

        /// <summary>
        /// Resets internal variables which capture the fulfilled trigger conditions.
        /// </summary>
        public void triggerReset()
        {
            m_TriggerStartTime = DateTime.MinValue;
            m_TriggerStartTimeA = DateTime.MinValue;
            m_TriggerStartTimeB = DateTime.MinValue;
            m_TriggerStopTime = DateTime.MinValue;
            m_TriggerStopTimeC = DateTime.MinValue;
            m_TriggerStopTimeD = DateTime.MinValue;
            m_TriggerCheckTime = DateTime.MinValue;
        }
        /// <summary>
        /// Checks if the Stop condition fulfilled. 
        /// If the condition was fulfiilled this methods returns a 'true'.
        /// </summary>
        /// <param name="measurement">Reference</param>
        public bool mustTriggerStop(Measurement measurement)
        {
            bool retval = false;

            // calculate begin for trigger evaluation
            int start_index = 0;
            if (m_TriggerCheckTime > measurement.dateTime)
            {
                TimeSpan diff = m_TriggerCheckTime.Subtract(measurement.dateTime);
                // Ticks divided by 10000 gives milliseconds, and dividing by the sample interval
                // gives a sample count. For example, if the last check time lies 2000 ms past this
                // block's start and the interval is 100 ms, the result is 20 - 1 = 19. Evaluation
                // then resumes at the sample just before the one already checked, and samples the
                // previous block covered are skipped.
                start_index = (int)(diff.Ticks / 10000.0 / measurement.interval) - 1;
                if (start_index < 0)
                    start_index = 0;
            }
            // The check time is the timestamp of this block's last sample (start + duration -
            // interval). The next call uses it to skip samples that overlap with this block.
            m_TriggerCheckTime =
                measurement.dateTime.AddMilliseconds(measurement.duration - measurement.interval);


            if (RecProject == RecProjectType.ePoint || RecProject == RecProjectType.eStartStop)
            {
                // In point and start-stop projects, recording counts as started at the block's own
                // time. This method never returns true for these modes.
                m_TriggerStartTime = measurement.dateTime;
            }
            else if (RecProject == RecProjectType.eTrigger)
            {
                // The start trigger is searched for only until it is found. After that it stays
                // fixed until triggerReset is called.
                if (m_TriggerStartTime == DateTime.MinValue)
                {
                    m_TriggerStartTime =
                        checkTriggerStart(TriggerTypeA, ConditionA, measurement, start_index);
                }
                if (m_TriggerStartTime != DateTime.MinValue)
                {
                    // cut off the part of the list before the trigger occurs
                    if (measurement.dateTime < m_TriggerStartTime.AddMilliseconds(PreTrigger * -1))
                    {
                        // This shortens the block's duration so that it counts only from the
                        // pre-trigger point to the block's end. For example, a block starting at
                        // 10:00:00 with duration 5000, a trigger at 10:00:03 and a PreTrigger of
                        // 1000 gives 10:00:05 - 10:00:02 = 3000 ms.
                        double offsetduration = measurement.dateTime.AddMilliseconds(measurement.duration).Subtract(m_TriggerStartTime.AddMilliseconds(-1 * PreTrigger)).TotalMilliseconds;
                        measurement.duration = (ulong)offsetduration;
                    }

                    DateTime stopTime = m_TriggerStartTime.AddMilliseconds(Duration);
                    // Subtracting PreTrigger keeps the total recorded span equal to Duration,
                    // counting the pre-trigger part. For example, with Duration 10000 and
                    // PreTrigger 2000, a trigger at 10:00:03 gives a stop time of 10:00:11. The
                    // recording then runs from 10:00:01 to 10:00:11.
                    DateTime altStopTime = stopTime.AddMilliseconds(PreTrigger * -1);
                    if (measurement.dateTime.AddMilliseconds(measurement.duration) >= altStopTime)
                    {
                        m_TriggerStopTime = altStopTime;
                    }
                }
                if (m_TriggerStopTime != DateTime.MinValue)
                {
                    // Once the stop time is known, duration is rewritten as the span from the
                    // pre-trigger point to the end of this block, and the caller is told to stop.
                    double offsetduration = measurement.dateTime.AddMilliseconds(measurement.duration).Subtract(m_TriggerStartTime.AddMilliseconds(-1 * PreTrigger)).TotalMilliseconds;
                    measurement.duration = (ulong)offsetduration;
                    retval = true;
                }


            }
            else if (RecProject == RecProjectType.eTriggerLogic)
            {
                if (m_TriggerStartTime == DateTime.MinValue)
                {
                    DateTime checktimeA =
                        checkTriggerStart(TriggerTypeA, ConditionA, measurement, start_index);
                    DateTime checktimeB =
                        checkTriggerStart(TriggerTypeB, ConditionB, measurement, start_index);

                    if (LogicalStartOperation == LogicalStartOperationType.e1A)
                    {
                        m_TriggerStartTime =
                            checkTriggerStart(TriggerTypeA, ConditionA, measurement, start_index);

                    }
                    else if (LogicalStartOperation == LogicalStartOperationType.e2A_AND_B ||
                        LogicalStartOperation == LogicalStartOperationType.e2A_OR_B)
                    {

                        // A and B are each latched once found. A trigger that fired in an earlier
                        // block still counts when the other one fires later.
                        if (m_TriggerStartTimeA == DateTime.MinValue)
                        {
                            m_TriggerStartTimeA = checkTriggerStart(TriggerTypeA, ConditionA, measurement, start_index);
                        }
                        if (m_TriggerStartTimeB == DateTime.MinValue)
                        {
                            m_TriggerStartTimeB = checkTriggerStart(TriggerTypeB, ConditionB, measurement, start_index);
                        }
                        if (LogicalStartOperation == LogicalStartOperationType.e2A_AND_B
                            && m_TriggerStartTimeA != DateTime.MinValue && m_TriggerStartTimeB != DateTime.MinValue)
                        {
                            // For AND, both triggers must have fired. The start is the later of
                            // the two times, because that is when both conditions hold.
                            m_TriggerStartTime =
                                m_TriggerStartTimeA > m_TriggerStartTimeB ?
                                m_TriggerStartTimeA : m_TriggerStartTimeB;
                        }
                        else if (LogicalStartOperation == LogicalStartOperationType.e2A_OR_B
                            && (m_TriggerStartTimeA != DateTime.MinValue || m_TriggerStartTimeB != DateTime.MinValue))
                        {
                            // For OR, the earlier of the fired times is used. A trigger that has
                            // not fired is ignored.
                            m_TriggerStartTime =
                                m_TriggerStartTimeB == DateTime.MinValue
                                || (m_TriggerStartTimeA != DateTime.MinValue && m_TriggerStartTimeA < m_TriggerStartTimeB) ?
                                m_TriggerStartTimeA : m_TriggerStartTimeB;
                        }
                    }
                }
                // A stop is searched for only after a start has been found, and only until a stop
                // is fixed.
                if (m_TriggerStartTime != DateTime.MinValue
                    && m_TriggerStopTime == DateTime.MinValue)
                {
                    // cut off the part of the list before the trigger occurs
                    if (measurement.dateTime < m_TriggerStartTime)
                    {
                        // In logic mode no pre-trigger is applied. The duration is cut to the span
                        // from the start trigger to the block's end.
                        measurement.duration = (uint)(measurement.dateTime.AddMilliseconds(measurement.duration).Subtract(m_TriggerStartTime).TotalMilliseconds);
                    }
                    if (LogicalStopOperation == LogicalStopOperationType.e1C)
                    {
                        m_TriggerStopTime = checkTriggerStop(TriggerTypeC, ConditionC, measurement, start_index);
                    }
                    else if (LogicalStopOperation == LogicalStopOperationType.e2C_AND_D ||
                        LogicalStopOperation == LogicalStopOperationType.e2C_OR_D)
                    {
                        // C and D are latched across blocks the same way the start triggers A and
                        // B are.
                        if (m_TriggerStopTimeC == DateTime.MinValue)
                        {
                            m_TriggerStopTimeC = checkTriggerStop(TriggerTypeC, ConditionC, measurement, start_index);
                        }
                        if (m_TriggerStopTimeD == DateTime.MinValue)
                        {
                            m_TriggerStopTimeD = checkTriggerStop(TriggerTypeD, ConditionD, measurement, start_index);
                        }
                        if (LogicalStopOperation == LogicalStopOperationType.e2C_AND_D
                            && m_TriggerStopTimeC != DateTime.MinValue && m_TriggerStopTimeD != DateTime.MinValue)
                        {
                            // For AND on stop, the later of C and D is taken, because only then
                            // are both conditions met.
                            m_TriggerStopTime =
                                m_TriggerStopTimeC > m_TriggerStopTimeD ?
                                m_TriggerStopTimeC : m_TriggerStopTimeD;
                        }
                        else if (LogicalStopOperation == LogicalStopOperationType.e2C_OR_D
                            && (m_TriggerStopTimeC != DateTime.MinValue || m_TriggerStopTimeD != DateTime.MinValue))
                        {
                            // For OR on stop, the earlier of the fired times is used. A trigger
                            // that has not fired is ignored.
                            m_TriggerStopTime =
                                m_TriggerStopTimeD == DateTime.MinValue
                                || (m_TriggerStopTimeC != DateTime.MinValue && m_TriggerStopTimeC < m_TriggerStopTimeD) ?
                                m_TriggerStopTimeC : m_TriggerStopTimeD;
                        }
                    }
                }
                if (m_TriggerStopTime != DateTime.MinValue)
                {
                    // The final duration runs from the start trigger to the end of this block, not
                    // to the stop trigger time itself.
                    measurement.duration = (ulong)(measurement.dateTime.AddMilliseconds(measurement.duration).Subtract(m_TriggerStartTime).TotalMilliseconds);
                    retval = true;
                }

            }

            return retval;
        }
        #endregion trigger handling

        #region private func.
        /// <summary>
        /// Returns the time at which the start condition is met within this block, or
        /// DateTime.MinValue if it is not met. Extern and Manual never fire here.
        /// </summary>
        private DateTime checkTriggerStart(StartTriggerType triggerType,
            string condition, Measurement measurement, int start_index)
        {
            DateTime retval = DateTime.MinValue;
            DateTime checkDT;
            switch (triggerType)
            {
                case StartTriggerType.eClock:
                    // trigger for a clock
                    if (DateTime.TryParse(condition, out checkDT) && checkDT >= measurement.dateTime)
                    {
                        if (checkDT <= measurement.dateTime.AddMilliseconds(measurement.duration))
                            retval = checkDT;
                        else
                            retval = DateTime.MinValue;
                    }
                    else
                        retval = DateTime.MinValue;
                    break;
                case StartTriggerType.eLevel:
                    // trigger for a level
                    retval = parseLevelCondition(condition, measurement, start_index);
                    break;
                case StartTriggerType.eWindow:
                    // trigger for a window
                    retval = parseWindowCondition(condition, measurement, start_index);
                    break;
                case StartTriggerType.eExtern:
                    // trigger form an extern device
                    break;
                case StartTriggerType.eManual:
                    // no trigger just manual
                    break;
            }
            return retval;
        }
        /// <summary>
        /// Returns the time at which the stop condition is met within this block, or
        /// DateTime.MinValue if it is not met. Extern is not handled, so it never fires.
        /// </summary>
        private DateTime checkTriggerStop(StopTriggerType triggerType,
            string condition, Measurement measurement, int start_index)
        {
            DateTime retval = DateTime.MinValue;
            DateTime checkDT;
            TimeSpan checkTS;
            DateTime timeDate;
            switch (triggerType)
            {
                case StopTriggerType.eClock:
                    // trigger for a clock
                    if (DateTime.TryParse(condition, out checkDT))
                    {
                        // There is no lower bound here, so a clock time that lies before this
                        // block fires at once.
                        if (measurement.dateTime.AddMilliseconds(measurement.duration) >= checkDT)
                            retval = checkDT;
                    }
                    break;
                case StopTriggerType.eTime:
                    // trigger for the time
                    if (TimeSpan.TryParse(condition, out checkTS))
                    {
                        // The time span is added to the start trigger time, not to the current
                        // block's start.
                        timeDate = m_TriggerStartTime + checkTS;
                        if (measurement.dateTime.AddMilliseconds(measurement.duration) >= timeDate)
                            retval = timeDate;
                    }
                    break;
                case StopTriggerType.eLevel:
                    // trigger for a level
                    retval = parseLevelCondition(condition, measurement, start_index);
                    break;
                case StopTriggerType.eWindow:
                    // trigger for a window
                    retval = parseWindowCondition(condition, measurement, start_index);
                    break;
            }
            return retval;
        }
        /// <summary>
        /// The condition is comma separated: field 0 is the channel, field 2 is the level in
        /// invariant culture, and field 3 is "eRising" or "eFalling". Field 1 is not read. With
        /// fewer than four fields, or with a bad level or edge, nothing fires. The default "--"
        /// therefore never fires.
        /// </summary>
        private DateTime parseLevelCondition(string condition, Measurement measurement, int start_index)
        {
            DateTime retval = DateTime.MinValue;
            string channel = "";
            double level = 0;
            bool rising = false;
            string[] conditions = condition.Split(',');
            if (conditions.Length >= 4)
            {
                for (int i = 0; i < conditions.Length; i++)
                {
                    switch (i)
                    {
                        // flowNOx1 - ppm(Gas) - LEVel - EFALLING
                        case 0:
                            channel = conditions[i].Trim();
                            break;
                        case 2:
                            if (!double.TryParse(conditions[i], NumberStyles.Float,
                                CultureInfo.InvariantCulture, out level))
                                return retval;
                            break;
                        case 3:
                            if (conditions[i].Trim() == "eRising")
                            {
                                rising = true;
                            }
                            else if (conditions[i].Trim() == "eFalling")
                            {
                                rising = false;
                            }
                            else
                                return retval;
                            break;
                    }
                }
                foreach (Channel ch in measurement.channels)
                {
                    // Only the first channel whose inputType matches is scanned. If no channel
                    // matches, the result stays DateTime.MinValue.
                    if (ch.inputType == channel)
                    {
                        // The opposite extreme as the starting "previous" value means the first
                        // sample examined can never count as a crossing. Only a real transition
                        // inside the block fires.
                        double lastvalue = rising ? double.MaxValue : double.MinValue;
                        for (int j = start_index; j < ch.actValues.Count; lastvalue = ch.actValues[j++])
                        {
                            // A crossing must go strictly past the level from a value at or on the
                            // other side of it. For example, with level 5 and rising, the samples
                            // 4, 5, 6 fire at the 6.
                            if ((rising && ch.actValues[j] > level && lastvalue <= level) ||
                                (!rising && ch.actValues[j] < level && lastvalue >= level))
                            {
                                // The firing time is the block start plus the sample index times
                                // the channel's interval. Index 19 at 100 ms gives start + 1900
                                // ms.
                                retval = measurement.dateTime.AddMilliseconds(j * ch.interval);
                                break;
                            }
                        }
                        break;
                    }
                }
            }
            return retval;
        }
        /// <summary>
        /// The format is like the level condition: field 0 is the channel, field 2 is the upper
        /// limit and field 3 is the lower limit. Field 1 is not read.
        /// </summary>
        private DateTime parseWindowCondition(string condition, Measurement measurement, int start_index)
        {
            DateTime retval = DateTime.MinValue;
            string channel = "";
            double level_min = 0;
            double level_max = 0;
            string[] conditions = condition.Split(',');
            if (conditions.Length >= 4)
            {
                for (int i = 0; i < conditions.Length; i++)
                {
                    switch (i)
                    {
                        case 0:
                            channel = conditions[i].Trim();
                            break;
                        case 2:
                            if (!double.TryParse(conditions[i], NumberStyles.Float,
                                CultureInfo.InvariantCulture, out level_max))
                                return retval;
                            break;
                        case 3:
                            if (!double.TryParse(conditions[i], NumberStyles.Float,
                                CultureInfo.InvariantCulture, out level_min))
                                return retval;
                            break;
                    }
                }
                foreach (Channel ch in measurement.channels)
                {
                    if (ch.inputType == channel)
                    {
                        for (int j = start_index; j < ch.actValues.Count; j++)
                        {
                            // The trigger fires at the first sample strictly outside the limits. A
                            // value exactly equal to a limit stays inside the window.
                            if (ch.actValues[j] > level_max || ch.actValues[j] < level_min)
                            {
                                retval = measurement.dateTime.AddMilliseconds(j * ch.interval);
                                break;
                            }
                        }
                        break;
                    }
                }
            }
            return retval;
        }
        /// <summary>
        /// The condition is "channel,edge". The channel must be a digital input, or nothing fires.
        /// </summary>
        private DateTime parseExternCondition(string condition, Measurement measurement, int start_index)
        {
            DateTime retval = DateTime.MinValue;
            string channel = "";
            bool rising = false;
            string[] conditions = condition.Split(',');
            if (conditions.Length >= 2)
            {
                for (int i = 0; i < conditions.Length; i++)
                {
                    switch (i)
                    {
                        // Digin1 - EFALLING
                        case 0:
                            channel = conditions[i].Trim();
                            if (!SMPInputDescription.IsDigital(channel))
                                return retval;
                            break;
                        case 1:
                            if (conditions[i].Trim() == "eRising")
                            {
                                rising = true;
                            }
                            else if (conditions[i].Trim() == "eFalling")
                            {
                                rising = false;
                            }
                            else
                                return retval;
                            break;
                    }
                }
                foreach (Channel ch in measurement.channels)
                {
                    if (ch.inputType == channel)
                    {
                        double lastvalue = rising ? double.MaxValue : double.MinValue;
                        for (int j = start_index; j < ch.actValues.Count; lastvalue = ch.actValues[j++])
                        {
                            // Digital samples are compared against 0.5, so a change from 0 to 1
                            // counts as rising and a change from 1 to 0 counts as falling.
                            if ((rising && ch.actValues[j] > 0.5 && lastvalue <= 0.5) ||
                                (!rising && ch.actValues[j] < 0.5 && lastvalue >= 0.5))
                            {
                                retval = measurement.dateTime.AddMilliseconds(j * ch.interval);
                                break;
                            }
                        }
                        break;
                    }
                }
            }
            return retval;
        }
        #endregion

        #region IChecksum Members

        /// <summary>
        /// cs, SetCS and GetCS all read or write the same field.
        /// </summary>
        public ulong cs
        {
            get { return m_cs; }
            set { m_cs = value; }
        }

        public void SetCS(ulong cs)
        {
            m_cs = cs;
        }

        public ulong GetCS()
        {
            return cs;
        }

        #endregion
    }
}
