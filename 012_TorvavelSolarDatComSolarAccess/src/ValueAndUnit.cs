using Torvavel.Solar.DatCom.Utils;

namespace Torvavel.Solar.DatCom.SolarAccess
{
    /// <summary>
    /// A value together with the data unit it is expressed in, e.g. 12.5 and kWh
    /// (see ChartUnits.CalcValue).
    /// </summary>
    public class ValueAndUnit
    {
        private double m_value;
        private DataUnit m_unit;

        public ValueAndUnit(double value, DataUnit unit)
        {
            m_value = value;
            m_unit = unit;
        }

        /// <summary>
        /// The value, in Unit.
        /// </summary>
        public double Value
        {
            get { return m_value; }
            set { m_value = value; }
        }

        /// <summary>
        /// The unit Value is expressed in; Unit.Name is shown beside it.
        /// </summary>
        public DataUnit Unit
        {
            get { return m_unit; }
            set { m_unit = value; }
        }
    }
}
