/*
 * Database tests for the channel description DAO that share one session transaction: OneTimeSetUp
 * begins it and OneTimeTearDown rolls it back. Reads run against existing rows, and uncommitted
 * work is undone at the end. The tests look up ID 134, load all rows, and filter by device, unit
 * and channel through GetByConstraint, tracing the matching names.
 */
using System.Collections;
using System.Diagnostics;
using System.Collections.Generic;

using NUnit.Framework;

namespace UnitTest.Database.Dao
{
	[Category("Database Tests")]
    [TestFixture]
	public class ChannelDescriptionTest
	{
		private Torvavel.Solar.DatCom.Database.IDaoFactory daoFactory = null;
		private Torvavel.Solar.DatCom.Database.IChannelDescriptionDao Dao = null;
		private Torvavel.Solar.DatCom.Database.DBChannelDescription DBObject;
		private IList<Torvavel.Solar.DatCom.Database.DBChannelDescription> DBObjectList;
		private Torvavel.Solar.DatCom.Database.DBChannelDescriptionID ID = new Torvavel.Solar.DatCom.Database.DBChannelDescriptionID();

		[OneTimeSetUp]
		public void Setup()
		{
			Torvavel.Solar.DatCom.Database.NHibernateSessionManager.Instance.BeginTransaction();
			daoFactory = new Torvavel.Solar.DatCom.Database.NHibernateDaoFactory();
			Dao = daoFactory.GetChannelDescriptionDao();
			Trace.Listeners.Add(new ConsoleTraceListener());
		}

		[Test]
		public void TestGetById()
		{
			DBObject = Dao.GetById(134, false);
			Assert.AreEqual(134, DBObject.ID);
		}

		[Test]
		public void TestGetAll()
		{
			DBObjectList = Dao.GetAll();
			Assert.IsNotNull(DBObjectList);
		}
		
		[Test]
		[Ignore("Commits to the shared database; run only against a disposable copy.")]
		public void Insert()
		{
			Torvavel.Solar.DatCom.Database.DBPVSystem pv = daoFactory.GetPVSystemDao().GetById(232, false);
			// Renames every channel description of the system's first device, then saves through
			// the PV system DAO rather than this fixture's Dao, and commits. It fails if system
			// 232 has no devices.
			IList chD = pv.Devices[0].ChannelDescriptions;
			foreach (Torvavel.Solar.DatCom.Database.DBChannelDescription cds in chD)
			{
				cds.Name = "Irgen";
			}
			daoFactory.GetPVSystemDao().SaveOrUpdate(pv);
			daoFactory.GetPVSystemDao().CommitChanges();
		}
		
		
		[Test]
		public void TestGetCriteria()
		{
			// The three parameters become equality criteria for device ID 1181, unit ID "1B" and
			// channel ID 342. The assertion only checks that a list came back, so an empty result
			// still passes.
			DBObjectList = Dao.GetByConstraint(
                new Torvavel.Solar.DatCom.Database.QueryParameter("Device.ID", 1181, Torvavel.Solar.DatCom.Database.QueryParameterType.Equal),
                new Torvavel.Solar.DatCom.Database.QueryParameter("UnitID", "1B", Torvavel.Solar.DatCom.Database.QueryParameterType.Equal),
                new Torvavel.Solar.DatCom.Database.QueryParameter("ChannelID", 342, Torvavel.Solar.DatCom.Database.QueryParameterType.Equal)
            );
			foreach (Torvavel.Solar.DatCom.Database.DBChannelDescription ch in DBObjectList)
			{
				Trace.WriteLine(ch.Name + " " + ch.ID);
			}
			Assert.IsNotNull(DBObjectList);
		}
		
		[OneTimeTearDown]
		public void Dispose()
		{
			Torvavel.Solar.DatCom.Database.NHibernateSessionManager.Instance.RollbackTransaction();
		}		
	}
}
