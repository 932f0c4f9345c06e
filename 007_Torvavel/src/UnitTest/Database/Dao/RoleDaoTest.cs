/*
 * NUnit fixture for the role DAO that reads role 1 and all roles inside a single transaction,
 * opened in setup and rolled back in teardown.
 */
using NUnit.Framework;
using NHibernate;
using Torvavel.Solar.DatCom.Utils;
using Torvavel.Solar.DatCom.Database;

namespace UnitTest.Database.Dao
{
    [TestFixture()]
    [Category("Database Tests")] 
    public class RoleDaoTest
    {
        IDaoFactory daoFactory;
        IRoleDao Dao;

        DBRole DBObject;
        System.Collections.Generic.IList<DBRole> DBObjectList;

        [OneTimeSetUp()]
        public void Setup()
        {
            NHibernateSessionManager.Instance.BeginTransaction();
            daoFactory = new NHibernateDaoFactory();
            this.Dao = daoFactory.GetRoleDao();
        }

        [Test()]
        public void TestGetById()
        {
            DBObject = Dao.GetById(1, false);
            // Depends on a role with ID 1 existing in the database.
            Assert.AreEqual(1, DBObject.ID);
        }

		[Test()]
        public void TestGetAll()
        {
            DBObjectList = Dao.GetAll();
            // Checks only that the result is not null; its contents are not inspected.
            Assert.IsNotNull(DBObjectList);
        }

        [OneTimeTearDown()]
        public void Dispose()
        {
            NHibernateSessionManager.Instance.RollbackTransaction();
        }
    }
}
