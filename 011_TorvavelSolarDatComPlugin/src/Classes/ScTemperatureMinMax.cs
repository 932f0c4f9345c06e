/*
 * Holds the day, year and total minimum and maximum of one temperature channel, with its channel
 * number, a validity flag and the unit the values are measured in. The full constructor resolves
 * the unit from a numeric unit id through the XML-backed DataUnitFactory before storing any value,
 * so a failed lookup produces no object. ScMinMax.TempMinMax builds it this way from a received
 * answer. The parameterless constructor sets all six minimum and maximum values to -1 and leaves
 * the unit null, so ToString(int) cannot format a value until Unit is assigned.
 */
using System;
using System.Reflection;
using log4net;
using Torvavel.Solar.DatCom.Resource;
using Torvavel.Solar.DatCom.Utils;

namespace Torvavel.Solar.DatCom.Plugin.Classes
{
    /// <summary>
    /// ScTemperatureMinMax description
    /// </summary>
    [Serializable]
    public class ScTemperatureMinMax
    {
        #region logger
        /// <summary>
        ///A simple logging class using log4net
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        #endregion

        #region properties
        /// <summary>
        /// Format of received data, e.g: "°C"
        /// </summary>
        private DataUnit unit;

        /// <summary>
        /// Day minimum
        /// </summary>
        private int dayMin;

        /// <summary>
        /// Day maximum
        /// </summary>
        private int dayMax;

        /// <summary>
        /// Year minimum
        /// </summary>
        private int yearMin;

        /// <summary>
        /// Year maximum
        /// </summary>
        private int yearMax;

        /// <summary>
        /// Total minimum
        /// </summary>
        private int totalMin;

        /// <summary>
        /// Total maximum
        /// </summary>
        private int totalMax;

        /// <summary>
        /// Channel
        /// </summary>
        private int channelNumber;

        /// <summary>
        /// Status
        /// </summary>
        private bool status;
        #endregion

        #region getter and setter

        /// <summary>
        /// When built by ScMinMax this is the low four bits of the first answer byte, so it lies
        /// between 0 and 15.
        /// </summary>
        public int ChannelNumber
        {
            get { return channelNumber; }
            set { channelNumber = value; }
        }

        /// <summary>
        /// When built by ScMinMax this is bit 7 of the first answer byte; false there means the
        /// sensor channel is not valid or no sensor is provided.
        /// </summary>
        public bool Status
        {
            get { return status; }
            set { status = value; }
        }

        public DataUnit Unit
        {
            get
            {
                return unit;
            }
            set
            {
                unit = value;
            }

        }


        /// <summary>
        /// The six values arrive from ScMinMax as signed 16-bit numbers widened to int, so there
        /// they lie between -32768 and 32767.
        /// </summary>
        public int DayMin
        {
            get
            {
                return dayMin;
            }
            set
            {
                dayMin = value;
            }

        }

        public int DayMax
        {
            get
            {
                return dayMax;
            }
            set
            {
                dayMax = value;
            }

        }

        public int YearMin
        {
            get
            {
                return yearMin;
            }
            set
            {
                yearMin = value;
            }

        }

        public int YearMax
        {
            get
            {
                return yearMax;
            }
            set
            {
                yearMax = value;
            }

        }

        public int TotalMin
        {
            get
            {
                return totalMin;
            }
            set
            {
                totalMin = value;
            }

        }

        public int TotalMax
        {
            get
            {
                return totalMax;
            }
            set
            {
                totalMax = value;
            }

        }

        #endregion

        #region "constructor and destructor "
        /// <summary>
        /// Initializes a new instance of the <see cref="ScTemperatureMinMax"/> class.
        /// </summary>
        /// <param name="channelNumber">Channel.</param>
        /// <param name="status">Status.</param>
        /// <param name="unitID">Unit id.</param>
        /// <param name="_dayMin">DayMinimum.</param>
        /// <param name="_dayMax">DayMaximum.</param>
        /// <param name="_yearMin">YearMinimum.</param>
        /// <param name="_yearMax">YearMaximum.</param>
        /// <param name="_totalMin">TotalMinimum.</param>
        /// <param name="_totalMax">TotalMaximum.</param>
        public ScTemperatureMinMax(int channelNumber, bool status, int unitID, int _dayMin, int _dayMax, int _yearMin, int _yearMax, int _totalMin, int _totalMax)
        {
            try
            {
                // The factory is obtained again on every construction, from the embedded data
                // units XML.
                ResourceXML.InitializeResources();
                DataUnitFactory dataUnitFactory = DataUnitFactory.Instance(ResourceXML.GetXML("Torvavel.Solar.DatCom.Resource.XML.DataUnits.xml"));
                // The unit id is converted with DecimalToBase and looked up together with the
                // fixed argument "4"; the result is the unit that ToString prints.
                unit = dataUnitFactory.getDataUnit(GeneralMethods.DecimalToBase(unitID), "4");
            }
            catch (Exception ex)
            {
                // Any failure in resource loading or the unit lookup is logged and rethrown, so no
                // object is returned in that case.
                log.Error("Error in the XML-File" + ex.Message, ex);
                throw ex;
            }
            // Values are stored unchanged; nothing checks that a minimum is not above its maximum.
            dayMin = _dayMin;
            dayMax = _dayMax;
            yearMin = _yearMin;
            yearMax = _yearMax;
            totalMin = _totalMin;
            totalMax = _totalMax;
            this.channelNumber = channelNumber;
            this.status = status;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ScTemperatureMinMax"/> class.
        /// </summary>
        public ScTemperatureMinMax()
        {
            // All six values start at -1, while channelNumber stays 0, status false and unit null.
            dayMax = -1;
            dayMin = -1;
            yearMax = -1;
            yearMin = -1;
            totalMax = -1;
            totalMin = -1;
        }

        #endregion

        /// <summary>
        /// This is an overload, not an override of object.ToString: it formats any given number
        /// with the unit name, e.g. ToString(25) with a unit named X gives "25 X". It throws
        /// NullReferenceException while unit is null.
        /// </summary>
        public string ToString(int val)
        {
            return val.ToString() + " " + unit.Name;
        }

    }
}
