using System;
using System.Reflection;
using log4net;
using Torvavel.Solar.DatCom.ChartBL;
using Torvavel.Solar.DatCom.Database;
using Torvavel.Solar.DatCom.Resource;
using Torvavel.Solar.DatCom.Utils;

namespace Torvavel.Solar.DatCom.SolarAccess
{
    /// <summary>
    /// Chooses the unit a value is shown in: the value is turned into the base unit of its
    /// UnitID and then into the largest of base, kilo, mega and giga (factor ids 4, 7, A, D of
    /// DataUnits.xml) in which it is still at least 1, e.g. 12345 Wh gives 12.35 kWh.
    /// Values in the database are in the base unit (factor 4).
    /// </summary>
    public class ChartUnits
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private const string baseFactor = "4";
        /// <summary>
        /// Candidate factors, largest first.
        /// </summary>
        private static readonly string[] factors = new string[] { "D", "A", "7", baseFactor };

        private double m_value;

        public ChartUnits()
        {
        }

        /// <summary>
        /// Converts a value in the base unit of unitID; Value then holds the result.
        /// </summary>
        public ChartUnits(double value, string unitID)
        {
            ValueAndUnit vu = CalcValue(value, unitID, baseFactor);
            m_value = vu.Value;
        }

        /// <summary>
        /// The value given to the constructor, in the unit that suits its size.
        /// </summary>
        public double Value
        {
            get { return m_value; }
        }

        private static DataUnitFactory Factory
        {
            get { return DataUnitFactory.Instance(ResourceXML.GetXML("Torvavel.Solar.DatCom.Resource.XML.DataUnits.xml")); }
        }

        /// <summary>
        /// The value (given in unitID/factorID) in the unit that suits its size, rounded to two
        /// decimals. A unit that has none of the candidate factors (e.g. 1A) keeps the given one.
        /// </summary>
        public ValueAndUnit CalcValue(double value, string unitID, string factorID)
        {
            DataUnitFactory factory = Factory;
            DataUnit given = factory.getDataUnit(unitID, factorID);
            double baseValue = value * given.ConversionFactor;

            foreach (string factor in factors)
            {
                DataUnit unit;
                try
                {
                    unit = factory.getDataUnit(unitID, factor);
                }
                catch (Exception)
                {
                    continue;
                }
                if (Math.Abs(baseValue) >= unit.ConversionFactor || factor == baseFactor)
                {
                    return new ValueAndUnit(Math.Round(baseValue / unit.ConversionFactor, 2), unit);
                }
            }
            return new ValueAndUnit(Math.Round(value, 2), given);
        }

        /// <summary>
        /// The highest and lowest value the channels reach in the view's time span (Day: the
        /// detail values; Month: the day values; Year: the month values; Total: the year values),
        /// in the unit that suits the highest: the largest sum, or for units shown as averages the
        /// largest average, as the chart draws them. With alltogether the channels' values are
        /// summed; with kwp they are divided by the plant's kWp (see ChartValues). The lowest value
        /// is only asked for units shown as averages; summed units start at 0.
        /// </summary>
        public MinMaxValueAndUnit GetAxisYMaxAndAxisYMin(DBChannelDescription[] channels, PointOfView view, bool alltogether, bool kwp)
        {
            ChartValues chartValues = new ChartValues();
            string unitID = channels[0].UnitID;
            DataUnit baseUnit = Factory.getDataUnit(unitID, baseFactor);
            bool avg = "avg".Equals(baseUnit.DisplayValue);
            double max;
            double min = 0;

            switch (view)
            {
                case PointOfView.Month:
                    max = avg ? chartValues.GetDayMaxAvgValue(channels) : chartValues.GetDayMaxValue(alltogether, kwp, channels);
                    if (avg)
                        min = chartValues.GetDayMinAvgValue(channels);
                    break;
                case PointOfView.Year:
                    max = avg ? chartValues.GetMonthMaxAvgValue(channels) : chartValues.GetMonthMaxValue(alltogether, kwp, channels);
                    if (avg)
                        min = chartValues.GetMonthMinAvgValue(channels);
                    break;
                case PointOfView.Total:
                    max = avg ? chartValues.GetYearMaxAvgValue(channels) : chartValues.GetYearMaxValue(alltogether, kwp, channels);
                    if (avg)
                        min = chartValues.GetYearMinAvgValue(channels);
                    break;
                default:
                    max = chartValues.GetDetailMaxValue(alltogether, kwp, channels);
                    if (avg)
                        min = chartValues.GetDetailMinValue(channels);
                    break;
            }

            ValueAndUnit vu = CalcValue(max, unitID, baseFactor);
            log.Debug("Axis of unit " + unitID + " in view " + view + ": max " + vu.Value + " " + vu.Unit.Name);
            return new MinMaxValueAndUnit(min / vu.Unit.ConversionFactor, vu.Value, vu.Unit);
        }
    }
}
