namespace Torvavel.Solar.DatCom.Database
{
	/// <summary>
	/// Specific DAO for objects of type DBImport
	/// </summary>
	public interface IImportDao : IGenericDao<DBImport, int>
	{
	}
}
