/*
 * Describes one chart y-axis (unit text, range from and to, division size, autoscale and grid
 * flags) with checks that a fixed range is ordered and that its division fits.
 */
using System;
using System.Xml.Serialization;

namespace ZenraVex.DataClasses
{
    /// <summary>
    /// Class that contains the properties of a y-axis.
    /// </summary>
    [System.Serializable]
    public class YAxisProperties : BasicDataClass
    {
        private string m_unit = "bar";
		private double m_split;
		private double m_from;
	    private double m_to;
		private bool m_autoSkal = true;
		private bool m_grid = true;

        public YAxisProperties()
            : base()
        {
        }

        public string unit
        {
            get { return m_unit; }
            // Trims surrounding whitespace on every assignment, and a null value throws here;
            // rawUnit writes the same field but is excluded from XML.
            set { m_unit = value.Trim(); }
        }

        [XmlIgnore]
        public string rawUnit
        {
            get { return m_unit; }
            set { m_unit = value.Trim(); }
        }

        public double split
        {
			get { return m_split; }
			set { m_split = value; }
		}

        public double from
        {
			get { return m_from; }
			set { m_from = value; }
		}

        public double to
        {
			get { return m_to; }
			set { m_to = value; }
		}
		
		public bool autoSkal
        {
			get { return m_autoSkal; }
			set { m_autoSkal = value; }
		}

        public bool grid
        {
			get { return m_grid; }
			set { m_grid = value; }
		}

        public bool CheckAll()
        {
            return CheckMinMax() && CheckSplit();
        }

        public bool CheckMinMax()
        {
            // Autoscaled axes always pass, and equal from and to values also pass.
            return m_autoSkal || m_from <= m_to;
        }

        /// <summary>
        /// Checks if 0 < split <= to - from.
        /// </summary>
        /// <returns>True if 0 < split <= to - from or autoSkal; otherwise false</returns>
        public bool CheckSplit()
        {
            // Example: from 0 and to 10 pass for a split of 2 or 10 but fail for 0 or 12; when
            // from is greater than to the span is negative and every split fails.
            return m_autoSkal || (0.0 < m_split && m_split <= m_to - m_from);
        }


    }
}
