/*
 * Serializable currency record keyed by an int ID, holding a name and a code as plain settable
 * strings.
 */
using System;


namespace Torvavel.Solar.DatCom.Database
{
	[Serializable()]
	public class DBCurrency : DomainObject<int>
	{
		private string m_Name;
		private string m_Code;
		
		public string Name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}
		
		public string Code
		{
			get { return m_Code; }
			set { m_Code = value; }
		}
	}
}
