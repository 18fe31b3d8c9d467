// Stand-in for the Jet/OleDb provider (Mono has no System.Data.OleDb): hands the work on to SQLite
// through Mono.Data.Sqlite. The Data Source of the Jet connection string is the SQLite file; the
// provider and the Jet password are ignored.
using System;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public class OleDbConnection : IDisposable
    {
        readonly string _path;
        internal SqliteConnection Sqlite;

        static OleDbConnection()
        {
            SqliteFunction.RegisterFunction(typeof(CInt));
        }

        public OleDbConnection(string connectionString)
        {
            _path = Regex.Match(connectionString, @"data source=([^;]*)", RegexOptions.IgnoreCase).Groups[1].Value.Trim().Replace('\\', '/');
        }

        public void Open()
        {
            // SQLite would create a missing file; Jet reports it.
            if (!File.Exists(_path))
                throw new OleDbException("Could not find file '" + _path + "'.", OleDbException.E_FAIL);
            Sqlite = new SqliteConnection("Data Source=" + _path);
            Sqlite.Open();
        }

        public void Close()
        {
            if (Sqlite != null)
                Sqlite.Close();
        }

        public void Dispose()
        {
            Close();
        }

        // Jet's CINT (rounds to an integer), used in a WHERE clause.
        [SqliteFunction(Name = "CINT", Arguments = 1, FuncType = FunctionType.Scalar)]
        class CInt : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                return Convert.ToInt32(Convert.ToDouble(args[0]));
            }
        }
    }
}
