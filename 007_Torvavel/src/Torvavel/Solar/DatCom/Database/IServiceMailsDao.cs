namespace Torvavel.Solar.DatCom.Database
{
	/// <summary>
	/// Specific DAO for objects of type DBServiceMails
	/// </summary>
	public interface IServiceMailsDao : IGenericDao<DBServiceMails, int>
	{
	}
}
