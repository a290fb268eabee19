/*
 * Data access contract for Js records keyed by patient class, year and visit number: a single
 * record, the latest in a date range, lists by year or range, and updates of JS time, chart number
 * and cert type. Four more methods each take a current and a new chart number, for group vital,
 * vital, family and consult memo data.
 */
using LanmeVia.CommonType;
using NorveTix.Model;
using NorveTix.Repository.Base;
using System;
using System.Collections.Generic;
using System.Data;

namespace NorveTix.Repository {
    public interface IJsDao : IDao {
        Js GetJs(PatientClasses patientClass, int year, int visitNumber);
        Js GetLastJs(PatientClasses patientClass, DateTime begin, DateTime end, string cno);
        IEnumerable<Js> GetJsList(PatientClasses patientClass, int year);
        IEnumerable<Js> GetJsList(PatientClasses patientClass, DateTime begin, DateTime end);
        void UpdateJsTime(PatientClasses patientClass, int year, int visitNumber, DateTime jsTime);
        void UpdateChartNo(PatientClasses patientClass, int year, int visitNumber, string cno);
        void UpdateChartNoOnGroupVital(string currentCno, string newCno);
        void UpdateChartNoOnVital(string currentCno, string newCno);
        void UpdateChartNoOnFamily(string currentCno, string newCno);
        void UpdateChartNoOnPatientConsultMemo(string currentCno, string newCno);
        void UpdateJsoCertType(PatientClasses patientClass, int year, string cno, int certType);
    }
}
