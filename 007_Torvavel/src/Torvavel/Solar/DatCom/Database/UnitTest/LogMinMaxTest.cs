/*
 * Database tests around log min/max values. One-time setup opens a session transaction, builds the
 * NHibernate DAO factory and sends trace output to the console. Neither test asserts anything:
 * each passes when its lookup for ID 814 runs without throwing, and QueryMaxValue goes through the
 * detail-values DAO.
 */
using System.Collections;
using System.Diagnostics;
using System.Collections.Generic;

using NUnit.Framework;

namespace Torvavel.Solar.DatCom.Database.UnitTest
{
	[TestFixture, Category("Database Tests")]
	public class LogMinMaxTest
	{
		private IDaoFactory daoFactory = null;
		private ILogMinMaxValuesDao Dao = null;
		private DBLogMinMaxValues DBObject;
		private IList<DBLogMinMaxValues> DBObjectList;

		[OneTimeSetUp]
		public void Setup()
		{
			NHibernateSessionManager.Instance.BeginTransaction();
			daoFactory = new NHibernateDaoFactory();
			Dao = daoFactory.GetLogMinMaxValuesDao();
			Trace.Listeners.Add(new ConsoleTraceListener());
		}
		
		[Test]
		public void QueryMaxValue()
		{
			daoFactory.GetLogDetailValuesDao().QueryMaxValue(814);
		}
		
		[Test]
		public void GetID()
		{
			DBObject = Dao.GetById(814, false);
		}
	}
}
