/*
 * Returns the BILLO rows for one hospital, chart number, year and WNO whose ACTIVE column is '1',
 * by formatting a SELECT and handing it to QueryFactory.Get.
 */
namespace CydeDex.Repository
{
    using System.Collections.Generic;

    using NorveTix.Model;
    using NorveTix.Repository;
    using CydeDex.Factory;
    using LanmeVia.Util;

    public class BillDao : IBillDao
    {
        private const string _tableName = "BILLO";

        public IEnumerable<BillO> GetBill(string hospitoalno, string cno, int attacedyear, int wno)
        {
            // The two string keys pass through QuotedString, while the year and WNO go in as bare
            // numbers. ACTIVE is compared with the text '1'.
            var query = string.Format(@"
SELECT
    *
FROM
    {0}
WHERE HOSPITALNO = {1}
  AND CNO = {2}
  AND ATTACHEDYEAR = {3}
  AND WNO = {4}
  AND ACTIVE = '1'
;", _tableName, hospitoalno.QuotedString(), cno.QuotedString(), attacedyear, wno);

            return QueryFactory.Get<BillO>(query);
        }
    }
}
