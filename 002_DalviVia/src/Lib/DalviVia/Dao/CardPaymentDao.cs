/*
 * Reads and writes CardPayment rows by building SQL text and passing it to QueryFactory. The table
 * name comes from nameof(CardPayment), so renaming the model class also changes the table every
 * query targets. Both Get overloads return all matching rows as a sequence. Insert returns the
 * long from QueryFactory.ExecuteBigInt. Update rewrites every column of the row whose Id matches
 * the entity, and is the only method whose SQL depends on ConnectionStringFactory.UsingPostgreSql.
 */
using DalviVia.Dao.Model;
using CydeDex.Factory;
using NorveTix.DataBase;
using DalviVia.Utils;
using System.Collections.Generic;

namespace DalviVia.Dao
{
    /// <summary>
    /// 카드결제 Dao입니다.
    /// </summary>
    public class CardPaymentDao
    {
        /// <summary>
        /// 테이블 이름입니다.
        /// </summary>
        private readonly string _tableName = nameof(CardPayment);

        /// <summary>
        /// Id로 검색합니다.
        /// </summary>
        /// <param name="id">Id</param>
        /// <returns>리스트</returns>
        public IEnumerable<CardPayment> Get(long id)
        {
            // The long id is interpolated without quotes, while the string overload below wraps
            // its value with CommonUtil.QuotedString.
            var query = $@"
SELECT
    *
FROM
    {_tableName}
WHERE
    Id = {id}
;";

            return QueryFactory.Get<CardPayment>(query);
        }

        /// <summary>
        /// PaymentId로 검색합니다.
        /// </summary>
        /// <param name="paymentId"> PaymentId </param>
        /// <returns> 리스트 </returns>
        public IEnumerable<CardPayment> Get(
            string paymentId)
        {
            // PaymentId is a string column, so its value is quoted. Nothing here limits the row
            // count, so several rows can come back.
            var query = @"
SELECT
    *
FROM
    " + _tableName + @"
WHERE
    PaymentId = " + CommonUtil.QuotedString(paymentId) + @"
;";

            return QueryFactory.Get<CardPayment>(query);
        }


        /// <summary>
        /// 삽입합니다.
        /// </summary>
        /// <param name="entity">CardPayment 모델</param>
        /// <returns>id</returns>
        public long Insert(CardPayment entity)
        {
            // The column list and the VALUES list match by position, so adding, removing or
            // reordering a column must be done in both lists. Strings go through
            // CommonUtil.QuotedString, and the two datetimes pass true as the isTimeIncluded flag.
            // Wno, Admno, BNO and RNO go through CommonUtil.NumericString, and the other numeric
            // fields are interpolated as they are. Id is left out of the column list.
            var query = $@"
INSERT INTO {_tableName}
(
    RequestId,
    PaymentId,
    CardNumber,
    CardCompanyName,
    TotalAmount,
    SupplyAmount,
    Tax,
    TaxfreeAmount,
    TaxableAmount,
    InstallmentMonth,
    ApprovalNo,
    ApprovalDatetime,
    CancelNo,
    CancelDatetime,
    Status,
    CNO,
    AdmOpd,
    AttachedYear,
    Wno,
    Admno,
    BNO,
    RNO,
    VanMode,
    HospitalNo,
    ResponseMsg
)
VALUES
(
    {CommonUtil.QuotedString(entity.RequestId)},
    {CommonUtil.QuotedString(entity.PaymentId)},
    {CommonUtil.QuotedString(entity.CardNumber)},
    {CommonUtil.QuotedString(entity.CardCompanyName)},
    {entity.TotalAmount},
    {entity.SupplyAmount},
    {entity.Tax},
    {entity.TaxfreeAmount},
    {entity.TaxableAmount},
    {entity.InstallmentMonth},
    {CommonUtil.QuotedString(entity.ApprovalNo)},
    {CommonUtil.QuotedString(entity.ApprovalDatetime, true)},
    {CommonUtil.QuotedString(entity.CancelNo)},
    {CommonUtil.QuotedString(entity.CancelDatetime, true)},
    {entity.Status},
    {CommonUtil.QuotedString(entity.CNO)},
    {entity.AdmOpd},
    {entity.AttachedYear},
    {CommonUtil.NumericString(entity.Wno)},
    {CommonUtil.NumericString(entity.Admno)},
    {CommonUtil.NumericString(entity.BNO)},
    {CommonUtil.NumericString(entity.RNO)},
    {entity.VanMode},
    {CommonUtil.QuotedString(entity.HospitalNo)},
    {CommonUtil.QuotedString(entity.ResponseMsg)}
)
;";

            // The column name Id is passed along with the query. The long that ExecuteBigInt
            // returns is handed back unchanged as this method's result.
            return QueryFactory.ExecuteBigInt(query, "Id");
        }

