namespace Torvavel.Solar.DatCom.Database
{
	/// <summary>
	/// Summary Description for AutoDownloadNHibernate.
	/// </summary>
	public class AutoDownloadNHibernate : GenericNHibernateDao<DBAutoDownload, int>, IAutoDownloadDao
	{
	}
}
