/*
 * Reads and writes card approval rows kept in one table per year, named CARDAPP followed by the
 * year, by building SQL text with string.Format and running it through QueryFactory. Each read
 * loops over the years in the date range, queries each year's table and stamps that year on every
 * returned row. Inserts pick the table from the entity's Year. Update and Delete pick it from
 * OrgAppDate, or from AppDate when OrgAppDate is unset. The kiosk insert also writes a
 * KIOSKCARDAPPINFO row keyed by the new RNO.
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

    public class CardAppDao : ICardAppDao
    {
        public IEnumerable<CardApp> GetCardApps(DateTime begin, DateTime end)
        {
            var query = @"
SELECT *
FROM
    CARDAPP{0}
WHERE
    APPDATE BETWEEN " + begin.QuotedString() + " AND " + end.QuotedString() + @"
;";
            var results = new List<CardApp>();

            // 주어진 시작 연도와 끝 연도에 해당하는 데이터를 모두 가져온다.
            for (int currentYear = begin.Year; currentYear <= end.Year; currentYear++)
            {
                // The {0} left in the query text is replaced by the year here, so a range from
                // 2023 to 2024 queries CARDAPP2023 and then CARDAPP2024 with the same date filter.
                string yearQuery = string.Format(query, currentYear);

                var cardApps = QueryFactory.Get<CardApp>(yearQuery).Select(cardApp =>
                {
                    cardApp.Year = currentYear;
                    return cardApp;
                });

                // AddRange enumerates the lazy Select at once, so each row gets the currentYear of
                // this iteration before the loop variable moves on.
                results.AddRange(cardApps);
            }

            return results;
        }

        public IEnumerable<CardApp> GetCardAppsByKiosk(DateTime begin, DateTime end, int vanType)
        {
            // The doubled braces {{0}} survive this first Format as {0}, which the per-year Format
            // in the loop then fills with the table year.
            var query = string.Format(
            @"
SELECT *
FROM CARDAPP{{0}} as A
LEFT OUTER JOIN KIOSKCARDAPPINFO as B ON A.RNO = B.RNO
WHERE
    A.APPDATE BETWEEN {0} AND {1}
	AND (
		({2} <> 101 AND B.VANTYPE = {3})
		OR
		({4} = 101 AND (B.VANTYPE = {5} OR B.VANTYPE is null))
	)
;",
            begin.QuotedString(),
            end.QuotedString(),
            vanType,
            vanType,
            vanType,
            vanType);

            var results = new List<CardApp>();
            var startYear = begin.Year;
            var endYear = end.Year;

            // When both dates fall in the same year, the loop also reads the previous year's
            // table: 2024 to 2024 queries CARDAPP2023 and CARDAPP2024. Rows from the earlier table
            // are stamped with that earlier year.
            if (startYear == endYear)
            {
                startYear -= 1; // 1년 범위 조회시에 SQL 오류 방지
            }

            // 주어진 시작 연도와 끝 연도에 해당하는 데이터를 모두 가져온다.
            for (int currentYear = startYear; currentYear <= endYear; currentYear++)
            {
                string yearQuery = string.Format(query, currentYear);

                var cardApps = QueryFactory.Get<CardApp>(yearQuery).Select(cardApp =>
                {
                    cardApp.Year = currentYear;
                    return cardApp;
                });

                results.AddRange(cardApps);
            }

            return results;
        }

        public void Update(CardApp entity)
        {
            // The table year comes from OrgAppDate unless it is DateTime.MinValue, in which case
            // AppDate is used. With OrgAppDate 2023-12-31 and AppDate 2024-01-02, CARDAPP2023 is
            // updated while APPDATE is set to the new date.
            var query = string.Format(@"
UPDATE
    CARDAPP{0}
SET
    APAUTHNUM = {1},
    APPDATE = {2},
    ISAPPROVAL = {3},
    APPTIME = {4}
WHERE
    RNO = {5};
",  entity.OrgAppDate == DateTime.MinValue ? entity.AppDate.Year : entity.OrgAppDate.Year
 ,  entity.ApAuthNum.QuotedString(), entity.AppDate.QuotedString(), entity.IsApproval, entity.AppTime.QuotedString(), entity.Rno);

            QueryFactory.Execute(query);
        }

        /// <summary>
        /// The target table comes from entity.Year, not from AppDate. The result is whatever
        /// QueryFactory.Execute returns for the RNO column.
        /// </summary>
        public int Insert(CardApp entity)
        {
            var query = string.Format(@"
INSERT INTO CARDAPP{0}
(
    CNO, 
    APCARDAMT, 
    APAUTHNUM, 
    ALLOT, 
    APPDATE, 
    ISAPPROVAL, 
    APPTIME, 
    YOYANGNUM, 
    CARDCOMP, 
    VANMODE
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
    {10}
)
;", entity.Year, entity.Cno.QuotedString(), entity.ApCardAmt, entity.ApAuthNum.QuotedString(), entity.Allot.QuotedString(), entity.AppDate.QuotedString(), entity.IsApproval, entity.AppTime.QuotedString(), entity.Yoyangnum.QuotedString(), entity.CardComp.QuotedString(), entity.VanMode.QuotedString());

            return QueryFactory.Execute(query, "RNO");
        }

        // TS 결제가 포함된 승인내역 저장용
        public int InsertWithKioskAppInfo(CardApp entity, bool taxExist, int kioskVanType)
        {
            // Only one of the two amounts is stored in APCARDAMT, and ISTAX records which one: 1
            // for the taxed amount, 0 for the non-taxed amount.
            var amount = taxExist ? entity.ApTaxCardAmt : entity.ApNonTaxCardAmt;
            var isTax = taxExist ? 1 : 0;

            var query = string.Format(@"
INSERT INTO CARDAPP{0}
(
    CNO, 
    APCARDAMT, 
    APAUTHNUM, 
    ALLOT, 
    APPDATE, 
    ISAPPROVAL, 
    APPTIME, 
    YOYANGNUM, 
    CARDCOMP, 
    VANMODE,
    ISTAX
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
	{11}
)
;", entity.Year, entity.Cno.QuotedString(), amount, entity.ApAuthNum.QuotedString(), entity.Allot.QuotedString(), entity.AppDate.QuotedString(), entity.IsApproval, entity.AppTime.QuotedString(), entity.Yoyangnum.QuotedString(), entity.CardComp.QuotedString(), entity.VanMode.QuotedString(), isTax);
            // The kiosk info row below needs this RNO, so this insert must run first.
            var key = QueryFactory.Execute(query, "RNO");

            // 키오스트 승인 테이블 생성
            query = string.Format(@"
INSERT INTO KIOSKCARDAPPINFO
(
    RNO, 
	VANTYPE
)
VALUES
(
    {0},
    {1}
)
;", key.QuotedString(), kioskVanType);

            QueryFactory.Execute(query);

            return key;
        }

        // 과세 또는 면세에 금액을 저장한다.
        public int Insert(CardApp entity, bool taxExist)
        {
            var amount = taxExist ? entity.ApTaxCardAmt : entity.ApNonTaxCardAmt;
            var isTax = taxExist ? 1 : 0;

            var query = string.Format(@"
INSERT INTO CARDAPP{0}
(
    CNO, 
    APCARDAMT, 
    APAUTHNUM, 
    ALLOT, 
    APPDATE, 
    ISAPPROVAL, 
    APPTIME, 
    YOYANGNUM, 
    CARDCOMP, 
    VANMODE,
    ISTAX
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
    {11}
)
;", entity.Year, entity.Cno.QuotedString(), amount, entity.ApAuthNum.QuotedString(), entity.Allot.QuotedString(), entity.AppDate.QuotedString(), entity.IsApproval, entity.AppTime.QuotedString(), entity.Yoyangnum.QuotedString(), entity.CardComp.QuotedString(), entity.VanMode.QuotedString(), isTax);

            return QueryFactory.Execute(query, "RNO");
        }

        public void Delete(CardApp entity)
        {
            // The same year rule as Update applies here, so the row is removed from the table it
            // was stored in even if AppDate has since changed year.
            var query = string.Format(@"
DELETE FROM CARDAPP{0}
WHERE
    RNO = {1};
", entity.OrgAppDate == DateTime.MinValue ? entity.AppDate.Year : entity.OrgAppDate.Year, entity.Rno);

            QueryFactory.Execute(query);
        }
    }
}
