/*
 * Looks up and adds DocumentIssuanceHistory rows through SQL text run by QueryFactory. GetLast
 * returns the newest history that matches a chart number, receipt id, single day and title, or
 * null when none matches. Insert writes one row and returns the long from
 * QueryFactory.ExecuteBigInt.
 */
using DalviVia.Dao.Model;
using CydeDex.Factory;
using NorveTix.DataBase;
using DalviVia.Utils;
using System;
using System.Linq;

namespace DalviVia.Dao
{
    /// <summary>
    /// 문서 발급 이력 Dao입니다.
    /// </summary>
    public class DocumentIssuanceHistoryDao
    {
        /// <summary>
        /// 마지막 이력을 검색합니다.
        /// </summary>
        /// <param name="chartNo">등록번호</param>
        /// <param name="jsDate">조회일</param>
        /// <param name="receiptId">수납 ID</param>
        /// <param name="title">제목</param>
        /// <returns>검색된 문서 발급 이력</returns>
        public DocumentIssuanceHistory GetLast(
            string chartNo,
            DateTime jsDate,
            int receiptId,
            string title)
        {
            // The row limit is written per database. TOP 1 follows SELECT when UsingPostgreSql is
            // false, and LIMIT 1 follows ORDER BY when it is true; each branch leaves the other
            // slot empty. ORDER BY Id DESC makes that row the one with the highest Id. BeginDate
            // and EndDate are both compared with jsDate formatted as yyyy-MM-dd, so only
            // single-day histories match.
            var query = $@"
SELECT
    {(ConnectionStringFactory.UsingPostgreSql ? string.Empty : "TOP 1")}
    *
FROM
    DocumentIssuanceHistory
WHERE
    Cno = {CommonUtil.QuotedString(chartNo)}
    AND ReceiptId = {receiptId}
    AND BeginDate = {CommonUtil.QuotedString(jsDate.ToString("yyyy-MM-dd"))}
    AND EndDate = {CommonUtil.QuotedString(jsDate.ToString("yyyy-MM-dd"))}
    AND Title = {CommonUtil.QuotedString(title)}
ORDER BY Id DESC
{(ConnectionStringFactory.UsingPostgreSql ? "LIMIT 1" : string.Empty)}
";

            return QueryFactory.Get<DocumentIssuanceHistory>(query).FirstOrDefault();
        }

        /// <summary>
        /// 삽입합니다.
        /// </summary>
        /// <param name="entity">DocumentIssuanceHistory 모델</param>
        /// <returns>id</returns>
        public long Insert(DocumentIssuanceHistory entity)
        {
            // AdmOpd and IssueType are cast to int, and IsDeleted becomes 1 or 0 through
            // Convert.ToInt32. The four dates pass false as the time flag.
            var query = $@"
INSERT INTO DocumentIssuanceHistory
(
    Cno,
    AdmOpd,
    ReceiptId,
    IssueType,
    Title,
    BeginDate,
    EndDate,
    IssueAt,
    DeleteAt,
    IsDeleted,
    CabinetFileId,
    UBRSSavePath,
    HashValue,
    IssueUserId,
    BillNo
)
VALUES
(
    {CommonUtil.QuotedString(entity.Cno)},
    {(int)entity.AdmOpd},
    {entity.ReceiptId},
    {(int)entity.IssueType},
    {CommonUtil.QuotedString(entity.Title)},
    {CommonUtil.QuotedString(entity.BeginDate, false)},
    {CommonUtil.QuotedString(entity.EndDate, false)},
    {CommonUtil.QuotedString(entity.IssueAt, false)},
    {CommonUtil.QuotedString(entity.DeleteAt, false)},
    {Convert.ToInt32(entity.IsDeleted)},
    {entity.CabinetFileId},
    {CommonUtil.QuotedString(entity.UBRSSavePath)},
    {CommonUtil.QuotedString(entity.HashValue)},
    {CommonUtil.QuotedString(entity.IssueUserId)},
    {entity.BillNo}
)
;";

            return QueryFactory.ExecuteBigInt(query);
        }
    }
}
