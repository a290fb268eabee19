/*
 * Supplies Npgsql connection, command and data adapter objects behind the DbProvider contract, so
 * callers can work with PostgreSQL through the System.Data interfaces alone.
 */
using System.Data;

using Npgsql;

using CydeDex.Factory.Base;

namespace CydeDex.Factory
{
    public class PostgreSqlProvider : DbProvider
    {
        public PostgreSqlProvider()
        {
        }

        public PostgreSqlProvider(string connectionString)
        {
            ConnectionString = connectionString;
        }



        /// <summary>
        /// Stores the argument in ConnectionString before building the connection, so the property
        /// afterwards reflects the last string passed here.
        /// </summary>
        public override IDbConnection GetDbConnection(string connectionString)
        {
            ConnectionString = connectionString;
            return new NpgsqlConnection(ConnectionString);
        }

        /// <summary>
        /// Each call returns a new command with no connection attached; the caller must set
        /// connection and text.
        /// </summary>
        public override IDbCommand GetDbCommand()
        {
            return new NpgsqlCommand();
        }

        public override IDbDataAdapter GetDbDataAdapter()
        {
            return new NpgsqlDataAdapter();
        }

       
    }
}
