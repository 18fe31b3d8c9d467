// Stand-in for the Jet/OleDb provider (Mono has no System.Data.OleDb): runs the command's Jet SQL on
// SQLite, rewriting the Jet forms the program uses, and binds @name markers by position as Jet does.
using System;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public class OleDbCommand : IDisposable
    {
        const RegexOptions I = RegexOptions.IgnoreCase | RegexOptions.Singleline;

        public string CommandText { get; set; }
        public OleDbParameterCollection Parameters { get; } = new OleDbParameterCollection();
        internal OleDbConnection Connection;

        public OleDbCommand(string cmdText, OleDbConnection connection)
        {
            CommandText = cmdText;
            Connection = connection;
        }

        public int ExecuteNonQuery()
        {
            // SQLite keeps any value in any column; the template declares the altered columns as
            // they end up, so there is nothing to change.
            if (Regex.IsMatch(CommandText, @"^\s*ALTER\s+TABLE\s+\S+\s+ALTER\s+COLUMN", I))
                return 0;
            try
            {
                using (SqliteCommand c = Build())
                    return c.ExecuteNonQuery();
            }
            catch (SqliteException e)
            {
                throw OleDbException.FromSqlite(e);
            }
        }

        public OleDbDataReader ExecuteReader()
        {
            try
            {
                return new OleDbDataReader(Build().ExecuteReader());
            }
            catch (SqliteException e)
            {
                throw OleDbException.FromSqlite(e);
            }
        }

        public object ExecuteScalar()
        {
            using (OleDbDataReader r = ExecuteReader())
                return r.Read() ? r[0] : null;
        }

        public void Dispose() { }

        SqliteCommand Build()
        {
            int markers = 0;
            string sql = CommandText;
            sql = Regex.Replace(sql, @"^(\s*SELECT\s+)TOP\s+(\d+)\s+(.*)$", "$1$3 LIMIT $2", I);
            sql = Regex.Replace(sql, @"DELETE\s+\*\s+FROM", "DELETE FROM", I);
            sql = Regex.Replace(sql, @"RIGHT\$\(([^,()]+),\s*(\d+)\)", "substr($1, -$2)", I);
            sql = Regex.Replace(sql, @"\bAUTOINCREMENT\b", "INTEGER", I);
            // Jet compares text without case.
            sql = Regex.Replace(sql, @"\bWITH\s+COMPRESSION\b", "COLLATE NOCASE", I);
            // Jet binds each @name marker by its position; surplus parameters are ignored.
            sql = Regex.Replace(sql, @"'[^']*'|@\w+", m =>
            {
                if (m.Value[0] != '@')
                    return m.Value;
                markers++;
                return "?";
            });

            SqliteCommand c = new SqliteCommand(sql, Connection.Sqlite);
            for (int i = 0; i < markers && i < Parameters.Count; i++)
                c.Parameters.Add(new SqliteParameter { Value = Parameters[i].Value });
            return c;
        }
    }
}
