/*
 * Runs connection DAO lookups inside one transaction that opens before any test and rolls back
 * after all of them. The tests therefore depend on a database that already holds a connection with
 * ID 1.
 */
using NUnit.Framework;
using System.Collections.Generic;
using Torvavel.Solar.DatCom.Database;

namespace UnitTest.Database.Dao
{
	[TestFixture]
	[Category("Database Tests")]
	public class ConnectionDaoTest
	{
		
		private IDaoFactory daoFactory;
		private IConnectionDao Dao;
		private DBConnection DBObject;
		private IList<DBConnection> DBObjectList;
		
		[OneTimeSetUp]
		public void Setup()
		{
			NHibernateSessionManager.Instance.BeginTransaction();
			daoFactory = new NHibernateDaoFactory();
			Dao = daoFactory.GetConnectionDao();
		}
		
		
		[Test]
		public void TestGetById()
		{
			DBObject = Dao.GetById(1, false);
			Assert.AreEqual(1, DBObject.ID);
		}
		
		[Test]
		public void TestGetAll()
		{
			DBObjectList = Dao.GetAll();
			// Only checks that a list comes back; an empty table still passes.
			Assert.IsNotNull(DBObjectList);
		}
		
		[OneTimeTearDown]
		public void Dispose()
		{
			NHibernateSessionManager.Instance.RollbackTransaction();
		}
	}
}
