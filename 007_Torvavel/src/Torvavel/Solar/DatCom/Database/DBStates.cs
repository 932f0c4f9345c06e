/*
 * Serializable state record keyed by an int ID, holding a name, a code and a reference to its
 * DBCountry behind plain accessors.
 */
using System;


namespace Torvavel.Solar.DatCom.Database
{
	[Serializable()]
	public class DBStates : DomainObject<int>
	{
		private string m_Name;
		private string m_Code;
		private DBCountry m_Country;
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
		public DBCountry Country
		{
			get { return m_Country; }
			set { m_Country = value; }
		}
	}
}
