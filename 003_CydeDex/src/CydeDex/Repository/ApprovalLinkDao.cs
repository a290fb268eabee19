/*
 * Reads and writes APPROVALLINK rows by building SQL text with string.Format and passing it to
 * QueryFactory. Insert adds a row and returns what QueryFactory.Execute gives back for ALNO.
 * Update later stamps the issue date, time and active flag on the row with that ALNO. Both lookups
 * consider only rows with ACTIVE = 1 and PAYMETHOD = 9.
 */
namespace CydeDex.Repository
{
    using System.Linq;

    using NorveTix.Model;
    using NorveTix.Repository;    
    using CydeDex.Factory;
    using LanmeVia.Util;
    using LanmeVia.CommonType;


    public class ApprovalLinkDao : IApprovalLinkDao
    {
        private const string _tableName = "APPROVALLINK";
        /// <summary>
        /// Only ISSUEDATE, ACTIVE and ISSUETIME change. ISSUEDATE takes entity.ISSUEDATE.Date, so
        /// its time of day is dropped and the time goes into ISSUETIME.
        /// </summary>
        public void Update(ApprovalLink entity)
        {
            var query = string.Format(@"
UPDATE
    {0}
SET
    ISSUEDATE = {1},
    ACTIVE = {2},
    ISSUETIME = {3}
WHERE
    ALNO = {4};
", _tableName, entity.ISSUEDATE.Date.QuotedString(), entity.ACTIVE, entity.ISSUETIME.QuotedString(), entity.ALNO);

            QueryFactory.Execute(query);
        }


        public int Insert(ApprovalLink entity)
        {
            // ALNO, ISSUEDATE and ISSUETIME are not in the column list. Only ISSUEUSERID goes
            // through QuotedString; the other values are written into the SQL as they are.
            var query = string.Format(@"
INSERT INTO {0}
(
    ADMOPD, 
    BNO, 
    PAYMETHOD, 
    ATTACHEDYEAR, 
    RNO, 
    ISSUEUSERID, 
    ACTIVE
)
VALUES
(
    {1},
    {2},
    {3},
    {4},
    {5},
    {6},
    {7}
)
;", _tableName, entity.ADMOPD, entity.BNO, entity.PAYMETHOD, entity.ATTACHEDYEAR, entity.RNO, entity.ISSUEUSERID.QuotedString(),  entity.ACTIVE);

            return QueryFactory.Execute(query, "ALNO");
        }


        public ApprovalLink GetApprovalLink(int rno, int bno, int attachedYear)
        {
            var query = string.Format(@"
SELECT
    *
FROM
    {0}
WHERE RNO = {1}
  AND BNO = {2}
  AND ATTACHEDYEAR = {3}
  AND PAYMETHOD = 9
  AND ACTIVE = 1
;", _tableName, rno, bno, attachedYear);

            // SingleOrDefault returns null when no row matches and throws when more than one
            // active row shares the same RNO, BNO and year.
            return QueryFactory.Get<ApprovalLink>(query).SingleOrDefault();
        }

        public ApprovalLink GetApprovalLink(int bno, int attachedYear)
        {
            var query = string.Format(@"
SELECT
    *
FROM
    {0}
WHERE BNO = {1}
  AND ATTACHEDYEAR = {2}
  AND PAYMETHOD = 9
  AND ACTIVE = 1
ORDER BY ALNO DESC
;", _tableName, bno, attachedYear);

            // Without RNO several rows can match, so ORDER BY ALNO DESC with FirstOrDefault
            // returns the one with the highest ALNO, or null.
            return QueryFactory.Get<ApprovalLink>(query).FirstOrDefault();
        }
    }
}
