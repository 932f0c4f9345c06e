/*
 * Maps a device's DeviceGroup string to the channel-list class that converts its log data,
 * attaches the device and its log input, and returns it as IBCChannelList. The two build overloads
 * differ only in their input: a SortedList is assigned to Message, and a DataRow array to
 * MessageDS. Matching is exact and case-sensitive. Several groups map to BCNullDevice, and an
 * unknown group is logged and rejected with an exception.
 */
using System;
using System.Collections;
using System.Data;
using Torvavel.Solar.DatCom.Database;
using Torvavel.Solar.DatCom.Utils;
using log4net;

namespace Torvavel.Solar.DatCom.BLDataImport
{
	public class ChannelFactory
	{
        /// <summary>
        /// A single logger for the class, named after ChannelFactory through reflection.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Channel numbers (kanalID in kanaele.xml) of the inverter channels, as the other
        /// decoders use them: 0 energy, 2 DC voltage, 5 power, 6 yield, 8 CO2 reduction,
        /// 500-503 AC voltage mean and per phase, 508 cabinet temperature.
        /// </summary>
        public enum TechnicalChannel
        {
            /// <summary>
            /// SumEnergie and EnergieCollection share the value 0, so turning 0 back into a name
            /// may give either of them; compare these members by value, not by name.
            /// </summary>
            SumEnergie = 0,
            EnergieCollection = 0,
            DCSpannung = 2,
            Leistung = 5,
            SumErtrag = 6,
            SumCO2 = 8,
            ACSpannungMean = 500,
            ACSpannungL1 = 501,
            ACSpannungL2 = 502,
            ACSpannungL3 = 503,
            TemperaturSchrank = 508
        }
		
        /// <summary>
        /// Each call creates a new instance and sets Device before Message.
        /// </summary>
        public static IBCChannelList build(DBDevice device, SortedList l) {
            IBCChannelList baseChannel = null;

            switch (device.DeviceGroup) 
            {
                case "Sensorkarte":
                    baseChannel = new BCSCStandard ();
                    break;
                case "Wechselrichter":
                    baseChannel = new BCWRStandard ();
                    break;
                case "ZentralWechselrichter":
                    baseChannel = new BCWRZentral ();
                    break;
                case "Wechselrichter_IGPlus_1Phasig":
                    baseChannel = new BCWRIGPlus1Phasig ();
                    break;
                case "Wechselrichter_IGPlus_2Phasig":
                    baseChannel = new BCWRIGPlus2Phasig ();
                    break;
                case "Wechselrichter_IGPlus_3Phasig":
                    baseChannel = new BCWRIGPlus3Phasig();
                    break;
                case "Busmaster":
                    // Busmaster, Interface, LocalNet Server, Programm, Groszanzeigen and
                    // Strangkontrolle all map to BCNullDevice.
                    baseChannel = new BCNullDevice ();
                    break;
                case "Interface":
                    baseChannel = new BCNullDevice ();
                    break;
                case "LocalNet Server":
                    baseChannel = new BCNullDevice ();
                    break;
                case "Programm":
                    baseChannel = new BCNullDevice ();
                    break;
                case "Groszanzeigen":
                    baseChannel = new BCNullDevice ();
                    break;
                case "Strangkontrolle":
                    baseChannel = new BCNullDevice();
                    break;
                // An unknown group is logged and then thrown, so no channel list is returned
                // without a device and input.
                default:
                    log.Error (string.Format ("Gerätetyp nicht definiert in ChannelFactory.build() {0}", device.DeviceGroup));
                    throw new Exception(string.Format ("Gerätetyp nicht definiert in ChannelFactory.build() {0}", device.DeviceGroup));
            }
            baseChannel.Device = device;
            baseChannel.Message = l;

            return baseChannel;
        }

        /// <summary>
        /// Same mapping as the SortedList overload, so a new group has to be added to both
        /// switches.
        /// </summary>
        public static IBCChannelList build(DBDevice device, DataRow[] l) {
            IBCChannelList baseChannel = null;

            switch (device.DeviceGroup) 
            {
                case "Sensorkarte":
                    baseChannel = new BCSCStandard ();
                    break;
                case "Wechselrichter":
                    baseChannel = new BCWRStandard ();
                    break;
                case "ZentralWechselrichter":
                    baseChannel = new BCWRZentral ();
                    break;
                case "Wechselrichter_IGPlus_1Phasig":
                    baseChannel = new BCWRIGPlus1Phasig ();
                    break;
                case "Wechselrichter_IGPlus_2Phasig":
                    baseChannel = new BCWRIGPlus2Phasig ();
                    break;
                case "Wechselrichter_IGPlus_3Phasig":
                    baseChannel = new BCWRIGPlus3Phasig();
                    break;
                case "Busmaster":
                    baseChannel = new BCNullDevice ();
                    break;
                case "Interface":
                    baseChannel = new BCNullDevice ();
                    break;
                case "LocalNet Server":
                    baseChannel = new BCNullDevice ();
                    break;
                case "Programm":
                    baseChannel = new BCNullDevice ();
                    break;
                case "Groszanzeigen":
                    baseChannel = new BCNullDevice ();
                    break;
                case "Strangkontrolle":
                    baseChannel = new BCNullDevice();
                    break;
                default:
                    log.Error (string.Format ("Gerätetyp nicht definiert in ChannelFactory.build() {0}", device.DeviceGroup));
                    throw new Exception(string.Format ("Gerätetyp nicht definiert in ChannelFactory.build() {0}", device.DeviceGroup));
            }
            baseChannel.Device = device;
            // Sets MessageDS instead of Message, for callers that work from LogFileDataset rows.
            baseChannel.MessageDS = l;

            return baseChannel;
        }
    }
}
