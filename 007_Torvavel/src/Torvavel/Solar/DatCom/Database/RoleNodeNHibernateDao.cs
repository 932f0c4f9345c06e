/*
 * Looks up role nodes through named queries on the inherited session, either the single node for a
 * user and PV system or all nodes matched by a user ID.
 */
using NHibernate.Criterion;
using System.Collections;

namespace Torvavel.Solar.DatCom.Database
{
    public class RoleNodeNHibernateDao : GenericNHibernateDao<DBRoleNode, int>, IRoleNodeDao
    {
        /// <summary>
        /// gets a roleNode by UserID and PVSystemID
        /// </summary>
        public DBRoleNode GetByUserPVSystem(int UserID, int PVSystemID)
        {
            NHibernate.IQuery q = session.GetNamedQuery("DBUserRoleSystem.ByUserSystem");

            q.SetParameter("UserID", UserID);
            q.SetParameter("PVSystemID", PVSystemID);

            IList result = q.List();
            // Exactly one row is expected: two or more throw NotUniqueException and none throws
            // NotFoundException, so callers never get null.
            if (result.Count > 1)
            {
                throw new NotUniqueException("not Unique UID:" + UserID + " PVSID:" + PVSystemID);
            }
            if (result.Count > 0)
            {
                return (DBRoleNode)result[0];
            }
            else
            {
                throw new NotFoundException("not found: UID:" + UserID + " PVSID:" + PVSystemID);
            }
        }

        /// <summary>
        /// gets the roleNodes below a certain roleNodeparams
        /// </summary>
        public System.Collections.Generic.IList<DBRoleNode> GetByParent(int UserID)
        {
            // Unlike GetByUserPVSystem, any number of rows is accepted here and handed to the base
            // class converter; only the UserID argument is bound.
            NHibernate.IQuery q = session.GetNamedQuery("DBRoleNode.ByParent");

            q.SetParameter("UserID", UserID);

            IList result = q.List();

            return base.ConvertToGenericList(result);
        }
    }
}
