/*
 * Reads ZALRARENRSV rows by RKEY. Rewrites the USERKEY and CHILDKEY columns of the rows that match
 * an entity's rKey.
 */
using CydeDex.Factory;
using System.Collections.Generic;
using Dapper;
using DalviVia.Dao.Model;
using DalviVia.Utils;

namespace DalviVia.Dao
{
    public class ZalrarenRsvDao
    {
        public IEnumerable<ZalrarenRsv> Get(
            string rkey)
        {
            var query = @"
SELECT
    *
FROM
    ZALRARENRSV
WHERE
    RKEY = " + CommonUtil.QuotedString(rkey) + @"
;";

            return QueryFactory.Get<ZalrarenRsv>(query);
        }
        public void UpdateZalrarenId(ZalrarenRsv entity)
        {
            var userKey = entity.userKey;
            // As in ZalrarenKeyToCnoDao, a null or empty childKey is written as the text null.
            var childKey = string.IsNullOrEmpty(entity.childKey) ? "null" : entity.childKey;

            var query = @"
UPDATE ZALRARENRSV
SET
    USERKEY = " + CommonUtil.QuotedString(userKey) + @",
    CHILDKEY = " + CommonUtil.QuotedString(childKey) + @"
WHERE
    RKEY = " + CommonUtil.QuotedString(entity.rKey) + @"
;";

            // The long from ExecuteBigInt is discarded.
            QueryFactory.ExecuteBigInt(query);
        }
    }
}
