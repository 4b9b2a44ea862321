// STAND-IN for the Jet OLE DB provider that reads the legacy "Performance SeNTry.MDB", which
// runs only on Windows. Only the members that the admin data code calls, over an SQLite file
// named by "Data Source" (backslashes taken as folder separators). Fill gives column types as
// Jet does (SMALLINT -> Int16, INTEGER -> Int32, text -> String, NULL -> DBNull) and names a
// column that a join repeats by its text as written in the SELECT (for example "fi.FilterId").
// Compiled into the admin data project, where it takes the place of System.Data's own types.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    internal class OleDbConnection
    {
        internal readonly SqliteConnection Connection;

        public OleDbConnection(string connectionString)
        {
            DbConnectionStringBuilder parsed = new DbConnectionStringBuilder();
            parsed.ConnectionString = connectionString;
            object file;
            parsed.TryGetValue("Data Source", out file);
            SqliteConnectionStringBuilder builder = new SqliteConnectionStringBuilder();
            builder.DataSource = ((string)file ?? "").Replace('\\', '/');
            builder.FailIfMissing = true;
            Connection = new SqliteConnection(builder.ConnectionString);
        }

        public void Open()
        {
            Connection.Open();
        }

        public void Close()
        {
            Connection.Close();
        }
    }

    internal class OleDbCommand
    {
        internal readonly string CommandText;
        internal readonly OleDbConnection Connection;

        public OleDbCommand(string commandText, OleDbConnection connection)
        {
            CommandText = commandText;
            Connection = connection;
        }
    }

    internal class OleDbDataAdapter
    {
        private readonly OleDbCommand command;

        public OleDbDataAdapter(OleDbCommand selectCommand)
        {
            command = selectCommand;
        }

        public OleDbDataAdapter(string selectCommandText, OleDbConnection connection)
            : this(new OleDbCommand(selectCommandText, connection))
        {
        }

        /// <summary>
        /// Fills the table of that name with the rows of the command, opening the connection for
        /// the call when it is closed.
        /// </summary>
        public int Fill(DataSet dataSet, string srcTable)
        {
            SqliteConnection connection = command.Connection.Connection;
            bool opened = connection.State != ConnectionState.Open;
            if (opened)
            {
                connection.Open();
            }
            try
            {
                using (SqliteCommand sqliteCommand = new SqliteCommand(command.CommandText, connection))
                using (SqliteDataReader reader = sqliteCommand.ExecuteReader())
                {
                    DataTable table = dataSet.Tables.Contains(srcTable) ? dataSet.Tables[srcTable] : dataSet.Tables.Add(srcTable);
                    string[] written = SelectList(command.CommandText);
                    List<string> names = new List<string>();
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        names.Add(reader.GetName(i));
                    }
                    Type[] types = new Type[reader.FieldCount];
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        string name = names[i];
                        if (names.FindAll(n => n.Equals(name, StringComparison.OrdinalIgnoreCase)).Count > 1 && written.Length == reader.FieldCount)
                        {
                            name = written[i];
                        }
                        types[i] = JetType(reader.GetDataTypeName(i));
                        if (!table.Columns.Contains(name))
                        {
                            table.Columns.Add(name, types[i]);
                        }
                    }
                    int rows = 0;
                    while (reader.Read())
                    {
                        object[] values = new object[reader.FieldCount];
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            object value = reader.GetValue(i);
                            values[i] = value == null || value is DBNull ? (object)DBNull.Value : Convert.ChangeType(value, types[i]);
                        }
                        table.Rows.Add(values);
                        rows++;
                    }
                    return rows;
                }
            }
            finally
            {
                if (opened)
                {
                    connection.Close();
                }
            }
        }

        private static Type JetType(string declaredType)
        {
            string type = (declaredType ?? "").ToUpperInvariant();
            if (type.Contains("SMALLINT"))
            {
                return typeof(short);
            }
            if (type.Contains("INT"))
            {
                return typeof(int);
            }
            if (type.Contains("REAL") || type.Contains("DOUBLE") || type.Contains("FLOAT"))
            {
                return typeof(double);
            }
            return typeof(string);
        }

        /// <summary>
        /// The items of the SELECT list as written, split at the commas outside parentheses.
        /// </summary>
        private static string[] SelectList(string sql)
        {
            List<string> items = new List<string>();
            string upper = sql.ToUpperInvariant();
            int start = upper.IndexOf("SELECT");
            if (start < 0)
            {
                return items.ToArray();
            }
            StringBuilder current = new StringBuilder();
            int depth = 0;
            for (int i = start + 6; i < sql.Length; i++)
            {
                char c = sql[i];
                if (depth == 0 && char.IsWhiteSpace(c) && string.Compare(upper, i + 1, "FROM", 0, 4) == 0
                    && (i + 5 >= sql.Length || char.IsWhiteSpace(sql[i + 5]) || sql[i + 5] == '('))
                {
                    break;
                }
                if (c == '(')
                {
                    depth++;
                }
                else if (c == ')')
                {
                    depth--;
                }
                if (depth == 0 && c == ',')
                {
                    items.Add(current.ToString().Trim());
                    current.Length = 0;
                }
                else
                {
                    current.Append(c);
                }
            }
            items.Add(current.ToString().Trim());
            return items.ToArray();
        }
    }
}
