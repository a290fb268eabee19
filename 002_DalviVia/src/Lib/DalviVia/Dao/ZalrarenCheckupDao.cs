/*
 * Reads ZalrarenCheckup rows by reception id and updates two groups of their columns: the
 * result-notification choice, and the result-sending timestamps and flag. Both updates match on
 * entity.id and branch on ConnectionStringFactory.UsingPostgreSql. Only the PostgreSQL text also
 * sets updatedat to now(), so on the other database these methods leave the update time as it was.
 */
using DalviVia.Dao.Model;
using CydeDex.Factory;
using NorveTix.DataBase;
using DalviVia.Utils;
using System;
using System.Collections.Generic;

namespace DalviVia.Dao
{
    /// <summary>
    /// 따복따복 검진 Dao입니다.
    /// </summary>
    public class ZalrarenCheckupDao
    {
        /// <summary>
        /// 수진 고유번호를 이용해서 따복따복 검진을 조회합니다.
        /// </summary>
        /// <param name="receptionId">수진 고유번호</param>
        /// <returns>따복따복 검진 목록</returns>
        public IEnumerable<ZalrarenCheckup> Get(string receptionId)
        {
            // ReceptionId is a string column, so the value is quoted with CommonUtil.QuotedString.
            // Every matching row is returned.
            var query = @"
SELECT
    *
FROM
    ZalrarenCheckup
WHERE
    ReceptionId = " + CommonUtil.QuotedString(receptionId) + @"
;";

            return QueryFactory.Get<ZalrarenCheckup>(query);
        }

        /// <summary>
        /// 수검자의 검사 결과지 수령 방법을 설정하고 갱신합니다.
        /// </summary>
        /// <param name="entity">ZalrarenCheckup 엔티티</param>
        public void UpdateFormOfResultNotification(ZalrarenCheckup entity)
        {
            string query;
            // formOfResultNotification is an int on the model, so both branches interpolate it
            // without quotes.
            if (ConnectionStringFactory.UsingPostgreSql)
            {
                query = $@"
UPDATE ZalrarenCheckup
SET
    FormOfResultNotification = {entity.formOfResultNotification}
    , updatedat = now()
WHERE
    Id = {entity.id}
;";
            }
            else
            {
                query = $@"
UPDATE ZalrarenCheckup
SET
    FormOfResultNotification = {entity.formOfResultNotification}
WHERE
    Id = {entity.id}
;";
            }
            QueryFactory.ExecuteBigInt(query);
        }

        /// <summary>
        /// 따복따복 검진 결과 전송 결과를 갱신합니다.
        /// </summary>
        /// <param name="entity">ZalrarenCheckup 엔티티</param>
        public void UpdateSendResult(ZalrarenCheckup entity)
        {
            string query;
            if (ConnectionStringFactory.UsingPostgreSql)
            {
                // All four timestamps are written with isTimeIncluded set to true, and
                // isResultSent becomes 1 or 0 through Convert.ToInt32. Every listed column is
                // overwritten from the entity, so set all five fields before calling.
                query = $@"
UPDATE ZalrarenCheckup
SET
    SentResultToZalrarenAt = {CommonUtil.QuotedString(entity.sentResultToZalrarenAt, isTimeIncluded: true)},
    SentUnidentifiableResultToZalrarenAt = {CommonUtil.QuotedString(entity.sentUnidentifiableResultToZalrarenAt, isTimeIncluded: true)},
    SentResultByEmailAt = {CommonUtil.QuotedString(entity.sentResultByEmailAt, isTimeIncluded: true)},
    SentResultAt = {CommonUtil.QuotedString(entity.sentResultAt, isTimeIncluded: true)},
    IsResultSent = {Convert.ToInt32(entity.isResultSent)}, 
    updatedat = now()
WHERE
    Id = {entity.id}
;";
            }
            else
            {
                query = $@"
UPDATE ZalrarenCheckup
SET
    SentResultToZalrarenAt = {CommonUtil.QuotedString(entity.sentResultToZalrarenAt, isTimeIncluded: true)},
    SentUnidentifiableResultToZalrarenAt = {CommonUtil.QuotedString(entity.sentUnidentifiableResultToZalrarenAt, isTimeIncluded: true)},
    SentResultByEmailAt = {CommonUtil.QuotedString(entity.sentResultByEmailAt, isTimeIncluded: true)},
    SentResultAt = {CommonUtil.QuotedString(entity.sentResultAt, isTimeIncluded: true)},
    IsResultSent = {Convert.ToInt32(entity.isResultSent)}
WHERE
    Id = {entity.id}
;";
            }

            // The long returned by ExecuteBigInt is discarded, so the caller gets no sign of
            // whether a row had that Id.
            QueryFactory.ExecuteBigInt(query);
        }
    }
}
