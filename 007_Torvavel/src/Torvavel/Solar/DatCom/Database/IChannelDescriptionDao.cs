using System.Collections.Generic;

namespace Torvavel.Solar.DatCom.Database
{
    /// <summary>
    /// Specific DAO for objects of type DBChannelDescription
    /// </summary>
    public interface IChannelDescriptionDao : IGenericDao<DBChannelDescription, int>
    {
        /// <summary>
        /// Queries the channel descriptions of a device
        /// </summary>
        /// <param name="DeviceID">ID of the device</param>
        /// <returns></returns>
        IList<DBChannelDescription> QueryChannelDesc(int DeviceID);
    }
}
