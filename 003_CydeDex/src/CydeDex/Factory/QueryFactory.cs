/*
 * Static helpers that run SQL through Dapper, each on a new connection built from the provider
 * type and connection string in ConnectionStringFactory, then closed in finally. Read helpers log
 * and rethrow database errors, Fill wraps them, the Execute family returns numeric error codes in
 * place of a result, and CheckDbAlive returns false. To get a new identity, PostgreSQL gets a
 * RETURNING clause added to the statement, and other providers use SELECT @@IDENTITY on the same
 * connection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;

using Dapper;

using NorveTix.DataBase;

using LanmeVia.Constant;
using LanmeVia.Log;

namespace CydeDex.Factory
{
    public class QueryFactory
    {
        public static IEnumerable<T> Get<T>(
            string query
            , object param = null
            , SqlTransaction transaction = null
            , bool buffered = true
        )
        {
            using (var conn = DbProviderFactory.GetDbProvider(ConnectionStringFactory.DbProviderType).GetDbConnection(ConnectionStringFactory.AlromexConnectionString))
            {
                try
                {
                    conn.Open();
                    LogService.Instance.Debug($@"
[Query] : {query}
[Param] : {param}
[Transaction] : {transaction}
[Buffer] : {buffered}
");
                    // With buffered true, Dapper reads all rows before returning, so the result
                    // can still be used after the finally closes the connection.
                    return conn.Query<T>(query, param, transaction, buffered);
                }
                catch (DbException e)
                {
                    LogService.Instance.Error($"{e.Message} - {query}");
                    throw;
                }
                finally
                {
                    conn.Close();
                }
            }
        }

        public static object GetScalar(
            string query
            , object param = null
            , SqlTransaction transaction = null
            , bool buffered = true
        )
        {
            using (var conn = DbProviderFactory.GetDbProvider(ConnectionStringFactory.DbProviderType).GetDbConnection(ConnectionStringFactory.AlromexConnectionString))
            {
                try
                {
                    conn.Open();
                    LogService.Instance.Debug($@"
[Query] : {query}
[Param] : {param}
[Transaction] : {transaction}
[Buffer] : {buffered}
");
                    return conn.ExecuteScalar(query, param, transaction);
                }
                catch (DbException e)
                {
                    LogService.Instance.Error($"{e.Message} - {query}");
                    throw;
                }
                finally
                {
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// Only a DbException is wrapped with the query text; other exceptions pass through
        /// unchanged, so a returned DataSet is never null.
        /// </summary>
        public static DataSet Fill(string query)
        {
            DataSet ds = null;

            var provider = DbProviderFactory.GetDbProvider(ConnectionStringFactory.DbProviderType);

            using (var conn = provider.GetDbConnection(ConnectionStringFactory.AlromexConnectionString))
            {
                try
                {
                    conn.Open();

                    // The command and adapter come from the same provider as the connection, so
                    // their concrete types match the open connection.
                    var iDbCommand = provider.GetDbCommand();
                    iDbCommand.CommandText = query;
                    iDbCommand.Connection = conn;

                    var iDa = provider.GetDbDataAdapter();
                    iDa.SelectCommand = iDbCommand;

                    ds = new DataSet();
                    iDa.Fill(ds);
                }
                catch (DbException e)
                {
                    throw new Exception("[QueryFactory.Fill]-Query:" + query, e);
                }
                finally
                {
                    conn.Close();
                }
            }

            return ds;
        }

        public static int Execute(
            string query
            , string identityCol = null
            , object param = null
            , SqlTransaction transaction = null
        )
        {
            using (var conn = DbProviderFactory.GetDbProvider(ConnectionStringFactory.DbProviderType).GetDbConnection(ConnectionStringFactory.AlromexConnectionString))
            {
                try
                {
                    conn.Open();
                    var result = 0;
                    if (ConnectionStringFactory.UsingPostgreSql && !string.IsNullOrEmpty(identityCol))
                    {
                        // Trailing whitespace and semicolons are removed first, so "INSERT INTO t
                        // (a) VALUES (1); " with identityCol "id" becomes "INSERT INTO t (a)
                        // VALUES (1) Returning id"; if no row comes back, FirstOrDefault gives 0.
                        var pgQuery = query.TrimEnd().TrimEnd(';') + " Returning " + identityCol;
                        result = conn.Query<int>(pgQuery, param, transaction).FirstOrDefault();
                    }
                    else
                    {
                        // This holds the affected row count, which PostgreSQL callers without
                        // identityCol receive.
                        result = conn.Execute(query, param, transaction);

                        // On other providers the row count is always replaced by @@IDENTITY, even
                        // when identityCol is null, so those callers get the last identity value
                        // instead.
                        if (!ConnectionStringFactory.UsingPostgreSql)
                            result = conn.Query<int>("SELECT @@IDENTITY").FirstOrDefault();
                    }


                    LogService.Instance.Debug($@"
[Query] : {query}
[Param] : {param}
[Transaction] : {transaction}
");
                    return result;
                }
                catch (DbException e)
                {
                    LogService.Instance.Error($"{e.Message} - {query}");
                    // The cast assumes the non-PostgreSQL provider raises SQL Anywhere's
                    // SAException. A native error equal to the negated TableLocked constant is
                    // returned as that value, and any other error maps to QueryError, so callers
                    // must tell these codes apart from real results.
                    if (!ConnectionStringFactory.UsingPostgreSql)
                        return ((iAnywhere.Data.SQLAnywhere.SAException)e).NativeError ==
                           Constants.Numbers.Errors.TableLocked * -1
                            ? Constants.Numbers.Errors.TableLocked * -1
                            : Constants.Numbers.Errors.QueryError;
                    else
                        return Constants.Numbers.Errors.QueryError;
                }
                finally
                {
                    conn.Close();
                }
            }
        }

        // 002 DalviVia: bigint 식별자 (identityCol 이 있으면 새 id, 없으면 처리한 행 수)
        public static long ExecuteBigInt(string query, string identityCol = null)
        {
            using (var conn = DbProviderFactory.GetDbProvider(ConnectionStringFactory.DbProviderType).GetDbConnection(ConnectionStringFactory.AlromexConnectionString))
            {
                try
                {
                    conn.Open();
                    long result;
                    if (string.IsNullOrEmpty(identityCol))
                        result = conn.Execute(query);
                    else if (ConnectionStringFactory.UsingPostgreSql)
                    {
                        var pgQuery = query.TrimEnd().TrimEnd(';') + " Returning " + identityCol;
                        result = conn.Query<long>(pgQuery).FirstOrDefault();
                    }
                    else
                    {
                        conn.Execute(query);
                        result = conn.Query<long>("SELECT @@IDENTITY").FirstOrDefault();
                    }

                    LogService.Instance.Debug($@"
[Query] : {query}
");
                    return result;
                }
                catch (DbException e)
                {
                    LogService.Instance.Error($"{e.Message} - {query}");
                    // Same error mapping as Execute, with the int codes widened to long.
                    if (!ConnectionStringFactory.UsingPostgreSql)
                        return ((iAnywhere.Data.SQLAnywhere.SAException)e).NativeError ==
                           Constants.Numbers.Errors.TableLocked * -1
                            ? Constants.Numbers.Errors.TableLocked * -1
                            : Constants.Numbers.Errors.QueryError;
                    else
                        return Constants.Numbers.Errors.QueryError;
                }
                finally
                {
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// The whole statement runs in one transaction that is committed before the identity is
        /// read.
        /// </summary>
        public static int ExecuteTransaction(string query)
        {
            using (var conn = DbProviderFactory.GetDbProvider(ConnectionStringFactory.DbProviderType).GetDbConnection(ConnectionStringFactory.AlromexConnectionString))
            {
                IDbTransaction tran = null;

                try
                {
                    conn.Open();
                    tran = conn.BeginTransaction();

                    var result = conn.Execute(query, null, tran);
                    tran.Commit();

                    // On non-PostgreSQL providers the affected row count is replaced by
                    // @@IDENTITY; PostgreSQL callers get the row count.
                    if (!ConnectionStringFactory.UsingPostgreSql)
                        result = conn.Query<int>("SELECT @@IDENTITY").FirstOrDefault();

                    LogService.Instance.Debug($@"
[Query] : {query}
[Transaction] : {tran}
");
                    return result;
                }
                catch (DbException e)
                {
                    // tran is still null if Open or BeginTransaction failed, so there is nothing
                    // to roll back. Unlike Execute, a table lock is not reported separately here.
                    tran?.Rollback();
                    LogService.Instance.Error($"{e.Message} - {query}");

                    return Constants.Numbers.Errors.QueryError;
                }
                finally
                {
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// Liveness means only that a connection opens; no query is sent.
        /// </summary>
        public static bool CheckDbAlive()
        {
            using (var conn = DbProviderFactory.GetDbProvider(ConnectionStringFactory.DbProviderType).GetDbConnection(ConnectionStringFactory.AlromexConnectionString))
            {
                try
                {
                    conn.Open();
                    return true;
                }
                catch (DbException e)
                {
                    // Only a DbException gives false; any other exception reaches the caller.
                    LogService.Instance.Error(e.Message ?? "");
                    return false;
                }
                finally
                {
                    conn.Close();
                }
            }
        }
    }
}
