/*
 * Runs a create, update, read, compare-and-update, delete cycle against the year log values DAO
 * for one fixed composite key, committing after each write so that the next ordered test finds the
 * stored row. TestNotFoundException has no Order, so NUnit runs it after the ordered tests. It
 * looks up a key for channel 0 in 2101 and expects GetById to throw rather than return null.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using NUnit.Framework;

namespace Torvavel.Solar.DatCom.Database.UnitTest
{
	[TestFixture, Category("Database Tests")]
    public class LogYearTest
	{
		private IDaoFactory daoFactory = null;
		private ILogYearValuesDao Dao = null;

		private DBLogYearValues DBObject;
		private IList<DBLogYearValues> DBObjectList;
		private DBLogYearValuesID ID;

		[OneTimeSetUp]
        public void Setup()
        {
			NHibernateSessionManager.Instance.BeginTransaction();
            daoFactory = new NHibernateDaoFactory();
            Dao = daoFactory.GetLogYearValuesDao();
            // The ID points to a far-future row for channel 9999, so it does not collide with real
            // data. The tests depend on each other and run in their Order, TestInsert first.
            ID = new DBLogYearValuesID();
            ID.ChannelID = 9999;
            ID.LogDate = new DateTime(2100, 1, 1, 0, 0, 0);
		}

		[Test, Order(1)]
		public void TestInsert()
		{
			DBLogYearValues DBObject = new DBLogYearValues();
			DBObject.ID = ID;
			DBObject.MaxValue = 999999.9999;
			DBObject.MinValue = 999999.9999;
			DBObject.AvgValue = 999999.9999;
			DBObject.SumValue = 999999.9999;
			Dao.Save(DBObject);
			Dao.CommitChanges();
		}

		[Test, Order(2)]
		public void TestUpdate()
		{
			DBLogYearValues DBObject = Dao.GetById(ID, false);
			DBObject.ID = ID;
			DBObject.MaxValue = 899999.9998;
			DBObject.MinValue = 899999.9998;
			DBObject.AvgValue = 899999.9998;
			DBObject.SumValue = 899999.9998;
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
		public void TestNotFoundException()
		{
			DBLogYearValuesID ID = new DBLogYearValuesID();
			ID.LogDate = new DateTime(2101, 1, 1);
			ID.ChannelID = 0;
			// The lambda assigns to the DBObject field. The assertion passes only if GetById
			// throws exactly NotFoundException, not a subtype or any other exception.
			Assert.Throws<NotFoundException>(() => DBObject = Dao.GetById(ID, false));
		}
		
		[Test, Order(4)]
		public void TestEqualAndUpdate()
		{
			DBLogYearValues OrigDBObject = Dao.GetById(ID, false);
			DBLogYearValues DBObject = new DBLogYearValues();
			DBObject.ID = ID;
			DBObject.MaxValue = 799999.9997;
			DBObject.MinValue = 799999.9997;
			DBObject.AvgValue = 799999.9997;
			DBObject.SumValue = 799999.9997;
			// Only when the loaded row differs from the new object is the loaded instance evicted
			// and the new one updated. Evicting first keeps the session from holding two instances
			// with the same key, which NHibernate rejects with NonUniqueObjectException.
			if (OrigDBObject.Equals(DBObject) == false)
			{
				Dao.Evict(OrigDBObject);
				Dao.Update(DBObject);
			}
			Dao.CommitChanges();
		}

		[Test, Order(5)]
		public void TestDelete()
		{
			DBLogYearValues DBObject = Dao.GetById(ID, false);
			Dao.Delete(DBObject);
			Dao.CommitChanges();
		}
	}
}
