/*
 * Database tests for the PV system DAO, run inside one session transaction that OneTimeSetUp
 * begins and OneTimeTearDown rolls back. They load system 1 and print its inverter devices' name
 * indexes, and list the systems for user 2. They also build and save a new system with a
 * connection and a role node, and query all systems, systems ordered by name, and systems filtered
 * by constraint.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Collections.Generic;

using NUnit.Framework;


namespace UnitTest.Database.Dao
{
	/// <summary>
	/// Test-Klasse für das DBPVSystem.
	/// </summary>
	[TestFixture, Category("Database Tests")]
	public class PVSystemDaoTest
	{
		private Torvavel.Solar.DatCom.Database.IDaoFactory daoFactory = null;
		private Torvavel.Solar.DatCom.Database.IPVSystemDao Dao = null;

		private Torvavel.Solar.DatCom.Database.DBPVSystem DBObject;

		private IList<Torvavel.Solar.DatCom.Database.DBPVSystem> DBObjectList;

		[OneTimeSetUp]
		public void Setup()
		{
			Torvavel.Solar.DatCom.Database.NHibernateSessionManager.Instance.BeginTransaction();
			daoFactory = new Torvavel.Solar.DatCom.Database.NHibernateDaoFactory();
			Dao = daoFactory.GetPVSystemDao();
			Trace.Listeners.Add(new ConsoleTraceListener());
		}

		[Test]
		public void TestGetById() {
			DBObject = Dao.GetById(1, false);
            foreach
			(Torvavel.Solar.DatCom.Database.DBDevice dev in DBObject.InverterDevices)
			{
				Console.WriteLine(dev.NameIndex);
			}
		}

		[Test]
		public void TestGetPVSystemsFromUser() {
			DBObjectList = Dao.GetPVSystemsFromUser(2);
			Assert.IsNotNull(DBObjectList);
		}

		[Test]
		public void TestInsert() {
			Torvavel.Solar.DatCom.Database.DBPVSystem pv = new Torvavel.Solar.DatCom.Database.DBPVSystem();
			// The new system is filled from existing rows: the country, time zone, currency, user
			// and role with ID 1 are loaded before saving, so these rows must exist.
			pv.DataloggerID= "254.999";
			pv.Name= "TEST";
			pv.Country = daoFactory.GetCountryDao().GetById(1, false);
			pv.TimeZone = daoFactory.GetSWTimeZoneDao().GetById(1, false);
			pv.YieldFactor = 9.9;
			pv.Currency = daoFactory.GetCurrencyDao().GetById(1, false);
			Torvavel.Solar.DatCom.Database.DBUser user = daoFactory.GetUserDao().GetById(1, false);
			Torvavel.Solar.DatCom.Database.DBRole role = daoFactory.GetRoleDao().GetById(1, false);
			
			// The connection points back to pv and is added to pv.ConnectionStrings, so both sides
			// of the link are set before the save.
			Torvavel.Solar.DatCom.Database.DBConnection con = new Torvavel.Solar.DatCom.Database.DBConnection();
			con.ConnectionType = "TCP";
			con.PVSystem = pv;
			pv.ConnectionStrings.Add(con);
			pv.AddRoleNode(user, user, role);
			Dao.Save(pv);
			Dao.CommitChanges();
		}

		public void TestGetByDataloggerID() {
			DBObject = Dao.GetByDataloggerID("245.303");
			Assert.AreEqual("245.303", DBObject.DataloggerID);
		}

		[Test]
		public void TestGetAll() {
			DBObjectList = Dao.GetAll();
			Assert.IsNotNull(DBObjectList);
		}

		[Test]
		public void TestGetOrderedBy() {
			// Sorts by the Name property in ascending order. The loop only traces the names, and
			// the assertion only checks that the list is not null.
			DBObjectList = Dao.GetOrderedBy("Name", Torvavel.Solar.DatCom.Database.OrderBy.ASC);
			foreach (Torvavel.Solar.DatCom.Database.DBPVSystem pv in DBObjectList)
			{
				Trace.WriteLine(pv.Name);
			}
			Assert.IsNotNull(DBObjectList);
		}

		[Test]
		public void TestGetCriteria() {
			// Greater yields Country.ID > 100, and Like treats "S%" as a pattern that matches
			// names starting with S.
			DBObjectList = Dao.GetByConstraint(
                new Torvavel.Solar.DatCom.Database.QueryParameter("Country.ID", 100, Torvavel.Solar.DatCom.Database.QueryParameterType.Greater), 
                new Torvavel.Solar.DatCom.Database.QueryParameter("Name", "S%", Torvavel.Solar.DatCom.Database.QueryParameterType.Like)
            );
			foreach (Torvavel.Solar.DatCom.Database.DBPVSystem pv in DBObjectList)
			{
				Trace.WriteLine(pv.Name);
			}
			Assert.IsNotNull(DBObjectList);
		}

		[OneTimeTearDown]
		public void Dispose()
		{
			Torvavel.Solar.DatCom.Database.NHibernateSessionManager.Instance.RollbackTransaction();
		}
	}
}
