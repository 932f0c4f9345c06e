namespace Torvavel.Solar.DatCom.Database
{
	/// <summary>
	/// Specific DAO for objects of type DBModuleType
	/// </summary>
	public interface IModuleTypeDao : IGenericDao<DBModuleType, int>
	{
	}
}
