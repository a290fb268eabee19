/*
 * Data access contract for RouteEtc records scoped by patient class and year: get one by route id,
 * list by year or by date range, insert returning an int, and update.
 */
using LanmeVia.CommonType;
using NorveTix.Model;
using NorveTix.Repository.Base;
using System;
using System.Collections.Generic;

namespace NorveTix.Repository {
    public interface IRouteEtcDao : IDao {
        RouteEtc GetRouteEtc(PatientClasses patientClass, int year, int routeId);
        IEnumerable<RouteEtc> GetRouteEtcList(PatientClasses patientClass, int year);
        IEnumerable<RouteEtc> GetRouteEtcList(PatientClasses patientClass, DateTime begin, DateTime end);
        int InsertRouteEtc(PatientClasses patientClass, int year, RouteEtc entity);
        void UpdateRouteEtc(PatientClasses patientClass, int year, RouteEtc entity);
    }
}
