using System;

namespace Torvavel.LocalNetV3.Shared.IO.FTDI
{
	/// <summary>
	/// Exposes utility members for accessing the FTDI driver.
	/// </summary>
	public static class FTDIDriver
	{
		/// <summary>
		/// Checks whether the FTDI driver is installed on the system or not.
		/// </summary>
		public static bool IsInstalled
		{
			get
			{
				try
				{
					int num;
					// Only the loading of the native library matters here; the returned status and
					// count are ignored.
					_Driver.GetDeviceCount(out num);

					return true;
				}
				catch (DllNotFoundException)
				{
					// Any other exception still propagates, so false means only that the native
					// library could not be loaded.
					return false;
				}
			}
		}

		/// <summary>
		/// Retrieves the number of FTDI devices connected to the system.
		/// </summary>
		public static int DeviceCount
		{
			get
			{
				int num;
				
				try
				{
					Consts.Status status = _Driver.GetDeviceCount(out num);
                    if (status != Consts.Status.Ok)
                    {
                        // A loaded driver that reports an error is a failure, unlike a missing
                        // driver, which is reported as not installed.
                        throw new FTDIException(string.Format("GetDeviceCount error {0}", status));
                    }

                    return num;
                }
                catch (DllNotFoundException)
                {
                    // A missing native library is turned into FTDIException so callers handle a
                    // single exception type.
                    throw new FTDIException("FTDI Driver is not installed.");
                }
            }
        }

        /// <summary>
        /// Retrieves the device info of the device at the specified index.
        /// </summary>
        public static FTDIDeviceInfo GetDeviceInfo(int index)
        {
            string desc, serial;
            try
            {
                // The description is read first; a failure here stops the call before the serial
                // number is read.
                Consts.Status status = _Driver.GetDeviceDescription(index, out desc);
                if (status != Consts.Status.Ok)
                {
                    throw new FTDIException(string.Format("Error getting description for device {0}", index));
                }

                status = _Driver.GetDeviceSerialNumber(index, out serial);
                if (status != Consts.Status.Ok)
                {
                    throw new FTDIException(string.Format("Error getting serial number for device {0}", index));
                }
            }
            catch (DllNotFoundException)
            {
                throw new FTDIException("FTDI Driver is not installed.");
            }

            // The index is kept with the info so the device can be found again in later driver
            // calls.
            return new FTDIDeviceInfo(index, desc, serial);
        }

        /// <summary>
        /// Retrieves the device info of each device connected to the system.
        /// </summary>
        public static FTDIDeviceInfo[] FTDIDevices
        {
            get
            {
                try
                {
                    // The count is read once; devices plugged or unplugged during the loop can
                    // make GetDeviceInfo fail for a later index.
                    int devCount = DeviceCount;
                    FTDIDeviceInfo[] info = new FTDIDeviceInfo[devCount];
                    for (int i = 0; i < info.Length; i++)
                    {
                        info[i] = GetDeviceInfo(i);
                    }

                    return info;
                }
                catch (DllNotFoundException)
                {
                    throw new FTDIException("FTDI Driver is not installed.");
                }
            }
        }
	}
}
