/*
 * Base for database providers: subclasses create the connection, command and data adapter for one
 * database type, and OpenConnection opens and keeps a connection, reporting the result as text
 * instead of throwing.
 */
using System;
using System.Data;

namespace CydeDex.Factory.Base
{
    public abstract class DbProvider
    {
        private string _connectionString;

        private IDbConnection _connection;
        private IDbCommand _command;

        public string ConnectionString
        {
            get
            {
                // Null and empty are both rejected on read, while the setter accepts any value.
                if (string.IsNullOrEmpty(_connectionString))
                {
                    throw new ArgumentException("Invalid database connection string.");
                }

                return _connectionString;
            }
            set => _connectionString = value;
        }

        public abstract IDbConnection GetDbConnection(string connectionString);

        public abstract IDbCommand GetDbCommand();

        public abstract IDbDataAdapter GetDbDataAdapter();


        public string OpenConnection()
        {
            try
            {
                _connection = GetDbConnection(_connectionString);
                _connection.Open();
                return _connection.GetType().Name + " Open Success";
            }
            catch
            {
                // If GetDbConnection itself threw, _connection keeps its earlier value (null on
                // first use), and the message falls back to the provider's own type name.
                _connection?.Close();
                return (_connection?.GetType().Name ?? GetType().Name) + " Open Fail";
            }
        }
    }
}
