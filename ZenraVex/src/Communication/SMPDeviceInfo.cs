using Seldelio.Comm;


namespace ZenraVex.Communication
{
	/// <summary>
	/// Holds all relevant SMP ethernet device information.
	/// </summary>
	public class SMPDeviceInfo
	{
		#region _____ public members _____
		/// <summary>
		/// Gets or sets the device info (DeviceId).
		/// </summary>
		public ISeldelioDevice device;
		/// <summary>
		/// Gets or sets the device ID as string.
		/// </summary>
		/// <value>The device ID as string.</value>
		public string DeviceIDStr;
		#endregion
	}
}
