// Stand-in for the Jet/OleDb provider (Mono has no System.Data.OleDb): command parameters, bound by
// position (their names are not used), as Jet does.
using System.Collections.Generic;

namespace System.Data.OleDb
{
    public enum OleDbType
    {
        Integer = 3,
        Date = 7
    }

    public class OleDbParameter
    {
        public string ParameterName { get; set; }
        public object Value { get; set; }
    }

    public class OleDbParameterCollection
    {
        readonly List<OleDbParameter> _list = new List<OleDbParameter>();

        public int Count
        {
            get { return _list.Count; }
        }

        public OleDbParameter this[int index]
        {
            get { return _list[index]; }
        }

        public OleDbParameter AddWithValue(string parameterName, object value)
        {
            OleDbParameter p = new OleDbParameter { ParameterName = parameterName, Value = value };
            _list.Add(p);
            return p;
        }

        public OleDbParameter Add(string parameterName, OleDbType oleDbType)
        {
            return AddWithValue(parameterName, null);
        }
    }
}
