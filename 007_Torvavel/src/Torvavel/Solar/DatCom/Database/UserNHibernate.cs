using System;
using System.Collections;
using System.Collections.Generic;

using NHibernate;

namespace Torvavel.Solar.DatCom.Database
{
	/// <summary>
	/// Summary Description for UserNHibernate.
	/// </summary>
	public class UserNHibernate : GenericNHibernateDao<DBUser, Int32>, IUserDao
	{
		/// <summary>
		/// Checks if the given login and password is in the database.
		/// </summary>
		/// <param name="login">The login.</param>
		/// <param name="password">The password.</param>
		/// <returns>DBUser.</returns>
		public DBUser GetByNamePassword(String login, String password)
		{
			IQuery q = session.GetNamedQuery("DBUser.ByLoginPassword");
			q.SetParameter("Login", login);
			q.SetParameter("Password", password);
			IList l = q.List();
			// Several matches throw NHibernate's NonUniqueResultException. No match returns null
			// rather than throwing, so callers must check for null.
			if (l.Count > 1)
			{
				throw new NonUniqueResultException(l.Count);
			}
			else if (l.Count > 0)
			{
				return (DBUser)l[0];
			}
			return null;
		}

		/// <summary>
		/// Checks if the given loginSID is in the database
		/// </summary>
		/// <param name="login"></param>
		/// <param name="loginSID"></param>
		/// <returns></returns>
		public DBUser GetByLoginSID(String login, String loginSID)
		{
			// Same contract as GetByNamePassword: null when nothing matches,
			// NonUniqueResultException when several rows do.
			IQuery q = session.GetNamedQuery("DBUser.ByLoginSID");
			q.SetParameter("Login", login);
			q.SetParameter("LoginSID", loginSID);
			IList l = q.List();
			if (l.Count > 1)
			{
				throw new NonUniqueResultException(l.Count);
			}
			else if (l.Count > 0)
			{
				return (DBUser)l[0];
			}
			return null;
		}
		
		/// <summary>
		/// Gets the user by login.
		/// </summary>
		/// <param name="login">The login.</param>
		/// <returns>DBUser.</returns>
		public DBUser GetByName(String login)
		{
			IQuery q = session.GetNamedQuery("DBUser.ByLogin");
			q.SetParameter("Login", login);
			IList l = q.List();
			// Unlike the two lookups above, this never returns null. It throws the project's
			// NotUniqueException for duplicates and NotFoundException when the login is absent.
			if (l.Count > 1)
			{
				throw new NotUniqueException(l.Count.ToString());
			}
			else if (l.Count > 0)
			{
				return (DBUser)l[0];
			}
			throw new NotFoundException("User: " + login + " not found");
		}

		/// <summary>
		/// Checks if Login is Unique. Checks if User with this login already exists except the given userID
		/// </summary>
		/// <param name="login">Login</param>
		/// <param name="ID">ID of User</param>
		/// <returns>true if login is unique</returns>
		public Boolean IsLoginUnique(String login, Int32 ID)
		{
			// The query leaves out the user with this ID, so a user keeping their own login counts
			// as unique. Only an empty result means unique.
			IQuery q = session.GetNamedQuery("DBUser.IsLoginUnique");
			q.SetParameter("Login", login);
			q.SetParameter("ID", ID);
			IList l = q.List();
			if (l.Count == 0)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Gets all users which have been created by this CreatorID.
		/// </summary>
		/// <param name="CreatorID">The creator id.</param>
		/// <returns>List of DBUser.</returns>
		public IList<DBUser> GetDependendUsers(Int32 CreatorID)
		{
			IQuery q = session.GetNamedQuery("DBUser.ByDependendUsers");
			q.SetParameter("CreatorID", CreatorID);
			IList l = q.List();
			// Converts the untyped result to a typed list. It is empty, not null, when the creator
			// has no dependent users.
			return ConvertToGenericList(l);
		}


	}

}
