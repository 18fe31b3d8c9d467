// Stand-in for the Jet/OleDb provider (Mono has no System.Data.OleDb): fills tables from a select
// on SQLite, and builds the insert command for a select's table.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace System.Data.OleDb
{
    public class OleDbDataAdapter : IDisposable
    {
        public OleDbCommand SelectCommand { get; set; }
        public OleDbCommand InsertCommand { get; set; }

        public int Fill(DataSet dataSet, string srcTable)
        {
            return Fill(dataSet.Tables.Add(srcTable));
        }

        /// <summary>
        /// Unlike DbDataAdapter.Fill, this stub neither opens a closed connection nor matches
        /// columns already in the table; it adds every column afresh.
        /// </summary>
        public int Fill(DataTable dataTable)
        {
            int rows = 0;
            using (OleDbDataReader r = SelectCommand.ExecuteReader())
            {
                for (int i = 0; i < r.Sqlite.FieldCount; i++)
                {
                    Type t = r.Sqlite.GetFieldType(i);
                    dataTable.Columns.Add(r.Sqlite.GetName(i), t == typeof(long) ? typeof(int) : t);
                }
                while (r.Read())
                {
                    object[] values = new object[r.Sqlite.FieldCount];
                    for (int i = 0; i < values.Length; i++)
                        values[i] = r[i];
                    dataTable.LoadDataRow(values, true);
                    rows++;
                }
            }
            return rows;
        }

        public void Dispose() { }
    }

    public class OleDbCommandBuilder
    {
        readonly OleDbDataAdapter _adapter;

        public OleDbCommandBuilder(OleDbDataAdapter adapter)
        {
            _adapter = adapter;
        }

        /// <summary>
        /// Runs the select and inserts into all of its columns, where OleDbCommandBuilder leaves
        /// out auto-increment columns.
        /// </summary>
        public OleDbCommand GetInsertCommand(bool useColumnsForParameterNames)
        {
            OleDbCommand select = _adapter.SelectCommand;
            string table = Regex.Match(select.CommandText, @"\bFROM\s+\[?(\w+)", RegexOptions.IgnoreCase).Groups[1].Value;
            List<string> columns = new List<string>();
            using (OleDbDataReader r = select.ExecuteReader())
                for (int i = 0; i < r.Sqlite.FieldCount; i++)
                    columns.Add(r.Sqlite.GetName(i));

            OleDbCommand insert = new OleDbCommand("INSERT INTO [" + table + "] ([" + string.Join("], [", columns) +
                "]) VALUES (@" + string.Join(", @", columns) + ")", select.Connection);
            foreach (string c in columns)
                insert.Parameters.AddWithValue("@" + c, null);
            return insert;
        }
    }
}
