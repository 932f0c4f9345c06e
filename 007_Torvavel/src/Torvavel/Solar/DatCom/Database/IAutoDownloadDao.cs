namespace Torvavel.Solar.DatCom.Database
{
	/// <summary>
	/// Specific DAO for objects of type DBAutoDownload
	/// </summary>
	public interface IAutoDownloadDao : IGenericDao<DBAutoDownload, int>
	{
	}
}
