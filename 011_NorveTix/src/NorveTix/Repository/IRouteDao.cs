/*
 * Data access contract for Route records keyed by patient class, year and visit number: get one or
 * list by date range, and update JS time, SSN or chart number. It also returns a DataSet of
 * waiting counts for the given consulting rooms.
 */
using LanmeVia.CommonType;
using NorveTix.Model;
using NorveTix.Repository.Base;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace NorveTix.Repository {
    public interface IRouteDao : IDao {
        DataSet GetPatientCountWaitingDiagnosis(string[] consultingRooms);
        Route GetRoute(PatientClasses patientClass, int year, int visitNumber);
        IEnumerable<Route> GetRouteList(PatientClasses patientClass, DateTime begin, DateTime end);
        void UpdateJsTime(PatientClasses patientClass, int year, int visitNumber, DateTime jsTime);
        void UpdateSsn(PatientClasses patientClass, int year, int visitNumber, string ssn);
        void UpdateChartNo(PatientClasses patientClass, int year, int visitNumber, string cno);
    }
}
