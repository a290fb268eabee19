// Stand-in for SAP's iAnywhere.Data.SQLAnywhere ADO.NET provider (Sybase SQL Anywhere), which no registry serves.
// Only the members the code calls. There is no SQL Anywhere server behind it: opening a connection fails
// with SAException, so the Sybase branches build and runs use PostgreSQL.
using System.Data;
using System.Data.Common;

namespace iAnywhere.Data.SQLAnywhere
{
    public class SAException : DbException
    {
        public SAException(string message, int nativeError) : base(message) { NativeError = nativeError; }

        public int NativeError { get; }
    }

    public class SAConnection : DbConnection
    {
        private ConnectionState _state = ConnectionState.Closed;

        public SAConnection(string connectionString) { ConnectionString = connectionString; }

        public override string ConnectionString { get; set; }
        public override string Database => "";
        public override string DataSource => "";
        public override string ServerVersion => "";
        public override ConnectionState State => _state;

        /// <summary>
        /// Always throws, so State never leaves Closed; the real SAConnection connects to a SQL
        /// Anywhere server here.
        /// </summary>
        public override void Open()
        {
            throw new SAException("Database server not found (SQL Anywhere is not available on this machine)", -100);
        }

        public override void Close() { _state = ConnectionState.Closed; }

        public override void ChangeDatabase(string databaseName) { }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            throw new SAException("Connection is not open", -101);
        }

        protected override DbCommand CreateDbCommand() { return new SACommand { Connection = this }; }
    }

    public class SACommand : DbCommand
    {
        public SACommand() { }

        public SACommand(string commandText, SAConnection connection)
        {
            CommandText = commandText;
            Connection = connection;
        }

        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; }
        public override CommandType CommandType { get; set; }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        protected override DbConnection DbConnection { get; set; }
        /// <summary>
        /// Null in this stub, unlike the real SACommand, whose Parameters collection is always
        /// available.
        /// </summary>
        protected override DbParameterCollection DbParameterCollection => null;
        protected override DbTransaction DbTransaction { get; set; }

        public override void Cancel() { }
        public override int ExecuteNonQuery() { throw NotOpen(); }
        public override object ExecuteScalar() { throw NotOpen(); }
        public override void Prepare() { }
        /// <summary>
        /// Throws in this stub, while the real provider creates an SAParameter without needing an
        /// open connection.
        /// </summary>
        protected override DbParameter CreateDbParameter() { throw NotOpen(); }
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) { throw NotOpen(); }

        private static SAException NotOpen() { return new SAException("Connection is not open", -101); }
    }

    public class SADataAdapter : DbDataAdapter
    {
    }
}
