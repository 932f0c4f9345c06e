/*
 * Declares queries for one device's logged errors, either within a start and end time or over all
 * time.
 */
using System;
using System.Collections.Generic;

namespace Torvavel.Solar.DatCom.Database
{
	public interface ILogErrorDao : IGenericDao<DBLogError, DBLogErrorID>
	{
		IList<DBLogError> QueryDeviceWerte(int DeviceID, DateTime LogStart, DateTime LogEnd);
		IList<DBLogError> QueryDeviceErrors(int DeviceID);
	}
}
