/*
 * NUnit fixture that runs country DAO calls against a live database inside one transaction, opened
 * before all tests and rolled back after them. The tests rely on existing countries with IDs 1 and
 * 236.
 */
using System;

using NUnit.Framework;
using NHibernate;
using Torvavel.Solar.DatCom.Utils;
using Torvavel.Solar.DatCom.Database;

namespace UnitTest.Database.Dao
{
    [TestFixture()]
    [Category("Database Tests")] 
    public class CountryDaoTest
    {
        IDaoFactory daoFactory;
        ICountryDao Dao;

        DBCountry DBObject;
        System.Collections.Generic.IList<DBCountry> DBObjectList;

        [OneTimeSetUp()]
        public void Setup()
        {
            NHibernateSessionManager.Instance.BeginTransaction();
            daoFactory = new NHibernateDaoFactory();
            this.Dao = daoFactory.GetCountryDao();

            // Routes Trace output to the console so diagnostic writes appear in the test log.
            System.Diagnostics.Trace.Listeners.Add(new System.Diagnostics.ConsoleTraceListener());
        }

        [Test()]
        public void TestGetById()
        {
            DBObject = Dao.GetById(1, false);
            Assert.AreEqual(1, DBObject.ID);
        }

        [Test()]
        public void TestGetStates()
        {
            DBObject = Dao.GetById(1, false);
            System.Collections.IList s = DBObject.States;
            // Country 1 must have no states and country 236 at least one, so these assertions
            // depend on the database contents.
            Assert.AreEqual(0, s.Count);

            DBObject = Dao.GetById(236, false);
            System.Collections.IList gerlist = DBObject.States;
            Assert.Greater(gerlist.Count, 0);
        }

        [Test()]
        public void TestGetAll()
        {
            // Only prints the names in ascending order; nothing is asserted, so the test fails
            // only if the query throws.
            DBObjectList = Dao.GetOrderedBy("Name", OrderBy.ASC);
            foreach (DBCountry c in DBObjectList)
            {
                System.Console.WriteLine(c.Name);
            }
        }

        [OneTimeTearDown()]
        public void Dispose()
        {
            // Rolling back discards anything done in the fixture's transaction.
            NHibernateSessionManager.Instance.RollbackTransaction();
        }
    }
}
