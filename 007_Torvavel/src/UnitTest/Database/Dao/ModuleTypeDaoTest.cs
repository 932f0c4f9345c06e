/*
 * Read-only NUnit fixture for the module type DAO. Setup opens a transaction and gets the DAO from
 * the NHibernate factory, two tests read by ID and list all rows, and teardown rolls back.
 */
using NUnit.Framework;
using Torvavel.Solar.DatCom.Database;
namespace UnitTest.Database.Dao
{
	/// <summary>
	/// This is an NUnit testfixture to test the database mapping of 
	/// module type objects.
	/// </summary>
	[TestFixture()]
    [Category("Database Tests")]
	public class ModuleTypeDaoTest
	{
		IDaoFactory daoFactory;
		IModuleTypeDao Dao;
		DBModuleType DBObject;
		System.Collections.Generic.IList<DBModuleType> DBObjectList;

		[OneTimeSetUp()]
		public void Setup()
		{
			NHibernateSessionManager.Instance.BeginTransaction();
			daoFactory = new NHibernateDaoFactory();
			Dao = daoFactory.GetModuleTypeDao();
		}

		[Test()]
		public void TestGetById()
		{
			// Relies on a module type with ID 1 already existing in the database.
			DBObject = Dao.GetById(1, false);
			Assert.AreEqual(1, DBObject.ID);
		}

		[Test()]
		public void TestGetAll()
		{
			DBObjectList = Dao.GetAll();
			Assert.IsNotNull(DBObjectList);
		}

		[OneTimeTearDown]
		public void Dispose()
		{
			NHibernateSessionManager.Instance.RollbackTransaction();
		}
	}
}
