/*
 * Holds one recorded measurement as a list of channels, each with act, min and max sample lists,
 * together with three project-property objects of which the getters expose at most one, chosen by
 * SMType. The sample interval (milliseconds) and the sample counts give the duration, which the
 * duration setter, ScaleToXView and TryAppend use to trim, crop or extend the lists. The
 * m_channels list doubles as a monitor lock, and callers bracket channel access with
 * LockChannels/UnlockChannels. For point measurements, SaveOnlinePointMeasure is called repeatedly
 * to collect one point per call into m_point_channels, and FinaliseOnlinePointMeasure then swaps
 * those points in as the channels. The serialization hooks switch SMP data between 1 ms and 2 ms
 * spacing around saving.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Drawing;
using System.Threading;
using ZenraVex.Utilities;


namespace ZenraVex.DataClasses
{
    [Serializable]

    public class Measurement : BasicDataClass
    {
        #region Primitives
        /// <summary>
        /// Upper bound on name length, applied by the name setter.
        /// </summary>
        private const int m_maxNameLength = 40;

        public enum DataType { ACT, MIN_MAX, ACT_MIN_MAX };
        /// <summary>
        /// Selects which of the three project-property getters returns its object; the others
        /// return null.
        /// </summary>
        public enum ServiceMasterType { SME, SMP, SM };

        // ServiceMaster type
        private ServiceMasterType m_SMType;
        public ServiceMasterType SMType
        {
            get
            {
                return m_SMType;
            }

            set
            {
                m_SMType = value;
            }
        }
        public static int maxNameLength
        {
            get
            {
                return m_maxNameLength;
            }
        }

        private string m_name = "Measurement";
        /// <summary>
        /// When m_name is empty the getter falls back to the SMP project name. That getter is
        /// non-null only when SMType is SMP, so other types then yield "".
        /// </summary>
        public string name
        {
            get
            {
                if (m_name.Length > 0)
                    return m_name;
                else if (SMPProjectProperties != null)
                    return SMPProjectProperties.Name;
                else
                    return "";
            }
            set
            {
                // The value is cut to 40 characters before trimming. For example, a 45-character
                // value keeps its first 40 characters, and trailing blanks among them are then
                // removed.
                if (value.Length <= maxNameLength)
                {
                    m_name = value.Trim();
                }
                else
                {
                    m_name = value.Substring(0, maxNameLength).Trim();
                }
            }
        }

        /// <summary>
        /// Prefix for generated channel short names in SyncChannelsWithInputDesc, giving "A1", "A2"
        /// and so on.
        /// </summary>
        private string m_short_name = "A";
        public string short_name
        {
            get
            {
                return m_short_name;
            }
            set
            {
                m_short_name = value;
            }
        }

        private DataType m_dataType;
        public DataType dataType
        {
            get
            {
                return m_dataType;
            }
            set
            {
                // Rejects casts outside the three members. For example, (DataType)5 throws instead
                // of being stored.
                if (Enum.IsDefined(typeof(DataType), value))
                {
                    m_dataType = value;
                }
                else
                    throw  new ArgumentOutOfRangeException();
            }
        }
        [XmlIgnore()]
        public string dataTypeName
        {
            get
            {
                // Builds a localized label from string keys, joining several labels with single
                // spaces; the default branch yields "???".
                StringLoader loader = StringLoader.getInstance();
                string s;
                switch (m_dataType)
                {
                    case  DataType.ACT:
                        s = loader.LoadString("KEY_DATA_VIEW_TYPE_ACT");
                        break;
                    case DataType.MIN_MAX:
                        s = loader.LoadString("KEY_DATA_VIEW_TYPE_MIN") + " " + loader.LoadString("KEY_DATA_VIEW_TYPE_MAX");
                        break;
                    case DataType.ACT_MIN_MAX:
                        s = loader.LoadString("KEY_DATA_VIEW_TYPE_ACT") + " " + loader.LoadString("KEY_DATA_VIEW_TYPE_MIN") + " " + loader.LoadString("KEY_DATA_VIEW_TYPE_MAX");
                        break;
                    default:
                        s = "???";
                        break;  

                }
                return s;
            }
        }
        /// <summary>
        /// Time of the first sample. SaveOnlinePointMeasure uses it as the time origin, and the
        /// duration setter and ScaleToXView move it forward when they drop leading samples.
        /// </summary>
        private DateTime m_dateTime = DateTime.Now;
        public DateTime dateTime
        {
            get
            {
                return m_dateTime;
            }
            set
            {
                m_dateTime = value;
            }
        }
        private DateTime m_pointMeasureEnd = DateTime.Now;
        public DateTime pointMeasureEnd
        {
            get
            {
                return m_pointMeasureEnd;
            }
            set
            {
                m_pointMeasureEnd = value;
            }
        }
        /// <summary>
        /// The start and end are set by SaveOnlinePointMeasure, and for point measurements their
        /// difference is what MeasuermentDuration reports.
        /// </summary>
        private DateTime m_pointMeasureStart = DateTime.Now;

        public DateTime pointMeasureStart
        {
            get
            {
                return m_pointMeasureStart;
            }
            set
            {
                m_pointMeasureStart = value;
            }
        }

        /// <summary>
        /// Starts at Double.MaxValue, and the setter accepts only positive values smaller than the
        /// current one, so it keeps the smallest interval assigned. For example, assigning 10, then
        /// 2, then 5 leaves 2.
        /// </summary>
        private double m_interval = Double.MaxValue;
        public double interval
        {
            get
            {
                return m_interval;
            }
            set
            {
                if (value > 0d && value < m_interval)
                    m_interval = value;
            }
        }
        [XmlIgnore()]
        public string MeasuermentDuration
        {
            get
            {
                double duration = 0d;
                // Point measurements use the wall-clock span between the first and last captured
                // point rather than sample counts.
                if (IsPointMeasure())
                {
                    duration = m_pointMeasureEnd.Subtract(m_pointMeasureStart).TotalMilliseconds;
                }
                else
                {
                    duration = this.duration;
                }
                // No channels?
                if (duration <= 0)
                {
                    // default
                    return "-";
                }


                // Convert to d:hh:mm:ss.
                return ValFormat.StdTimeFormat(duration);
            }
        }
        [XmlIgnore()]
        public UInt64 duration
        {
            get
            {
                // Takes the longest act or min list over all channels (max lists are not counted).
                // It then converts count to elapsed time as (count - 1) * m_interval. For example,
                // 101 samples at 2 ms give 200 ms, and no channels or empty lists give 0.
                UInt64 result = 0;

                foreach (Channel channel in channels)
                {
                    if (result < (UInt64)channel.actValues.Count)
                        result = (UInt64)channel.actValues.Count;
                    if (result < (UInt64)channel.minValues.Count)
                        result = (UInt64)channel.minValues.Count;
                }
                // cardinal to ordinal (no samples: 0)
                if (result > 0)
                    result = (UInt64)((result - 1UL) * m_interval);

                return result;
            }
            set
            {
                // The current duration is read before any list is shortened, and dateTime moves
                // forward by the removed span so the end time stays put.
                if (duration > value)
                {
                    m_dateTime = m_dateTime.AddMilliseconds(duration - value);
                }
                int removedFromBeginAvg;
                foreach (Channel channel in channels)
                {
                    removedFromBeginAvg = 0;
                    // Keeps only the newest samples covering value ms at this channel's own
                    // interval. For example, with 101 samples at 2 ms and value 100, (100 * 2) >
                    // 100, so 101 - (100 / 2 + 1) = 50 samples are removed, leaving 51.
                    if ((channel.actValues.Count - 1) * channel.interval > value)
                    {
                        removedFromBeginAvg = (int)channel.actValues.Count - (int)((value / channel.interval) + 1);
                        channel.actValues.RemoveRange(0, removedFromBeginAvg);
                    }
                    if ((channel.minValues.Count - 1) * channel.interval > value)
                        channel.minValues.RemoveRange(0, channel.minValues.Count - (int)((value / channel.interval) + 1));
                    if ((channel.maxValues.Count - 1) * channel.interval > value)
                        channel.maxValues.RemoveRange(0, channel.maxValues.Count - (int)((value / channel.interval) + 1));

                    // Passes the number of act samples dropped from the front, which is 0 when
                    // nothing was removed.
                    channel.CorrectFilterMinMaxIndex(removedFromBeginAvg);
                }
            }
        }
        #endregion Primitives
        #region Project Properties
        ProjectProperties m_projectProperties = new ProjectProperties();
        public ProjectProperties projectProperties
        {
            get
            {
                // Each getter is gated by SMType, while the setters store any non-null value
                // whatever the type. Callers probe the three getters in turn to find the active
                // variant.
                if (m_SMType == ServiceMasterType.SME)
                    return this.m_projectProperties;
                else
                    return null;
            }
            set
            {
                if (value != null)
                {
                    this.m_projectProperties = value;
                }
                else
                    throw new ArgumentException();
            }
        }
        SMPProjectProperties m_SMPProjectProperties = new SMPProjectProperties();
        public SMPProjectProperties SMPProjectProperties
        {
            get
            {
                if (m_SMType == ServiceMasterType.SMP)
                    return this.m_SMPProjectProperties;
                else
                    return null;
            }
            set
            {
                if (value != null)
                {
                    m_SMPProjectProperties = value;
                }
                else
                    throw new ArgumentException();
            }
        }

        SMProjectProperties m_SMProjectProperties = new SMProjectProperties();
        public SMProjectProperties SMProjectProperties
        {
            get
            {
                if (m_SMType == ServiceMasterType.SM)
                    return this.m_SMProjectProperties;
                else
                    return null;
            }
            set
            {
                if (value != null)
                {
                    m_SMProjectProperties = value;
                }
                else
                    throw new ArgumentException();
            }
        }


        #endregion Project Properties
        #region Channels
        private List<Channel> m_channels = new List<Channel>();
        public List<Channel> channels
        {
            get
            {
                return this.m_channels;
            }
            set
            {
                if (value != null)
                {
                    m_channels = value;
                    // Replacing the list immediately fills channel defaults from the active
                    // project's input descriptions.
                    SyncChannelsWithInputDesc();
                }
                else
                    throw new ArgumentException();
            }
        }
        /// <summary>
        /// For SMP or SM projects, each channel is matched by inputType to the first matching input
        /// description. Only fields still at their defaults are filled: color White, priority 0,
        /// empty unit or name. Scaling is always applied to a matched channel, and channels with no
        /// match are left unscaled. Each channel's interval is also fed to the interval setter, so
        /// the measurement ends up with the smallest channel interval.
        /// </summary>
        public void SyncChannelsWithInputDesc()
        {
            #region SMP
            if (SMType == ServiceMasterType.SMP && SMPProjectProperties != null)
            {
                // i is the 1-based channel position. Channels past the sixteenth that receive a
                // generated short name are hidden, so the seventeenth becomes "A17" and is not
                // visible.
                int i=1;
                foreach (Channel ch in m_channels)
                {
                    interval = ch.interval;
                    if (string.IsNullOrEmpty(ch.short_name))
                    {
                        ch.short_name = this.short_name + string.Format("{0}",i);
                        if (i > 16)
                        {
                            ch.viewingOptions.visible = false;
                        }
                    }
                    i++;
                    // The break means the first description with the same inputType wins.
                    foreach (SMPInputDescription id in SMPProjectProperties.InputDescriptions)
                    {
                        if (id.inputType == ch.inputType)
                        {
                            if (ch.viewingOptions.color == Color.White)
                                ch.viewingOptions.color = id.color;
                            if (ch.viewingOptions.priority == 0)
                                ch.viewingOptions.priority = (int)id.Priority;
                            ch.ScaleSMPValues(id.LowerRange, id.UpperRange);
                            if (string.IsNullOrEmpty(ch.unit))
                                ch.unit = id.Unit;
                            if (string.IsNullOrEmpty(ch.name))
                                ch.name = id.Name;
                            break;
                        }
                    }
                }
            }
            #endregion
            #region SM
            else if (SMType == ServiceMasterType.SM && SMProjectProperties != null)
            {
                // Unlike the SMP branch, i is incremented after the description loop, and it also
                // serves as the priority for matched channels.
                int i = 1;
                foreach (Channel ch in m_channels)
                {
                    interval = ch.interval;
                    if (string.IsNullOrEmpty(ch.short_name))
                    {
                        ch.short_name = this.short_name + string.Format("{0}", i);
                        if (i > 16)
                        {
                            ch.viewingOptions.visible = false;
                        }
                    }
                    foreach (SMInputDescription id in SMProjectProperties.SMInputDescriptions)
                    {
                        if (id.inputType == ch.inputType)
                        {
                            if (ch.viewingOptions.color == Color.White)
                                ch.viewingOptions.color = nextColor;
                            if (ch.viewingOptions.priority == 0)
                                ch.viewingOptions.priority = i;
                            ch.ScaleSMValues(id.lowerRange, id.upperRange);
                            if (string.IsNullOrEmpty(ch.unit))
                                ch.unit = id.unit;
                            break;
                        }
                    }
                    i++;
                }
            }
            #endregion
        }

        /// <summary>
        /// Eight colors handed out in turn by nextColor.
        /// </summary>
        static Color[] nextColorList = new Color[]{
            Color.Blue ,
            Color.DarkOrange ,
            Color.Green ,
            Color.Red ,
            Color.Violet ,
            Color.Pink ,
            Color.Navy ,
            Color.Magenta 
        };
        private int m_nextColorIndex = 0;
        /// <summary>
        /// Each read has a side effect: it returns the current palette entry and advances the
        /// index, wrapping after the eighth, so the ninth read returns Blue again.
        /// </summary>
        [XmlIgnore()]
        public Color nextColor
        {
            get
            {
                if (m_nextColorIndex >= nextColorList.Length)
                    m_nextColorIndex = 0;

                return nextColorList[m_nextColorIndex++];
            }
        }

        /// <summary>
        /// Enters the monitor of the current list object, and callers must call UnlockChannels on
        /// the same thread. Monitor is reentrant, so nested locks need matching unlocks. Unlock
        /// exits whatever list m_channels holds at that moment, so the list must not be replaced
        /// between the two calls.
        /// </summary>
        public List<Channel> LockChannels()
        {
            Monitor.Enter(m_channels);
            
            return m_channels;
        }

        public void UnlockChannels()
        {
            Monitor.Exit(m_channels);
        }

        public List<Channel> TryLockChannels()
        {
            // Returns null without blocking when another thread holds the lock. Only a non-null
            // result may be followed by UnlockChannels.
            if (Monitor.TryEnter(m_channels))
            {
                return m_channels;
            }

            return null;
        }


        #endregion Channels
        #region Methods
        /// <summary>
        /// Checks the stored m_projectProperties field itself rather than the SMType-gated getter,
        /// so it applies to every type. After the first failing channel the loop keeps running but
        /// skips further CheckAll calls. With no channels the result depends only on the
        /// properties.
        /// </summary>
        public bool CheckAll()
        {
            bool success = true;

            // checks all properties
            if (m_projectProperties == null || (!m_projectProperties.CheckAll()))
                success = false;

            // Checks all channels
            if (success)
                foreach (Channel ch in m_channels)
                {
                    if (success)
                        success = ch.CheckAll();
                }
            return success;
        }

        /// <summary>
        /// Polls until the first channel's act samples reach the present, meaning the time of its
        /// last sample, dateTime + interval * (count - 1), is later than Now. It then records one
        /// point per channel, sleeping 100 ms outside the lock between attempts.
        /// </summary>
        public void SaveOnlinePointMeasure()
        {
            DateTime Now = DateTime.Now;            // current system time
            int actInsertStartPointActValues = -1; // index inside m_maxChannel 
            int actStarPointMaxMinFilter = 0;
            while (actInsertStartPointActValues < 0 && m_channels.Count > 0)
            {
                LockChannels();
                DateTime dateFirstValue = this.dateTime.AddMilliseconds(this.interval * (m_channels[0].actValues.Count - 1));
                if (dateFirstValue.Ticks > Now.Ticks)
                {
                    TimeSpan deltaTimeToPoint = Now.Subtract(this.dateTime);

                    // Gives the index of the sample just before Now. For example, with dateTime 10
                    // s ago and a 100 ms interval, 10000 / 100 - 1 = 99.
                    actInsertStartPointActValues = (int)((deltaTimeToPoint.Ticks / 10000d) / this.interval) - 1;
                    if (actInsertStartPointActValues < 0) actInsertStartPointActValues = 0;
                    // m_pointMeasureEnd holds the time of the previous point (or the construction
                    // time), so this span is usually negative and moves back to where the previous
                    // point was taken. For example, a point 2 s ago at 100 ms gives 99 + (-20) - 1
                    // = 78, so min and max cover samples 78 to 99.
                    actStarPointMaxMinFilter = actInsertStartPointActValues + (int)((m_pointMeasureEnd.Subtract(Now).Ticks / 10000d) / this.interval) - 1;
                    if (actStarPointMaxMinFilter < 0) actStarPointMaxMinFilter = 0;

                    Channel cpoint;
                    foreach (Channel cont in m_channels)
                    {
                        cpoint = null;
                        // search for existing container to this channel
                        foreach (Channel checkpoint in m_point_channels)
                        {
                            // Point containers are matched by short_name, so channels sharing a
                            // short name share one container.
                            if (cont.short_name == checkpoint.short_name)
                            {
                                cpoint = checkpoint;
                                break;
                            }
                        }
                        // if there is no there create anew
                        if (cpoint == null)
                        {
                            // The clone keeps the channel's settings but starts empty, and
                            // interval 1 spaces the stored points one unit apart.
                            cpoint = (Channel)cont.Clone();
                            cpoint.actValues.Clear();
                            cpoint.minValues.Clear();
                            cpoint.maxValues.Clear();

                            cpoint.interval = 1;

                            m_point_channels.Add(cpoint);
                        }

                        // Channels lacking a sample at that index get no point for this call.
                        if (actInsertStartPointActValues >= 0 && cont.actValues.Count > actInsertStartPointActValues)
                        {
                            if (cpoint.actValues.Count == 0)
                            {
                                m_pointMeasureStart = Now;
                            }
                            cpoint.actValues.Add(cont.actValues[actInsertStartPointActValues]);

                            double min;
                            double max;
                            // Min and max are taken over the act samples from the filter start to
                            // the chosen index.
                            cont.getMinMaxFromActRange(actStarPointMaxMinFilter, actInsertStartPointActValues, out min, out max);
                            cpoint.minValues.Add(min);
                            cpoint.maxValues.Add(max);

                            m_pointMeasureEnd = Now;
                        }
                    }

                }
                UnlockChannels();
                if (actInsertStartPointActValues < 0)
                    Thread.Sleep(100);
            }
        }
        /// <summary>
        /// Replaces the channels with the collected point channels, which remain shared with
        /// m_point_channels. It marks the active project variant as point mode and clears the
        /// online flag. Setting interval to 1 takes effect only if the current interval is greater
        /// than 1.
        /// </summary>
        public void FinaliseOnlinePointMeasure()
        {
            LockChannels();
            m_channels.Clear();
            m_channels.AddRange(m_point_channels);
            if (projectProperties != null)
                projectProperties.recMode = ProjectProperties.RecMode.POINT;
            else if (SMPProjectProperties != null)
                SMPProjectProperties.RecProject = ZenraVex.DataClasses.SMPProjectProperties.RecProjectType.ePoint;
            else if (SMProjectProperties != null)
                SMProjectProperties.RecProject = ZenraVex.DataClasses.SMProjectProperties.SMProjectType.ePoint;
            this.interval = 1;
            OnlineProjectPointMeasureActive = false;  // Kommen nach diesen Messung keine Daten mehr
            UnlockChannels();
        }
        
        /// <summary>
        /// The variants are probed in the same order as elsewhere, and it returns false when none
        /// is active.
        /// </summary>
        public bool IsPointMeasure()
        {
            if (projectProperties != null)
                return projectProperties.recMode == ProjectProperties.RecMode.POINT;
            else if (SMPProjectProperties != null)
                return SMPProjectProperties.RecProject == ZenraVex.DataClasses.SMPProjectProperties.RecProjectType.ePoint;
            else if (SMProjectProperties != null)
                return SMProjectProperties.RecProject == ZenraVex.DataClasses.SMProjectProperties.SMProjectType.ePoint;
            return false;
        }
        bool m_OnlineProjectPointMeasureActive = false;
        [XmlIgnore()]
        public bool OnlineProjectPointMeasureActive
        {
            get { return m_OnlineProjectPointMeasureActive; }
            set { m_OnlineProjectPointMeasureActive = value; }
        }
        /// <summary>
        /// Delegates to whichever project variant is active, returning 100 when none is.
        /// </summary>
        public double GetSensorEndVal(string inputType, string vUnit)
        {
            if (projectProperties != null)
                return projectProperties.getSensorEndVal(inputType, vUnit);
            else if (SMPProjectProperties != null)
                return SMPProjectProperties.getSensorEndVal(inputType, vUnit);
            else if (SMProjectProperties != null)
                return SMProjectProperties.getSensorEndVal(inputType, vUnit);
            return 100;
        }
        public double GetSensorStartVal(string inputType, string vUnit)
        {
            // The base project type always reports a start value of 0, and 100 is returned when no
            // variant is active.
            if (projectProperties != null)
                return 0;
            else if (SMPProjectProperties != null)
                return SMPProjectProperties.getSensorStartVal(inputType, vUnit);
            else if (SMProjectProperties != null)
                return SMProjectProperties.getSensorStartVal(inputType, vUnit);
            return 100;
        }
        public string GetSensorRangeValString(string inputType, string vUnit)
        {
            if (projectProperties != null)
                return projectProperties.getSensorRangeValString(inputType, vUnit);
            else if (SMPProjectProperties != null)
                return SMPProjectProperties.getSensorRangeValString(inputType, vUnit);
            else if (SMProjectProperties != null)
                return SMProjectProperties.getSensorRangeValString(inputType, vUnit);
            // Returned when no project variant is active.
            return "unknown";
        }
        /// <summary>
        /// Collects points across SaveOnlinePointMeasure calls and is exposed read-only.
        /// </summary>
        private List<Channel> m_point_channels = new List<Channel>();
        [XmlIgnore()]
        public List<Channel> point_channels
        {
            get
            {
                return this.m_point_channels;
            }
        }
        #endregion Methods
        #region Serialization
        // is called before serialization
        public override void OnBeforeSerialization()
        {
            // The field is written directly because the interval setter only accepts smaller
            // values and would ignore 2.0. Each channel is converted to 2 ms spacing, and the data
            // type becomes ACT_MIN_MAX for the saved form.
            if (SMType == ServiceMasterType.SMP && m_interval == 1.0)
            {
                m_interval = 2.0;
                foreach (Channel channel in this.channels)
                {
                    channel.Convert1msTo2ms();
                }
                if (interval == 2.0)
                {
                    dataType = DataType.ACT_MIN_MAX;
                }
            }
        }
        // is called after serialization
        public override void OnAfterSerialization()
        {
            // same as OnAfterDeserialization 
            this.OnAfterDeserialization();
        }
        // is called after deserialization
        public override void OnAfterDeserialization()
        {
            if (SMType == ServiceMasterType.SMP)
            {
                foreach (Channel channel in this.channels)
                {
                    // Only channels stored at 2 ms are converted. The interval setter then keeps
                    // the smallest channel interval, so a converted channel brings the measurement
                    // down to 1 ms and the data type to ACT.
                    if (channel.interval == 2.0)

                        channel.Convert2msTo1ms();
                    this.interval = channel.interval;
                }
                if (interval == 1.0)
                {
                    dataType = DataType.ACT;
                }
            }
        }
        /// <summary>
        /// from and to are seconds. It drops samples before from and after to, and only acts when 0
        /// &lt; from &lt; to and from lies within the duration.
        /// </summary>
        public void ScaleToXView(double from, double to)
        {
            UInt64 duration = this.duration;
            int start, end;
            if (from > 0 && to > from && from * 1000 < duration)
            {
                foreach (Channel channel in this.channels)
                {
                    // For example, with a 10000 ms duration, a 100 ms interval, from 2 and to 8:
                    // start = 2000 / 100 + 1 = 21, and end = (10 - 8) * 1000 / 100 + 1 = 21. A
                    // list of 101 samples therefore keeps 59.
                    start = (int)((from * 1000 / (channel.interval)) + 1);
                    end = 0;
                    if (to * 1000 < duration)
                    {
                        end = (int)((duration / 1000d - to) * 1000 / (channel.interval) + 1);
                    }

                    if (start > 0)
                    {
                        // A list shorter than the cut count is left untouched rather than emptied.
                        if (channel.actValues.Count >= start)
                            channel.actValues.RemoveRange(0, start);
                        if (channel.minValues.Count >= start)
                            channel.minValues.RemoveRange(0, start);
                        if (channel.maxValues.Count >= start)
                            channel.maxValues.RemoveRange(0, start);
                    }
                    if (end > 0)
                    {
                        if (channel.actValues.Count >= end)
                            channel.actValues.RemoveRange(channel.actValues.Count - end, end);
                        if (channel.minValues.Count >= end)
                            channel.minValues.RemoveRange(channel.minValues.Count - end, end);
                        if (channel.maxValues.Count >= end)
                            channel.maxValues.RemoveRange(channel.maxValues.Count - end, end);
                    }
                }
                // Shifts the start time by the cropped leading span.
                dateTime = dateTime.AddSeconds(from);
            }
        }
        /// <summary>
        /// appends one measurement
        /// </summary>
        /// <param name="src"></param>
        /// <returns>true if succecc</returns>
        public bool TryAppend(Measurement src)
        {
            int iCh;
            bool success = true;
            // checks
            if (channels.Count != src.channels.Count  // equal count of channels
                || interval != src.interval // equal intervall
                || IsPointMeasure() || src.IsPointMeasure() // avoiding equal datestime range ... not pretty exact
                || dataType != src.dataType // common data 
                )
                success = false;

            // When the counts differ success is already false, so src.channels is never indexed
            // out of range.
            for (iCh = 0; iCh < channels.Count && success != false; iCh++)
            {
                if (channels[iCh].inputType != src.channels[iCh].inputType // common channelType 
                || channels[iCh].unit != src.channels[iCh].unit)
                    success = false;
            }

            for (iCh = 0; success && iCh < channels.Count; iCh++)
            {
                channels[iCh].actValues.AddRange(src.channels[iCh].actValues);
                channels[iCh].minValues.AddRange(src.channels[iCh].minValues);
                channels[iCh].maxValues.AddRange(src.channels[iCh].maxValues);
            }
            return success;
        }


        #endregion Serialization
    }
}
