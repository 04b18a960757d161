// Part of the SQL Server stand-in (see TdsServer.cs): the procedure dispatch table and the shapes of
// a call, its parameters and its result sets. Each set of procedures registers itself here.
using System;
using System.Collections.Generic;

namespace Midebex.Stubs.SqlServer
{
    public class SqlCall
    {
        public SqlCall(string name)
        {
            Name = name;
            Parameters = new Dictionary<string, SqlParameterValue>(StringComparer.OrdinalIgnoreCase);
        }

        public string Name { get; private set; }
        public Dictionary<string, SqlParameterValue> Parameters { get; private set; }

        /// <summary>
        /// The value of a parameter, or null when it was not sent or sent as NULL.
        /// </summary>
        public object this[string name]
        {
            get
            {
                SqlParameterValue parameter;
                return Parameters.TryGetValue(name, out parameter) ? parameter.Value : null;
            }
        }

        /// <summary>
        /// Sets an output parameter's value; it goes back to the client as a RETURNVALUE.
        /// </summary>
        public void SetOutput(string name, object value)
        {
            Parameters[name].Value = value;
        }
    }

    public class SqlParameterValue
    {
        public int Ordinal;
        public string Name;
        public bool IsOutput;
        public object Value;
    }

    public class SqlResultSet
    {
        public readonly List<KeyValuePair<string, Type>> Columns = new List<KeyValuePair<string, Type>>();
        public readonly List<object[]> Rows = new List<object[]>();

        public SqlResultSet Column(string name, Type type)
        {
            Columns.Add(new KeyValuePair<string, Type>(name, type));
            return this;
        }
    }

    public class SqlDatabase
    {
        /// <summary>
        /// Stored procedures by name; each returns its result sets (none for an insert or update).
        /// </summary>
        public readonly Dictionary<string, Func<SqlCall, List<SqlResultSet>>> Procedures =
            new Dictionary<string, Func<SqlCall, List<SqlResultSet>>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Runs one procedure at a time, so the tables need no locks of their own.
        /// </summary>
        public List<SqlResultSet> Execute(SqlCall call)
        {
            Func<SqlCall, List<SqlResultSet>> procedure;
            if (!Procedures.TryGetValue(call.Name, out procedure))
            {
                throw new KeyNotFoundException(string.Format("Could not find stored procedure '{0}'.", call.Name));
            }
            lock (this)
            {
                Console.WriteLine("{0:HH:mm:ss} {1}", DateTime.Now, call.Name);
                return procedure(call);
            }
        }
    }
}
