/*
 * Holds the settings of one measurement sequence: device type, online or project mode, view,
 * weekday/time schedule, automation flags and header, footer and comment texts. The public
 * properties are written by XmlSerializer, while runtime state (StartTime, StatusX,
 * SelectedDevice) is marked XmlIgnore and is not saved. Beyond plain storage, the class manages a
 * desktop shortcut that opens a given file, reports whether the sequence is waiting for a manual
 * start, and accepts a device only when its type matches. It also uses the current clock to decide
 * whether an interval start is due and whether all scheduled days have passed. SelectedDevice is
 * set only by a successful CheckDevice, and AllIntervallsStarted measures from StartTime.
 */
namespace ZenraVex.DataClasses
{
	using System;
	using ZenraVex.Communication;
    using System.Xml.Serialization;
    using IWshRuntimeLibrary;
    using Application = System.Windows.Forms.Application;
	using File = System.IO.File;
    using System.IO;

	[Serializable]
    public class Sequence : BasicDataClass
    {
        #region Member
        private string m_Name = "";
        /// <summary>
        /// Defaults to Waiting, the first enum value.
        /// </summary>
        private SeqStatus m_Status;
        /// <summary>
        /// Set when the object is constructed. Because it is not serialized, a deserialized
        /// sequence starts from its load time unless a caller sets it.
        /// </summary>
        private DateTime m_StartTime = DateTime.Now;
        private DeviceInfo m_SelectedDevice = null;
        private SeqDeviceType m_DeviceType;
        private SeqProjectType m_ProjectType = SeqProjectType.eOnlineMeasure;
        private string m_ProjectFile = "";
        private SeqViewingType m_ViewingType = SeqViewingType.eGraphView;
        private SeqIntervallType m_IntervallType = SeqIntervallType.eSingleMeasure;
        private SeqIntervallDaysType m_IntervallDays = SeqIntervallDaysType.eNone;
        private bool m_ContinueWeekIntervall = true;
        /// <summary>
        /// Only the time-of-day part is used, by IntervallReached and AllIntervallsStarted; the
        /// date is ignored.
        /// </summary>
        private DateTime m_IntervallTime = new DateTime(2000, 1, 1, 12, 00, 0);
        private bool m_AutoStart = true;
        private int m_StopTime;
        private bool m_AutoSave;
        private string m_AutoSaveFile = "";
        private bool m_AutoRepeat;
        private bool m_DesktopLink;
        private bool m_AutoPrint;
        private string m_comment = "";
        private string m_header = "";
        private string m_footer = "";
        private int m_TransmissionRate = 100;
        private string m_ViewTemplateFile = "";
        #endregion

        #region Types
        public enum SeqStatus
        {
            Waiting,
            Running
        };

        public enum SeqDeviceType
        {
            eSME,
            eSMP,
            eSM,
        };

        public enum SeqProjectType
        {
            eOnlineMeasure,
            eProjectMeasure,
        }

        public enum SeqViewingType
        {
            eGraphView,
            eScopeView,
            eValueView,
            eBarGraphView,
            eGaugeView,
        }

        public enum SeqIntervallType
        {
            eSingleMeasure,
            eIntervallMeasure,
        }

        /// <summary>
        /// Each weekday is one bit, so days combine with |. For example, eMonday | eWednesday = 5.
        /// </summary>
        [Flags]
        public enum SeqIntervallDaysType
        {
            eNone    = 0,
            eMonday  = (1 << 0),
            eTuesday = (1 << 1),
            eWednesday = (1 << 2),
            eThursday = (1 << 3),
            eFriday = (1 << 4),
            eSaturday = (1 << 5),
            eSunday = (1 << 6),
        }
        #endregion

        public Sequence()
        {
        }

        #region Properties
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public bool DesktopLink
        {
            get { return m_DesktopLink; }
            set { m_DesktopLink = value; }
        }

        /// <summary>
        /// Scans the desktop .lnk files for shortcuts that start this executable with FileName.
        /// When DesktopLink is off, matching shortcuts are deleted. When it is on and none matches,
        /// a shortcut named after Name is created on the desktop. Errors on a single shortcut, or
        /// during creation, are swallowed, so the method never throws for those COM or file
        /// operations.
        /// </summary>
        public void ManageLink(string FileName)
        {
            string DesktopPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.DesktopDirectory);
            // If the desktop folder does not exist, the scan is skipped and only the creation
            // branch can run.
            string[] links = Directory.Exists(DesktopPath) ? Directory.GetFiles(DesktopPath, "*.lnk") : new string[0];

