/*
 * Looks up hospital rows in HOSINFO, either one by its YOYANGNUM column or all of them.
 */
using System.Collections.Generic;
using System.Linq;
using Dapper;
using NorveTix.Model;
using NorveTix.Repository;
using CydeDex.Factory;
using static LanmeVia.Util.GlobalUtil;

namespace CydeDex.Repository
{
    public class HosInfoDao : IHosInfoDao
    {
        /// <summary>
        /// Null when no YOYANGNUM matches; SingleOrDefault throws if several rows share it.
        /// </summary>
        public HosInfo Get(string hospitalID)
        {
            return QueryFactory.Get<HosInfo>(@"
SELECT *
FROM HOSINFO
WHERE YOYANGNUM = " + QuotedString(hospitalID) + @"
;").SingleOrDefault();
        }

        public IEnumerable<HosInfo> GetAll()
        {
            return QueryFactory.Get<HosInfo>(@"SELECT * FROM HOSINFO;");
        }
    }
}
