/*
 * GetByName throws this when several users share a login, passing the match count.
 */
using System;

namespace Torvavel.Solar.DatCom.Database
{
	public class NotUniqueException : Exception
	{
		public NotUniqueException(string message)
			: base(message)
		{
		}
	}
}
