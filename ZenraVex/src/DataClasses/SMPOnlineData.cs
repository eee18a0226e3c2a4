/*
 * Serializable data holders for online measurement values: a list of channels, and for each
 * channel a short name and three lists of doubles (act, min and max). Each list property swaps in
 * the whole list on set and refuses null with an ArgumentException. The getters hand out the
 * stored list itself, so callers add to or edit the held data in place.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;


namespace ZenraVex.DataClasses
{
    [Serializable]
    public class SMPOnlineData : BasicDataClass
    {
        # region members

        /// <summary>
        /// Starts as an empty list rather than null, so channels can be read and appended to before
        /// any list is assigned.
        /// </summary>
        private List<Channel> m_channels = new List<Channel>();

        # endregion

        # region interface

        public List<Channel> channels
        {
            set
            {
                // A null list throws here and never replaces the current one; an empty list is
                // accepted.
                if (value != null)
                {
                    this.m_channels = value;
                }
                else
                {
                    throw new ArgumentException();
                }
            }
            get
            {
                return m_channels;
            }
        }

        # endregion
    }

    [Serializable]
    public class SMPOnlineChannelData : BasicDataClass
    {
        # region members

        /// <summary>
        /// Starts as an empty string; unlike the list properties, this setter stores null without a
        /// check.
        /// </summary>
        private String m_short_name = "";
        /// <summary>
        /// The three value lists start empty and are set independently; nothing in this class keeps
        /// their lengths in step.
        /// </summary>
        private List<double> m_actValues = new List<double>();
        private List<double> m_minValues = new List<double>();
        private List<double> m_maxValues = new List<double>();

        # endregion

        # region interface

        public String short_name
        {
            set
            {
                this.m_short_name = value;
            }
            get
            {
                return m_short_name;
            }
        }
        public List<double> actValues
        {
            set
            {
                if (value != null)
                {
                    this.m_actValues = value;
                }
                else
                {
                    throw new ArgumentException();
                }
            }
            get
            {
                return m_actValues;
            }
        }
        public List<double> minValues
        {
            set
            {
                if (value != null)
                {
                    this.m_minValues = value;
                }
                else
                {
                    throw new ArgumentException();
                }
            }
            get
            {
                return m_minValues;
            }
        }
        public List<double> maxValues
        {
            set
            {
                if (value != null)
                {
                    this.m_maxValues = value;
                }
                else
                {
                    throw new ArgumentException();
                }
            }
            get
            {
                return m_maxValues;
            }
        }

        # endregion
    }
}
