/*
 * Schema-maintenance contract: reads column metadata by table and column name, and creates tables
 * or adds columns.
 */
using System.Collections.Generic;
using NorveTix.Model;
using NorveTix.Repository.Base;

namespace NorveTix.Repository {
    public interface ISysColumnDao : IDao {
        IEnumerable<SysColumn> GetSysColumns(string tableName, string colName);

        void AddKioskDatakeyColumn(string tableName);
        void CreateCardPaymentTable();

        /// <summary>
        /// Column type, nullability and default are separate arguments, so callers supply each one
        /// explicitly.
        /// </summary>
        void AlterColumn(string tableName, string colName, string colType, bool allowNull, string defaultValue);
        void AddColumn(string tableName, string colName, string colType, bool allowNull, string defaultValue);
    }
}