        /// <summary>
        /// 업데이트합니다.
        /// </summary>
        /// <param name="entity">CardPayment 모델</param>
        public void Update(CardPayment entity)
        {
            string query;

            // The two branches differ only in the value written to UpdateDatetime:
            // LOCALTIMESTAMP(3) on PostgreSQL and NOW() otherwise. Any change to the SET list must
            // be repeated in both strings.
            if (ConnectionStringFactory.UsingPostgreSql)
            {
                // Every column is overwritten from the entity. A caller that changes one field
                // should therefore start from a loaded row, or the other columns take whatever the
                // entity holds. Rows are matched on entity.Id only.
                query = $@"
UPDATE {_tableName}
SET
    RequestId = {CommonUtil.QuotedString(entity.RequestId)}
    ,PaymentId = {CommonUtil.QuotedString(entity.PaymentId)}
    ,CardNumber = {CommonUtil.QuotedString(entity.CardNumber)}
    ,CardCompanyName = {CommonUtil.QuotedString(entity.CardCompanyName)}
    ,TotalAmount = {entity.TotalAmount}
    ,SUpplyAmount = {entity.SupplyAmount}
    ,Tax = {entity.Tax}
    ,TaxfreeAmount = {entity.TaxfreeAmount}
    ,TaxableAmount = {entity.TaxableAmount}
    ,InstallmentMonth = {entity.InstallmentMonth}
    ,ApprovalNo = {CommonUtil.QuotedString(entity.ApprovalNo)}
    ,ApprovalDatetime = {CommonUtil.QuotedString(entity.ApprovalDatetime, true)}
    ,CancelNo = {CommonUtil.QuotedString(entity.CancelNo)}
    ,CancelDatetime = {CommonUtil.QuotedString(entity.CancelDatetime, true)}
    ,Status = {entity.Status}
    ,CNO = {CommonUtil.QuotedString(entity.CNO)}
    ,AdmOpd = {entity.AdmOpd}
    ,AttachedYear = {entity.AttachedYear}
    ,Wno = {CommonUtil.NumericString(entity.Wno)}
    ,Admno = {CommonUtil.NumericString(entity.Admno)}
    ,BNO = {CommonUtil.NumericString(entity.BNO)}
    ,RNO = {CommonUtil.QuotedString(entity.RNO)}
    ,VanMode = {entity.VanMode}
    ,HospitalNo = {CommonUtil.QuotedString(entity.HospitalNo)}
    ,ResponseMsg = {CommonUtil.QuotedString(entity.ResponseMsg)}
    ,UpdateDatetime = LOCALTIMESTAMP(3)
WHERE
    Id = {entity.Id}
;";
            }
            else
            {
                query = $@"
UPDATE {_tableName}
SET
    RequestId = {CommonUtil.QuotedString(entity.RequestId)}
    ,PaymentId = {CommonUtil.QuotedString(entity.PaymentId)}
    ,CardNumber = {CommonUtil.QuotedString(entity.CardNumber)}
    ,CardCompanyName = {CommonUtil.QuotedString(entity.CardCompanyName)}
    ,TotalAmount = {entity.TotalAmount}
    ,SUpplyAmount = {entity.SupplyAmount}
    ,Tax = {entity.Tax}
    ,TaxfreeAmount = {entity.TaxfreeAmount}
    ,TaxableAmount = {entity.TaxableAmount}
    ,InstallmentMonth = {entity.InstallmentMonth}
    ,ApprovalNo = {CommonUtil.QuotedString(entity.ApprovalNo)}
    ,ApprovalDatetime = {CommonUtil.QuotedString(entity.ApprovalDatetime, true)}
    ,CancelNo = {CommonUtil.QuotedString(entity.CancelNo)}
    ,CancelDatetime = {CommonUtil.QuotedString(entity.CancelDatetime, true)}
    ,Status = {entity.Status}
    ,CNO = {CommonUtil.QuotedString(entity.CNO)}
    ,AdmOpd = {entity.AdmOpd}
    ,AttachedYear = {entity.AttachedYear}
    ,Wno = {CommonUtil.NumericString(entity.Wno)}
    ,Admno = {CommonUtil.NumericString(entity.Admno)}
    ,BNO = {CommonUtil.NumericString(entity.BNO)}
    ,RNO = {CommonUtil.QuotedString(entity.RNO)}
    ,VanMode = {entity.VanMode}
    ,HospitalNo = {CommonUtil.QuotedString(entity.HospitalNo)}
    ,ResponseMsg = {CommonUtil.QuotedString(entity.ResponseMsg)}
    ,UpdateDatetime = NOW()
WHERE
    Id = {entity.Id}
;";
            }

            // The result of Execute is not passed back, so Update reports nothing about the rows
            // it touched.
            QueryFactory.Execute(query);
        }
    }
}
