/*
 * A typed DataSet with one table. Its row overrides make the rows that the table creates into
 * treeview_dataRow objects, so DataProviderDatabase can cast each selected DataRow and read id,
 * parent_id and TreeInfoObject directly.
 */
using System;
using System.Data;
using Torvavel.Solar.DatCom.SolarAccess.Interfaces;

namespace Torvavel.Solar.DatCom.SolarAccess
{
	/// <summary>
	/// The navigation tree's structure: one table, treeview_data, with a row per tree entry —
	/// "ID" (auto-increment, already set by NewRow), "parent_id" (-1 for a top entry) and
	/// "ITreeInfoObject" (the entry's data).
	/// </summary>
	public class DataSet1 : DataSet
	{
		private readonly treeview_dataDataTable tabletreeview_data;

		public DataSet1()
		{
			DataSetName = "DataSet1";
			tabletreeview_data = new treeview_dataDataTable();
			Tables.Add(tabletreeview_data);
		}

		public treeview_dataDataTable treeview_data
		{
			get { return tabletreeview_data; }
		}

		public class treeview_dataDataTable : DataTable
		{
			public treeview_dataDataTable()
				: base("treeview_data")
			{
				// Assigned IDs count up from 0 (0, 1, 2, ...), so they never equal the -1 that
				// parent_id uses for top entries.
				DataColumn id = new DataColumn("ID", typeof(int));
				id.AutoIncrement = true;
				id.AutoIncrementSeed = 0;
				id.AutoIncrementStep = 1;
				id.AllowDBNull = false;
				id.Unique = true;
				Columns.Add(id);
				Columns.Add(new DataColumn("parent_id", typeof(int)));
				Columns.Add(new DataColumn("ITreeInfoObject", typeof(object)));
				// Making ID the primary key lets Rows.Find look up a row by its ID.
				PrimaryKey = new DataColumn[] { id };
			}

			public int Count
			{
				get { return Rows.Count; }
			}

			protected override Type GetRowType()
			{
				return typeof(treeview_dataRow);
			}

			/// <summary>
			/// Together with GetRowType, this makes NewRow return a treeview_dataRow.
			/// </summary>
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new treeview_dataRow(builder);
			}
		}

		public class treeview_dataRow : DataRow
		{
			internal treeview_dataRow(DataRowBuilder rb)
				: base(rb)
			{
			}

			public int id
			{
				get { return (int)this["ID"]; }
			}

			/// <summary>
			/// A direct unboxing cast: a row whose parent_id holds DBNull throws
			/// InvalidCastException here.
			/// </summary>
			public int parent_id
			{
				get { return (int)this["parent_id"]; }
			}

			public ITreeInfoObject TreeInfoObject
			{
				get { return (ITreeInfoObject)this["ITreeInfoObject"]; }
			}
		}
	}
}
