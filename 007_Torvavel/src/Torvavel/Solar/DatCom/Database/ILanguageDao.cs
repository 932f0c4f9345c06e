namespace Torvavel.Solar.DatCom.Database
{
	/// <summary>
	/// Specific DAO for objects of type DBLanguage
	/// </summary>
	public interface ILanguageDao : IGenericDao<DBLanguage, int>
	{
	}
}
