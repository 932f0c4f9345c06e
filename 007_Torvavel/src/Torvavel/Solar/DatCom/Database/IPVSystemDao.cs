/*
 * Declares PV system lookups by owning user and by datalogger ID string, plus fetching a system's
 * last import record.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Torvavel.Solar.DatCom.Database
{
	public interface IPVSystemDao : IGenericDao<DBPVSystem, Int32>
	{
		IList<DBPVSystem> GetPVSystemsFromUser(Int32 UserID);
		DBPVSystem GetByDataloggerID(string DataloggerID);
		DBImport GetLastDownload(int PVSystemID);
	}
}
