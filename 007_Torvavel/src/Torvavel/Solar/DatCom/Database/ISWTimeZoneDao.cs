namespace Torvavel.Solar.DatCom.Database
{
	/// <summary>
	/// Specific DAO for objects of type DBSWTimeZone
	/// </summary>
	public interface ISWTimeZoneDao : IGenericDao<DBSWTimeZone, int>
	{
	}
}
