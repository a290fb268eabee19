/*
 * Reads and updates visit rows kept in per-year tables named JS plus a patient-class string and
 * the year, so each table name is built from those two values. Multi-year reads leave the year as
 * a {0} placeholder and fill it on each loop pass with string.Format. SQL Server and PostgreSQL
 * differ only in how one row is kept, TOP 1 or LIMIT 1, chosen by
 * ConnectionStringFactory.UsingPostgreSql.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Dapper;
using NorveTix.Model;
using NorveTix.Repository;
using CydeDex.Factory;
using LanmeVia.CommonType;
using static LanmeVia.Util.GlobalUtil;
using NorveTix.DataBase;

namespace CydeDex.Repository
{
    public class JsDao : IJsDao
    {
        /// <summary>
        /// Null when the year's table has no row with this WNO; more than one such row throws.
        /// </summary>
        public Js GetJs(PatientClasses patientClass, int year, int visitNumber)
        {
            string sql = $@"
SELECT *
FROM JS{GetYsrPatientClassString(patientClass)}{year}
WHERE WNO = {visitNumber}
;";

            return QueryFactory.Get<Js>(sql).SingleOrDefault();
        }

        public Js GetLastJs(PatientClasses patientClass, DateTime begin, DateTime end, string cno)
        {
            // The doubled braces leave a literal {0} in the text for string.Format to replace with
            // each year below.
            var query = $@"
SELECT
    {(ConnectionStringFactory.UsingPostgreSql ? string.Empty : "TOP 1")}
    *
FROM
    JS{GetYsrPatientClassString(patientClass)}{{0}}
WHERE
    CNO = {QuotedString(cno)}
    AND JSDATE BETWEEN {QuotedString(begin, false)} AND {QuotedString(end, false)}  
ORDER BY JSDATE DESC
{(ConnectionStringFactory.UsingPostgreSql ? "LIMIT 1" : string.Empty)}
;";

            Js last = null;
            // Walks the year tables newest first and stops at the first hit. For begin 2022-11-01
            // and end 2024-02-01 it queries the 2024, 2023, then 2022 tables, returning null if
            // none has a row.
            for (int i = end.Year; i >= begin.Year; i--)
            {
                var js = QueryFactory.Get<Js>(string.Format(query, i)).SingleOrDefault();
                if (js == null) continue;

                last = js;
                break;
            }

            return last;
        }

        public IEnumerable<Js> GetJsList(PatientClasses patientClass, int year)
        {
            return GetJsList(patientClass, new DateTime(year, 1, 1), new DateTime(year, 12, 31));
        }
        /// <summary>
        /// Every year table in range gets the same full date filter, so for 2023-06-01 to
        /// 2024-03-31 both the 2023 and 2024 tables are read with both dates.
        /// </summary>
        public IEnumerable<Js> GetJsList(PatientClasses patientClass, DateTime begin, DateTime end)
        {
            var sql = $@"
SELECT *
FROM
    JS{GetYsrPatientClassString(patientClass)}{{0}}
WHERE
    JSDATE BETWEEN {QuotedString(begin, false)} AND {QuotedString(end, false)}
;";

            var ret = new List<Js>();
            for (int i = begin.Year; i <= end.Year; i++)
            {
                int currentYear = i;
                // Select runs while AddRange enumerates, tagging each row with the year of the
                // table it came from.
                ret.AddRange(QueryFactory.Get<Js>(string.Format(sql, i)).Select(js =>
                {
                    js.Year = currentYear;
                    return js;
                }));
            }
            return ret;
        }

        public void UpdateJsTime(PatientClasses patientClass, int year, int visitNumber, DateTime jsTime)
        {
            // Only the time of day is written, as 24-hour HH:mm:ss such as 14:05:09; the date part
            // of jsTime is dropped.
            QueryFactory.Execute($@"
UPDATE JS{GetYsrPatientClassString(patientClass)}{year}
SET
    JSTIME = {QuotedString(jsTime.ToString("HH:mm:ss"))}
WHERE
    WNO = {visitNumber};
");
        }
        public void UpdateChartNo(PatientClasses patientClass, int year, int visitNumber, string cno)
        {
            QueryFactory.Execute($@"
UPDATE JS{GetYsrPatientClassString(patientClass)}{year}
SET
    CNO = {QuotedString(cno)}
WHERE
    WNO = {visitNumber};
");
        }

        /// <summary>
        /// Only rows whose INDATE equals today's local date, formatted yyyy-MM-dd, move to the new
        /// chart number; earlier days keep the old one.
        /// </summary>
        public void UpdateChartNoOnGroupVital(string currentCno, string newCno)
        {
            QueryFactory.Execute(@"
UPDATE VTG
SET
    CNO = " + QuotedString(newCno) + @"
WHERE
    CNO = " + QuotedString(currentCno) + @"
    AND INDATE = " + QuotedString(DateTime.Now.ToString("yyyy-MM-dd")) + @";
");
        }
        public void UpdateChartNoOnVital(string currentCno, string newCno)
        {
            QueryFactory.Execute(@"
UPDATE VITAL
SET
    CNO = " + QuotedString(newCno) + @"
WHERE
    CNO = " + QuotedString(currentCno) + @"
    AND INDATE = " + QuotedString(DateTime.Now.ToString("yyyy-MM-dd")) + @";
");
        }
        /// <summary>
        /// Unlike the vital tables, every row of the chart number moves regardless of date.
        /// </summary>
        public void UpdateChartNoOnFamily(string currentCno, string newCno)
        {
            QueryFactory.Execute(@"
UPDATE FAMILY
SET
    CNO = " + QuotedString(newCno) + @"
WHERE
    CNO = " + QuotedString(currentCno) + @";
");
        }
        public void UpdateChartNoOnPatientConsultMemo(string currentCno, string newCno)
        {
            QueryFactory.Execute(@"
UPDATE PATIENTCONSULTMEMO
SET
    CNO = " + QuotedString(newCno) + @"
WHERE
    CNO = " + QuotedString(currentCno) + @";
");
        }

        public void UpdateJsoCertType(PatientClasses patientClass, int year, string cno, int certType)
        {
            // The subquery picks the highest WNO for this chart number in that year's table, so
            // only its latest visit gets the cert type.
            QueryFactory.Execute($@"
UPDATE JS{GetYsrPatientClassString(patientClass)}{year} SET
	CERTTYPE = {certType}
WHERE CNO = {QuotedString(cno)}
	AND WNO = (
		SELECT {(ConnectionStringFactory.UsingPostgreSql ? string.Empty : "TOP 1")}
			WNO 
		FROM JS{GetYsrPatientClassString(patientClass)}{year}
		WHERE CNO = {QuotedString(cno)}
		ORDER BY WNO DESC {(ConnectionStringFactory.UsingPostgreSql ? "LIMIT 1" : string.Empty)}
	)
;");
        }
    }
}
