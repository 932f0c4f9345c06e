/*
 * Looks up one role by name using the named NHibernate query "DBRole.ByName", on the session
 * inherited from the generic DAO base.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using NHibernate;
using NHibernate.Criterion;
using NUnit.Framework;

namespace Torvavel.Solar.DatCom.Database
{

    public class RoleDaoNHibernate : GenericNHibernateDao<DBRole, int>, IRoleDao
    {

        public DBRole GetByName(string roleName)
        {
            IQuery q = session.GetNamedQuery("DBRole.ByName");
            q.SetParameter("RoleName", roleName);
            IList result = q.List();

            // Two or more matches throw, with the match count, instead of picking one.
            if (result.Count > 1)
            {
                throw new NonUniqueResultException(result.Count);
            }

            if (result.Count > 0)
            {
                return (DBRole)result[0];
            }

            // No match gives null, not an exception.
            return null;
        }
    }
}
