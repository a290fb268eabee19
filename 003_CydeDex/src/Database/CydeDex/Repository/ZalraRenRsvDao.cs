/*
 * Reads and writes ZALRARENRSV rows, found by RKEY, by JSYEAR with CNO and WNO, by SNO with SDATE,
 * or by CNO on the operating date. Queries are built as text with GlobalUtil.QuotedString for
 * strings and bare numbers for numeric fields, then run through QueryFactory. Several methods
 * parallel ZalraRenReceiptDao, with SDATE and STIME in place of JSDATE and JSTIME.
 */
using System;
using System.Linq;

using Dapper;

using LanmeVia.Constant;
using LanmeVia.Util;
using NorveTix.DataBase;
using NorveTix.Model;
using NorveTix.Repository;
using CydeDex.Factory;

namespace CydeDex.Repository
{
    public class ZalraRenRsvDao : IZalraRenRsvDao
    {
        /// <summary>
        /// Picks the chart's reservation for the operating date with STATUS 2 or 4 and SOURCE 0,
        /// newest STIME first; the dialect-specific TOP 1 or LIMIT 1 leaves at most one row for
        /// SingleOrDefault.
        /// </summary>
        public ZalraRenRsv GetZalraRenReservationByCno(string chartNo)
        {
            chartNo = GlobalUtil.QuotedString(chartNo);
            var jindate = GlobalUtil.QuotedString(GlobalUtil.GetOperatingDatetime(), false);

            string query = $@"
    SELECT 
    {(ConnectionStringFactory.UsingPostgreSql ? string.Empty : "TOP 1")}
        * 
    FROM ZALRARENRSV 
    WHERE   CNO = {chartNo} 
            AND SDATE = {jindate} 
            AND STATUS IN (2, 4)
            AND SOURCE = 0
    ORDER BY STIME DESC
    {(ConnectionStringFactory.UsingPostgreSql ? "LIMIT 1" : string.Empty)}
;";

            return QueryFactory.Get<ZalraRenRsv>(query).SingleOrDefault();
        }

        public ZalraRenRsv GetZalraRenRsv(string rKey)
        {
            return QueryFactory.Get<ZalraRenRsv>(
                    $@"
SELECT *
FROM ZALRARENRSV
WHERE RKEY = {GlobalUtil.QuotedString(rKey)}
;"
                ).SingleOrDefault();
        }

        /// <summary>
        /// All three keys must match; SingleOrDefault throws if more than one row does.
        /// </summary>
        public ZalraRenRsv GetZalraRenRsv(
            string jsYear,
            string visitNumber,
            string patientNumber)
        {
            return QueryFactory.Get<ZalraRenRsv>(
                    $@"
SELECT *
FROM ZALRARENRSV
WHERE JSYEAR = {GlobalUtil.QuotedString(jsYear)}
  AND CNO = {GlobalUtil.QuotedString(patientNumber)}
  AND WNO = {GlobalUtil.QuotedString(visitNumber)}
;"
                ).SingleOrDefault();
        }

        /// <summary>
        /// sNo goes in as a number and sDate through QuotedString with false as its second
        /// argument, as the other date filters here do.
        /// </summary>
        public ZalraRenRsv GetZalraRenRsv(int sNo, DateTime sDate)
        {
            return QueryFactory.Get<ZalraRenRsv>(
                    $@"
SELECT *
FROM ZALRARENRSV
WHERE SNO = {sNo}
  AND SDATE = {GlobalUtil.QuotedString(sDate, false)}
;"
                ).SingleOrDefault();
        }

        public void Update(ZalraRenRsv entity)
        {
            string query = $@"
UPDATE ZALRARENRSV
SET
    STATUS = {entity.Status},
    RSVTYPE = {entity.RsvType}
WHERE
    RKEY = {GlobalUtil.QuotedString(entity.Rkey)};
";

            QueryFactory.Execute(query);
        }

        /// <summary>
        /// Wno and Jsyear are inserted unquoted here, unlike the receipt queries, which quote them.
        /// </summary>
        public void UpdateWno(ZalraRenRsv entity)
        {
            string query = $@"
UPDATE ZALRARENRSV
SET
    WNO = {entity.Wno},
    JSYEAR = {entity.Jsyear}
WHERE
    RKEY = {GlobalUtil.QuotedString(entity.Rkey)};
";

            QueryFactory.Execute(query);
        }


        /// <summary>
        /// Same rule as the receipt version: only rows with SDATE on or after since move to newCno,
        /// and each moved row gets ISNEWPATIENT 2.
        /// </summary>
        public void UpdateChartNo(string currentCno, string newCno, DateTime since)
        {
            string query = $@"
UPDATE ZALRARENRSV 
SET
    CNO = {GlobalUtil.QuotedString(newCno)},
    ISNEWPATIENT = 2
WHERE
    CNO = {GlobalUtil.QuotedString(currentCno)}
    AND SDATE >= {GlobalUtil.QuotedString(since.ToString("yyyy-MM-dd"))};    
";

            QueryFactory.Execute(query);
        }

        public void UpdatePaymentPlan(ZalraRenRsv entity)
        {
            string query = $@"
UPDATE ZALRARENRSV
SET
    PAYMENTPLAN = {(int)entity.PaymentPlan}
WHERE
    RKEY = {GlobalUtil.QuotedString(entity.Rkey)};
";

            var updateCount = QueryFactory.Execute(query);
            // Only a negative count raises; zero matched rows pass silently.
            if (updateCount < 0)
            {
                throw new Exception("[QueryFactory.Execute]-DB 업데이트 실패");
            }
        }

        /// <summary>
        /// Sno is read through .Value, so it must be set before calling; Wno, Jsyear, Status,
        /// RsvType and Source go in unquoted, and the Execute result for "IDX" is returned.
        /// </summary>
        public int Insert(ZalraRenRsv entity)
        {
            string query = $@"
INSERT INTO ZALRARENRSV
(
    RKEY, 
    NAME, 
    BIRTHDAY, 
    GENDER, 
    PHONE, 
    MEMO, 
    WNO,
    CNO, 
    SNO, 
    STATUS,
    JSYEAR,
    JINRYOSIL, 
    SDATE, 
    REQUESTEDTIME, 
    STIME, 
    ISNEWPATIENT, 
    USERKEY, 
    CHILDKEY,
    RSVTYPE,
    SOURCE
)
VALUES
(
    {GlobalUtil.QuotedString(entity.Rkey)},
    {GlobalUtil.QuotedString(entity.Name)},
    {GlobalUtil.QuotedString(entity.Birthday, false)},
    {GlobalUtil.QuotedString(entity.Gender)},
    {GlobalUtil.QuotedString(entity.Phone)},
    {GlobalUtil.QuotedString(entity.Memo)},
    {entity.Wno},
    {GlobalUtil.QuotedString(entity.Cno)},
    {entity.Sno.Value},
    {entity.Status},
    {entity.Jsyear},
    {GlobalUtil.QuotedString(entity.Jinryosil)},
    {GlobalUtil.QuotedString(entity.Sdate, false)},
    {GlobalUtil.QuotedString(entity.Requestedtime)},
    {GlobalUtil.QuotedString(entity.Stime)},
    {entity.Isnewpatient},
    {GlobalUtil.QuotedString(entity.UserKey)},
    {GlobalUtil.QuotedString(entity.ChildKey)},
    {entity.RsvType},
    {entity.Source}
)
;";

            return QueryFactory.Execute(query, "IDX");
        }
    }
}
