using System;
using System.Collections.Generic;
using ZenraVex.Utilities;

namespace ZenraVex.DataClasses
{
    /// <summary>
    /// Data container describing the project of a SMM device. The device hands it over as the XML
    /// of this class ("CurrentProject").
    /// </summary>
    [Serializable]
    public class SMProjectProperties : BasicDataClass, IChecksum
    {
        public enum SMProjectType { eStartStop = 0, ePoint = 1 }
        public enum SMDataFormatType { ACT = 0, ACT_MIN_MAX = 1 }

        private SMProjectType m_RecProject = SMProjectType.eStartStop;
        private SMDataFormatType m_DataFormat = SMDataFormatType.ACT_MIN_MAX;
        private List<SMInputDescription> m_SMInputDescriptions = new List<SMInputDescription>();
        private ulong m_cs;

        public SMProjectProperties()
            : base()
        {
        }

        public SMProjectType RecProject
        {
            get { return m_RecProject; }
            set { m_RecProject = value; }
        }

        public SMDataFormatType DataFormat
        {
            get { return m_DataFormat; }
            set { m_DataFormat = value; }
        }

        public List<SMInputDescription> SMInputDescriptions
        {
            get { return m_SMInputDescriptions; }
            set { m_SMInputDescriptions = value; }
        }

        /// <summary>
        /// Returns the upper range of the first input of inputType, converted to vUnit (0 if none).
        /// </summary>
        public double getSensorEndVal(string inputType, string vUnit)
        {
            foreach (SMInputDescription input in m_SMInputDescriptions)
            {
                if (input.inputType == inputType)
                    return UnitConverter.convertValue(input.upperRange, input.unit, vUnit);
            }
            return 0;
        }

        /// <summary>
        /// Returns the lower range of the first input of inputType, converted to vUnit (0 if none).
        /// </summary>
        public double getSensorStartVal(string inputType, string vUnit)
        {
            foreach (SMInputDescription input in m_SMInputDescriptions)
            {
                if (input.inputType == inputType)
                    return UnitConverter.convertValue(input.lowerRange, input.unit, vUnit);
            }
            return 0;
        }

        /// <summary>
        /// Returns the range of the input as text, e.g. "0 bar - 400 bar".
        /// </summary>
        public string getSensorRangeValString(string inputType, string vUnit)
        {
            return string.Format("{0} {2} - {1} {2}", getSensorStartVal(inputType, vUnit), getSensorEndVal(inputType, vUnit), vUnit);
        }

        #region IChecksum Members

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
            return m_cs;
        }

        #endregion
    }

    /// <summary>
    /// One input of a SMM project: its input type (e.g. "IN1"), unit and measuring range.
    /// </summary>
    [Serializable]
    public class SMInputDescription : BasicDataClass
    {
        private string m_inputType = "";
        private string m_unit = "";
        private double m_lowerRange = 0;
        private double m_upperRange = 0;

        public SMInputDescription()
            : base()
        {
        }

        public string inputType
        {
            get { return m_inputType; }
            set { m_inputType = value; }
        }

        public string unit
        {
            get { return m_unit; }
            set { m_unit = value; }
        }

        public double lowerRange
        {
            get { return m_lowerRange; }
            set { m_lowerRange = value; }
        }

        public double upperRange
        {
            get { return m_upperRange; }
            set { m_upperRange = value; }
        }
    }
}