            bool linkFound = false;
            foreach (string link in links)
            {
                IWshRuntimeLibrary.WshShell shell;
                IWshRuntimeLibrary.IWshShortcut shortcut;
                try
                {
                    shell = new IWshRuntimeLibrary.WshShellClass();
                    shortcut = (IWshShortcut)shell.CreateShortcut(link);
                    // A shortcut matches only when its target is this executable and its arguments
                    // are FileName in quotes (as written below), compared without regard to case.
                    if (shortcut.TargetPath.ToLower() == Application.ExecutablePath.ToLower() &&
                        shortcut.Arguments.ToLower() == ("\"" + FileName + "\"").ToLower())
                    {
                        linkFound = true;
                        if (!m_DesktopLink)
                        {
                            File.Delete(link);
                            linkFound = false;
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            if (m_DesktopLink && !linkFound)
            {
                try
                {
                    IWshRuntimeLibrary.WshShell shell;
                    IWshRuntimeLibrary.IWshShortcut shortcut;
                    shell = new IWshRuntimeLibrary.WshShellClass();
                    shortcut = (IWshShortcut)shell.CreateShortcut(DesktopPath + "\\" + m_Name + ".lnk");
                    shortcut.TargetPath = Application.ExecutablePath;
                    shortcut.Arguments = "\"" + FileName + "\"";
                    shortcut.IconLocation = Application.ExecutablePath;
                    shortcut.Description = m_Name;
                    shortcut.Save();
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Not written by XmlSerializer, so it is not restored on load.
        /// </summary>
        [XmlIgnore]
        public DateTime StartTime { get { return m_StartTime; } set { m_StartTime = value; } }

        [XmlIgnore]
        public SeqStatus StatusX { get { return m_Status; } set { m_Status = value; } }

        public SeqDeviceType DeviceType
        {
            get { return m_DeviceType; }
            set { m_DeviceType = value; }
        }

        public SeqProjectType ProjectType
        {
            get { return m_ProjectType; }
            set { m_ProjectType = value; }
        }

        public string ProjectFile
        {
            get { return m_ProjectFile; }
            set { m_ProjectFile = value; }
        }

        public SeqViewingType ViewingType
        {
            get { return m_ViewingType; }
            set { m_ViewingType = value; }
        }

        public SeqIntervallType IntervallType
        {
            get { return m_IntervallType; }
            set { m_IntervallType = value; }
        }

        public SeqIntervallDaysType IntervallDays
        {
            get { return m_IntervallDays; }
            set { m_IntervallDays = value; }
        }

        public bool ContinueWeekIntervall
        {
            get { return m_ContinueWeekIntervall; }
            set { m_ContinueWeekIntervall = value; }
        }

        public DateTime IntervallTime
        {
            get { return m_IntervallTime; }
            set { m_IntervallTime = value; }
        }

        public bool AutoStart
        {
            get { return m_AutoStart; }
            set { m_AutoStart = value; }
        }

        public int StopTime
        {
            get { return m_StopTime; }
            set { m_StopTime = value; }
        }

        public bool AutoSave
        {
            get { return true; }
            set { m_AutoSave = value; }
        }

        public string AutoSaveFile
        {
            get { return m_AutoSaveFile; }
            set { m_AutoSaveFile = value; }
        }

        public bool AutoRepeat
        {
            get { return m_AutoRepeat; }
            set { m_AutoRepeat = value; }
        }

        public bool AutoPrint
        {
            get { return m_AutoPrint; }
            set { m_AutoPrint = value; }
        }

        /// <summary>
        /// Carriage returns are stripped, so stored line breaks are plain \n. Like header and
        /// footer, assigning null throws NullReferenceException from Replace.
        /// </summary>
        public string comment
        {
            get { return m_comment; }
            set { m_comment = value.Replace("\r", ""); }
        }

        public string header
        {
            get { return m_header; }
            set { m_header = value.Replace("\r", ""); }
        }
        
        public string footer
        {
            get { return m_footer; }
            set { m_footer = value.Replace("\r", ""); }
        }

        public int TransmissionRate
        {
            get { return m_TransmissionRate; }
            set { m_TransmissionRate = value; 
            }
        }

        public string ViewTemplateFile
        {
            get { return m_ViewTemplateFile; }
            set { m_ViewTemplateFile = value; }
        }
       
        #endregion

        /// <summary>
        /// True only while the sequence waits in online mode with AutoStart off, which is the case
        /// where the user must start it.
        /// </summary>
        public bool WaitForManOnlineStart()
        {
            return ((m_Status == SeqStatus.Waiting)
                &&  (m_ProjectType == SeqProjectType.eOnlineMeasure)
                &&  (!m_AutoStart));
        }

        /// <summary>
        /// Same test as WaitForManOnlineStart, but for project mode.
        /// </summary>
        public bool WaitForManOnlinePrjStart()
        {
            return ((m_Status == SeqStatus.Waiting)
                &&  (m_ProjectType == SeqProjectType.eProjectMeasure)
                &&  (!m_AutoStart));
        }

        /// <summary>
        /// Maps the sequence's device type onto DeviceInfo's; eSM matches DeviceType.SMM. On a
        /// match the device is stored and true is returned. A null or mismatching device returns
        /// false and leaves any earlier SelectedDevice unchanged.
        /// </summary>
        public bool CheckDevice(DeviceInfo selectedDevice)
        {
            bool result = false;

            if (selectedDevice != null)
            {
                if ((DeviceType == SeqDeviceType.eSME) && (selectedDevice.Device == DeviceInfo.DeviceType.SME))
                {
                    m_SelectedDevice = selectedDevice;
                    result = true;
                }
                else if ((DeviceType == SeqDeviceType.eSMP) && (selectedDevice.Device == DeviceInfo.DeviceType.SMP))
                {
                    m_SelectedDevice = selectedDevice;
                    result = true;
                }
                else if ((DeviceType == SeqDeviceType.eSM) && (selectedDevice.Device == DeviceInfo.DeviceType.SMM))
                {
                    m_SelectedDevice = selectedDevice;
                    result = true;
                }

            }

            return result;
        }

        [XmlIgnore]
        public DeviceInfo SelectedDevice { get { return m_SelectedDevice; } }

		/// <summary>
		/// True when today is one of IntervallDays and the current time is between 0 and 2 seconds
		/// after IntervallTime's time of day. With 12:00:00 set, 12:00:01.5 returns true, but
		/// 12:00:03 returns false. A caller must therefore poll at least every two seconds to catch
		/// the start. Repeated calls inside the window all return true. With IntervallDays eNone it
		/// never returns true.
		/// </summary>
		public bool IntervallReached()
		{
			bool result = false;

			if ((m_IntervallDays & DayOfWeek2SeqIntervallDaysType(DateTime.Now.DayOfWeek)) != 0)
            {
				DateTime time = DateTime.Now;
				if (time.TimeOfDay >= m_IntervallTime.TimeOfDay)
				{
					if ((DateTime.Now.TimeOfDay - m_IntervallTime.TimeOfDay).TotalSeconds <= 2.0)
						result = true;
				}
			}
			return result;
		}

		/// <summary>
		/// Covers all seven DayOfWeek values; the eNone fallback cannot match any day bit.
		/// </summary>
		private SeqIntervallDaysType DayOfWeek2SeqIntervallDaysType(DayOfWeek dayOfWeek)
		{
			switch (dayOfWeek)
			{
				case DayOfWeek.Monday: return SeqIntervallDaysType.eMonday;
				case DayOfWeek.Tuesday: return SeqIntervallDaysType.eTuesday;
				case DayOfWeek.Wednesday: return SeqIntervallDaysType.eWednesday;
                case DayOfWeek.Thursday: return SeqIntervallDaysType.eThursday;
				case DayOfWeek.Friday: return SeqIntervallDaysType.eFriday;
				case DayOfWeek.Saturday: return SeqIntervallDaysType.eSaturday;
				case DayOfWeek.Sunday: return SeqIntervallDaysType.eSunday;
			}
			return SeqIntervallDaysType.eNone;
		}

		/// <summary>
		/// Returns false whenever ContinueWeekIntervall is true. Otherwise it walks day by day from
		/// StartTime's date at IntervallTime's time, for at most seven days. For each slot already
		/// in the past it clears that weekday's bit, and it stops at the first slot still in the
		/// future. The result is true once every selected day has been cleared. If IntervallDays is
		/// eNone, it is true at once.
		/// </summary>
		public bool AllIntervallsStarted()
		{
            bool result = false;

            if (ContinueWeekIntervall == false)
			{
				// No continue-week-intelligence. So look if the intervall would start in the future.
				// One day in the week is one intervall.
				SeqIntervallDaysType intervallDaysType = m_IntervallDays;
                // Example: days Mon|Wed, start Monday 08:00, time 12:00. At Wednesday 13:00, Mon,
                // Tue and Wed 12:00 are all past and clearing them leaves eNone, so the result is
                // true. At Wednesday 11:00 the loop stops at Wednesday with the Wed bit still set,
                // so the result is false. A start after 12:00 on the start day counts that day's
                // slot as already passed.
                DateTime intervallFrom = m_StartTime.Date + m_IntervallTime.TimeOfDay;
                
                for (int i = 0; i < 7; i++)
				{
					if (intervallFrom >= DateTime.Now)
                        break;
					intervallDaysType = (SeqIntervallDaysType)intervallDaysType & ~DayOfWeek2SeqIntervallDaysType(intervallFrom.DayOfWeek);
					intervallFrom += new TimeSpan(1, 0, 0, 0);
					if (intervallDaysType == SeqIntervallDaysType.eNone)
						break;
				}
				if (intervallDaysType == SeqIntervallDaysType.eNone)
					result = true;
			}
			return result;
		}
    }
}
