using System.Collections.Generic;
using NHibernate;

using Torvavel.Solar.DatCom.Database; 

using NUnit.Framework;

namespace UnitTest.Database.Dao
{
    /// <summary>
    /// Test Fixture for the CurrencyDao
    /// </summary>
    [TestFixture]
    [Category("Database Tests")]
    public class CurrencyDaoTest
    {
        // Declare an instance of the class to test

        private IDaoFactory daoFactory;
        private ICurrencyDao Dao;
        private DBCurrency DBObject;
        private IList<DBCurrency> DBObjectList;


        [OneTimeSetUp]
        public void Setup()
        {
            // One transaction spans the whole fixture and is rolled back in Dispose, so the row
            // saved by TestInsert is never kept.
            NHibernateSessionManager.Instance.BeginTransaction();
            daoFactory = new NHibernateDaoFactory();

            Dao = daoFactory.GetCurrencyDao();

        }

        [Test]
        public void TestInsert()
        {
            DBCurrency DBCur = new DBCurrency();
            DBCur.Name = "TEST_CURRENCY";
            DBCur.Code = "DE";

            Dao.Save(DBCur);
        }

        /// <summary>
        /// Test of the Get-Method by ID
        /// </summary>
        [Test]
        public void TestGetById()
        {
            // Requires a currency row with ID 1 in the test database.
            DBObject = Dao.GetById(1, false);

            Assert.AreEqual(1, DBObject.ID);
        }


        /// <summary>
        /// Test of the GetAll-Method
        /// </summary>
        [Test]
        public void TestGetAll()
        {
            //Get all DBObjects in the table into a list
            DBObjectList = Dao.GetAll();


            Assert.IsNotNull(DBObjectList);
        }


        /// <summary>
        /// Runs once after all tests of the fixture have finished.
        /// </summary>
        [OneTimeTearDown]
        public void Dispose()
        {
            // Rollback the changes to the database
            NHibernateSessionManager.Instance.RollbackTransaction();
        }

    }
}
