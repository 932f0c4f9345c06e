/*
 * Declares user lookups by login alone, by login with password and by login with a loginSID value.
 * It also declares a login uniqueness check that takes an ID, and a query for the users under a
 * parent user.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Torvavel.Solar.DatCom.Database
{
   public interface IUserDao : IGenericDao<DBUser, Int32>
   {
      DBUser GetByName(string login);

      DBUser GetByNamePassword(string login, string lassword);

      DBUser GetByLoginSID(string login, string loginSID);

		bool IsLoginUnique(string login, int ID); 

      IList<DBUser> GetDependendUsers(int ParentUserID);
   }
}
