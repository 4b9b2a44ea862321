// STAND-IN for the SQL Server Compact engine (System.Data.SqlServerCe), which runs only on
// Windows. Only the members that the admin data code calls, doing the work on an SQLite file
// through Mono.Data.Sqlite. Connection string: "Data Source=FILE"; the file must exist.
using System;
using System.Data;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    internal enum ResultSetOptions
    {
        None = 0,
        Updatable = 1,
        Scrollable = 2,
        Sensitive = 4,
        Insensitive = 8
    }

    internal class SqlCeConnection : IDisposable
    {
        internal readonly SqliteConnection Connection;

        public SqlCeConnection(string connectionString)
        {
            SqliteConnectionStringBuilder builder = new SqliteConnectionStringBuilder(connectionString);
            builder.FailIfMissing = true;
            Connection = new SqliteConnection(builder.ConnectionString);
        }

        public void Open()
        {
            Connection.Open();
        }

        public void Dispose()
        {
            Connection.Dispose();
        }
    }

    internal class SqlCeParameterCollection
    {
        private readonly SqliteCommand command;

        internal SqlCeParameterCollection(SqliteCommand command)
        {
            this.command = command;
        }

        public void Add(string parameterName, object value)
        {
            AddWithValue(parameterName, value);
        }

        public void AddWithValue(string parameterName, object value)
        {
            command.Parameters.AddWithValue(parameterName, value ?? DBNull.Value);
        }
    }

    internal class SqlCeCommand : IDisposable
    {
        private readonly SqliteCommand command;

        public SqlCeCommand(string commandText, SqlCeConnection connection)
        {
            command = new SqliteCommand(commandText, connection.Connection);
            Parameters = new SqlCeParameterCollection(command);
        }

        public SqlCeParameterCollection Parameters { get; private set; }

        public int ExecuteNonQuery()
        {
            return command.ExecuteNonQuery();
        }

        public SqlCeDataReader ExecuteReader()
        {
            return new SqlCeDataReader(command.ExecuteReader());
        }

        public SqlCeResultSet ExecuteResultSet(ResultSetOptions options)
        {
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                return new SqlCeResultSet(reader.HasRows);
            }
        }

        public void Dispose()
        {
            command.Dispose();
        }
    }

    internal class SqlCeDataReader : IDisposable
    {
        private readonly SqliteDataReader Reader;

        internal SqlCeDataReader(SqliteDataReader reader)
        {
            Reader = reader;
        }

        public bool Read()
        {
            return Reader.Read();
        }

        public string GetString(int ordinal)
        {
            return Reader.GetString(ordinal);
        }

        public void Dispose()
        {
            Reader.Dispose();
        }
    }

    /// <summary>
    /// Only HasRows is called; the rows are read when the command runs.
    /// </summary>
    internal class SqlCeResultSet : IDisposable
    {
        internal SqlCeResultSet(bool hasRows)
        {
            HasRows = hasRows;
        }

        public bool HasRows { get; private set; }

        /// <summary>
        /// Nothing stays open: the reader was closed when the command ran.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
