using Torvavel.Solar.DatCom.Utils;

namespace Torvavel.Solar.DatCom.SolarAccess
{
    /// <summary>
    /// The highest and lowest value of one or more channels for a chart's time span, both in Unit
    /// (see ChartUnits.GetAxisYMaxAndAxisYMin). Value is the maximum.
    /// </summary>
    public class MinMaxValueAndUnit : ValueAndUnit
    {
        private readonly double m_minVal;

        public MinMaxValueAndUnit(double minVal, double maxVal, DataUnit unit)
            : base(maxVal, unit)
        {
            m_minVal = minVal;
        }

        /// <summary>
        /// The highest value, in Unit: the top of the chart's Y axis.
        /// </summary>
        public double MaxVal
        {
            get { return Value; }
            set { Value = value; }
        }

        /// <summary>
        /// The lowest value, in Unit.
        /// </summary>
        public double MinVal
        {
            get { return m_minVal; }
        }
    }
}
