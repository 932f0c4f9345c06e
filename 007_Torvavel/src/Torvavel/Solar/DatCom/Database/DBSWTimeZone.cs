/*
 * Maps a stored time zone record with a name, an integer offset and a flag for whether it is the
 * server's own time; it adds no conversion logic.
 */
using System;

namespace Torvavel.Solar.DatCom.Database
{
	/// <summary>
	/// Mapping Class to represent a time zone.
	/// </summary>
	[Serializable]
	public class DBSWTimeZone : DomainObject<int>
	{
		private string m_Name;
		private int m_Offset;
		private bool m_IsServerTime;

		#region Properties
		public string Name
		{
			get
			{
				return m_Name;
			}
			set
			{
				m_Name = value;
			}
		}

		public int Offset
		{
			get
			{
				return m_Offset;
			}
			set
			{
				m_Offset = value;
			}
		}

		public bool IsServerTime
		{
			get
			{
				return m_IsServerTime;
			}
			set
			{
				m_IsServerTime = value;
			}
		}
		#endregion
	}
}
