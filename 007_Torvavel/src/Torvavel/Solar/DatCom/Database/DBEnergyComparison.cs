/*
 * Holds one energy comparison record keyed by an int ID: the device and import it belongs to, a
 * log date and message, the energy value with its unit and unit factor IDs, and a mean value and
 * deviation. Every property is a plain getter and setter over its field, so the class does no
 * checking or computation of its own.
 */
using System;

using Torvavel.Solar.DatCom.Utils;

namespace Torvavel.Solar.DatCom.Database
{
	/// <summary>
	/// Description of DBEnergyComparison.
	/// </summary>
	public class DBEnergyComparison : DomainObject<int>
	{
		private DBDevice m_Device;
		private DBImport m_Import;
		private DateTime m_LogDate;
		private string m_Message;
		/// <summary>
		/// The three sent timestamps start at Globals.DBNULL rather than DateTime's default, so a
		/// new record carries that marker until a send time is set.
		/// </summary>
		private DateTime m_EMailSent = Globals.DBNULL;
		private DateTime m_FaxSent = Globals.DBNULL;
		private DateTime m_SMSSent = Globals.DBNULL;
		private double m_Energy;
		private string m_EngergyUnitID;
		private string m_EngergyUnitFactorID;
		private double m_MeanValue;
		private double m_Deviation;

		public DBDevice Device
		{
			get { return m_Device; }
			set { m_Device = value; }
		}
		
		public DBImport Import
		{
			get { return m_Import; }
			set { m_Import = value; }
		}
		
		public DateTime LogDate
		{
			get { return m_LogDate; }
			set { m_LogDate = value; }
		}
		
		public string Message
		{
			get { return m_Message; }
			set { m_Message = value; }
		}
		
		public DateTime EMailSent
		{
			get { return m_EMailSent; }
			set { m_EMailSent = value; }
		}
		
		public DateTime FaxSent
		{
			get { return m_FaxSent; }
			set { m_FaxSent = value; }
		}
		
		public DateTime SMSSent
		{
			get { return m_SMSSent; }
			set { m_SMSSent = value; }
		}
		
		public double Energy
		{
			get { return m_Energy; }
			set { m_Energy = value; }
		}
		
		public string EngergyUnitID
		{
			get { return m_EngergyUnitID; }
			set { m_EngergyUnitID = value; }
		}
		
		public string EngergyUnitFactorID
		{
			get { return m_EngergyUnitFactorID; }
			set { m_EngergyUnitFactorID = value; }
		}
		
		public double MeanValue
		{
			get { return m_MeanValue; }
			set { m_MeanValue = value; }
		}
		
		public double Deviation
		{
			get { return m_Deviation; }
			set { m_Deviation = value; }
		}
	}
}
