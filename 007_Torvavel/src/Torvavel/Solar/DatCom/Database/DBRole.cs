/*
 * Serializable role record keyed by an int ID, whose name starts empty rather than null.
 */
using System;

namespace Torvavel.Solar.DatCom.Database
{
	[Serializable()]
	public class DBRole : DomainObject<int>
	{
		private string m_Name = "";

		public string Name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}
	}
}
