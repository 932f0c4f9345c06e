namespace Torvavel.Solar.DatCom.Database
{
	/// <summary>
	/// Specific DAO for objects of type DBStates
	/// </summary>
	public interface IStatesDao : IGenericDao<DBStates, int>
	{
	}
}
