/*
 * Builds parameterised INSERT and UPDATE statements from a table name and column lists. The
 * parameters carry no values, only a source column and a row version, so a data adapter fills them
 * from each row it writes. Table and column names go into the SQL text unquoted.
 */
using System;
using System.Data;
using MySqlConnector;

namespace Torvavel.Solar.DatCom.BLDataImport
{
    /// <summary>
    /// Builds the INSERT and UPDATE commands of the TableAdapters (DSLogDetailValuesTableAdapters,
    /// DSErrorValuesTableAdapters): one parameter per column, filled from the row's column of the
    /// same name; UPDATE finds the row by the original values of its key columns.
    /// </summary>
    internal static class TableAdapterCommands
    {
        public static MySqlCommand Insert(string table, string[] columns, MySqlConnection connection)
        {
            // For table T and columns A and B the text is INSERT INTO T (A, B) VALUES (@A, @B).
            // The first name gets its @ from the format string, and the rest get it from the join
            // separator.
            MySqlCommand command = new MySqlCommand(string.Format("INSERT INTO {0} ({1}) VALUES (@{2})",
                table, string.Join(", ", columns), string.Join(", @", columns)), connection);
            foreach (string column in columns)
            {
                command.Parameters.Add(Parameter("@" + column, column, DataRowVersion.Current));
            }
            return command;
        }

        public static MySqlCommand Update(string table, string[] columns, string[] keys, MySqlConnection connection)
        {
            string[] assignments = new string[columns.Length];
            for (int i = 0; i < columns.Length; i++)
            {
                assignments[i] = string.Format("{0} = @{0}", columns[i]);
            }
            string[] conditions = new string[keys.Length];
            for (int i = 0; i < keys.Length; i++)
            {
                conditions[i] = string.Format("{0} = @Original_{0}", keys[i]);
            }
            MySqlCommand command = new MySqlCommand(string.Format("UPDATE {0} SET {1} WHERE {2}",
                table, string.Join(", ", assignments), string.Join(" AND ", conditions)), connection);
            foreach (string column in columns)
            {
                command.Parameters.Add(Parameter("@" + column, column, DataRowVersion.Current));
            }
            foreach (string key in keys)
            {
                // The Original version holds the values the row had after Fill or the last
                // AcceptChanges.
                command.Parameters.Add(Parameter("@Original_" + key, key, DataRowVersion.Original));
            }
            return command;
        }

        private static MySqlParameter Parameter(string name, string sourceColumn, DataRowVersion version)
        {
            MySqlParameter parameter = new MySqlParameter();
            parameter.ParameterName = name;
            parameter.SourceColumn = sourceColumn;
            parameter.SourceVersion = version;
            return parameter;
        }
    }
}
