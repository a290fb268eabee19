/*
 * Reads and writes ZALRARENRECEIPT rows, matched by JKEY, by CNO and operating date, or by WNO
 * with JSYEAR or JSDATE. All SQL is assembled as text with values passed through
 * GlobalUtil.QuotedString or, for numeric fields, inserted bare. Reads map rows to ZalraRenReceipt
 * through QueryFactory.Get, and writes go through QueryFactory.Execute, which the two insert
 * methods call with "ID" and whose result they return.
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
    public class ZalraRenReceiptDao : IZalraRenReceiptDao
    {
        /// <summary>
        /// Looks for the chart's receipt on the operating date from
        /// GlobalUtil.GetOperatingDatetime, with RECEIPTTYPE 0 and STATUS 2, newest JSTIME first.
        /// </summary>
        public ZalraRenReceipt GetZalraRenReceiptByCno(string chartNo)
        {
            chartNo = GlobalUtil.QuotedString(chartNo);
            var jindate = GlobalUtil.QuotedString(GlobalUtil.GetOperatingDatetime(), false);

            // The row limit differs by dialect: TOP 1 after SELECT for the non-PostgreSQL text,
            // LIMIT 1 at the end for PostgreSQL; the unused slot becomes an empty string. The
            // limit keeps SingleOrDefault from throwing when several receipts match.
            string query = $@"
    SELECT 
    {(ConnectionStringFactory.UsingPostgreSql ? string.Empty : "TOP 1")}
        * 
    FROM ZALRARENRECEIPT 
    WHERE   CNO = {chartNo} 
            AND JSDATE = {jindate} 
            AND RECEIPTTYPE = 0  
            AND STATUS = 2
    ORDER BY JSTIME DESC
    {(ConnectionStringFactory.UsingPostgreSql ? "LIMIT 1" : string.Empty)}
;";

            return QueryFactory.Get<ZalraRenReceipt>(query).SingleOrDefault();
        }

        /// <summary>
        /// Writes only STATUS and ReceiptType for the row with this JKEY; both are inserted
        /// unquoted.
        /// </summary>
        public void Update(ZalraRenReceipt entity)
        {
            string query = $@"
UPDATE ZALRARENRECEIPT
SET
    STATUS = {entity.Status},
    ReceiptType = {entity.ReceiptType}
WHERE
    JKEY = {GlobalUtil.QuotedString(entity.Jkey)};
";

            QueryFactory.Execute(query);
        }

        /// <summary>
        /// Null when no row has this JKEY; SingleOrDefault throws if two do.
        /// </summary>
        public ZalraRenReceipt GetZalraRenReceipt(string jKey)
        {
            return QueryFactory.Get<ZalraRenReceipt>(
                    $@"
SELECT *
FROM ZALRARENRECEIPT
WHERE JKEY = {GlobalUtil.QuotedString(jKey)}
;"
                ).SingleOrDefault();
        }

        /// <summary>
        /// FirstOrDefault accepts several rows for one WNO and JSYEAR, and with no ORDER BY the
        /// database decides which comes first.
        /// </summary>
        public ZalraRenReceipt GetZalraRenReceipt(string jsYear, string visitNumber)
        {
            return QueryFactory.Get<ZalraRenReceipt>(
                    $@"
SELECT *
FROM ZALRARENRECEIPT
WHERE WNO = {GlobalUtil.QuotedString(visitNumber)}
AND JSYEAR = {GlobalUtil.QuotedString(jsYear)}
;"
                ).FirstOrDefault();
        }


        /// <summary>
        /// PaymentPlan is cast to int and then quoted, while Status, Isnewpatient and ReceiptType
        /// go in unquoted.
        /// </summary>
        public int Insert(ZalraRenReceipt entity)
        {
            string query = $@"
INSERT INTO ZALRARENRECEIPT
(
    JKEY, 
    NAME, 
    BIRTHDAY, 
    GENDER, 
    PHONE, 
    MEMO, 
    STATUS, 
    CNO, 
    WNO, 
    JSDATE, 
    JSTIME, 
    JINRYOSIL, 
    JSYEAR, 
    WAITRANK, 
    ISNEWPATIENT, 
    RECEIPTTYPE,
    USERKEY,
    CHILDKEY,
    PAYMENTPLAN
)
VALUES
(
    {GlobalUtil.QuotedString(entity.Jkey)},
    {GlobalUtil.QuotedString(entity.Name)},
    {GlobalUtil.QuotedString(entity.Birthday, false)},
    {GlobalUtil.QuotedString(entity.Gender)},
    {GlobalUtil.QuotedString(entity.Phone)},
    {GlobalUtil.QuotedString(entity.Memo)},
    {entity.Status},
    {GlobalUtil.QuotedString(entity.Cno)},
    {GlobalUtil.QuotedString(entity.Wno)},
    {GlobalUtil.QuotedString(entity.Jsdate, false)},
    {GlobalUtil.QuotedString(entity.Jstime)},
    {GlobalUtil.QuotedString(entity.Jinryosil)},
    {GlobalUtil.QuotedString(entity.Jsyear)},
    {GlobalUtil.QuotedString(entity.Waitrank)},
    {entity.Isnewpatient},
    {entity.ReceiptType},
    {GlobalUtil.QuotedString(entity.UserKey)},
    {GlobalUtil.QuotedString(entity.ChildKey)},
    {GlobalUtil.QuotedString((int)entity.PaymentPlan)}
)
;";

            return QueryFactory.Execute(query, "ID");
        }

        /// <summary>
        /// Same statement as Insert without the RECEIPTTYPE and PAYMENTPLAN columns, so those take
        /// whatever the table supplies when a column is omitted.
        /// </summary>
        [Obsolete("DB Schema 항상 최신으로 반영하고 이러한 처리 제거")]
        public int InsertWithoutReceiptType(ZalraRenReceipt entity)
        {
            string query = $@"
INSERT INTO ZALRARENRECEIPT
(
    JKEY, 
    NAME, 
    BIRTHDAY, 
    GENDER, 
    PHONE, 
    MEMO, 
    STATUS, 
    CNO, 
    WNO, 
    JSDATE, 
    JSTIME, 
    JINRYOSIL, 
    JSYEAR, 
    WAITRANK, 
    ISNEWPATIENT,
    USERKEY,
    CHILDKEY
)
VALUES
(
    {GlobalUtil.QuotedString(entity.Jkey)},
    {GlobalUtil.QuotedString(entity.Name)},
    {GlobalUtil.QuotedString(entity.Birthday, false)},
    {GlobalUtil.QuotedString(entity.Gender)},
    {GlobalUtil.QuotedString(entity.Phone)},
    {GlobalUtil.QuotedString(entity.Memo)},
    {entity.Status},
    {GlobalUtil.QuotedString(entity.Cno)},
    {GlobalUtil.QuotedString(entity.Wno)},
    {GlobalUtil.QuotedString(entity.Jsdate, false)},
    {GlobalUtil.QuotedString(entity.Jstime)},
    {GlobalUtil.QuotedString(entity.Jinryosil)},
    {GlobalUtil.QuotedString(entity.Jsyear)},
    {GlobalUtil.QuotedString(entity.Waitrank)},
    {entity.Isnewpatient},
    {GlobalUtil.QuotedString(entity.UserKey)},
    {GlobalUtil.QuotedString(entity.ChildKey)}
)
;";

            return QueryFactory.Execute(query, "ID");
        }

        /// <summary>
        /// Moves receipts from currentCno to newCno only on or after since, compared as yyyy-MM-dd
        /// text, and sets ISNEWPATIENT to 2 on each moved row; earlier receipts keep the old
        /// number.
        /// </summary>
        public void UpdateChartNo(string currentCno, string newCno, DateTime since)
        {
            string query = $@"
UPDATE ZALRARENRECEIPT 
SET
    CNO = {GlobalUtil.QuotedString(newCno)},
    ISNEWPATIENT = 2
WHERE
    CNO = {GlobalUtil.QuotedString(currentCno)}
    AND JSDATE >= {GlobalUtil.QuotedString(since.ToString("yyyy-MM-dd"))};    
";

            QueryFactory.Execute(query);
        }

        /// <summary>
        /// The jKey argument is matched against WNO, not JKEY, and only on the day of jsDate.
        /// </summary>
        public void UpdateKioskDataKey(string jKey, string kioskDataID, DateTime jsDate)
        {
            string query = $@"
UPDATE ZALRARENRECEIPT
SET
    KIOSKDATAKEY = {GlobalUtil.QuotedString(kioskDataID)}
WHERE
    WNO = {GlobalUtil.QuotedString(jKey)}
    AND JSDATE = {GlobalUtil.QuotedString(jsDate.ToString("yyyy-MM-dd"))};

";

            QueryFactory.Execute(query);
        }

        public void UpdatePaymentPlan(ZalraRenReceipt entity)
        {
            string query = $@"
UPDATE ZALRARENRECEIPT
SET
    PAYMENTPLAN = {(int)entity.PaymentPlan}
WHERE
    JKEY = {GlobalUtil.QuotedString(entity.Jkey)};
";

            var updateCount = QueryFactory.Execute(query);
            // Only a negative count raises; an update touching zero rows returns normally.
            if (updateCount < 0)
            {
                throw new Exception("[QueryFactory.Execute]-DB 업데이트 실패");
            }
        }
    }
}
