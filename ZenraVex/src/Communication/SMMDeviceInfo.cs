namespace ZenraVex.Communication
{
	/// <summary>
	/// Holds all relevant SMM information.
	/// </summary>
	public class SMMDeviceInfo
	{
		#region _____ public members _____
		/// <summary>
		/// Gets or sets the string serial number.
		/// </summary>
		/// <value>The string serial number.</value>
		public string serialNumberStr;
		/// <summary>
		/// Gets or sets the sm3 device object.
		/// </summary>
		/// <value>The SM3 device.</value>
		public seldelio.sm3.ISM3Device sm3Device;
		#endregion
	}
}
