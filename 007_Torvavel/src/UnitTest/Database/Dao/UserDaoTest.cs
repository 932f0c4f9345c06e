/*
 * Tests the user DAO against existing data inside a transaction that the one-time setup begins and
 * the one-time teardown rolls back. The tests read fixed rows: user 1 with login "admin", role 1,
 * PV system 200, and user 16 for a known login and password. A console trace listener is added so
 * TestGetById can print the user's filtered system roles.
 */
using System;
using System.Diagnostics;
using NUnit.Framework;
using System.Collections.Generic;
using Torvavel.Solar.DatCom.Database;

namespace UnitTest.Database.Dao
{
	[TestFixture]
	[Category("Database Tests")]
	public class UserDaoTest
	{
		private IDaoFactory daoFactory;
		private IUserDao Dao;
		private DBUser DBObject;
		private IList<DBUser> DBObjectList;
		
		[OneTimeSetUp]
		public void Setup()
		{
			NHibernateSessionManager.Instance.BeginTransaction();
			daoFactory = new NHibernateDaoFactory();
			Dao = daoFactory.GetUserDao();
			// Routes the Trace.WriteLine output in TestGetById to the console.
			Trace.Listeners.Add(new ConsoleTraceListener());
		}

		[Test]
		public void TestInsert()
		{
			DBUser Creator = daoFactory.GetUserDao().GetById(1, false);			//Admin
			DBRole SiteRole = daoFactory.GetRoleDao().GetById(1, false);			//Endkunde
			DBPVSystem PVSys = daoFactory.GetPVSystemDao().GetById(200, false);	//PVSys
			
			DBUser user = new DBUser();
			user.Firstname = "TEST";
			user.Lastname = "TEST";
			user.Login = "TEST";
			user.Password = "TEST";
			user.EMail = "test@test.com";
			user.CompanyName = "TEST";
			user.Language = daoFactory.GetLanguageDao().GetById(1, false);
			user.Sex = "Herr";
			user.SiteRole	= daoFactory.GetRoleDao().GetById(1, false);
			user.Country = daoFactory.GetCountryDao().GetById(1, false);
			user.Creator = Creator;
			
			// Links the new user to PV system 200, with user 1 as creator and role 1, the same
			// role also set as SiteRole.
			user.AddRoleNode(PVSys, Creator, SiteRole);
			
			Dao.Save(user);
			Dao.CommitChanges();
		}
		
		[Test]
		public void TestGetById()
		{
			DBObject = Dao.GetById(1, false);
			
			foreach (UserRoleNode r in DBObject.FilteredSystemRole)
				Trace.WriteLine(r.PVSystem.ID + " " + r.PVSystem.Name);
			Assert.AreEqual(1, DBObject.ID);
		}

		[Test]
		public void TestGetByNamePassword()
		{
			DBObject = Dao.GetByNamePassword("testuser","passwort");
			Assert.AreEqual(16, DBObject.ID);
		}
		
		[Test]
		public void TestGetDependendUsers()
		{
			DBObjectList = Dao.GetDependendUsers(2);
			Assert.IsNotNull(DBObjectList);
			
			DBObjectList = Dao.GetDependendUsers(3);
			// Creator 3 is expected to own no users, so the returned list must be empty rather
			// than null.
			Assert.AreEqual(0, DBObjectList.Count, "Fehler: User 3 ist nicht leer");
		}
		
		[Test]
		public void TestIsLoginUnique()
		{
			//Login kann geändert werden
			Boolean b = Dao.IsLoginUnique("adminxxx",1);
			Assert.IsTrue(b, "Passwort Ändern Fehler");
			
			//Login ist derselbe
			b = Dao.IsLoginUnique("admin",1);
			Assert.IsTrue(b, "Passwort gleich Fehler");
			
			//Login wird von anderem User verwendet
			b = Dao.IsLoginUnique("admin",2);
			// IsLoginUnique ignores the user with the given ID, so "admin" counts as unique for
			// user 1, who holds it, but not for user 2.
			Assert.IsFalse(b, "Passwort bereits von anderem User verwendet");
		}

		[Test]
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
