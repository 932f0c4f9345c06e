/*
 * UserNHibernate.GetByName throws this when no user has the login.
 */
using System;

namespace Torvavel.Solar.DatCom.Database
{
	public class NotFoundException : Exception
	{
		public NotFoundException(string message)
			: base(message)
		{
		}
	}
}
