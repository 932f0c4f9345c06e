/*
 * NUnit fixture for the device DAO that shares one transaction across all tests, rolled back at
 * the end, and reads fixed rows such as devices 3 and 1181 and PV system 231.
 */
using NUnit.Framework;
using NHibernate;
using Torvavel.Solar.DatCom.Utils;
using Torvavel.Solar.DatCom.Database;

namespace UnitTest.Database.Dao
{
    [TestFixture()]
    [Category("Database Tests")] 
    public class DeviceDaoTest
    {
        IDaoFactory daoFactory;
        IDeviceDao Dao;

        DBDevice DBObject;
        System.Collections.Generic.IList<DBDevice> DBObjectList;

        [OneTimeSetUp()]
        public void Setup()
        {
            NHibernateSessionManager.Instance.BeginTransaction();
            daoFactory = new NHibernateDaoFactory();
            this.Dao = daoFactory.GetDeviceDao();

            System.Diagnostics.Trace.Listeners.Add(new System.Diagnostics.ConsoleTraceListener());
        }
        

        [Test()]
        public void TestInsert()
        {
            // PV system 231 must exist, because the new device is attached to it before saving.
            DBPVSystem pvs = daoFactory.GetPVSystemDao().GetById(231, false);

            DBDevice d = new DBDevice();
            d.PVSystem = pvs;
            d.NodeType = "34";
            d.DeviceType = "FE";
            d.PVSystem = pvs;
            
            DBChannelDescription c = new DBChannelDescription();
            c.Device = d;
            c.ChannelID = 999;
            c.Name = "TEST";
            c.UnitID = "9";
            c.ResID = "TEST";

            // The description is linked both ways: it points to the device and is added to the
            // device's ChannelDescriptions list.
            d.ChannelDescriptions.Add(c);

            // Save, Delete and then CommitChanges run in that order, so the same device is
            // inserted and removed within the fixture's transaction.
            Dao.Save(d);

            Dao.Delete(d);
            Dao.CommitChanges();
        }

        [Test()]
        public void TestGetById()
        {
            DBObject = Dao.GetById(3, false);
            Assert.AreEqual(3,DBObject.ID);
        }

        [Test()]
        public void TestGetAll()
        {

            DBObjectList = Dao.GetAll();
            Assert.IsNotNull(DBObjectList);
        }

        [Test()]
        public void TestGetDescription()
        {
            DBObject = Dao.GetById(1181, false);

            // If device 1181 has no description with channel 342, unit 1B and level detail, Descr
            // is null and the Trace.Write below throws NullReferenceException, failing the test.
            DBChannelDescription Descr = DBObject.GetChannelDescription(342, "1B", "detail");
            System.Diagnostics.Trace.Write(Descr.ID);
        }

        [OneTimeTearDown()]
        public void Dispose()
        {
            NHibernateSessionManager.Instance.RollbackTransaction();
        }
    }
}
