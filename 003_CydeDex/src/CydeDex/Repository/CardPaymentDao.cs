/*
 * Stores card payment records in the CardPayment table and looks them up by payment id, by visit
 * keys, or by approval and cancellation date ranges. Each method builds SQL text, passing strings
 * through QuotedString and casting enums to int, and runs it through QueryFactory. Insert returns
 * the ID value that Update later uses in its WHERE clause. Insert and Update write the same 24
 * columns in the same order, so a column added to one must be added to the other with matching
 * placeholder numbers.
 */
namespace CydeDex.Repository
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using NorveTix.Model;
    using NorveTix.Repository;
    using CydeDex.Factory;
    using LanmeVia.Util;
    using LanmeVia.CommonType;
    using NorveTix.DataBase;

    public class CardPaymentDao : ICardPaymentDao
    {
        private const string _tableName = "CardPayment";

        public int Insert(CardPayment entity)
        {
            // Placeholders {1} to {24} match the argument list by position. Both datetimes use
            // QuotedString(true), as in Update, and Status, AdmOpd and VanMode are stored as their
            // int values.
            var query = string.Format(@"
INSERT INTO {0}
(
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
    {1},
    {2},
    {3},
    {4},
    {5},
    {6},
    {7},
    {8},
    {9},
    {10},
    {11},
    {12},
    {13},
    {14},
    {15},
    {16},
    {17},
    {18},
    {19},
    {20},
    {21},
    {22},
    {23},
    {24}
)
;", _tableName, entity.PaymentId.QuotedString(), entity.CardNumber.QuotedString(), entity.CardCompanyName.QuotedString(), entity.TotalAmount, entity.SupplyAmount, entity.Tax, entity.TaxfreeAmount, entity.TaxableAmount, entity.InstallmentMonth.QuotedString(), entity.ApprovalNo.QuotedString(), entity.ApprovalDatetime.QuotedString(true), entity.CancelNo.QuotedString(), entity.CancelDatetime.QuotedString(true), (int)entity.Status, entity.CNO.QuotedString(), (int)entity.AdmOpd, entity.AttachedYear, entity.Wno.QuotedString(), entity.Admno.QuotedString(), entity.BNO.QuotedString(), entity.RNO.QuotedString(), (int)entity.VanMode, entity.HospitalNo.QuotedString(), entity.ResponseMsg.QuotedString());

            // The int returned here is the value Update expects in entity.Id.
            return QueryFactory.Execute(query, "ID");
        }

        /// <summary>
        /// Every column is overwritten, PaymentId included, so the entity passed in must carry all
        /// current values and not just the changed ones.
        /// </summary>
        public void Update(CardPayment entity)
        {
            // Placeholder {25} adds ", UPDATEDATETIME = now()" only when
            // ConnectionStringFactory.UsingPostgreSql is true. Otherwise it is empty, ResponseMsg
            // stays the last assignment, and the row is matched by Id through {26}.
            var query = string.Format(@"
UPDATE
    {0}
SET
    PaymentId = {1},
    CardNumber = {2},
    CardCompanyName = {3},
    TotalAmount = {4},
    SupplyAmount = {5},
    Tax = {6},
    TaxfreeAmount = {7},
    TaxableAmount = {8},
    InstallmentMonth = {9},
    ApprovalNo = {10},
    ApprovalDatetime = {11},
    CancelNo = {12},
    CancelDatetime = {13},
    Status = {14},
    CNO = {15},
    AdmOpd = {16},
    AttachedYear = {17},
    Wno = {18},
    Admno = {19},
    BNO = {20},
    RNO = {21},
    VanMode = {22},
    HospitalNo = {23},
    ResponseMsg  = {24}
	{25}
WHERE
    Id = {26};
", _tableName, entity.PaymentId.QuotedString(), entity.CardNumber.QuotedString(), entity.CardCompanyName.QuotedString(), entity.TotalAmount, entity.SupplyAmount, entity.Tax, entity.TaxfreeAmount, entity.TaxableAmount, entity.InstallmentMonth.QuotedString(), entity.ApprovalNo.QuotedString(), entity.ApprovalDatetime.QuotedString(true), entity.CancelNo.QuotedString(), entity.CancelDatetime.QuotedString(true), (int)entity.Status, entity.CNO.QuotedString(), (int)entity.AdmOpd, entity.AttachedYear, entity.Wno.QuotedString(), entity.Admno.QuotedString(), entity.BNO.QuotedString(), entity.RNO.QuotedString(), (int)entity.VanMode, entity.HospitalNo.QuotedString(), entity.ResponseMsg.QuotedString(),
        ConnectionStringFactory.UsingPostgreSql ? ", UPDATEDATETIME = now()" : "", entity.Id);

            QueryFactory.Execute(query);
        }

        public CardPayment Get(string paymentId, string hospitalNo)
        {
            // This query names the CardPayment table directly instead of using _tableName and is
            // built by concatenation. SingleOrDefault throws if the payment id appears twice for
            // one hospital.
            var query = @"
SELECT
    *
FROM
    CardPayment
WHERE
    PaymentId = " + paymentId.QuotedString() + @"
    AND HospitalNo = " + hospitalNo.QuotedString() + @" 
;";

            return QueryFactory.Get<CardPayment>(query).SingleOrDefault();
        }

        public CardPayment Get(string chartNo, PatientClasses admOpd, int attachedYear, int wno, VanTypes vanType)
        {
            // A visit is identified here by chart number, patient class, year, WNO and van type.
            // The result is null when nothing matches and an exception when more than one row
            // does.
            var query = string.Format(@"
SELECT
    *
FROM
    {0}
WHERE
    CNO = {1}
    AND AdmOpd = {2}
    AND AttachedYear = {3}
    AND WNO = {4}
    AND VanMode = {5}
;", _tableName, chartNo.QuotedString(), (int)admOpd, attachedYear, wno, (int)vanType);
            return QueryFactory.Get<CardPayment>(query).SingleOrDefault();
        }

        public string GetPaymentApproval(string id, string hospitalNo)
        {
            // The value read is the Wno column of the row with this Id, even though the id arrives
            // as a string and is quoted.
            var query = @"
SELECT
    Wno
FROM
    CardPayment
WHERE
    Id = " + id.QuotedString() + @"
    AND HospitalNo = " + hospitalNo.QuotedString() + @" 
;";

            var wno = QueryFactory.GetScalar(query);
            // The conditional access returns null when GetScalar returns null and otherwise the
            // value's string form.
            return wno?.ToString();
        }

        public IEnumerable<CardPayment> GetPaymentApprovals(DateTime begin, DateTime end)
        {
            // The end bound is end.AddDays(1) at midnight, so the whole end day is covered. If
            // begin and end are the same day D, the range runs from D 00:00 to D+1 00:00
            // inclusive. Rows come back in ascending ID order.
            var query = @"
SELECT
    *
FROM
    CardPayment
WHERE                      
    ApprovalDatetime BETWEEN " + begin.ToString("yyyy-MM-dd").QuotedString() + " AND " + end.AddDays(1).ToString("yyyy-MM-dd").QuotedString() + @"
ORDER BY ID ASC 
;";
            return QueryFactory.Get<CardPayment>(query);
        }

        public CardPayment GetCreditPayment(string approvalNo, string cardCompanyName, DateTime approvalDatetime)
        {
            // The aggregate has no GROUP BY, so it yields one row whose TotalAmount, Tax and
            // SupplyAmount are sums over matching rows at or after approvalDatetime. The other
            // CardPayment fields stay unset. Here approvalDatetime uses QuotedString() without the
            // true argument.
            var query = @"
SELECT
    sum(TotalAmount) as TotalAmount,
    sum(Tax) as Tax,
    sum(SupplyAmount) as SupplyAmount
FROM
    CardPayment
WHERE
    ApprovalNo = " + approvalNo.QuotedString() + @"
    AND CardCompanyName = " + cardCompanyName.QuotedString() + @"
    AND ApprovalDatetime >= " + approvalDatetime.QuotedString() + @" 
;";
            return QueryFactory.Get<CardPayment>(query).SingleOrDefault();
        }
        public IEnumerable<CardPayment> GetPaymentApprovals(DateTime begin, DateTime end, string cno, string approvalNo)
        {
            // The date window is the same as in the two-argument overload. Results are also
            // limited to one chart number, one approval number and the KisCat van mode, with no
            // ORDER BY.
            var query = string.Format(@"
SELECT
    *
FROM
    {0}
WHERE                      
  ApprovalDatetime BETWEEN {1} AND {2}
  AND CNO = {3}
  AND ApprovalNo = {4}
  AND VanMode = {5}
;", _tableName, begin.ToString("yyyy-MM-dd").QuotedString(), end.AddDays(1).ToString("yyyy-MM-dd").QuotedString(), cno.QuotedString(), approvalNo.QuotedString(), (int)LanmeVia.CommonType.VanTypes.KisCat);
            return QueryFactory.Get<CardPayment>(query);
        }

        public IEnumerable<CardPayment> GetPaymentCancellations(DateTime begin, DateTime end, string cno, string approvalNo)
        {
            // Filtering on CancelDatetime instead of ApprovalDatetime means rows with a NULL
            // CancelDatetime never fall inside the BETWEEN range.
            var query = string.Format(@"
SELECT
    *
FROM
    {0}
WHERE                      
  CancelDatetime BETWEEN {1} AND {2}
  AND CNO = {3}
  AND ApprovalNo = {4}
  AND VanMode = {5}
;", _tableName, begin.ToString("yyyy-MM-dd").QuotedString(), end.AddDays(1).ToString("yyyy-MM-dd").QuotedString(), cno.QuotedString(), approvalNo.QuotedString(), (int)LanmeVia.CommonType.VanTypes.KisCat);
            return QueryFactory.Get<CardPayment>(query);
        }
    }
}
