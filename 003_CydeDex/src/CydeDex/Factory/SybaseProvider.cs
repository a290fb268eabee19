/*
 * Supplies SQL Anywhere connection, command and data adapter objects behind the DbProvider
 * contract, so callers can work with that database through the System.Data interfaces alone.
 */
using System.Data;

using iAnywhere.Data.SQLAnywhere;

using CydeDex.Factory.Base;

namespace CydeDex.Factory
{
    public class SybaseProvider : DbProvider
    {
        public SybaseProvider()
        {
        }

        public SybaseProvider(string connectionString)
        {
            ConnectionString = connectionString;
        }



        /// <summary>
        /// Overwrites ConnectionString with the argument first, so the property afterwards reflects
        /// the last string passed here.
        /// </summary>
        public override IDbConnection GetDbConnection(string connectionString)
        {
            ConnectionString = connectionString;
            return new SAConnection(ConnectionString);
        }

        /// <summary>
        /// Each call returns a new command with no connection attached; the caller must set
        /// connection and text.
        /// </summary>
        public override IDbCommand GetDbCommand()
        {
            return new SACommand();
        }

        public override IDbDataAdapter GetDbDataAdapter()
        {
            return new SADataAdapter();
        }

        
    }
}
