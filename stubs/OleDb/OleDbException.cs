// Stand-in for the Jet/OleDb provider (Mono has no System.Data.OleDb): the provider error, with the
// HRESULT Jet gives in ErrorCode for the SQLite errors that the program tells apart.
using System.Data.Common;

namespace System.Data.OleDb
{
    public class OleDbException : DbException
    {
        internal const int E_FAIL = -2147467259;               // any failure, a duplicate key among them
        const int DB_E_ERRORSOCCURRED = -2147217887;           // field already exists
        const int DB_E_NOTABLE = -2147217865;                  // no such table
        const int DB_E_PARAMNOTOPTIONAL = -2147217904;         // unknown name taken as a parameter with no value

        internal OleDbException(string message, int errorCode) : base(message, errorCode) { }

        internal static OleDbException FromSqlite(Exception e)
        {
            string m = e.Message;
            int code = E_FAIL;
            if (m.Contains("duplicate column name"))
                code = DB_E_ERRORSOCCURRED;
            else if (m.Contains("no such table"))
                code = DB_E_NOTABLE;
            else if (m.Contains("no such column") || m.Contains("Insufficient parameters"))
                code = DB_E_PARAMNOTOPTIONAL;
            return new OleDbException(m, code);
        }
    }
}
