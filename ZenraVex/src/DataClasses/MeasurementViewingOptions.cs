/*
 * Stores how a measurement is drawn: a list of y-axes that channels refer to by index, x-axis and
 * cursor settings, drawn lines and text items, display flags and one visibility flag per analysis
 * function. The createYAxis overloads give each channel an axis index, either reusing an existing
 * axis or appending a new one, according to the combine and scale modes read from the
 * BasicSettings singleton. getViewingUnit resolves a channel's unit through that index, and
 * GetBestYAxisIndex searches the existing axes without changing anything. The analyseFncVisible
 * setter converts flag arrays stored by object versions "0.1" and "2" into the current 15-entry
 * layout.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml.Schema;

using ZenraVex.Utilities;

namespace ZenraVex.DataClasses
{
    // New for MCore
    [System.Serializable]
    public class MeasurementViewingOptions : DataClasses.BasicDataClass
    {
        /// <summary>
        /// Channels refer to entries by position through viewingOptions.yAxis, so removing or
        /// reordering entries changes which axis a channel uses.
        /// </summary>
        private List<YAxisProperties> m_yAxisProperties = new List<YAxisProperties>();
        private int m_yGrid;
        private int m_gridWidth = 1;
        private int m_viewingFilter;
        private XAxisProperties m_xAxisProperties = new XAxisProperties();
        private CursorProperties m_cursorProperties = new CursorProperties();
        private List<LineItem> m_lineItems = new List<LineItem>();
        private List<TextItem> m_textItems = new List<TextItem>();
        private bool m_pointsConnected = true;
        private bool m_titleVisible = true;

        /// <summary>
        /// One flag per analysis function, in the order named in the comments; the position, not a
        /// name, links a flag to its function, and the version conversion in analyseFncVisible
        /// depends on this order.
        /// </summary>
        private bool[] m_analyseFncVisible = new bool[] { 
            true, //eMin 
            true, //eMax 
            false,//eMean 
            true, //eRMS 
            false,//eF1 
            true, //eDelayTime 
            true, //eThreshold 
            false,//eAbove 
            false,//eBelow 
            false,//eGradient 
            false,//eEffiency
            false,//eStatMin 
            false,//eStatMean 
            false,//eStatMax 
            false,//eStatSum 
        };

        // New in Version 1.4 for MCore 3
        private string m_ScopeMeasurementFile = "";
        private bool m_AutoSave = true;
        private bool m_AutoRepeat = true;

        #region Constructor
        public MeasurementViewingOptions()
			: base()
		{
            // Marks objects created here as version 3, the same version the analyseFncVisible
            // setter records after converting an older array.
            m_ObjVersion = "3";
		}
        #endregion

        public bool pointsConnected
        {
			get { return m_pointsConnected; }
			set { m_pointsConnected = value; }
		}

        public int yGrid
        {
			get { return m_yGrid; }
			set { m_yGrid = value; }
		}

        public int gridWidth
        {
            get { return m_gridWidth; }
            set { m_gridWidth = value; }
        }

        public int viewingFilter
        {
			get { return m_viewingFilter; }
			set { m_viewingFilter = value; }
		}

        public List<YAxisProperties> yAxisProperties
        {
			get { return m_yAxisProperties; }
			set { m_yAxisProperties = value; }
		}

        public XAxisProperties xAxisProperties
        {
            get { return m_xAxisProperties; }
            set { m_xAxisProperties = value; }
        }

        public CursorProperties cursorProperties
        {
            get { return m_cursorProperties; }
            set { m_cursorProperties = value; }
        }

        public List<LineItem> lineItems
        {
			get { return m_lineItems; }
			set { m_lineItems = value; }
		}

        public List<TextItem> textItems
        {
            get { return m_textItems; }
            set { m_textItems = value; }
        }

        public bool titleVisible
        {
			get { return m_titleVisible; }
			set { m_titleVisible = value; }
		}

        public bool[] analyseFncVisible
        {
            get { return m_analyseFncVisible; }
            // Old arrays are copied into the existing 15-entry array in place, so positions that
            // are not written keep their current values, which for a new object are the false
            // defaults; this relies on m_DeserializedObjVersion being set before this setter runs.
            set
            {
                // Version wird beim Deserialisieren geholt. 
                // Version 0.1 -> MCore 1
                // Version 2 -> MCore 2
                // Unterschied zum MCore 3 ist, dass die Werte für eStatMin, eStatMean, eStatMax, eStatSum verschoben
                // wurden.
                if (m_DeserializedObjVersion == "0.1")
                { // Wert hat nur 12 Eintraege, 
                    // Version 0.1 layout: old entries 0-3 keep their positions, old 4-5 move to
                    // 5-6 and old 6-11 move to 9-14; positions 4, 7 and 8 are not written.
                    m_analyseFncVisible[0] = value[0];
                    m_analyseFncVisible[1] = value[1];
                    m_analyseFncVisible[2] = value[2];
                    m_analyseFncVisible[3] = value[3];
                    // 4 = F1 wurde in MCore hinzugefügt, wird somit auf false gesetzt
                    m_analyseFncVisible[5] = value[4];
                    m_analyseFncVisible[6] = value[5];
                    // 7 = Above wurde in MCore hinzugefügt, wird somit auf false gesetzt
                    // 8 = Below wurde in MCore hinzugefügt, wird somit auf false gesetzt
                    m_analyseFncVisible[9] = value[6];
                    m_analyseFncVisible[10] = value[7];
                    m_analyseFncVisible[11] = value[8];
                    m_analyseFncVisible[12] = value[9];
                    m_analyseFncVisible[13] = value[10];
                    m_analyseFncVisible[14] = value[11];

                    // Switching the version to "3" makes any later assignment replace the array
                    // directly instead of converting it again.
                    m_DeserializedObjVersion = "3";
                }
                else if (m_DeserializedObjVersion == "2")
                {
                    // Version 2 has 14 entries and only position 4 is skipped, so old index 4
                    // lands at 5 and old index 13 at 14.
                    m_analyseFncVisible[0] = value[0];
                    m_analyseFncVisible[1] = value[1];
                    m_analyseFncVisible[2] = value[2];
                    m_analyseFncVisible[3] = value[3];
                    m_analyseFncVisible[5] = value[4];
                    m_analyseFncVisible[6] = value[5];
                    m_analyseFncVisible[7] = value[6];
                    m_analyseFncVisible[8] = value[7];
                    m_analyseFncVisible[9] = value[8];
                    m_analyseFncVisible[10] = value[9];
                    m_analyseFncVisible[11] = value[10];
                    m_analyseFncVisible[12] = value[11];
                    m_analyseFncVisible[13] = value[12];
                    m_analyseFncVisible[14] = value[13];

                    m_DeserializedObjVersion = "3";
                }
                else
                    m_analyseFncVisible = value; 
            }
		}

        // New in Version 1.4
        public string ScopeMeasurementFile
        {
            get { return m_ScopeMeasurementFile; }
            set { m_ScopeMeasurementFile = value; }
        }
        public bool AutoSave
        {
            get { return m_AutoSave; }
            set { m_AutoSave = value; }
        }
        public bool AutoRepeat
        {
            get { return m_AutoRepeat; }
            set { m_AutoRepeat = value; }
        }

        public void createYAxis(DataClasses.Measurement measurement)
        {
            // Channels are processed in list order; in the combining modes a later channel can
            // reuse an axis created for an earlier one, so the order decides the axis indices.
            foreach (DataClasses.Channel ch in measurement.channels)
            {
                createYAxis(ch, measurement);
            }
        }

        public void createYAxis(DataClasses.Channel channel, DataClasses.Measurement measurement)
        {
            // Both modes come from the global BasicSettings instance, so the result depends on the
            // settings at call time, not on anything stored here.
            BasicSettings.YCombineMode yMode = BasicSettings.getInstance().yCombineMode;
            BasicSettings.YSkalMode yScaleMode = BasicSettings.getInstance().ySkalMode;
            bool hassame = false;
            YAxisProperties yAxis = null;
            double start;
            double end;

            switch (yMode)
            {
                case BasicSettings.YCombineMode.eSingle:
                    yAxis = new YAxisProperties();
                    break;
                case BasicSettings.YCombineMode.eSameUnit:
                    for (int i = 0; i < yAxisProperties.Count; i++)
                    {
                        // getViewingUnit uses the unit of the axis the channel already points at
                        // when that index is valid, otherwise the channel's own unit.
                        if (yAxisProperties[i].unit == getViewingUnit(channel))
                        {
                            channel.viewingOptions.yAxis = i;
                            hassame = true;
                            break;
                        }
                    }
                    if (!hassame)
                        yAxis = new YAxisProperties();
                    break;
                case BasicSettings.YCombineMode.eSameUnitRange:
                    for (int i = 0; i < yAxisProperties.Count; i++)
                    {
                        if (yAxisProperties[i].unit == getViewingUnit(channel))
                        {
                            end = measurement.GetSensorEndVal(channel.inputType, getViewingUnit(channel));
                            start = measurement.GetSensorStartVal(channel.inputType, getViewingUnit(channel));
                            // Exact double equality: an axis is shared only if its from and to
                            // equal the channel's sensor start and end precisely, so 0 to 10
                            // against 0 to 10.0001 creates a new axis.
                            if (start == yAxisProperties[i].from && end == yAxisProperties[i].to)
                            {
                                hassame = true;
                                channel.viewingOptions.yAxis = i;
                                break;
                            }
                        }
                    }
                    if (!hassame)
                        yAxis = new YAxisProperties();
                    break;

                // Any other mode leaves yAxis null, so no axis is created and the branch below
                // works on the channel's current index.
                default:
                    break;
            }

            if (yAxis != null)
            {
                yAxis.unit = getViewingUnit(channel);
                // Digital inputs get a fixed, non-autoscaled range slightly wider than 0 to 1 with
                // one division, independent of the sensor values.
                if (SMPInputDescription.IsDigital(channel.inputType))
                {
                    yAxis.autoSkal = false;
                    yAxis.from = -0.1;
                    yAxis.to = 1.1;
                    yAxis.split = 1.0;
                }
                else
                {
                    // Autoscaling is on only in eAutoSkal mode; otherwise the sensor range read
                    // below stays fixed.
                    yAxis.autoSkal = yScaleMode == BasicSettings.YSkalMode.eAutoSkal;
                    yAxis.from = measurement.GetSensorStartVal(channel.inputType, getViewingUnit(channel));
                    yAxis.to = measurement.GetSensorEndVal(channel.inputType, getViewingUnit(channel));
                    // Five divisions over the range, e.g. from -2 to 8 gives a split of 2.
                    yAxis.split = Math.Abs(yAxis.to - yAxis.from) / 5.0;
                }
                // An analog axis whose upper end is exactly 0 is always autoscaled, overriding the
                // scale mode.
                if (yAxis.to == 0)
                    yAxis.autoSkal = true;

                yAxisProperties.Add(yAxis);
                // The new axis is last in the list, so its index is Count - 1.
                channel.viewingOptions.yAxis = yAxisProperties.Count - 1;
            }
            else if (yScaleMode == BasicSettings.YSkalMode.eMaxRangeSkal && !yAxisProperties[channel.viewingOptions.yAxis].autoSkal)
            {
                // For a reused, fixed-scale axis in eMaxRangeSkal mode, from and to only ever
                // widen to cover this channel: an axis of 0 to 10 and a sensor range of -5 to 20
                // become -5 to 20, while a narrower sensor range changes nothing.
                if (yAxisProperties[channel.viewingOptions.yAxis].from
                    > measurement.GetSensorStartVal(channel.inputType, getViewingUnit(channel)))
                    yAxisProperties[channel.viewingOptions.yAxis].from = 
                        measurement.GetSensorStartVal(channel.inputType, getViewingUnit(channel));
                if (yAxisProperties[channel.viewingOptions.yAxis].to
                    < measurement.GetSensorEndVal(channel.inputType, getViewingUnit(channel)))
                    yAxisProperties[channel.viewingOptions.yAxis].to =
                        measurement.GetSensorEndVal(channel.inputType, getViewingUnit(channel));
            }
        }

        /// <summary>
        /// Ermittelt den besten bereits verwendeten Y-Axis-Index für den Kanal zurück.
        /// "Eine bestehende Y-Achse ist besser" soll heissen: derselbe Messbereich, gleiche physikalische Grössen
        /// </summary>
        /// <param name="channel">Kanal für den die Y-Axis gesucht werden soll</param>
        /// <param name="measurement"></param>
        /// <returns>Index der Y-Axis oder -1 wenn keine gefunden wurde</returns>
        public int GetBestYAxisIndex(DataClasses.Channel channel, DataClasses.Measurement measurement)
        {
            // Returns the first axis of the same unit type whose range matches exactly; without
            // such a match, the last axis of that type; -1 if no axis shares the type.
            int y = -1;
            double start;
            double end;

            for (int i = 0; i < yAxisProperties.Count; i++)
            {
                // The type is checked against the channel's own unit, while the range below is
                // read in its viewing unit.
                if(UnitConverter.IsSameType(yAxisProperties[i].unit, channel.unit))
                {
                    // The index is remembered before the range test, so a later same-type axis
                    // overwrites an earlier non-matching one: for axes A, B and C of one type with
                    // only B matching, B is returned, and with none matching, C is returned.
                    y = i;
                    end = measurement.GetSensorEndVal(channel.inputType, getViewingUnit(channel));
                    start = measurement.GetSensorStartVal(channel.inputType, getViewingUnit(channel));
                    if (start == yAxisProperties[i].from && end == yAxisProperties[i].to)
                        break;
                }
            }
            return y;
        }

        public string getViewingUnit(DataClasses.Channel ch)
        {
            // Out-of-range indexes, negative ones included, fall back to the channel's own unit
            // instead of throwing.
            if(ch.viewingOptions.yAxis >= yAxisProperties.Count || ch.viewingOptions.yAxis < 0)
                return ch.unit;

            return yAxisProperties[ch.viewingOptions.yAxis].unit;
        }
    }
}
