/*
 * Hands out Device objects built from the factory's loaded catalogue, taking node and device types
 * either as bytes or as hex strings; the static Instance methods keep one shared factory, created
 * by whichever overload is called first.
 */
using System;
using System.Xml;
using System.Reflection;
using log4net;

namespace Torvavel.Solar.DatCom.Utils
{
    [Serializable]
    public class DeviceFactory : XMLFactory
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		private static DeviceFactory instance;

        public DeviceFactory(String FilePath)
            : base(FilePath)
        { }

        public DeviceFactory(XmlDocument xml)
            : base(xml)
        { }

		public Device getDevice(byte nodeType, byte deviceType)
        {
            try
            {
                return new Device(nodeType, deviceType, this.XmlDoc);
            }
            catch (Exception ex)
            {
                log.Error("Creating an insance of Device failed. " + ex.Message, ex);
                throw ex;
            }
        }

        public Device getDevice(string nodeType, string deviceType)
        {
            try
            {
                // Reads both strings as base 16, e.g. "1A" becomes 26; values above FF overflow
                // and non-hex text throws FormatException.
                return getDevice(System.Convert.ToByte(nodeType, 16), System.Convert.ToByte(deviceType, 16));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

		public static DeviceFactory Instance(String FilePath)
        {
			// The first call fixes the shared instance; later calls return it whatever path or
			// document they pass, and the public constructors still allow separate factories.
			if(instance == null)
            {
				instance = new DeviceFactory(FilePath);
            }
			return instance;
        }

		public static DeviceFactory Instance(XmlDocument xml)
        {
			if(instance == null)
				{
					instance = new DeviceFactory(xml);
				}
			return instance;
        }
    }
}
