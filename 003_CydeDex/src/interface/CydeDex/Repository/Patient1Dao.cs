/*
 * Reads and writes PATIENT1 rows keyed by chart number CNO, with writes touching only CNO and
 * TEL2. Lookups by a list of chart numbers or by phone number each build one SQL string and pass
 * it to QueryFactory.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dapper;
using NorveTix.Model;
using NorveTix.Repository;
using CydeDex.Factory;
using LanmeVia.Constant;
using LanmeVia.Util;
using static LanmeVia.Util.GlobalUtil;
using LanmeVia.Helper;

namespace CydeDex.Repository
{
    public class Patient1Dao : IPatient1Dao
    {
        public IEnumerable<Patient1> GetAll()
        {
            return QueryFactory.Get<Patient1>(@"
SELECT *
FROM PATIENT1
;
");
        }

        public IEnumerable<Patient1> GetPatient1s(string[] cnoList)
        {
            // An empty array falls back to Constants.Literals.NullString so the IN list is never
            // left empty.
            var sqlString = @"
SELECT
    *
FROM PATIENT1
WHERE CNO IN (" + (cnoList.Length > 0 ? string.Join(",", cnoList.Select(cno => QuotedString(cno))) : Constants.Literals.NullString) + @")
;
";
            return QueryFactory.Get<Patient1>(sqlString);
        }

        public Patient1 GetPatient1(string cno)
        {
            var sqlString = @"
SELECT *
FROM PATIENT1
WHERE CNO = " + QuotedString(cno) + @"
;
";

            return QueryFactory.Get<Patient1>(sqlString).SingleOrDefault();
        }

        /// <summary>
        /// A null phoneNumber throws at Trim. The separators -, . and / are stripped, then the
        /// digits are matched against TEL2 both bare and rewritten with each of those three
        /// separators, so a number stored in any of these styles is found.
        /// </summary>
        public IEnumerable<Patient1> GetPatientByPhoneNumber(string phoneNumber)
        {
            phoneNumber = phoneNumber.Trim().Replace("-", "").Replace(".", "").Replace("/", "");
            phoneNumber = QuotedString(phoneNumber);

            string refinedNumber = StringHelper.RemoveNonDigit(phoneNumber).Trim();

            return QueryFactory.Get<Patient1>(@"
SELECT
  *
FROM
  PATIENT1
WHERE
  TEL2 = " + QuotedString(refinedNumber) + @"
  OR TEL2 = " + QuotedString(GetMobileNumberWithSeperator(refinedNumber, '-')) + @"
  OR TEL2 = " + QuotedString(GetMobileNumberWithSeperator(refinedNumber, '.')) + @"
  OR TEL2 = " + QuotedString(GetMobileNumberWithSeperator(refinedNumber, '/')) + @"
;
");
        }

        /// <summary>
        /// Only TEL2 is changed; CNO selects the row.
        /// </summary>
        public void Update(Patient1 entity)
        {
            QueryFactory.Execute(@"
UPDATE Patient1
SET
    TEL2 = " + QuotedString(entity.Tel2) + @"
WHERE
    CNO = " + QuotedString(entity.Cno) + @";
");
        }

        public int Insert(Patient1 entity)
        {
            return QueryFactory.Execute(@"
INSERT INTO PATIENT1 (
    CNO, 
    TEL2
)
VALUES (
    " + QuotedString(entity.Cno) + @",
    " + QuotedString(entity.Tel2) + @"
);");
        }
    }
}
