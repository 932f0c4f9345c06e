/*
 * Runs the named query DBThreeDaysDetail.queryPVSystemThreeDayValues for one PV system and date
 * range on the DAO's session. Each result is copied into a typed list of ChartValuesObject.
 */
using System;
using System.Collections.Generic;

namespace Torvavel.Solar.DatCom.Database
{
	/// <summary>
	/// Description of ThreeDaysValuesNHibernate.
	/// </summary>
	public class ThreeDaysDetailNHibernate : GenericNHibernateDao<DBThreeDaysDetail, System.Int32>, IThreeDaysDetailDao
	{
		public List<ChartValuesObject> QueryPVSystemThreeDayValues(int PVSystemID, DateTime LogStart, DateTime LogEnd)
		{
			NHibernate.IQuery sqlQuery = session.GetNamedQuery("DBThreeDaysDetail.queryPVSystemThreeDayValues");
			sqlQuery.SetParameter("PVSystemID", PVSystemID);
			sqlQuery.SetParameter("logDatumStart", LogStart);
			sqlQuery.SetParameter("logDatumEnde", LogEnd);
			List<ChartValuesObject> List_ChartValues = new List<ChartValuesObject>();
			// Each row is cast to ChartValuesObject as it is enumerated, so a row of another type
			// throws InvalidCastException.
			foreach (ChartValuesObject ChartValue in sqlQuery.List())
			{
				List_ChartValues.Add(ChartValue);
			}
			return List_ChartValues;
		}
	}
}
