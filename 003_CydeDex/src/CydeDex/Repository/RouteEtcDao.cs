/*
 * Reads and writes ROUTE{class}ETC{year} rows, a per-class, per-year table named in the same way
 * as the ROUTE tables. The list methods loop over years and set Year on each row, and updates
 * locate a row by ETCID.
 */
namespace CydeDex.Repository
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using LanmeVia.CommonType;
    using LanmeVia.Util;
    using NorveTix.Model;
    using NorveTix.Repository;
    using CydeDex.Factory;

    /// <summary>
    /// 환자의 진료 노선 기타 정보를 제공하는 DataAccessObject입니다.
    /// 테이블명 : ROUTEETC
    /// </summary>
    public class RouteEtcDao : IRouteEtcDao
    {
        /// <inheritdoc />
        public RouteEtc GetRouteEtc(PatientClasses patientClass, int year, int routeId)
        {
            // Finds the row by ROUTEID, not by ETCID; this returns null when no row matches and
            // throws when more than one does.
            return QueryFactory.Get<RouteEtc>(string.Format("\r\nSELECT *\r\nFROM ROUTE{0}ETC{1}\r\nWHERE ROUTEID = {2}\r\n;", GlobalUtil.GetYsrPatientClassString(patientClass), year, routeId)).SingleOrDefault();
        }

        /// <inheritdoc />
        public IEnumerable<RouteEtc> GetRouteEtcList(PatientClasses patientClass, int year)
        {
            // Covers one calendar year by passing 1 January and 31 December to the range overload.
            return GetRouteEtcList(patientClass, new DateTime(year, 1, 1), new DateTime(year, 12, 31));
        }

        /// <inheritdoc />
        public IEnumerable<RouteEtc> GetRouteEtcList(PatientClasses patientClass, DateTime begin, DateTime end)
        {
            // Only the years of begin and end are used, with no date filter, so the range
            // 2023-06-01 to 2023-06-30 still returns the whole 2023 table.
            var sql = "\r\nSELECT *\r\nFROM\r\n    ROUTE" + GlobalUtil.GetYsrPatientClassString(patientClass) + "ETC{0}\r\n;";
            var list = new List<RouteEtc>();
            for (var year = begin.Year; year <= end.Year; year++)
            {
                // Copy used by the lazy Select so each row gets the year of the table it was read
                // from.
                var currentYear = year;
                var collection = QueryFactory.Get<RouteEtc>(string.Format(sql, year)).Select(delegate (RouteEtc js)
                {
                    js.Year = currentYear;
                    return js;
                });
                list.AddRange(collection);
            }
            return list;
        }

        /// <inheritdoc />
        public int InsertRouteEtc(PatientClasses patientClass, int year, RouteEtc entity)
        {
            // Only ROUTEID and USERWAIT are given values, both as unquoted raw text.
            return QueryFactory.Execute(string.Format("\r\nINSERT INTO ROUTE{0}ETC{1} (\r\n    ROUTEID, \r\n    USERWAIT\r\n)\r\nVALUES (\r\n    {2},\r\n    {3}\r\n);", GlobalUtil.GetYsrPatientClassString(patientClass), year, entity.Routeid, entity.Userwait));
        }

        /// <inheritdoc />
        public void UpdateRouteEtc(PatientClasses patientClass, int year, RouteEtc entity)
        {
            // ETCID is the key and is quoted; ROUTEID is rewritten too, so a stale Routeid on the
            // entity moves the row to that route.
            QueryFactory.Execute(string.Format("\r\nUPDATE ROUTE{0}ETC{1}\r\nSET\r\n    ROUTEID = {2},\r\n    USERWAIT = {3}\r\nWHERE\r\n    ETCID = {4};\r\n", GlobalUtil.GetYsrPatientClassString(patientClass), year, entity.Routeid, entity.Userwait, GlobalUtil.QuotedString(entity.Etcid)));
        }
    }
}
