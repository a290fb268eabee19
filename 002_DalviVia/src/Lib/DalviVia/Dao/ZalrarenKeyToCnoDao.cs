/*
 * Records a link between a patient number and a user key plus child key in ZALRARENKEYTOCNO. When
 * the same triple already exists it only touches UPDATEDAT; otherwise it inserts the triple. On
 * PostgreSQL this takes a SELECT followed by an UPDATE or INSERT. On the other database a single
 * INSERT with ON EXISTING UPDATE does both.
 */
using DalviVia.Dao.Model;
using CydeDex.Factory;
using NorveTix.DataBase;
using DalviVia.Utils;
using System.Linq;
using Dapper;

namespace DalviVia.Dao
{
    public class ZalrarenKeyToCnoDao
    {
        public bool Insert(ZalrarenKeyToCno entity)
        {
            var userKey = entity.userKey;
            // A null or empty childKey is replaced by the text null. The same value is then used
            // in the lookup, the update and the insert.
            var childKey = string.IsNullOrEmpty(entity.childKey) ? "null" : entity.childKey;

            string query;
            if (ConnectionStringFactory.UsingPostgreSql)
            {
                query = @"
SELECT * FROM ZALRARENKEYTOCNO WHERE 
CNO = " + CommonUtil.QuotedString(entity.cno) + @"
AND USERKEY = " + CommonUtil.QuotedString(userKey) + @"
AND CHILDKEY = " + CommonUtil.QuotedString(childKey) + @"
;
";
                var isExist = QueryFactory.Get<ZalrarenKeyToCno>(query).Count() > 0;
                if (isExist)
                {
                    query = @"
UPDATE ZALRARENKEYTOCNO
SET 
    UPDATEDAT = now()
WHERE 
    CNO = " + CommonUtil.QuotedString(entity.cno) + @" 
AND USERKEY = " + CommonUtil.QuotedString(userKey) + @" 
AND CHILDKEY = " + CommonUtil.QuotedString(childKey) + @"
;";
                }
                else
                {
                    query = @"
INSERT INTO ZALRARENKEYTOCNO
(
    CNO, 
    USERKEY, 
    CHILDKEY 
)
VALUES 
(
    " + CommonUtil.QuotedString(entity.cno) + @", 
    " + CommonUtil.QuotedString(userKey) + @", 
    " + CommonUtil.QuotedString(childKey) + @"
)
;";
                }
            }
            else
            {
                query = @"
INSERT INTO ZALRARENKEYTOCNO 
( 
    CNO, 
    USERKEY, 
    CHILDKEY 
) 
ON EXISTING UPDATE 
VALUES 
(
    " + CommonUtil.QuotedString(entity.cno) + @", 
    " + CommonUtil.QuotedString(userKey) + @", 
    " + CommonUtil.QuotedString(childKey) + @" 
)
;";
            }

            // Returns true only when ExecuteBigInt returns 0.
            return QueryFactory.ExecuteBigInt(query) == 0;
        }
    }
}
