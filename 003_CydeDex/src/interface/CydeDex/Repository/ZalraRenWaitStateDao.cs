/*
 * Finds the wait-state row for one visit number and year in ZALRARENWAITSTATE, considering only
 * rows whose active column is 1.
 */
using System.Linq;
using Dapper;
using NorveTix.Model;
using NorveTix.Repository;
using CydeDex.Factory;
using LanmeVia.CommonType;
using static LanmeVia.Util.GlobalUtil;
using NorveTix.DataBase;

namespace CydeDex.Repository
{
    public class ZalraRenWaitStateDao : IZalraRenWaitStateDao
    {
        public ZalraRenWaitState GetZalraRenWaitState(string jsYear, string visitNumber)
        {
            // FirstOrDefault returns null on no match and picks one row without error when several
            // active rows exist.
            return QueryFactory.Get<ZalraRenWaitState>(@"
SELECT *
FROM ZALRARENWAITSTATE
WHERE WNO = " + QuotedString(visitNumber) + @"
  AND JSYEAR = " + QuotedString(jsYear) + @"
  AND active = 1
;").FirstOrDefault();
        }
    }
}
