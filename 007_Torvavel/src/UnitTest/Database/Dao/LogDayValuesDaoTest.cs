/*
 * Tests the log-day-values DAO against the database inside one transaction that Setup opens before
 * any test and Dispose rolls back after the last. The tests with an Order share the field ID and
 * work on one row in turn: insert it, update it, read it, then delete it. NUnit runs ordered tests
 * before unordered ones, so the remaining tests run after that row is gone and use other channels,
 * dates and ranges.
 */
using System;
using System.Collections;
using System.Diagnostics;
using NUnit.Framework;
using System.Collections.Generic;
using Torvavel.Solar.DatCom.Database;

namespace UnitTest.Database.Dao
{
	[TestFixture]
	[Category("Database Tests")]
	public class LogDayValuesDaoTest
	{
		private IDaoFactory daoFactory;
		private ILogDayValuesDao Dao;
		private DBLogDayValues DBObject;
		private IList<DBLogDayValues> DBObjectList;
		/// <summary>
		/// Key of the single row that the ordered tests create, change, read and remove.
		/// </summary>
		private DBLogDayValuesID ID;
		
		[OneTimeSetUp]
		public void Setup()
		{
			// This transaction spans every test, including their CommitChanges calls, until
			// Dispose rolls it back.
			NHibernateSessionManager.Instance.BeginTransaction();
			daoFactory = new NHibernateDaoFactory();
			Dao = daoFactory.GetLogDayValuesDao();
			Trace.Listeners.Add(new ConsoleTraceListener());
			ID = new DBLogDayValuesID();
			ID.ChannelID = 0;
			ID.LogDate = new DateTime(2009, 11, 14, 0, 0, 0);
		}

		[Test, Order(1)]
		public void TestInsert()
		{
			DBLogDayValues DBObject = new DBLogDayValues();
			DBObject.ID = ID;
			Dao.Save(DBObject);
			Dao.CommitChanges();
		}

		[Test, Order(2)]
		public void TestUpdate()
		{
			// Loads the row that TestInsert saved, so this test depends on running second.
			DBLogDayValues DBObject = Dao.GetById(ID, false);
			DBObject.ID = ID;
			DBObject.MinValue = 2;
			DBObject.AvgValue = 51;
			DBObject.SumValue = 500;
			Dao.Update(DBObject);
			Dao.CommitChanges();
		}

		[Test, Order(3)]
		public void TestGetById()
		{
			DBObject = Dao.GetById(ID, false);
			Assert.IsNotNull(DBObject);
		}

		[Test]
		public void TestGetMaxValueNotFound()
		{
			// Channel 99 has no rows, and for that case the query is expected to return -1.
			Assert.AreEqual(-1, Dao.QueryMaxValue(99));
		}
		
		[Test]
		public void TestGetMaxValue()
		{
			double d = Dao.QueryMaxValue(1);
			Assert.IsNotNull(d);
		}
		
		[Test]
		public void QueryParkDayValues()
		{
			IList list = Dao.QueryParkDayValues(1, 0, new DateTime(2008, 5, 19), new DateTime(2008, 5, 19));
			foreach (DBParkDayValues g in list)
				Trace.WriteLine(g.LogDate + " " + g.SumValue);
			Assert.IsNotNull(list.Count);
		}
		
		[Test]
		public void QueryParkMaxValues()
		{
		}
		
		[Test]
		public void TestNotFoundException()
		{
			DBLogDayValuesID ID = new DBLogDayValuesID();
			ID.LogDate = new DateTime(2006, 11, 16);
			ID.ChannelID = 99;
			// This local ID hides the field. No row is expected under channel 99, so GetById must
			// throw NotFoundException.
			Assert.Throws<NotFoundException>(() => DBObject = Dao.GetById(ID, false));
		}

		[Test]
		public void TestEqualAndUpdate()
		{
			DBLogDayValuesID ID = new DBLogDayValuesID();
			ID.LogDate = new DateTime(2006, 11, 16);
			ID.ChannelID = 0;
			DBLogDayValues DBObject = Dao.GetById(ID, false);
			DBLogDayValues DBObject2 = new DBLogDayValues();
			DBObject2.ID = ID;
			DBObject2.MaxValue = 100;
			DBObject2.MinValue = 100;
			DBObject2.AvgValue = 100;
			DBObject2.SumValue = 100;
			if (!DBObject.Equals(DBObject2))
			{
				// The loaded instance is evicted before DBObject2 is updated, so the session does
				// not hold two objects under the same key.
				Dao.Evict(DBObject);
				Dao.Update(DBObject2);
			}
			Dao.CommitChanges();
		}

		[Test, Order(4)]
		public void TestDelete()
		{
			// Runs last of the ordered tests and removes the row that TestInsert created.
			DBLogDayValues DBObject = Dao.GetById(ID, false);
			Dao.Delete(DBObject);
			Dao.CommitChanges();
		}

		[Test]
		public void TestQueryDeviceWerte()
		{
			IList<DBLogDayValues> logValues = Dao.QueryDeviceWerte(1, new DateTime(2006, 5, 6), new DateTime(2006, 5, 10));
			Assert.IsNotNull(logValues);
		}

		[Test]
		public void TestGetAll()
		{
			DBObjectList = Dao.GetAll();
			Assert.IsNotNull(DBObjectList);
		}

		[OneTimeTearDown]
		public void Dispose()
		{
			// Rolls back the transaction opened in Setup once all tests have run.
			NHibernateSessionManager.Instance.RollbackTransaction();
		}
	}
}
