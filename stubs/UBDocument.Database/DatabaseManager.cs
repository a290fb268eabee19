/* Stand-in for the vendor's UBDocument.Database.dll (의사랑 EMR database access), which 015 YsrAuthDataLoader loads by
   reflection (type UBDocument.Database.DatabaseManager). It hands each SQL statement on to PostgreSQL through Npgsql, on the
   connection of NorveTix.DataBase.ConnectionStringFactory (DBServer.ini of the install folder, login from the YSRSConst stand-in). */
using System.Data;
using Npgsql;
using NorveTix.DataBase;

namespace UBDocument.Database
{
    public enum ProgramType
    {
        None = 0,
    }

    public class DatabaseManager
    {
        public DatabaseManager(ProgramType programType)
        {
        }

        public bool UsingPostgreSql => ConnectionStringFactory.UsingPostgreSql;

        /// <returns>결과는 테이블 "result"</returns>
        public DataSet ExecuteDataSet(string sql)
        {
            var dataSet = new DataSet();
            using (var connection = new NpgsqlConnection(ConnectionStringFactory.AlromexConnectionString))
                new NpgsqlDataAdapter(sql, connection).Fill(dataSet, "result");
            return dataSet;
        }

        public int ExecuteNonQuery(string sql)
        {
            using (var connection = new NpgsqlConnection(ConnectionStringFactory.AlromexConnectionString))
            {
                connection.Open();
                return new NpgsqlCommand(sql, connection).ExecuteNonQuery();
            }
        }
    }
}
