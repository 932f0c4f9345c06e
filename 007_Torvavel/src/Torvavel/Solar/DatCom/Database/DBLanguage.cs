/*
 * Serializable language record keyed by an int ID, holding a display name and a localisation
 * string behind plain getters and setters, with no checks.
 */
using System;

namespace Torvavel.Solar.DatCom.Database
{
	/// <summary>
	/// Description of DBLanguage.
	/// </summary>
	[Serializable()]
	public class DBLanguage : DomainObject<int>
	{
		private string m_Name;
		private string m_Localisation;
		
		/// <summary>
		/// 
		/// </summary>
		public string Localisation {
			get { return m_Localisation; }
			set { m_Localisation = value; }
		}
		
		/// <summary>
		/// 
		/// </summary>
		public string Name {
			get { return m_Name; }
			set { m_Name = value; }
		}
	}
}
