// Stand-in of the host's database access (Act.Data.ActDb): hands every statement unchanged to
// SQLite (Mono.Data.Sqlite). The database file comes from the connection string the host sets.
using System;
using System.Data;
using Mono.Data.Sqlite;

namespace Act.Data
{
    /// <summary>Holds the connection details of the logged-on database (reached by reflection).</summary>
    public class CommandLoader
    {
        public string ConnectionString;
        public string Password;

        public CommandLoader(string connectionString, string password)
        {
            ConnectionString = connectionString;
            Password = password;
        }
    }
}

namespace Act.Data.ActDb
{
    public class ActDbConnection : IDisposable
    {
        internal readonly SqliteConnection Inner;

        public ActDbConnection(string connectionString) { Inner = new SqliteConnection(connectionString); }

        public ConnectionState State { get { return Inner.State; } }
        public void Open() { Inner.Open(); }
        public void Close() { Inner.Close(); }
        public void ChangeDatabase(string databaseName) { Inner.ChangeDatabase(databaseName); }
        public void Dispose() { Inner.Dispose(); }
    }

    public class ActDbParameter
    {
        internal readonly SqliteParameter Inner;

        public ActDbParameter(string name, DbType type) { Inner = new SqliteParameter(name, type); }

        public object Value { get { return Inner.Value; } set { Inner.Value = value; } }
    }

    public class ActDbParameterCollection
    {
        readonly SqliteCommand _command;

        internal ActDbParameterCollection(SqliteCommand command) { _command = command; }

        public void Add(string name, object value) { _command.Parameters.AddWithValue(name, value); }
        public void Add(ActDbParameter parameter) { _command.Parameters.Add(parameter.Inner); }
    }

    public class ActDbCommand : IDisposable
    {
        readonly SqliteCommand _command;

        public ActDbCommand(string commandText, ActDbConnection connection)
        {
            _command = new SqliteCommand(commandText, connection.Inner);
            Parameters = new ActDbParameterCollection(_command);
        }

        public ActDbParameterCollection Parameters { get; private set; }
        public CommandType CommandType { get { return _command.CommandType; } set { _command.CommandType = value; } }
        public int CommandTimeout { get { return _command.CommandTimeout; } set { _command.CommandTimeout = value; } }

        public int ExecuteNonQuery() { return _command.ExecuteNonQuery(); }
        public object ExecuteScalar() { return _command.ExecuteScalar(); }
        public IDataReader ExecuteReader(CommandBehavior behavior) { return _command.ExecuteReader(behavior); }
        public void Dispose() { _command.Dispose(); }
    }
}
