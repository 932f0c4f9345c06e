#define HMAC
using System;
using System.Collections.Generic;
using System.Diagnostics;
using NUnit.Framework;

namespace Torvavel.Solar.DatCom.Database.UnitTest
{
    [TestFixture]
    [Category("Database Tests")]
#if HMAC
    public class ThreeDaysDetailTest
    {
        // Declare an instance of the class to test
        private IDaoFactory daoFactory;
        private IThreeDaysDetailDao Dao;
        private DBThreeDaysDetail DBObject;
        private IList<DBThreeDaysDetail> DBObjectList;

        [OneTimeSetUp]
        public void Setup()
        {
            NHibernateSessionManager.Instance.BeginTransaction();
            daoFactory = new NHibernateDaoFactory();

            Dao = daoFactory.GetThreeDaysDetailDao();

            // Output to the Console
            Trace.Listeners.Add(new ConsoleTraceListener());
        }

        [Test]
        public void TestGetById()
        {
            DBObject = Dao.GetById(1, false);
            Console.WriteLine(DBObject.SumValue);
        }
        [Test]
        public void TestGetByPVSystemID()
        {
            daoFactory.GetPVSystemDao().GetById(285, false);
            DateTime endDate = DateTime.Now;
            DateTime yesterday = new DateTime(endDate.Year, DateTime.Now.Month, DateTime.Now.Day);
            DateTime threeDaysAgo = yesterday.AddDays(-3);
            List<ChartValuesObject> values = Dao.QueryPVSystemThreeDayValues(146,threeDaysAgo,yesterday);
            Console.WriteLine(values.Count);
            foreach (ChartValuesObject entry in values)
            {
                Console.WriteLine(entry.LogDate + ": " + entry.YValue);
            }
        }

    }
#endif
}
