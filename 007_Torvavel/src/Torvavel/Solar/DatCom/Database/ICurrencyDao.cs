namespace Torvavel.Solar.DatCom.Database
{
	/// <summary>
	/// Specific DAO for objects of type DBCurrency
	/// </summary>
	public interface ICurrencyDao : IGenericDao<DBCurrency, int>
	{
	}
}
