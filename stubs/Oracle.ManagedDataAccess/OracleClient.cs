// Stand-in for ODP.NET's Oracle.ManagedDataAccess.Client, not the real driver: only the members
// that Reports calls, doing their work on PostgreSQL through Npgsql. It keeps the Oracle habits the
// code relies on: upper-case column names, numbers without trailing zeros, '' as null, untyped
// string parameters, array binding, and the DDL forms varchar2/number and "update t alias set alias.col".
using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using Npgsql;
using NpgsqlTypes;

namespace Oracle.ManagedDataAccess.Client
{
    public enum OracleDbType { Varchar2 }

    public class OracleConnection : IDisposable
    {
        internal readonly NpgsqlConnection Inner;

        /// <summary>Takes "Data Source=host:port/database;User Id=..;Password=..".</summary>
        public OracleConnection(string connectionString)
        {
            var parts = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string part in connectionString.Split(';'))
            {
                int eq = part.IndexOf('=');
                if (eq > 0) parts[part.Substring(0, eq).Trim()] = part.Substring(eq + 1);
            }
            Match source = Regex.Match(parts["Data Source"], @"^(.*):(\d*)/(.*)$");
            var builder = new NpgsqlConnectionStringBuilder
            {
                Host = source.Groups[1].Value,
                Port = source.Groups[2].Value == "" ? 5432 : int.Parse(source.Groups[2].Value),
                // Oracle user and service names are not case sensitive; PostgreSQL keeps them lower case.
                Database = source.Groups[3].Value.ToLowerInvariant(),
                Username = parts["User Id"].ToLowerInvariant(),
                Password = parts["Password"],
                // The code leaves many connections open; without a pool each is one server session
                // and none waits for a pooled one to come back.
                Pooling = false
            };
            Inner = new NpgsqlConnection(builder.ConnectionString);
        }

        public ConnectionState State => Inner.State;
        public void Open() => Inner.Open();
        public void Close() => Inner.Close();
        public void Dispose() => Inner.Dispose();
    }

    public class OracleParameter
    {
        public string ParameterName { get; set; }
        public object Value { get; set; }
    }

    public class OracleParameterCollection : List<OracleParameter>
    {
        public OracleParameter Add(string name, OracleDbType type, ParameterDirection direction)
        {
            return Add(name, (object)null);
        }

        public OracleParameter Add(string name, object value)
        {
            var p = new OracleParameter { ParameterName = name, Value = value };
            Add(p);
            return p;
        }
    }

    public class OracleCommand
    {
        public OracleCommand() { }
        public OracleCommand(string commandText, OracleConnection connection)
        {
            CommandText = commandText;
            Connection = connection;
        }

        public string CommandText { get; set; }
        public CommandType CommandType { get; set; } = CommandType.Text;
        public OracleConnection Connection { get; set; }
        public bool BindByName { get; set; }
        public int ArrayBindCount { get; set; }
        public OracleParameterCollection Parameters { get; } = new OracleParameterCollection();

        /// <summary>With ArrayBindCount set, runs once for each element of the bound arrays.</summary>
        public int ExecuteNonQuery()
        {
            if (ArrayBindCount == 0) return Build(-1).ExecuteNonQuery();
            int rows = 0;
            for (int i = 0; i < ArrayBindCount; i++) rows += Build(i).ExecuteNonQuery();
            return rows;
        }

        public OracleDataReader ExecuteReader() => new OracleDataReader(Build(-1).ExecuteReader());
        public OracleDataReader ExecuteReader(CommandBehavior behavior) => new OracleDataReader(Build(-1).ExecuteReader(behavior));

        internal NpgsqlCommand Build(int element)
        {
            var cmd = new NpgsqlCommand(Translate(CommandText), Connection.Inner);
            foreach (OracleParameter p in Parameters)
            {
                object value = element < 0 ? p.Value : ((Array)p.Value).GetValue(element);
                var np = new NpgsqlParameter(p.ParameterName, value ?? DBNull.Value);
                // Oracle converts a string to the column's type; an untyped parameter lets PostgreSQL do the same.
                if (value is string) np.NpgsqlDbType = NpgsqlDbType.Unknown;
                cmd.Parameters.Add(np);
            }
            return cmd;
        }

        static string Translate(string sql)
        {
            // Oracle reads the empty literal '' as null.
            sql = Regex.Replace(sql, "'(?:[^']|'')*'", m => m.Value == "''" ? " null " : m.Value);
            sql = Regex.Replace(sql, @"\bvarchar2\s*\(", "varchar(", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\bnumber\s*\(", "numeric(", RegexOptions.IgnoreCase);
            return Regex.Replace(sql, @"^(\s*update\s+\w+\s+(\w+)\s+set\s+)\2\.", "$1", RegexOptions.IgnoreCase);
        }
    }

    public class OracleDataReader : IDisposable
    {
        readonly NpgsqlDataReader inner;
        internal OracleDataReader(NpgsqlDataReader reader) { inner = reader; }

        public bool HasRows => inner.HasRows;
        public bool Read() => inner.Read();
        /// <summary>Numbers come without trailing zeros, as Oracle's NUMBER has none (0.00 reads as 0).</summary>
        public object this[string name]
        {
            get
            {
                object value = inner[name];
                return value is decimal d ? d / 1.000000000000000000000000000000000m : value;
            }
        }
        public void Dispose() => inner.Dispose();
    }

    public class OracleDataAdapter
    {
        public OracleDataAdapter(string selectCommandText, OracleConnection connection)
        {
            SelectCommand = new OracleCommand(selectCommandText, connection);
        }

        public OracleCommand SelectCommand { get; set; }

        /// <summary>Column names come back upper case, as Oracle gives unquoted names.</summary>
        public int Fill(DataSet dataSet, string srcTable)
        {
            int rows = new NpgsqlDataAdapter(SelectCommand.Build(-1)).Fill(dataSet, srcTable);
            foreach (DataColumn column in dataSet.Tables[srcTable].Columns)
                column.ColumnName = column.ColumnName.ToUpperInvariant();
            return rows;
        }
    }
}
