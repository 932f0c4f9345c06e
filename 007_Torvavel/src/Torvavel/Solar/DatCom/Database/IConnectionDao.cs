namespace Torvavel.Solar.DatCom.Database
{
	/// <summary>
	/// Specific DAO for objects of type DBConnection
	/// </summary>
	public interface IConnectionDao : IGenericDao<DBConnection, int>
	{
	}
}
