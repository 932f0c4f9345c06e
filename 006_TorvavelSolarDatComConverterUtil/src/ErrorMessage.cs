/*
 * Carries one decoded device error as plain value fields: flags taken from single bits, a class
 * and a sub-device taken from the two halves of a group byte, an error number, optional extra text
 * and a device group name. Because this is a struct, every read or assignment copies all of its
 * fields, so changing a copy leaves the source untouched.
 */
using System;

namespace Torvavel.Solar.DatCom.ConverterUtils
{
    public struct ErrorMessage
    {
        private int _FehlerArt;
        private int _FehlerTyp;
        private int _MSGSenden;
        private int _WRSpezialMSG;
        private int _ErrorMessageEx;
        /// <summary>
        /// LogError sets this to an empty string unless the group is an inverter group (the
        /// sub-device as text) or Strangkontrolle ("ST" plus the raw group byte).
        /// </summary>
        private String _WRSpezialMSGZusatzInfo;
        /// <summary>
        /// Holds the raw group byte, or -1 after LogError has split that byte into class and
        /// sub-device for the inverter, sensor and display groups.
        /// </summary>
        private int _SubNT_Stringcontrol;
        private int _FehlerKlasse;
        private int _SubDevice;
        private int _FehlerNummer;
        private String _DeviceGroup;

        public int FehlerArt
        {
            get { return _FehlerArt; }
            set { _FehlerArt = value; }
        }

        public int FehlerTyp
        {
            get { return _FehlerTyp; }
            set { _FehlerTyp = value; }
        }

        public int MSGSenden
        {
            get { return _MSGSenden; }
            set { _MSGSenden = value; }
        }

        public int WRSpezialMSG
        {
            get { return _WRSpezialMSG; }
            set { _WRSpezialMSG = value; }
        }

        public int ErrorMessageEx
        {
            get { return _ErrorMessageEx; }
            set { _ErrorMessageEx = value; }
        }

        public String WRSpezialMSGZusatzInfo
        {
            get { return _WRSpezialMSGZusatzInfo; }
            set { _WRSpezialMSGZusatzInfo = value; }
        }

        public int SubNT_Stringcontrol
        {
            get { return _SubNT_Stringcontrol; }
            set { _SubNT_Stringcontrol = value; }
        }

        public int FehlerKlasse
        {
            get { return _FehlerKlasse; }
            set { _FehlerKlasse = value; }
        }

        public int SubDevice
        {
            get { return _SubDevice; }
            set { _SubDevice = value; }
        }

        public int Fehlernummer
        {
            get { return _FehlerNummer; }
            set { _FehlerNummer = value; }
        }

        public String DeviceGroup
        {
            get { return _DeviceGroup; }
            set { _DeviceGroup = value; }
        }
    }

}
