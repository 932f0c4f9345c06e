/*
 * Exercises the language DAO inside one transaction that the one-time setup starts and the
 * one-time teardown rolls back. It expects a language with ID 1 to exist.
 */
using NUnit.Framework;
using System.Collections.Generic;
using Torvavel.Solar.DatCom.Database;

namespace UnitTest.Database.Dao
{
	[TestFixture]
	[Category("Database Tests")]
	public class LanguageDaoTest
	{
		private IDaoFactory daoFactory;
		private ILanguageDao Dao;
		private DBLanguage DBObject;
		private IList<DBLanguage> DBObjectList;
		
		[OneTimeSetUp]
		public void Setup()
		{
			NHibernateSessionManager.Instance.BeginTransaction();
			daoFactory = new NHibernateDaoFactory();
			Dao = daoFactory.GetLanguageDao();
		}

		[Test]
		public void TestInsert()
		{
			// Builds a language object in memory; nothing in this method passes it to the DAO.
			DBLanguage Lang = new DBLanguage();
			Lang.Name = "TESTLANGUAGE";
			Lang.Localisation = "de-DE";
		}
		
		[Test]
		public void TestGetById()
		{
			DBObject = Dao.GetById(1, false);
			Assert.AreEqual(1, DBObject.ID);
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
