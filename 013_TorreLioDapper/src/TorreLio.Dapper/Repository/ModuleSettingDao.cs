/*
 * Reads and writes ModuleSetting rows, each holding a Value filed under a UserID, Module and Type,
 * and also runs arbitrary SQL text or script files. Insert, Update and Delete build their SQL by
 * interpolation, and Update and Delete locate the row by its ID. The ExecuteQuery methods turn the
 * raw number from QueryFactory into a code for the caller: zero becomes int.MaxValue, positive
 * counts pass through, and negatives map to Errors values. The Transaction variants reduce the
 * same result to a bool.
 */
using Dapper;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using AlromexKiosk_Manager_Common.CommonType;
using AlromexKiosk_Manager_Common.Util;
using TorreLio.Dapper.Factory;
using TorreLio.DataBase;
using TorreLio.Model;
using TorreLio.Repository;
using TorreLio.Repository.Base;
using static AlromexKiosk_Manager_Common.Constant.Constants.Numbers;

namespace TorreLio.Dapper.Repository
{
    public class ModuleSettingDao : IModuleSettingDao
	{
        private const string _tableName = "ModuleSetting";

        public int Insert(ModuleSetting entity)
        {
            // The ID column is left out of the insert, so the database supplies it.
            // ModifiedDateTime is passed to QuotedString with a second argument of true, unlike
            // the other columns.
            return QueryFactory.Execute($@"
INSERT INTO ModuleSetting
(
    UserID,
    Module,
    Type,
    Value,
    ModifiedDateTime
)
VALUES
(
    {GlobalUtil.QuotedString(entity.UserID)},
    {GlobalUtil.QuotedString(entity.Module)},
    {GlobalUtil.QuotedString(entity.Type)},
    {GlobalUtil.QuotedString(entity.Value)},
    {GlobalUtil.QuotedString(entity.ModifiedDateTime, true)}
);
");
        }

        /// <summary>
        /// Rewrites every column, including UserID, Module and Type, on the row whose ID equals
        /// entity.ID. If no row matches, nothing changes, and the result of Execute is discarded.
        /// </summary>
        public void Update(ModuleSetting entity)
        {
            QueryFactory.Execute($@"
UPDATE ModuleSetting
SET
    UserID = {GlobalUtil.QuotedString(entity.UserID)},
    Module = {GlobalUtil.QuotedString(entity.Module)},
    Type = {GlobalUtil.QuotedString(entity.Type)},
    Value = {GlobalUtil.QuotedString(entity.Value)},
    ModifiedDateTime = {GlobalUtil.QuotedString(entity.ModifiedDateTime, true)}
WHERE ID = {entity.ID}
;
");
        }

        public void Delete(ModuleSetting entity)
        {
            QueryFactory.Execute($@"DELETE FROM ModuleSetting WHERE ID = {entity.ID};");
        }

        public IEnumerable<ModuleSetting> GetModuleSettings(string userID, string module, string type)
        {
            return QueryFactory.Get<ModuleSetting>($@"
SELECT *
FROM ModuleSetting
WHERE UserID = {GlobalUtil.QuotedString(userID)}
  AND Module = {GlobalUtil.QuotedString(module)}
  AND Type   = {GlobalUtil.QuotedString(type)}
;
");
        }

        /// <summary>
        /// Takes the last row of GetModuleSettings. That query has no ORDER BY, so "last" follows
        /// whatever order the database returns. The result is null when no row matches.
        /// </summary>
        public ModuleSetting GetLastModuleSetting(string userID, string module, string type)
        {
            return GetModuleSettings(userID, module, type).LastOrDefault();
        }

        public IEnumerable<ModuleSetting> GetAll()
        {
            return QueryFactory.Get<ModuleSetting>(
                $@"
			SELECT *
			FROM ModuleSetting
			");
        }


        /// <summary>
        /// Reads the whole file and runs it as one batch. Example: a script that affects 0 rows
        /// returns int.MaxValue, and one that affects 3 rows returns 3, so callers can treat any
        /// positive result as success.
        /// </summary>
        public int ExecuteQueryFile(string filePath)
        {
            var query = System.IO.File.ReadAllText(filePath);
            var resultFromDao = QueryFactory.Execute(query);

            if (resultFromDao >= 0)
            {
                if (resultFromDao == 0)
                    return int.MaxValue;
                else
                    return resultFromDao;

            }
            else
            {
                // A negative result equal to the negated Errors.TableLocked is reported as
                // Errors.IntendedQueryError; any other negative becomes Errors.QueryError.
                if (resultFromDao == Errors.TableLocked * -1)
                    return Errors.IntendedQueryError;
                else
                    return Errors.QueryError;
            }
        }

        public bool ExecuteQueryFileTransaction(string filePath)
        {
            var query = System.IO.File.ReadAllText(filePath);
            var resultFromDao = QueryFactory.ExecuteTransaction(query);

            // Any non-negative result, including zero, counts as success.
            return (resultFromDao >= 0);
        }

        public int ExecuteQuery(string query)
        {
            // PostgreSQL 은 DML 이 없는 batch(DDL)에도 -1 을 돌려주어 오류(-1)와 같아진다: 오류는 예외로 가른다
            if (ConnectionStringFactory.DbProviderType == DbProviderTypes.Postgre)
            {
                // On this path no row count is ever returned. Success is always int.MaxValue, and
                // only a DbException turns into Errors.QueryError; other exception types propagate
                // to the caller.
                try
                {
                    QueryFactory.GetScalar(query);
                    return int.MaxValue;
                }
                catch (DbException)
                {
                    return Errors.QueryError;
                }
            }

            // Other providers use the same result mapping as ExecuteQueryFile.
            var resultFromDao = QueryFactory.Execute(query);

            if (resultFromDao >= 0)
            {
                if (resultFromDao == 0)
                    return int.MaxValue;
                else
                    return resultFromDao;

            }
            else
            {
                if (resultFromDao == Errors.TableLocked * -1)
                    return Errors.IntendedQueryError;
                else
                    return Errors.QueryError;
            }
        }

        public bool ExecuteQueryTransaction(string query)
        {
            var resultFromDao = QueryFactory.ExecuteTransaction(query);

            return (resultFromDao >= 0);
        }
    }
}
