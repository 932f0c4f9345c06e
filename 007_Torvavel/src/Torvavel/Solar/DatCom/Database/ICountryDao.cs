namespace Torvavel.Solar.DatCom.Database
{
	/// <summary>
	/// Specific DAO for objects of type DBCountry
	/// </summary>
	public interface ICountryDao : IGenericDao<DBCountry, int>
	{
	}
}
