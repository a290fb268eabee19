/*
 * Reads and updates visit rows in ROUTE tables that are split by patient class and year, with the
 * table name built as ROUTE + GlobalUtil.GetYsrPatientClassString(class) + year. Single-visit
 * methods target one table by WNO, while GetRouteList runs one query per year and stamps each
 * Route with the year of the table it came from.
 */
namespace CydeDex.Repository
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Text;

    using LanmeVia.CommonType;
    using LanmeVia.Constant;
    using LanmeVia.Util;
    using NorveTix.DataBase;
    using NorveTix.Model;
    using NorveTix.Repository;
    using CydeDex.Factory;

    /// <summary>
    /// 환자의 진료 노선 정보를 제공하는 DataAccessObject입니다.
    /// 테이블명 : ROUTE
    /// </summary>
    public class RouteDao : IRouteDao
    {
        /// <inheritdoc />
        public DataSet GetPatientCountWaitingDiagnosis(string[] consultingRooms)
        {
            // Builds a quoted, comma-separated room list, for example 'A','B'. An empty array
            // leaves the builder empty, so the Remove below throws ArgumentOutOfRangeException.
            var text = new StringBuilder();
            foreach (var item in consultingRooms)
            {
                text.Append(GlobalUtil.QuotedString(item) + ",");
            }
            text.Remove(text.Length - 1, 1);
            // The operating date picks both the outpatient table year and the JSDATE to count, so
            // only today's rows in the current year's table are counted.
            var now = GlobalUtil.GetOperatingDatetime();
            // Groups by DESTID, so the DataSet holds one row per room with waiting rows, as DESTID
            // and CNT; rooms with none are absent from the result rather than given a count of 0.
            var sql = "\r\nSELECT DESTID, COUNT(1) AS CNT FROM ROUTE" + GlobalUtil.GetYsrPatientClassString(PatientClasses.Outpatient) + now.Year + "\r\nWHERE DESTSTAT IN (0, 1, 2)\r\nAND JSDATE = " + GlobalUtil.QuotedString(now.ToString("yyyy-MM-dd")) + "\r\nAND PROGID = 2\r\nAND DESTID IN (" + text.ToString() + ")\r\nGROUP BY DESTID;\r\n";
            try
            {
                var dataSet = QueryFactory.Fill(sql);
                return dataSet;
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <inheritdoc />
        public Route GetRoute(PatientClasses patientClass, int year, int visitNumber)
        {
            // Returns null when no row has this WNO and throws if more than one does.
            return QueryFactory.Get<Route>($"\r\nSELECT *\r\nFROM ROUTE{GlobalUtil.GetYsrPatientClassString(patientClass)}{year}\r\nWHERE WNO = {visitNumber}\r\n;").SingleOrDefault();
        }

        /// <inheritdoc />
        public IEnumerable<Route> GetRouteList(PatientClasses patientClass, DateTime begin, DateTime end)
        {
            // The year is left as a {0} placeholder, while the same JSDATE range applies to every
            // year table.
            var sql = "\r\nSELECT *\r\nFROM\r\n    ROUTE" + GlobalUtil.GetYsrPatientClassString(patientClass) + "{0}\r\nWHERE\r\n    JSDATE BETWEEN " + GlobalUtil.QuotedString(begin, false) + " AND " + GlobalUtil.QuotedString(end, false) + "\r\n;";
            var list = new List<Route>();
            // A range from 2023-12-01 to 2024-01-31 queries both the 2023 and the 2024 table and
            // concatenates the results.
            for (var year = begin.Year; year <= end.Year; year++)
            {
                // Copies the loop variable for the lazy Select, so each Route gets the year of its
                // own table; the row itself carries no year.
                var currentYear = year;
                var collection = QueryFactory.Get<Route>(string.Format(sql, year)).Select(delegate (Route js)
                {
                    js.Year = currentYear;
                    return js;
                });
                list.AddRange(collection);
            }
            return list;
        }

        /// <inheritdoc />
        public void UpdateJsTime(PatientClasses patientClass, int year, int visitNumber, DateTime jsTime)
        {
            // Only the time of day of jsTime is stored; here WNO is compared with a quoted value.
            QueryFactory.Execute($"\r\nUPDATE ROUTE{GlobalUtil.GetYsrPatientClassString(patientClass)}{year}\r\nSET\r\n    JSTIME = {GlobalUtil.QuotedString(jsTime.ToString("HH:mm:ss"))}\r\nWHERE\r\n    WNO = {GlobalUtil.QuotedString(visitNumber)};\r\n");
        }

        /// <inheritdoc />
        public void UpdateSsn(PatientClasses patientClass, int year, int visitNumber, string ssn)
        {
            string sql;
            // PREGI is always written through UbEncrypt. On PostgreSQL, PREGI_SEARCH also gets the
            // first 8 characters of the plain ssn, which throws if ssn is shorter than 8.
            // Patient's UpdateSsn, by contrast, receives a value already in UbEncrypt form.
            if (!ConnectionStringFactory.UsingPostgreSql)
            {
                sql = $"\r\nUPDATE ROUTE{GlobalUtil.GetYsrPatientClassString(patientClass)}{year} \r\nSET\r\n    PREGI = {GlobalUtil.QuotedString(AlromexCommonMethods.UbEncrypt(ssn))}\r\nWHERE\r\n    WNO = {visitNumber};\r\n";
            }
            else
            {
                sql = $"\r\nUPDATE ROUTE{GlobalUtil.GetYsrPatientClassString(patientClass)}{year} \r\nSET\r\n    PREGI = {GlobalUtil.QuotedString(AlromexCommonMethods.UbEncrypt(ssn))}\r\n\t, PREGI_SEARCH = {GlobalUtil.QuotedString(ssn.Substring(0, 8))}\r\nWHERE\r\n    WNO = {visitNumber};\r\n";
            }
            QueryFactory.Execute(sql);
        }

        /// <inheritdoc />
        public void UpdateChartNo(PatientClasses patientClass, int year, int visitNumber, string cno)
        {
            // Changes only CNO on this visit row; PATIENT is not touched.
            QueryFactory.Execute($"\r\nUPDATE ROUTE{GlobalUtil.GetYsrPatientClassString(patientClass)}{year} \r\nSET\r\n    CNO = {GlobalUtil.QuotedString(cno)}\r\nWHERE\r\n    WNO = {visitNumber};\r\n");
        }
    }
}
