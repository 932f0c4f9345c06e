/*
 * NUnit fixture for the time zone DAO that inserts a test zone and reads existing ones, all inside
 * a transaction opened once in setup and rolled back in teardown, so the inserted row is
 * discarded.
 */
using NUnit.Framework;
using NHibernate;
using Torvavel.Solar.DatCom.Utils;
using Torvavel.Solar.DatCom.Database;

namespace UnitTest.Database.Dao
{
    [TestFixture()]
    [Category("Database Tests")] 
    public class SWTimeZoneDaoTest
    {
        IDaoFactory daoFactory;
        ISWTimeZoneDao Dao;

        DBSWTimeZone DBObject;
        System.Collections.Generic.IList<DBSWTimeZone> DBObjectList;

        [OneTimeSetUp()]
        public void Setup()
        {
            NHibernateSessionManager.Instance.BeginTransaction();
            daoFactory = new NHibernateDaoFactory();
            this.Dao = daoFactory.GetSWTimeZoneDao();
      }

        [Test()]
        public void TestInsert()
        {
            // No assertion follows the Save, so the test fails only if saving throws.
            DBSWTimeZone test = new DBSWTimeZone();
            test.Name = "TESTZONE";
            test.Offset = -120;
            test.IsServerTime = true;
            Dao.Save(test);
        }

        [Test()]
        public void TestGetById()
        {
            // Depends on a time zone with ID 1 already being in the database.
            DBObject = Dao.GetById(1, false);
            Assert.AreEqual(1, DBObject.ID);
        }

        [Test()]
        public void TestGetAll()
        {
            DBObjectList = Dao.GetAll();

            Assert.IsNotNull(DBObjectList);
        }

        [OneTimeTearDown()]
        public void Dispose()
        {
            NHibernateSessionManager.Instance.RollbackTransaction();
        }
    }
}
