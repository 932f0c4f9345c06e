/*
 * Declares a role lookup by name on top of the generic integer-keyed DAO.
 */
using System;

namespace Torvavel.Solar.DatCom.Database
{
	public interface IRoleDao : IGenericDao<DBRole, Int32>
	{
		DBRole GetByName(string roleName);
	}
}
