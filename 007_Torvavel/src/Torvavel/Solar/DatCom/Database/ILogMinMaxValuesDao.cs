namespace Torvavel.Solar.DatCom.Database
{
	/// <summary>
	/// Specific DAO for objects of type DBLogMinMaxValues
	/// </summary>
	public interface ILogMinMaxValuesDao : IGenericDao<DBLogMinMaxValues, int>
	{
	}
}
