/*
 * Declares fixture fields typed for the language DAO but defines no setup or tests.
 */
using NUnit.Framework;
using System.Collections.Generic;
using Torvavel.Solar.DatCom.Database;


namespace UnitTest.Database.Dao
{
	[TestFixture]
	[Category("Database Tests")]
	public class ImportDaoTest
	{
		private IDaoFactory daoFactory;
		private ILanguageDao Dao;
		private DBLanguage DBObject;
		private IList<DBLanguage> DBObjectList;
	}
}
