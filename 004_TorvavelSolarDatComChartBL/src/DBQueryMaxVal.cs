/*
 * Holds the device and channel IDs that pick what a query reads; DBQueryMonthValues extends it
 * with a year.
 */
namespace Torvavel.Solar.DatCom.ChartBL
{
    public class DBQueryMaxVal
    {
        private int m_deviceID;
        
        private int m_channelID;

        /// <summary>
        /// Stores both IDs as given with no checks, so zero or negative values pass through; the
        /// setters can change them later.
        /// </summary>
        public DBQueryMaxVal(int deviceID, int channelID) 
        {
            m_deviceID = deviceID;

            m_channelID = channelID;
        }

        public int DeviceID
        {
            get
            {
                return m_deviceID;
            }
            set
            {
                m_deviceID = value;
            }
        }

        
        public int ChannelID
        {
            get
            {
                return m_channelID;
            }
            set
            {
                m_channelID = value;
            }
        }
    }
}
