using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using seldelio.sm3;
using Seldelio.Comm;
using ZenraVex.Utilities;
using ZenraVex.ViewClasses;

namespace ZenraVex.Communication
{
	/// <summary>
	/// Provides access to the Seldelio devices.
	/// </summary>
	public static class Devices
	{
		/// <summary>
		/// Enables the SMP background scan.
		/// </summary>
		public static void EnableSMPBackgroundScan()
		{
			try
			{
				DeviceManager.EthernetCommandPort = BasicSettings.getInstance().EthernetPort1;
				DeviceManager.EthernetDiscoveryPort = BasicSettings.getInstance().EthernetPort2;
				DeviceManager.enableBackgroundScan();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		/// <summary>
		/// Disables the SMP background scan.
		/// </summary>
		public static void DisableSMPBackgroundScan()
		{
			try
			{
				DeviceManager.disableBackgroundScan();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		/// <summary>
		/// Enumerates the connected Seldelio USB devices.
		/// </summary>
		/// <param name="devices">A list containing USB device information.</param>
		/// <param name="pos_filter">a positive filter, what kind of devices to scan for.</param>
		/// <param name="neg_filter">a negative filter, what kind of devices not to scan for.</param>
		/// <returns>true, if one or more devices could be found.</returns>
		public static bool Enumerate(out List<DeviceInfo> devices, DeviceInfo.DeviceType pos_filter, DeviceInfo.DeviceType neg_filter)
		{
			BasicSettings basic = BasicSettings.getInstance();
			// The address dialog opens before the scan, so the scan below can use an address
			// entered there.
			if (basic.EthernetActive && basic.EthernetAskAdr)
			{
				DlgCommunication dlg = new DlgCommunication();
				dlg.ShowDialog();
			}

			devices = new List<DeviceInfo>();
			DeviceManager.EthernetCommandPort = basic.EthernetPort1;
			DeviceManager.EthernetDiscoveryPort = basic.EthernetPort2;

			Connection.OnlineStatusMessage(StringLoader.getInstance().LoadString("KEY_DEVICE_SCAN"));
			if (basic.USBActive)
			{
				// A pos_filter of unkown means scan for every kind. neg_filter is not checked for
				// SMM devices.
				if ((pos_filter == DeviceInfo.DeviceType.unkown)
					|| (pos_filter == DeviceInfo.DeviceType.SMM))
				{
					// first enumerate SMMs
					try
					{
						List<ISM3Device> smm_list = new List<ISM3Device>(SM3DeviceManager.getConnectedDevices());
						foreach (ISM3Device device in smm_list)
						{
							SMMDeviceInfo deviceInfo = new SMMDeviceInfo();
							deviceInfo.sm3Device = device;
							deviceInfo.serialNumberStr = device.getSerialNumber();
							devices.Add(new DeviceInfo(deviceInfo));
						}
					}
					catch (Exception e)
					{
						MessageBox.Show(e.Message, StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
					}
				}
			}
			if (basic.USBActive)
			{
				if ((pos_filter == DeviceInfo.DeviceType.unkown)
					|| (pos_filter == DeviceInfo.DeviceType.SME)
					|| (pos_filter == DeviceInfo.DeviceType.FCU)
					)
				{
					// now enumerate SMEs

					FT_STATUS ftStatus;
					uint deviceCount;

					// Determine the number of FTDI devices connected to the machine
					ftStatus = FTD2XX.FT_CreateDeviceInfoList(out deviceCount);

					// Check status
					if (ftStatus != FT_STATUS.FT_OK)
					{
						// A failed FTDI list call returns false at once. The SMP scan and the
						// final status message are skipped, even if SMM devices were already
						// found.
						return false;
					}

					for (uint i = 0; i < deviceCount; i++)
					{
						FTDIDeviceInfo deviceInfo = new FTDIDeviceInfo();

						// Allocate storage for device info
						deviceInfo.serialNumber = new byte[16];
						// These are the buffer sizes given to FT_GetDeviceInfoDetail for the
						// serial number and the description.
						deviceInfo.description = new byte[64];

						unsafe
						{
							// The buffers are pinned so the native call can write into them
							// without the garbage collector moving them.
							fixed (byte* serialNumberBytePtr = deviceInfo.serialNumber, descriptionBytePtr = deviceInfo.description)
							{
								// Get info for device i
								ftStatus = FTD2XX.FT_GetDeviceInfoDetail(i, out deviceInfo.flags, out deviceInfo.type, out deviceInfo.id, out deviceInfo.locId, serialNumberBytePtr, descriptionBytePtr, out deviceInfo.handle);
							}
						}

						// Check status
						if (ftStatus == FT_STATUS.FT_OK)
						{
							SMEDeviceInfo se_info = null;
							FCUDeviceInfo fcu_info = null;
							// order is important
							// 1. check for SME
							if (deviceInfo.id == 0x11A91010)
							{
								if ((pos_filter == DeviceInfo.DeviceType.SME) || (pos_filter == DeviceInfo.DeviceType.unkown))
								{
									if (neg_filter != DeviceInfo.DeviceType.SME)
									{
										se_info = new SMEDeviceInfo(deviceInfo);
									}
								}
							}
							// 2. check for FCU
							if (deviceInfo.id == 0x11A91030)
							{
								if ((pos_filter == DeviceInfo.DeviceType.FCU) || (pos_filter == DeviceInfo.DeviceType.unkown))
								{
									if (neg_filter != DeviceInfo.DeviceType.FCU)
									{
										fcu_info = new FCUDeviceInfo(deviceInfo);
									}
								}
							}
							// fill the serial number
							int nullPosition = -1;
							for (int j = 0; j < deviceInfo.serialNumber.Length && nullPosition == -1; j++)
							{
								if (deviceInfo.serialNumber[j] == 0)
								{
									nullPosition = j;
								}
							}
							// A device is added only if both its serial number and description
							// contain a terminating zero. Otherwise it is silently dropped.
							if (nullPosition > -1)
							{
								deviceInfo.serialNumberStr = System.Text.Encoding.ASCII.GetString(deviceInfo.serialNumber, 0, nullPosition);
								// Description
								nullPosition = -1;
								for (int j = 0; j < deviceInfo.description.Length && nullPosition == -1; j++)
								{
									if (deviceInfo.description[j] == 0)
									{
										nullPosition = j;
									}
								}
								if (nullPosition > -1)
								{
									deviceInfo.descriptionStr = System.Text.Encoding.ASCII.GetString(deviceInfo.description, 0, nullPosition);
									if (se_info != null)
										devices.Add(new DeviceInfo(se_info));
									else if (fcu_info != null)
										devices.Add(new DeviceInfo(fcu_info));
								}
							}
						}
					}
				}
			}
			if ((pos_filter == DeviceInfo.DeviceType.unkown)
				|| (pos_filter == DeviceInfo.DeviceType.SMP))
			{
				if (neg_filter != DeviceInfo.DeviceType.SMP)
				{
					// The COMBOX may be more or less dead, if the USB-cable is just
					// plugged in. So we are trying up to 4 times.
					for (int tryAgain = 4; tryAgain > 0; )
					{
						// now enumerate the ethernet devices
						try
						{
							string addr = basic.EthernetIPAdr;
							CommunicationType comType = CommunicationType.usb;
							// With both transports active, an empty address is passed along with
							// the all type.
							if (basic.USBActive && basic.EthernetActive)
							{
								comType = CommunicationType.all;
								addr = "";
							}
							else if (basic.USBActive)
							{
								comType = CommunicationType.usb;
							}
							else if (basic.EthernetActive)
							{
								comType = CommunicationType.ethernet;
							}
							else
							{
								// If neither USB nor Ethernet is active, this returns false before
								// the final status message. Any devices already listed are not
								// reported.
								return false;
							}
							List<ISeldelioDevice> smp_list = new List<ISeldelioDevice>(DeviceManager.getConnectedDevices(comType, addr));
							foreach (ISeldelioDevice device in smp_list)
							{
								// Each device is opened only to read its type and id, then closed
								// again. The stored ISeldelioDevice is closed when it is returned.
								device.open();
								DeviceType type = device.getDeviceType();
								if ((type == (DeviceType)0x05397FB1) // SMP without can
								|| (type == (DeviceType)0x000004D2) // SMP with can
								)
								{
									SMPDeviceInfo deviceInfo = new SMPDeviceInfo();
									deviceInfo.device = device;
									deviceInfo.DeviceIDStr = device.getDeviceID();
									devices.Add(new DeviceInfo(deviceInfo));
								}
								device.close();
							}
							// break, if communication was sucessful
							break;
						}
						catch (Exception e)
						{
							// Only DeviceNotReadyException is retried, with a one-second wait
							// between attempts and up to 4 attempts in all. Devices added during a
							// failed pass stay in the list, so a retry can add duplicates.
							if (e is Seldelio.Comm.Exception.DeviceNotReadyException)
							{
								if (--tryAgain > 0)
								{
									Thread.Sleep(1000);
								}
								else
								{
									MessageBox.Show(StringLoader.getInstance().LoadString("KEY_ERROR_DEVICE_NOT_READY"),
										StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
								}
							}
							else
							{
								MessageBox.Show(e.Message, StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
								// Any other exception stops the retries after a single message.
								tryAgain = 0;
							}
						}
					}
				}
			}
			Connection.OnlineStatusMessage(string.Format(StringLoader.getInstance().LoadString("KEY_DEVICE_SCAN_FINISHED"), devices.Count));
			// The result is true only if at least one device of any kind was found.
			return (devices.Count > 0);
		}
	}
}
