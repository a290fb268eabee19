/*
 * Records certificate requests in CERTIFICATION_HISTORY and reads back the expiry date from the
 * newest record for a chart number. Create stamps each row with the database's now(), and
 * GetCheckExpireDate orders by that stamp, so the row written last is the one whose EXPIRY_DATE is
 * returned. The query text is chosen per database through ConnectionStringFactory.UsingPostgreSql.
 */
using System;

using LanmeVia.Constant;
using LanmeVia.Util;
using NorveTix.DataBase;
using NorveTix.Model;
using NorveTix.Repository;
using CydeDex.Factory;

namespace CydeDex.Repository
{
    /// <summary>
    /// 서식지 인증서 요청 정보
    /// </summary>
    public class CertificationHistoryDao : ICertificationHistoryDao
    {
        /// <summary>
        /// String arguments, including the two dates, are passed through GlobalUtil.QuotedString;
        /// VAN_MODE is a byte and is formatted into the statement as a bare number.
        /// </summary>
        public void Create(
            string CNO,
            string CRTFC_DATE,
            string EXPIRY_DATE,
            string PCID,
            string USERID,
            string PROGNAME,
            byte VAN_MODE)
        {
            string query;

            if (ConnectionStringFactory.UsingPostgreSql)
            {
                query = string.Format(@"
INSERT INTO CERTIFICATION_HISTORY (CNO, CRTFC_DATE, EXPIRY_DATE, PCID, USERID, PROGNAME, VAN_MODE, CREATE_DATETIME)
VALUES (
	{0},
	{1},
	{2},
	{3},
	{4},
	{5},
	{6},
	now()
)
"
                    , GlobalUtil.QuotedString(CNO)
                    , GlobalUtil.QuotedString(CRTFC_DATE)
                    , GlobalUtil.QuotedString(EXPIRY_DATE)
                    , GlobalUtil.QuotedString(PCID)
                    , GlobalUtil.QuotedString(USERID)
                    , GlobalUtil.QuotedString(PROGNAME)
                    , VAN_MODE);
            }
            else
            {
                query = string.Format(@"
INSERT INTO CERTIFICATION_HISTORY (CNO, CRTFC_DATE, EXPIRY_DATE, PCID, USERID, PROGNAME, VAN_MODE, CREATE_DATETIME)
VALUES (
	{0},
	{1},
	{2},
	{3},
	{4},
	{5},
	{6},
	now()
)
"
                    , GlobalUtil.QuotedString(CNO)
                    , GlobalUtil.QuotedString(CRTFC_DATE)
                    , GlobalUtil.QuotedString(EXPIRY_DATE)
                    , GlobalUtil.QuotedString(PCID)
                    , GlobalUtil.QuotedString(USERID)
                    , GlobalUtil.QuotedString(PROGNAME)
                    , VAN_MODE);
            }

            QueryFactory.Execute(query);
        }

        public DateTime GetCheckExpireDate(string CNO)
        {
            string query;

            // PostgreSQL takes LIMIT 1 at the end, the other dialect TOP 1 after SELECT; both keep
            // only the latest CREATE_DATETIME row.
            if (ConnectionStringFactory.UsingPostgreSql)
            {
                query = $@"
SELECT
	EXPIRY_DATE
FROM CERTIFICATION_HISTORY
WHERE CNO = {GlobalUtil.QuotedString(CNO)}
ORDER BY CREATE_DATETIME DESC
LIMIT 1
";
            }
            else
            {
                query = $@"
SELECT TOP 1
	EXPIRY_DATE
FROM CERTIFICATION_HISTORY
WHERE CNO = {GlobalUtil.QuotedString(CNO)}
ORDER BY CREATE_DATETIME DESC
";
            }

            var date = QueryFactory.GetScalar(query);

            // A null scalar falls back to 1900-01-01 rather than raising; any other value goes
            // through Convert.ToDateTime, which throws if it cannot be read as a date.
            return date != null ? Convert.ToDateTime(date) : new DateTime(1900, 1, 1);
        }
    }
}
