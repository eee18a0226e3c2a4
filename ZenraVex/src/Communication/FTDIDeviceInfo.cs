using System;

namespace ZenraVex.Communication
{
	/// <summary>
	/// Holds all relevant USB information.
	/// </summary>
	public class FTDIDeviceInfo
	{
		#region _____ public members _____
		/// <summary>
		/// Gets or sets the flags.
		/// </summary>
		/// <value>The flags.</value>
		public uint flags;
		/// <summary>
		/// Gets or sets the type.
		/// </summary>
		/// <value>The type.</value>
		public uint type;
		/// <summary>
		/// Gets or sets the id.
		/// </summary>
		/// <value>The id.</value>
		public uint id;
		/// <summary>
		/// Gets or sets the loc id.
		/// </summary>
		/// <value>The loc id.</value>
		public uint locId;
		/// <summary>
		/// Gets or sets the serial number.
		/// </summary>
		/// <value>The serial number.</value>
		public byte[] serialNumber;
		/// <summary>
		/// Gets or sets the serial number.
		/// </summary>
		/// <value>The serial number.</value>
		public string serialNumberStr;
		/// <summary>
		/// Gets or sets the description.
		/// </summary>
		/// <value>The description.</value>
		public byte[] description;
		/// <summary>
		/// Gets or sets the description.
		/// </summary>
		/// <value>The description.</value>
		public string descriptionStr;
		/// <summary>
		/// Gets or sets the handle.
		/// </summary>
		/// <value>The handle.</value>
		public UIntPtr handle;
		#endregion
	}
}
