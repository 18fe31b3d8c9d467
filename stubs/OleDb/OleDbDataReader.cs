// Stand-in for the Jet/OleDb provider (Mono has no System.Data.OleDb): reads SQLite rows the way
// Jet gives them; SQLite's 64-bit integers come back as Int32 (Jet's Long and AutoNumber).
using System;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public class OleDbDataReader : IDisposable
    {
        internal readonly SqliteDataReader Sqlite;

        internal OleDbDataReader(SqliteDataReader reader)
        {
            Sqlite = reader;
        }

        public bool Read()
        {
            return Sqlite.Read();
        }

        public object this[int i]
        {
            get
            {
                object v = Sqlite.GetValue(i);
                return v is long ? (object)Convert.ToInt32(v) : v;
            }
        }

        public object this[string name]
        {
            get { return this[Sqlite.GetOrdinal(name)]; }
        }

        public void Close()
        {
            Sqlite.Close();
        }

        public void Dispose()
        {
            Sqlite.Dispose();
        }
    }
}
