/*
 * Serializable module type record keyed by an int ID, with a name and a description. Description
 * reads and writes the m_Descripton field directly.
 */
using System;

namespace Torvavel.Solar.DatCom.Database
{
	/// <summary>
	/// Description of DBModuleType.
	/// </summary>
	[Serializable()]
	public class DBModuleType : DomainObject<int>
	{
		private string m_Name;
		private string m_Descripton;
		
		/// <summary>
		/// 
		/// </summary>
		public string Name {
			get { return m_Name; }
			set { m_Name = value; }
		}
		
		/// <summary>
		/// 
		/// </summary>
		public string Description {
			get { return m_Descripton; }
			set { m_Descripton = value; }
		}
		
	}
}
