/*
 * Reads and updates rows of the SCHED table by building SQL text, with values inlined through
 * GlobalUtil.QuotedString, and handing it to QueryFactory. ConnectionStringFactory.UsingPostgreSql
 * switches the dialect: it adds a PREGI_SEARCH write and swaps TOP 1 for LIMIT 1. Updates keyed by
 * chart number touch only rows dated on or after a cutoff whose SCHECK is not 2.
 */
using System;
using System.Linq;

using LanmeVia.Util;

using NorveTix.DataBase;
using NorveTix.Model;
using NorveTix.Repository;

using CydeDex.Factory;

namespace CydeDex.Repository
{
    public class SchedDao : ISchedDao
    {
        /// <summary>
        /// Column list spliced into GetSched's SELECT unchanged for both dialects.
        /// </summary>
        private const string Columns = @"
SNO,
USERID,
USERNAME,
SDATE,
STIME,
SFLAG,
GUBUN,
DATASCH,
CNO,
PATIENT,
PREGI,
SMEMO,
SCHECK,
JINRYOSIL,
STEL,
RegNo,
CANCELREASON,
DURATIONTIME,
RSVSPACE,
CONSULTANT,
RSVKIND
";

        #region IRepository

        public void UpdateSsn(string cno, string ssn, DateTime since)
        {
            var query = string.Empty;

            if (ConnectionStringFactory.UsingPostgreSql)
            {
                // PREGI gets the encrypted ssn, while PREGI_SEARCH gets its first eight plain
                // characters; Substring(0, 8) throws when ssn is shorter than eight.
                query = $@"
UPDATE SCHED
SET
    PREGI = {GlobalUtil.QuotedString(AlromexCommonMethods.UbEncrypt(ssn))}
	, PREGI_SEARCH = {GlobalUtil.QuotedString(ssn.Substring(0, 8))}
WHERE
    CNO = {GlobalUtil.QuotedString(cno)}
    AND SCHECK <> 2
    AND SDATE >= {GlobalUtil.QuotedString(since.ToString("yyyy-MM-dd"))};
";
            }
            else
            {
                query = $@"
UPDATE SCHED
SET
    PREGI = {GlobalUtil.QuotedString(AlromexCommonMethods.UbEncrypt(ssn))}
WHERE
    CNO = {GlobalUtil.QuotedString(cno)}
    AND SCHECK <> 2
    AND SDATE >= {GlobalUtil.QuotedString(since.ToString("yyyy-MM-dd"))};
";
            }

            QueryFactory.Execute(query);
        }

        public void UpdateChartNo(string currentCno, string newcno, DateTime since)
        {
            // Only the date part of since is compared, so its time of day has no effect on which
            // rows move.
            var query = $@"
UPDATE SCHED
SET
    CNO = {GlobalUtil.QuotedString(newcno)}
WHERE
    CNO = {GlobalUtil.QuotedString(currentCno)}
    AND SCHECK <> 2
    AND SDATE >= {GlobalUtil.QuotedString(since.ToString("yyyy-MM-dd"))};
";
            QueryFactory.Execute(query);
        }

        public void UpdateReceiptScheck(int sno, int state)
        {
            // Every row with this SNO changes, with no date or SCHECK filter.
            var query = $@"
UPDATE SCHED
SET
    SCHECK = {state}
WHERE
    SNO = {sno}
";
            QueryFactory.Execute(query);
        }

        public Sched GetSched(string cno, DateTime date, int state)
        {
            // At most one row: TOP 1 outside PostgreSQL, LIMIT 1 on it, with the unused slot left
            // empty. With no ORDER BY, which matching row returns is not fixed.
            var query = $@"
SELECT {(ConnectionStringFactory.UsingPostgreSql ? string.Empty : "TOP 1")}
    {Columns}
FROM SCHED
WHERE
    CNO = {GlobalUtil.QuotedString(cno)}
    AND SDATE = {GlobalUtil.QuotedString(date.ToString("yyyy-MM-dd"))}
    AND SCHECK = {state}
    {(ConnectionStringFactory.UsingPostgreSql ? "LIMIT 1" : string.Empty)}
;
";

            // Yields null when nothing matches; the row limit keeps SingleOrDefault from throwing
            // on several matches.
            var res = QueryFactory.Get<Sched>(query).SingleOrDefault();

            return res;
        }
        #endregion

    }
}
