using System.Linq;
using AlromexKiosk_Manager_Common.CommonType;
using AlromexKiosk_Manager_Common.Util;
using TorreLio.Dapper.Factory;
using TorreLio.DataBase;
using TorreLio.Model;
using TorreLio.Repository;

namespace TorreLio.Dapper.Repository
{
	/// <summary>
	/// Looks up one table by name in the catalog of whichever database provider
	/// ConnectionStringFactory.DbProviderType selects.
	/// </summary>
	public class SysTableDao : ISysTableDao
	{
		/// <summary>
		/// 테이블 정보 (Sybase SYS.SYSTABLE, PostgreSQL information_schema.tables), 없으면 null
		/// </summary>
		public SysTable GetSysTable(string tableName)
		{
			// Default query. It is replaced below only for PostgreSQL, so every other provider
			// uses this SYS.SYSTABLE form.
			var query = $"SELECT * FROM SYS.SYSTABLE WHERE TABLE_NAME = {GlobalUtil.QuotedString(tableName)};";

			if (ConnectionStringFactory.DbProviderType == DbProviderTypes.Postgre)
			{
				// lower() matches how PostgreSQL stores unquoted names. current_schema() leaves
				// out same-named tables in other schemas, which SingleOrDefault needs. The aliases
				// map the columns onto SysTable.
				query = $@"
SELECT table_name AS TableName, table_type AS TableType
  FROM information_schema.tables
 WHERE table_schema = current_schema()
   AND table_name = lower({GlobalUtil.QuotedString(tableName)});";
			}

			// Returns null when no row matches and throws when more than one matches.
			return QueryFactory.Get<SysTable>(query).SingleOrDefault();
		}
	}
}
