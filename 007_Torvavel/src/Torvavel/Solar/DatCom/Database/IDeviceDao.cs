namespace Torvavel.Solar.DatCom.Database
{
	/// <summary>
	/// Specific DAO for objects of type DBDevice
	/// </summary>
	public interface IDeviceDao : IGenericDao<DBDevice, int>
	{
	}
}
