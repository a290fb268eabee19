/*
 * Returns every ZALRARENRECEIPT row whose JKEY equals the given key, quoted through
 * CommonUtil.QuotedString.
 */
using DalviVia.Dao.Model;
using CydeDex.Factory;
using DalviVia.Utils;
using Dapper;
using System.Collections.Generic;

namespace DalviVia.Dao
{
    public class ZalrarenReceiptDao
    {
        public IEnumerable<ZalrarenReceipt> Get(
            string jKey)
        {
            var query = @"
SELECT
    *
FROM
    ZALRARENRECEIPT
WHERE
    JKEY = " + CommonUtil.QuotedString(jKey) + @"
;";

            return QueryFactory.Get<ZalrarenReceipt>(query);
        }
    }
}
