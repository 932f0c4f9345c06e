/*
 * Wraps a database PV system record as read-only event data for insert, delete and modify
 * notifications; only the insert variant also carries an Online string.
 */
using System;

using Torvavel.Solar.DatCom.Database;

namespace Torvavel.Solar.DatCom.SolarAccess.Classes
{
	public class PVSystemInsertedEventArgs : EventArgs
	{
		private readonly DBPVSystem m_pVSystem;
		private readonly string online; 
	
		public string Online
		{
			get { return online; }
		}
		
		
		public DBPVSystem PVSystem
		{
			get { return m_pVSystem; }
		}


		public PVSystemInsertedEventArgs( DBPVSystem m_pVSystem, string online )
		{
			this.m_pVSystem = m_pVSystem;
			this.online = online;
		}

		/// <summary>
		/// Online stays null with this constructor, so handlers reading it should allow for a
		/// missing value.
		/// </summary>
		public PVSystemInsertedEventArgs( DBPVSystem m_pVSystem )
		{
			this.m_pVSystem = m_pVSystem;
		}
	}

	/// <summary>
	/// The deleted and modified args hold just the record reference given at construction.
	/// </summary>
	public class PVSystemDeletedEventArgs : EventArgs
	{
		private readonly DBPVSystem	m_pVSystem;
				
		public DBPVSystem PVSystem
		{
			get { return m_pVSystem; }
		}


		public PVSystemDeletedEventArgs( DBPVSystem m_pVSystem )
		{
			this.m_pVSystem = m_pVSystem;
		}
	}


	public class PVSystemModifiedEventArgs : EventArgs
	{
		private readonly DBPVSystem	m_pVSystem;
				
		public DBPVSystem PVSystem
		{
			get { return m_pVSystem; }
		}


		public PVSystemModifiedEventArgs( DBPVSystem m_pVSystem )
		{
			this.m_pVSystem = m_pVSystem;
		}
	}
}
