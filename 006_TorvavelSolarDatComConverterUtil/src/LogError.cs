/*
 * Turns one log entry into an ErrorMessage. The constructor reads hexadecimal text at value
 * positions 5, 6 and 7, looks up the device by node and device type, and rewrites the error number
 * according to the device group. Any exception is printed to the console and swallowed. In that
 * case Message holds only the fields that were set before the failure. MustStoreInDB combines a
 * configuration switch with the decoded flags.
 */
using System;
using System.Configuration;
using Torvavel.Solar.DatCom.Converter;
using Torvavel.Solar.DatCom.Resource;
using Torvavel.Solar.DatCom.Utils;

namespace Torvavel.Solar.DatCom.ConverterUtils
{
    public class LogError
    {
        /// <summary>
        /// These are indexes into LogEntry.Values, and each value is parsed as hexadecimal.
        /// </summary>
        private const int BYTE_FEHLERART = 0x5;
        private const int BYTE_FEHLERGRUPPE = 0x6;
        private const int BYTE_FEHLERDETAILS = 0x7;

        private readonly LogEntry m_CurrentLogEntry;
        protected DeviceFactory XmlDeviceFactory = DeviceFactory.Instance(ResourceXML.GetXML("Torvavel.Solar.DatCom.Resource.XML.Devices.xml"));

        private ErrorMessage m_ErrorMessage = new ErrorMessage();

        public LogError(LogEntry currentLogEntry)
        {
            m_CurrentLogEntry = currentLogEntry;
            try
            {
                GetLogFileErrorMessage();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }

        public ErrorMessage Message
        {
            // Returns a copy of the struct, so setting properties on the result does not change
            // this instance.
            get { return m_ErrorMessage; }
        }

        public bool MustStoreInDB
        {
            get
            {
                // When SaveEventError is true, every message is stored. Otherwise only messages
                // with ErrorMessageEx 0, MSGSenden 1 and FehlerTyp 1 are stored. bool.Parse throws
                // if the setting is missing or is not true or false.
                if (
                    !bool.Parse(
                        ConfigurationManager.AppSettings["SaveEventError"]) &&
                    !(Message.ErrorMessageEx != 1 && Message.MSGSenden != 0 && Message.FehlerTyp != 0)
                    )
                    return false;

                return true;
            }
        }

        private void GetLogFileErrorMessage()
        {
            // The flags come from bits 0, 1, 2, 6 and 7 of byte 5. For example, "C5" gives
            // FehlerArt 1, FehlerTyp 0, MSGSenden 1, WRSpezialMSG 1 and ErrorMessageEx 1.
            m_ErrorMessage.FehlerArt = ((Convert.ToByte(m_CurrentLogEntry.Values[BYTE_FEHLERART], 16) & 0x1) > 0) ? 1 : 0;
            m_ErrorMessage.FehlerTyp = ((Convert.ToByte(m_CurrentLogEntry.Values[BYTE_FEHLERART], 16) & 0x2) > 0) ? 1 : 0;
            m_ErrorMessage.MSGSenden = ((Convert.ToByte(m_CurrentLogEntry.Values[BYTE_FEHLERART], 16) & 0x4) > 0) ? 1 : 0;
            m_ErrorMessage.WRSpezialMSG = ((Convert.ToByte(m_CurrentLogEntry.Values[BYTE_FEHLERART], 16) & 0x40) > 0) ? 1 : 0;
            m_ErrorMessage.ErrorMessageEx = ((Convert.ToByte(m_CurrentLogEntry.Values[BYTE_FEHLERART], 16) & 0x80) > 0) ? 1 : 0;
            m_ErrorMessage.SubNT_Stringcontrol = Convert.ToInt16(m_CurrentLogEntry.Values[BYTE_FEHLERGRUPPE], 16);
            // Byte 6 is split into nibbles: "A3" gives FehlerKlasse 3 and SubDevice 10, while
            // SubNT_Stringcontrol keeps the whole value, 163.
            m_ErrorMessage.FehlerKlasse = Convert.ToByte(m_CurrentLogEntry.Values[BYTE_FEHLERGRUPPE], 16) & 0xf;
            m_ErrorMessage.SubDevice = (Convert.ToByte(m_CurrentLogEntry.Values[BYTE_FEHLERGRUPPE], 16) >> 4) & 0xf;

            m_ErrorMessage.Fehlernummer = Convert.ToInt32(m_CurrentLogEntry.Values[BYTE_FEHLERDETAILS], 16);



            Device device = XmlDeviceFactory.getDevice(m_CurrentLogEntry.NodeType, m_CurrentLogEntry.DeviceType);


            m_ErrorMessage.DeviceGroup = device.Group;

            String __WRSpezialMSGZusatzInfo = "";

            switch (m_ErrorMessage.DeviceGroup)
            {
                case ("Wechselrichter"):
                case ("Wechselrichter_IGPlus_1Phasig"):
                case ("Wechselrichter_IGPlus_2Phasig"):
                case ("Wechselrichter_IGPlus_3Phasig"):
                case ("ZentralWechselrichter"):
                    // The class becomes the hundreds digit: class 3 with a detail byte of "0F"
                    // (15) gives 315.
                    m_ErrorMessage.Fehlernummer = m_ErrorMessage.FehlerKlasse * 100 + m_ErrorMessage.Fehlernummer;
                    __WRSpezialMSGZusatzInfo = m_ErrorMessage.SubDevice.ToString();
                    m_ErrorMessage.SubNT_Stringcontrol = -1;
                    break;
                case ("Sensorkarte"):
                    m_ErrorMessage.Fehlernummer = m_ErrorMessage.FehlerKlasse * 100 + m_ErrorMessage.Fehlernummer;
                    m_ErrorMessage.SubNT_Stringcontrol = -1;
                    break;
                case ("Groszanzeigen"):
                    m_ErrorMessage.Fehlernummer = m_ErrorMessage.FehlerKlasse*100 + m_ErrorMessage.Fehlernummer;
                    m_ErrorMessage.SubNT_Stringcontrol = -1;
                    break;
                case ("Strangkontrolle"):
                    // Strangkontrolle does not use the nibbles: a detail value of 15 becomes 915,
                    // and a raw group byte of 163 gives the extra info "ST163".
                    m_ErrorMessage.Fehlernummer = m_ErrorMessage.Fehlernummer + 900;
                    __WRSpezialMSGZusatzInfo = "ST" + m_ErrorMessage.SubNT_Stringcontrol;
                    break;
            }

            // Groups not listed in the switch keep their error number unchanged and get empty
            // extra info.
            m_ErrorMessage.WRSpezialMSGZusatzInfo = __WRSpezialMSGZusatzInfo;
        }
    }
}
