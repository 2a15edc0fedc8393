// Stand-in for SQL Server: the System.Data.SqlClient members that DatabaseFactory calls, handing the
// work on to a PostgreSQL server through Npgsql. It is compiled in place of System.Data's SqlClient
// when the program is not built on Windows. Server is PostgreSQL's host and Database its database;
// Trusted_Connection=True logs in as the current OS user with no password.
using System.Data.Common;
using Npgsql;

namespace System.Data.SqlClient
{
    public sealed class SqlConnection : IDisposable
    {
        private readonly NpgsqlConnection _connection;

        public SqlConnection(string connectionString)
        {
            var settings = new DbConnectionStringBuilder { ConnectionString = connectionString };
            var builder = new NpgsqlConnectionStringBuilder
            {
                Host = settings["Server"].ToString(),
                Database = settings["Database"].ToString()
            };
            if (settings.TryGetValue("Trusted_Connection", out var trusted) && bool.Parse(trusted.ToString()))
            {
                builder.Username = Environment.UserName;
            }
            _connection = new NpgsqlConnection(builder.ConnectionString);
        }

        public void Open() => _connection.Open();

        public void Close() => _connection.Close();

        public SqlCommand CreateCommand() => new SqlCommand(_connection.CreateCommand());

        public void Dispose() => _connection.Dispose();
    }

    public sealed class SqlCommand : IDisposable
    {
        private readonly NpgsqlCommand _command;

        internal SqlCommand(NpgsqlCommand command)
        {
            _command = command;
        }

        public string CommandText
        {
            get => _command.CommandText;
            set => _command.CommandText = value;
        }

        public CommandType CommandType
        {
            get => _command.CommandType;
            set => _command.CommandType = value;
        }

        public SqlDataReader ExecuteReader() => new SqlDataReader(_command.ExecuteReader());

        public void Dispose() => _command.Dispose();
    }

    public sealed class SqlDataReader : IDisposable
    {
        private readonly NpgsqlDataReader _reader;

        internal SqlDataReader(NpgsqlDataReader reader)
        {
            _reader = reader;
        }

        public bool HasRows => _reader.HasRows;

        public bool Read() => _reader.Read();

        public object this[string name] => _reader[name];

        public void Dispose() => _reader.Dispose();
    }
}
