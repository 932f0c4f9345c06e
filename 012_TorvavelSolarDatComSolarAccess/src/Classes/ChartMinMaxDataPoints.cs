using System;
using Torvavel.Solar.DatCom.Resource;
using Torvavel.Solar.DatCom.Utils;

namespace Torvavel.Solar.DatCom.SolarAccess.Classes
{
	/// <summary>
	/// The day's highest and lowest value of a channel whose chart shows the day's average
	/// (DrawChannelObject); ChartStuff appends them to the tooltip of the day's point (MaxDate).
	/// </summary>
	public class ChartMinMaxDataPoints
	{
		private readonly double maxVal;
		private readonly double minVal;
		private readonly DateTime maxDate;

		public ChartMinMaxDataPoints(double maxVal, double minVal, DateTime maxDate)
		{
			this.maxVal = maxVal;
			this.minVal = minVal;
			this.maxDate = maxDate;
		}

		/// <summary>
		/// The day (log date) of the values.
		/// </summary>
		public DateTime MaxDate
		{
			get { return maxDate; }
		}

		/// <summary>
		/// The tooltip lines with the maximum and the minimum in the given unit.
		/// </summary>
		public string StrMinMaxDatas(DataUnit unit)
		{
			string unitName = unit == null ? "" : unit.Name;
			return string.Format("\n{0}: {1} {2}\n{3}: {4} {2}",
				ResourceText.GetString("Maximum"), Math.Round(maxVal, 2), unitName,
				ResourceText.GetString("Minimum"), Math.Round(minVal, 2));
		}
	}
}
