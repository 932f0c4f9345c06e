/*
 * Adds a year to the device and channel IDs, which the base constructor stores.
 */
namespace Torvavel.Solar.DatCom.ChartBL
{
    public class DBQueryMonthValues : DBQueryMaxVal
    {
        private int m_year;
       
        public DBQueryMonthValues(int deviceID, int channelID, int m_year) : base(deviceID, channelID)
        {
            // The this. prefix is required because the parameter shares the field's name; without
            // it the field is never assigned and Year stays 0.
            this.m_year = m_year;
        }

        public int Year
        {
            get
            {
                return m_year;
            }
            set
            {
                m_year = value;
            }
        }
    }
}
