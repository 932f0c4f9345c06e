/*
 * Declares role node lookups: one node for a user and PV system pair, and a list by a user ID.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Torvavel.Solar.DatCom.Database
{
	public interface IRoleNodeDao : IGenericDao<DBRoleNode, Int32>
	{
		DBRoleNode GetByUserPVSystem(int UserID, int PVSystemID);

      IList<DBRoleNode> GetByParent(int UserID);
	}
}
