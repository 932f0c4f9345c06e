/*
 * Energy comparison data access, adding a lookup by device and log date.
 */
using System;
using NHibernate;

namespace Torvavel.Solar.DatCom.Database
{
    public interface IEnergyComparisonDao : IGenericDao<DBEnergyComparison, int>
    {
        DBEnergyComparison GetByDeviceDate(int DeviceID, DateTime LogDate);
    }
}
