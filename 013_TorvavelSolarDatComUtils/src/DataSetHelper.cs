/*
 * Filters the source rows and sorts them by the group columns with DataTable.Select, then makes
 * one pass over them. A new result row starts whenever a row's group values differ from those of
 * the row before, and every field of each row is folded into the current result row. The pass
 * depends on the sorted order: rows of one group must be adjacent. The field list is parsed once,
 * up front, into FieldInfo entries that drive both the result columns and the folding.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace Torvavel.Solar.DatCom.Utils
{
    /// <summary>
    /// SQL-like GROUP BY over a DataTable.
    /// </summary>
    public class DataSetHelper
    {
        /// <summary>
        /// One entry of a field list: "Field", "Field Alias" or "aggregate(Field) Alias".
        /// </summary>
        private class FieldInfo
        {
            /// <summary>
            /// Name of the source column the value is read from.
            /// </summary>
            public string FieldName;
            /// <summary>
            /// Name of the result column; it is the same as FieldName when no alias is given.
            /// </summary>
            public string FieldAlias;
            /// <summary>
            /// Null for a plain field; otherwise "min", "max" or "sum" in lower case.
            /// </summary>
            public string Aggregate;
        }

        /// <summary>
        /// Groups the rows of sourceTable that pass rowFilter by the groupBy columns and returns one
        /// row per group, ordered by those columns. fieldList names the result columns, e.g.
        /// "DeviceID, ChannelID, min(Date) MinDate, sum(value) YValue": a plain field takes the
        /// group's first value; min, max and sum aggregate the group's non-null values. Result
        /// columns keep the type of their source column.
        /// </summary>
        public DataTable SelectGroupByInto(string tableName, DataTable sourceTable, string fieldList, string rowFilter, string groupBy)
        {
            List<FieldInfo> fields = ParseFieldList(fieldList);
            DataTable result = new DataTable(tableName);
            foreach (FieldInfo field in fields)
            {
                // A name missing from sourceTable makes Columns[...] return null, and reading
                // DataType then throws. A sum keeps the source type, so an int column sums into an
                // int.
                result.Columns.Add(field.FieldAlias, sourceTable.Columns[field.FieldName].DataType);
            }

            // The names are trimmed so that "DeviceID, ChannelID" matches the column names both
            // for sorting and in SameGroup.
            string[] groupColumns = groupBy.Split(',');
            for (int i = 0; i < groupColumns.Length; i++)
            {
                groupColumns[i] = groupColumns[i].Trim();
            }

            // Sorting by the group columns makes equal keys adjacent. Without it, one group split
            // across the table would yield several result rows.
            DataRow[] rows = sourceTable.Select(rowFilter, string.Join(",", groupColumns));
            DataRow lastSource = null;
            DataRow current = null;
            foreach (DataRow source in rows)
            {
                // For sorted keys (1,A), (1,A), (1,B), the first row opens a result row, the
                // second folds into it, and the third opens a second one. Empty input leaves a
                // table with columns and no rows.
                if (lastSource == null || !SameGroup(lastSource, source, groupColumns))
                {
                    current = result.NewRow();
                    // The row is added at once; the folding below changes it in place.
                    result.Rows.Add(current);
                }
                for (int i = 0; i < fields.Count; i++)
                {
                    Aggregate(current, i, fields[i], source[fields[i].FieldName]);
                }
                lastSource = source;
            }
            return result;
        }

        private static List<FieldInfo> ParseFieldList(string fieldList)
        {
            List<FieldInfo> fields = new List<FieldInfo>();
            foreach (string entry in fieldList.Split(','))
            {
                // "sum(value) YValue" splits into "sum(value)" and "YValue". An empty entry, as
                // from a trailing comma, leaves parts empty, and parts[0] throws.
                string[] parts = entry.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                FieldInfo field = new FieldInfo();
                string expression = parts[0];
                int open = expression.IndexOf('(');
                // open > 0 requires a name before the parenthesis, so "(x)" is read as a plain
                // field named "(x)".
                if (open > 0 && expression.EndsWith(")"))
                {
                    field.Aggregate = expression.Substring(0, open).ToLowerInvariant();
                    // For "min(Date)", open is 3 and the length is 9, so Substring(4, 4) gives
                    // "Date".
                    field.FieldName = expression.Substring(open + 1, expression.Length - open - 2).Trim();
                    if (field.Aggregate != "min" && field.Aggregate != "max" && field.Aggregate != "sum")
                    {
                        throw new ArgumentException("Unknown aggregate in field list: " + expression);
                    }
                }
                else
                {
                    field.FieldName = expression;
                }
                // Any tokens after the alias are ignored.
                field.FieldAlias = parts.Length > 1 ? parts[1] : field.FieldName;
                fields.Add(field);
            }
            return fields;
        }

        private static bool SameGroup(DataRow a, DataRow b, string[] groupColumns)
        {
            foreach (string column in groupColumns)
            {
                // Equals compares the boxed values, so DBNull equals DBNull and null keys form one
                // group of their own.
                if (!a[column].Equals(b[column]))
                {
                    return false;
                }
            }
            return true;
        }

        private static void Aggregate(DataRow target, int index, FieldInfo field, object value)
        {
            object current = target[index];
            if (field.Aggregate == null)
            {
                // A plain field keeps the group's first value that is not DBNull: for the values
                // null, 5, 7 it ends up as 5.
                if (current == DBNull.Value)
                {
                    target[index] = value;
                }
                return;
            }
            // Nulls are skipped, so a group whose values are all null leaves the aggregate DBNull.
            if (value == DBNull.Value)
            {
                return;
            }
            switch (field.Aggregate)
            {
                case "sum":
                    // The sum is added as double and converted back to the column type, e.g. 2 + 3
                    // gives 5.0 and then int 5. A total beyond the type's range, such as above
                    // int.MaxValue for an int column, makes ChangeType throw OverflowException.
                    target[index] = current == DBNull.Value ? value
                        : Convert.ChangeType(Convert.ToDouble(current) + Convert.ToDouble(value), target.Table.Columns[index].DataType);
                    break;
                case "min":
                    // Both values come from one column and share its type, so the IComparable
                    // comparison does not mix types.
                    if (current == DBNull.Value || ((IComparable)value).CompareTo(current) < 0)
                    {
                        target[index] = value;
                    }
                    break;
                case "max":
                    if (current == DBNull.Value || ((IComparable)value).CompareTo(current) > 0)
                    {
                        target[index] = value;
                    }
                    break;
            }
        }
    }
}
