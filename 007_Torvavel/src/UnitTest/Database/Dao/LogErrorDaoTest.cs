/*
 * NUnit fixture that exercises the log error DAO against the database inside one transaction.
 * Setup opens the transaction and builds a fixed composite key. The ordered tests then insert,
 * update, read and delete a row with that key, and teardown rolls back. The Order attributes
 * matter, since update, read and delete all look up the row that the insert created.
 */
using System;
using NUnit.Framework;
using Torvavel.Solar.DatCom.Database;
namespace UnitTest.Database.Dao
{
	/// <summary>
	/// This is an NUnit testfixture to test the database mapping of 
	/// log error objects.
	/// </summary>
	[TestFixture()]
    [Category("Database Tests")]
	public class LogErrorDaoTest
	{
		IDaoFactory daoFactory;
		ILogErrorDao Dao;
		DBLogError DBObject;
		System.Collections.Generic.IList<DBLogError> DBObjectList;
		DBLogErrorID ID;

		[OneTimeSetUp()]
		public void Setup()
		{
			NHibernateSessionManager.Instance.BeginTransaction();
			daoFactory = new NHibernateDaoFactory();
			Dao = daoFactory.GetLogErrorDao();
			// Error, device and log date together form the key, so all four ordered tests address
			// the same row.
			ID = new DBLogErrorID();
			ID.ErrorID = 200;
			ID.DeviceID = 3;
			ID.LogDate = new System.DateTime(2007, 1,21,10,30,0);
		}

		[Test(), Order(1)]
		public void TestInsert()
		{
			DBLogError DBObject = new DBLogError();
			DBObject.ID = ID;
			DBObject.LogFilePosition = "0040";
			DBObject.UpdateUser = 1;
			DBObject.DataloggerID = "303";
			DBObject.ErrorAdditionalInfo = "Add info";
			DBObject.ErrorAdditionalInfoType = "Add info typ";
			DBObject.ErrorDeviceType = "devicetype";
			DBObject.ErrorType = 10;
			DBObject.ErrorVariety = 20;
			DBObject.InsertTimestamp = System.DateTime.Now;
			DBObject.SendErrorMessage = 12;
			DBObject.UpdateTimestamp = System.DateTime.Now;
			DBObject.UpdateUser = 1;
			DBObject.ErrorMessageSentDate = System.DateTime.Now;
			Dao.Save(DBObject);
			Dao.CommitChanges();
		}

        [Test(), Order(2)]
        public void TestUpdate()
        {
            // Loads the row inserted by TestInsert without locking, then saves it back with the
            // same values.
            DBLogError DBObject = Dao.GetById(ID, false);
            DBObject.ID = ID;
            DBObject.LogFilePosition = "0040";
            DBObject.UpdateUser = 1;
            DBObject.DataloggerID = "303";
            DBObject.ErrorAdditionalInfo = "Add info";
            DBObject.ErrorAdditionalInfoType = "Add info typ";
            DBObject.ErrorDeviceType = "devicetype";
            DBObject.ErrorType = 10;
            DBObject.ErrorVariety = 20;
            DBObject.InsertTimestamp = System.DateTime.Now;
            DBObject.SendErrorMessage = 12;
            DBObject.UpdateTimestamp = System.DateTime.Now;
            DBObject.UpdateUser = 1;
            DBObject.ErrorMessageSentDate = System.DateTime.Now;
            Dao.Save(DBObject);
            Dao.CommitChanges();
        }

        [Test(), Order(3)]
		public void TestGetById()
		{
			DBObject = Dao.GetById(ID, false);

			Assert.IsNotNull(DBObject);
		}
		
		[Test(), Order(4)]
		public void TestDelete()
		{
			DBLogError DBObject = Dao.GetById(ID, false);
			// Deleting comes last in the order so the earlier tests still find the row.
			Dao.Delete(DBObject);
			Dao.CommitChanges();
		}
		
		[Test()]
		public void TestGetAll()
		{
			// Only checks that a list comes back, not what it contains.
			DBObjectList = Dao.GetAll();
			Assert.IsNotNull(DBObjectList);
		}

		[OneTimeTearDown]
		public void Dispose()
		{
			// Rolls back the transaction opened in Setup, ending the fixture's database work.
			NHibernateSessionManager.Instance.RollbackTransaction();
		}
	}
}
