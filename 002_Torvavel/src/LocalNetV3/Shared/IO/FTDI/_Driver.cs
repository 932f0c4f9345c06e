/*
 * Declares P/Invoke bindings to the ftd2xx native library, plus a few helpers that fill in its
 * flag arguments. Every call returns a Consts.Status code instead of throwing. Device handles are
 * plain ints obtained from Open, OpenByDescription or OpenBySerialNumber; they are then passed to
 * the read, write, line-control and configuration calls until Close. Device enumeration goes
 * through the single FT_ListDevices entry point, which is bound twice with different signatures.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace Torvavel.LocalNetV3.Shared.IO.FTDI {
	/// <summary>
	/// Exported functions interface class to ftd2xx.dll
	/// </summary>
	internal static class  _Driver {

		#region Private Methods

		/// <summary>
		/// Count mode: with ListNumberOnly the driver writes the number of attached devices into
		/// the first argument, and the second argument is passed as a null pointer.
		/// </summary>
		[DllImport ("Ftd2xx.dll", EntryPoint ="FT_ListDevices")]
		private static extern Consts.Status _GetDeviceCount(out int count, IntPtr zero, Consts.Flags dwFlags);

		/// <summary>
		/// Info mode: the first argument is a device index, and the driver copies the requested
		/// string into the StringBuilder buffer.
		/// </summary>
		[DllImport ("Ftd2xx.dll", EntryPoint ="FT_ListDevices")]
		private static extern Consts.Status _GetDeviceInfo(int pvArg1, StringBuilder info, Consts.Flags dwFlags);

		#endregion

		#region Exporte interface

		[DllImport("Ftd2xx.dll", EntryPoint="FT_Open")]
		public static extern Consts.Status Open(int  device, out int handle);

		/// <summary>
		/// The string is marshalled with the default ANSI character set; dwFlags tells the driver
		/// whether it is a description or a serial number.
		/// </summary>
		[DllImport ("Ftd2xx.dll", EntryPoint="FT_OpenEx")]
		private static extern Consts.Status _OpenEx (string info, Consts.Flags dwFlags, out int handle);

		[DllImport ("Ftd2xx.dll", EntryPoint="FT_Close")]
		public static extern Consts.Status Close(int  handle);

		/// <summary>
		/// count is the number of bytes requested at the start of buffer; readed receives the
		/// number actually transferred.
		/// </summary>
		[DllImport ("Ftd2xx.dll", EntryPoint="FT_Read")]
		public static extern Consts.Status Read(int handle, byte[] buffer, int count, out int readed);
	
		[DllImport ("Ftd2xx.dll", EntryPoint="FT_Write")]
		public static extern Consts.Status Write(int handle, byte[] buffer, int count, out int written);

		[DllImport("Ftd2xx.dll", EntryPoint="FT_SetBaudRate")]
		public static extern Consts.Status SetBaudRate(int handle, int baudRate);

		[DllImport ("Ftd2xx.dll", EntryPoint="FT_SetDivisor")]
		public static extern Consts.Status SetDivisor(int handle, ushort divisor);

		[DllImport ("Ftd2xx.dll", EntryPoint="FT_SetDataCharacteristics")]
		public static extern Consts.Status SetDataCharacteristics(int handle, byte wordLength, byte stopBits, byte parity);

		[DllImport("Ftd2xx.dll", EntryPoint="FT_SetFlowControl")]
		public static extern Consts.Status SetFlowControl(int handle, ushort rowControl, byte xon, byte xoff);

		[DllImport("Ftd2xx.dll", EntryPoint="FT_SetDTR")]
		public static extern Consts.Status SetDTR(int handle);

		[DllImport("Ftd2xx.dll", EntryPoint="FT_ClrDTR")]
		public static extern Consts.Status ClrDTR(int handle);

		[DllImport("Ftd2xx.dll", EntryPoint="FT_SetRTS")]
		public static extern Consts.Status SetRTS(int handle);

		[DllImport("Ftd2xx.dll", EntryPoint="FT_ClrRTS")]
		public static extern Consts.Status ClrRTS(int handle);

		[DllImport("Ftd2xx.dll", EntryPoint="FT_GetModemStatus")]
		public static extern Consts.Status GetModemStatus(int handle, out uint modemStatus);

		[DllImport("Ftd2xx.dll", EntryPoint="FT_SetChars")]
		public static extern Consts.Status SetChars(int handle, byte eventCh, byte eventChEn, byte errorCh, byte errorChEn);

		[DllImport ("Ftd2xx.dll", EntryPoint="FT_Purge")]
		public static extern Consts.Status Purge(int handle, Consts.Purge mask);

		[DllImport ("Ftd2xx.dll", EntryPoint="FT_GetQueueStatus")]
		public static extern Consts.Status GetQueueStatus(int handle, out int rxQueueCount);

		[DllImport ("Ftd2xx.dll", EntryPoint="FT_SetBreakOn")]
		public static extern Consts.Status SetBreakOn(int handle);

		[DllImport ("Ftd2xx.dll", EntryPoint="FT_SetBreakOff")]
		public static extern Consts.Status SetBreakOff(int handle);

		[DllImport ("Ftd2xx.dll", EntryPoint="FT_GetStatus")]
		public static extern Consts.Status GetStatus(int handle, out uint rxQueueCount, out uint txQueueCount, out uint eventStatus);

		/// <summary>
		/// eventMask holds Consts.EventMask bits as a uint, and the driver signals evt when a
		/// selected event occurs.
		/// </summary>
		[DllImport ("Ftd2xx.dll", EntryPoint="FT_SetEventNotification")]
		public static extern Consts.Status SetEventNotification (int handle, uint eventMask, SafeWaitHandle evt);

		[DllImport ("Ftd2xx.dll", EntryPoint="FT_SetTimeouts")]
		public static extern Consts.Status SetTimeouts(int handle, uint dwReadTimeout, uint dwWriteTimeout);

		#endregion

		#region Public Methods

		public static Consts.Status GetDeviceCount (out int count) {
			return _GetDeviceCount (out count, IntPtr.Zero, Consts.Flags.ListNumberOnly);
		}

		/// <summary>
		/// Capacity and maximum capacity are both 1024 characters, which fixes the buffer the
		/// native side writes into; deviceInfo is filled even when the status is not Ok.
		/// </summary>
		public static Consts.Status GetDeviceInfo (int device, Consts.Flags infoFlags, out string deviceInfo) {
			StringBuilder info = new StringBuilder (1024, 1024);
			Consts.Status status = _GetDeviceInfo (device, info, infoFlags);
			deviceInfo = info.ToString ();
			return status;
		}

		/// <summary>
		/// ListByIndex makes the driver treat device as an index into the attached devices.
		/// </summary>
		public static Consts.Status GetDeviceDescription (int device, out string description) {
			return GetDeviceInfo (device, Consts.Flags.Description | Consts.Flags.ListByIndex, out description);
		}

		public static Consts.Status GetDeviceSerialNumber (int device, out string serialNumber) {
			return GetDeviceInfo (device, Consts.Flags.SerialNumber | Consts.Flags.ListByIndex, out serialNumber);
		}

		/// <summary>
		/// Opens the device whose description string equals description.
		/// </summary>
		public static Consts.Status OpenByDescription (string description, out int handle) {
			return _OpenEx (description, Consts.Flags.Description, out handle);
		}

		public static Consts.Status OpenBySerialNumber (string serialNumber, out int handle) {
			return _OpenEx (serialNumber, Consts.Flags.SerialNumber, out handle);
		}
		#endregion
	}
}
