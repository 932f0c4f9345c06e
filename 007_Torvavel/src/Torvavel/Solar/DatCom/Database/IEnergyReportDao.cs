/*
 * Energy report data access, plus a per-system query returning one report or null.
 */
using NHibernate;

namespace Torvavel.Solar.DatCom.Database
{
    public interface IEnergyReportDao : IGenericDao<DBEnergyReport, int>
    {
        DBEnergyReport QueryLastSendDate(int PVSystemID);

    }
}
