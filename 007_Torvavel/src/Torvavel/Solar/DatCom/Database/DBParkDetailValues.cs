/*
 * Detail-level park value that reuses the day value's date and its four-decimal rounded sum
 * unchanged.
 */
using System;

namespace Torvavel.Solar.DatCom.Database
{
	[Serializable()]
	public class DBParkDetailValues : DBParkDayValues
	{
		public DBParkDetailValues(DateTime logDate, double sumValue) : base(logDate, sumValue) { }
	}
}
