/*
 * Looks up and deletes TEMPCNO rows by chart number, inlining the quoted cno into SQL run through
 * QueryFactory.
 */
using System.Linq;

using LanmeVia.Util;

using NorveTix.Model;
using NorveTix.Repository;

using CydeDex.Factory;

namespace CydeDex.Repository
{
    public class TmpCnoDao : ITmpCnoDao
    {
        #region IRepository
        public TmpCno GetTmpCno(string cno)
        {
            var query = $@"
SELECT *
FROM TEMPCNO
WHERE
    CNO = {GlobalUtil.QuotedString(cno)}
;
";
            // Null on no match; throws if several rows share the cno, since no row limit applies.
            var res = QueryFactory.Get<TmpCno>(query).SingleOrDefault();

            return res;
        }

        public void DeleteTmpCno(string cno)
        {
            // Removes every row with this cno; none matching deletes nothing.
            var query = $@"
DELETE FROM TEMPCNO
WHERE
    CNO = {GlobalUtil.QuotedString(cno)};
";
            QueryFactory.Execute(query);
        }
        #endregion

    }
}
