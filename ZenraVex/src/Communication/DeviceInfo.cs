using Seldelio.Comm;
using ZenraVex.Utilities;
using ZenraVex.ViewClasses;

namespace ZenraVex.Communication
{
	/// <summary>
	/// Represents all information needed to find a device.
	/// </summary>
	public class DeviceInfo
	{
		private SMEDeviceInfo m_SMEDeviceInfo;
		private SMPDeviceInfo m_SMPDeviceInfo;
		private SMMDeviceInfo m_SMMDeviceInfo;
		private FCUDeviceInfo m_FCUDeviceInfo;
		/// <summary>
		/// Gets or sets the enumerated device.
		/// </summary>
		/// <param name="deviceInfo">USB device.</param>
		public DeviceInfo (SMEDeviceInfo deviceInfo) {
			// Each constructor sets only one of the four infos, and the rest stay null. Device
			// uses this to tell the kind.
			m_SMEDeviceInfo = deviceInfo;
		}
		/// <summary>
		/// Gets or sets the enumerated device.
		/// </summary>
		/// <param name="deviceInfo">SMP Ethernet device.</param>
		public DeviceInfo (SMPDeviceInfo deviceInfo) {
			m_SMPDeviceInfo = deviceInfo;
		}
		/// <summary>
		/// Gets or sets the enumerated device.
		/// </summary>
		/// <param name="deviceInfo">SMM device.</param>
		public DeviceInfo (SMMDeviceInfo deviceInfo) {
			m_SMMDeviceInfo = deviceInfo;
		}
		/// <summary>
		/// Gets or sets the enumerated device.
		/// </summary>
		/// <param name="deviceInfo">FCU device.</param>
		public DeviceInfo (FCUDeviceInfo deviceInfo) {
			m_FCUDeviceInfo = deviceInfo;
		}
		/// <summary>
		/// Gets the type of the device.
		/// </summary>
		/// <value>The type of the device.</value>
		public DeviceType Device {
			get {
				// The first non-null info in the order SME, SMP, SMM, FCU decides the type. If all
				// are null the result is unkown.
				if (m_SMEDeviceInfo != null)
					return DeviceType.SME;
				else if (m_SMPDeviceInfo != null)
					return DeviceType.SMP;
				else if (m_SMMDeviceInfo != null)
					return DeviceType.SMM;
				else if (m_FCUDeviceInfo != null)
					return DeviceType.FCU;
				else
					return DeviceType.unkown;
			}
		}

		/// <summary>
		/// Returns the SME device info. Only valid, if device type is SME!
		/// </summary>
		/// <value>The SME device info.</value>
		public SMEDeviceInfo SMEDeviceInfo {
			get { return m_SMEDeviceInfo; }
		}

		/// <summary>
		/// Returns the SMP device info. Only valid, if device type is SMP!
		/// </summary>
		/// <value>The SMP device info.</value>
		public SMPDeviceInfo SMPDeviceInfo
		{
			get { return m_SMPDeviceInfo; }
		}

		/// <summary>
		/// Returns the SMM device info. Only valid, if device type is SMM!
		/// </summary>
		/// <value>The SMM device info.</value>
		public SMMDeviceInfo SMMDeviceInfo
		{
			get { return m_SMMDeviceInfo; }
		}
		/// <summary>
		/// Returns the FCU device info. Only valid, if device type is FCU!
		/// </summary>
		/// <value>The FCU device info.</value>
		public FCUDeviceInfo FCUDeviceInfo
		{
			get { return m_FCUDeviceInfo; }
		}

		/// <summary>
		/// This builds a "kind / id" text from whichever info is set, following the same order as
		/// Device. If none is set it returns an empty string.
		/// </summary>
		public string GetIdentification()
		{
			string ret = "";
			if (m_SMEDeviceInfo != null)
			{
				// Only the decoded string fields are read here. They stay null if the device's
				// serial number or description had no terminating zero.
				ret = m_SMEDeviceInfo.FTDIDeviceInfo.descriptionStr
						+ " / " + m_SMEDeviceInfo.FTDIDeviceInfo.serialNumberStr;
			}
			else if (m_SMPDeviceInfo != null)
			{
				ret = StringLoader.getInstance().LoadString("KEY_SMP")
					+ " / " + m_SMPDeviceInfo.DeviceIDStr;
			}
			else if (m_SMMDeviceInfo != null)
			{
				ret = StringLoader.getInstance().LoadString("KEY_SMM")
						+ " / " + m_SMMDeviceInfo.serialNumberStr;
			}
			else if (m_FCUDeviceInfo != null)
			{
				ret = m_FCUDeviceInfo.FTDIDeviceInfo.descriptionStr
					+ " / " + m_FCUDeviceInfo.FTDIDeviceInfo.serialNumberStr;
			}
			return ret;
		}
		/// <summary>
		/// Which kind of device is stored within this object?
		/// </summary>
		public enum DeviceType {
			/// <summary>
			/// The unkown member is also used as the "no filter" value for pos_filter in
			/// Devices.Enumerate.
			/// </summary>
			unkown , SME , SMP , SMM, FCU
		}
	}

	/// <summary>
	/// This class represents a SME device.
	/// </summary>
	public class SMEDeviceInfo {
		/// <summary>
		/// the FTDI device info.
		/// </summary>
		private FTDIDeviceInfo m_FTDIDeviceInfo;
		/// <summary>
		/// Initializes a new instance of the <see cref="SMEDeviceInfo"/> class.
		/// </summary>
		/// <param name="ftdiDeviceInfo">the FTDI device info.</param>
		public SMEDeviceInfo (FTDIDeviceInfo ftdiDeviceInfo) {
			m_FTDIDeviceInfo = ftdiDeviceInfo;
		}
		/// <summary>
		/// Gets the FTDI device info.
		/// </summary>
		/// <value>The FTDI device info.</value>
		public FTDIDeviceInfo FTDIDeviceInfo {
			get { return m_FTDIDeviceInfo; }
		}
	}
	/// <summary>
	/// This class represents a FCU device.
	/// </summary>
	public class FCUDeviceInfo
	{
		/// <summary>
		/// the FTDI device info.
		/// </summary>
		private FTDIDeviceInfo m_FTDIDeviceInfo;
		/// <summary>
		/// Initializes a new instance of the <see cref="FCUDeviceInfo"/> class.
		/// </summary>
		/// <param name="ftdiDeviceInfo">the FTDI device info.</param>
		public FCUDeviceInfo(FTDIDeviceInfo ftdiDeviceInfo)
		{
			m_FTDIDeviceInfo = ftdiDeviceInfo;
		}
		/// <summary>
		/// Gets the FTDI device info.
		/// </summary>
		/// <value>The FTDI device info.</value>
		public FTDIDeviceInfo FTDIDeviceInfo
		{
			get { return m_FTDIDeviceInfo; }
		}
	}
}
