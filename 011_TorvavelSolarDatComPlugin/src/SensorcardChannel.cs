using System;
using log4net;
using Torvavel.Solar.DatCom.Utils;


namespace Torvavel.Solar.DatCom.Plugin
{
    /// <summary>
    /// SensorcardChannel description
    /// </summary>
    [Serializable]
    public class SensorcardChannel
    {
        /// <summary>
        /// MeasuringChannel
        /// </summary>
        private int measuringChannel;
        /// <summary>
        /// MeasuringChannelAsString
        /// </summary>
        private string strMeasuringChannel;
        /// <summary>
        /// currentstatus from ChannelAsChar e.g: Channel Status => NOT OK
        /// </summary>
        private int status;
        /// <summary>
        /// current StatusAsString
        /// </summary>
        private string strStatus;
        /// <summary>
        /// Format of received data, e.g: "°C"
        /// </summary>
        private DataUnit unit;
        /// <summary>
        /// Measuring Range
        /// </summary>
        private int meteringRange;
        /// <summary>
        /// Measuring Range as a String
        /// </summary>
        private string strMeteringRange;
        /// <summary>
        /// Calibrating Factor.
        /// </summary>
        private float calibratingFactor;
        /// <summary>
        /// Calibrating Factor as a string.
        /// </summary>
        private string strCalibratingFactor;
        /// <summary>
        /// Name and ID are set only through the properties. None of the constructors sets them.
        /// </summary>
        private string m_name;
        private int m_channelID;
        #region "properties"
        public int ChannelID
        {
          get { return m_channelID; }
          set { m_channelID = value; }
        }
        public string Name
        {
          get { return m_name; }
          set { m_name = value; }
        }

        public string StrCalibratingFactor
        {
            get { return strCalibratingFactor; }
            set { strCalibratingFactor = value; }
        }

        public int MeasunringChannel
        {
            get { return measuringChannel; }
            set { measuringChannel = value; }
        }

        public int Status
        {
            get { return status; }
            set { status = value; }
        }
        
        public DataUnit Unit
        {
            get { return unit; }
            set { unit = value; }
        }

        public string StrStatus
        {
            get { return strStatus; }
            set { strStatus = value; }
        }

        public string StrMeteringRange
        {
            get { return strMeteringRange; }
            set { strMeteringRange = value; }
        }

        public int MeteringRange
        {
            get { return meteringRange; }
            set { meteringRange = value; }
        }

        public float CalibratingFactor
        {
            get { return calibratingFactor; }
            set { calibratingFactor = value; }
        }
        #endregion
        #region " constructor"
        /// <summary>
        /// Standard Sensordatacard Channel Constructor
        /// </summary>
        public SensorcardChannel()
        {
            // -1 marks the numeric fields as unset. The string fields and the unit are left null.
            measuringChannel = -1;
            status = -1;
            meteringRange = -1;
            calibratingFactor = -1;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="_measuringChannel">Measuring channel.</param>
        /// <param name="_strMeasuringChannel">Measuring channel As String.</param>
        /// <param name="_status">Status.</param>
        /// <param name="_strStatus">The STR status.</param>
        /// <param name="_unit">Unit.</param>
        /// <param name="_meteringRange">The metering range.</param>
        /// <param name="_strMeteringRange">The STR metering range.</param>
        /// <param name="_calibratingFactor">The calibrating factor.</param>
        /// <param name="_strCalibratingFactor">The STR calibrating factor.</param>
        public SensorcardChannel(int _measuringChannel, string _strMeasuringChannel, int _status, string _strStatus, DataUnit _unit, int _meteringRange, string _strMeteringRange, float _calibratingFactor, string _strCalibratingFactor)
        {
            measuringChannel = _measuringChannel;
            strMeasuringChannel = _strMeasuringChannel;
            status = _status;
            strStatus = _strStatus;
            unit = _unit;
            meteringRange = _meteringRange;
            strMeteringRange = _strMeteringRange;
            calibratingFactor = _calibratingFactor;
            strCalibratingFactor = _strCalibratingFactor;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="_measuringChannel">Measuring channel.</param>
        /// <param name="_status">Status.</param>
        /// <param name="_unit">Unit.</param>
        /// <param name="_meteringRange">The metering range.</param>
        /// <param name="_calibratingFactor">The calibrating factor.</param>
        public SensorcardChannel(int _measuringChannel, int _status, DataUnit _unit, int _meteringRange, float _calibratingFactor)
        {
            measuringChannel = _measuringChannel;
            // This short form sets the string fields to empty strings instead of null, unlike the
            // default constructor.
            strMeasuringChannel = "";
            status = _status;
            strStatus = "";
            unit = _unit;
            meteringRange = _meteringRange;
            strMeteringRange = "";
            calibratingFactor = _calibratingFactor;
            strCalibratingFactor = "";
        }
        #endregion
    }
}
