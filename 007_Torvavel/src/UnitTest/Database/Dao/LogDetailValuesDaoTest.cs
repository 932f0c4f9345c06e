/*
 * NUnit fixture for log detail values that opens a transaction once, builds a composite key for
 * channel 2 at a fixed log time, and rolls back at the end. Its checks depend on rows already
 * present in the database.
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
    public class LogDetailValuesDaoTest
    {
        IDaoFactory daoFactory;
        ILogDetailValuesDao Dao;

        DBLogDetailValues DBObject;
        System.Collections.Generic.IList<DBLogDetailValues> DBObjectList;
        DBLogDetailValuesID ID;

        [OneTimeSetUp()]
        public void Setup()
        {
            NHibernateSessionManager.Instance.BeginTransaction();
            daoFactory = new NHibernateDaoFactory();
            this.Dao = daoFactory.GetLogDetailValuesDao();

            // The key needs both ChannelID and LogDate, so GetById below finds a row only if one
            // exists for exactly this pair.
            ID = new DBLogDetailValuesID();
            ID.ChannelID = 2;
            ID.LogDate = new System.DateTime(2009, 12, 02, 14, 15, 0);
        }

        [Test()]
        public void TestInsert()
        {
		}

        [Test()]
        public void TestUpdate()
        {
		}

        [Test()]
        public void TestGetById()
        {
            DBObject = Dao.GetById(ID, false);
            Assert.IsNotNull(DBObject);
        }

        [Test()]
        public void TestDelete()
        {
		}

        [Test()]
        public void TestQueryDeviceWerte()
        {
		}
        [Test()]
        public void TestGetAll()
        {
		}

        [Test()]
        public void TestPerformance()
        {
            // Fetches park detail values for PV system 285 and XML channel 5 over a one-day range,
            // casts each row to DBParkDetailValues and prints its SumValue, with no assertion.
            System.Collections.IList result = Dao.QueryParkDetailValues(285,5,new DateTime(2005,7,1),new DateTime(2005,7,2));
            foreach(DBParkDetailValues water in result)
            {
                Console.WriteLine(water.SumValue);
            }
            
        }

        [OneTimeTearDown()]
        public void Dispose()
        {
            NHibernateSessionManager.Instance.RollbackTransaction();
        }
    }
}
