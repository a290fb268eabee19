/*
 * Reads and rewrites the ZALRARENKEYTOCNO table by its CNO column: all rows, one row, a batch of
 * CNO values, or a renumbering of CNO in place.
 */
using System.Collections.Generic;
using System.Linq;

using LanmeVia.Constant;
using LanmeVia.Util;
using NorveTix.DataBase;
using NorveTix.Model;
using NorveTix.Repository;
using CydeDex.Factory;

namespace CydeDex.Repository
{
    public class ZalraRenKeyToCnoDao : IZalraRenKeyToCnoDao
    {
        public IEnumerable<ZalraRenKeyToCno> GetAll()
        {
            return QueryFactory
                .Get<ZalraRenKeyToCno>($@"
SELECT
    *
FROM ZALRARENKEYTOCNO
;
");
        }

        /// <summary>
        /// SingleOrDefault gives null when no row has this CNO and throws when more than one does.
        /// </summary>
        public ZalraRenKeyToCno GetZalrarenPatient(string cno)
        {
            return QueryFactory.Get<ZalraRenKeyToCno>($@"
SELECT
    *
FROM ZALRARENKEYTOCNO
WHERE CNO = {GlobalUtil.QuotedString(cno)}
;
").SingleOrDefault();
        }

        /// <summary>
        /// Each CNO is quoted and comma-joined; an empty array puts Constants.Literals.NullString
        /// into the IN list instead, because an empty IN () would not parse.
        /// </summary>
        public IEnumerable<ZalraRenKeyToCno> GetZalrarenPatientsByCno(string[] cnoList)
        {
            return QueryFactory.Get<ZalraRenKeyToCno>($@"
SELECT
    *
FROM ZALRARENKEYTOCNO
WHERE CNO IN ({(cnoList.Length == 0 ? Constants.Literals.NullString : string.Join(",", cnoList.Select(x => GlobalUtil.QuotedString(x))))})
;
");
        }

        /// <summary>
        /// Every row holding currentCno is moved to newCno; only the PostgreSQL text also refreshes
        /// UPDATEDAT.
        /// </summary>
        public void UpdateChartNo(string currentCno, string newCno)
        {
            string query;

            if (ConnectionStringFactory.UsingPostgreSql)
            {
                query = $@"
UPDATE ZALRARENKEYTOCNO
SET
    CNO = {GlobalUtil.QuotedString(newCno)}
	, UPDATEDAT = now()
WHERE
    CNO = {GlobalUtil.QuotedString(currentCno)};
";
            }
            else
            {
                query = $@"
UPDATE ZALRARENKEYTOCNO
SET
    CNO = {GlobalUtil.QuotedString(newCno)}
WHERE
    CNO = {GlobalUtil.QuotedString(currentCno)};
";
            }

            QueryFactory.Execute(query);
        }
    }
}
