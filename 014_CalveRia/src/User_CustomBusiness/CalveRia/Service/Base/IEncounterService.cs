/*
 * Contract for encounters keyed by patient class. Encounters are read over a date range, by year
 * and visit number, or as the last one for a cno. Their JS time, chart number and cert type can be
 * updated.
 */
using System;
using System.Collections.Generic;
using CalveRia.Model;
using LanmeVia.CommonType;

namespace CalveRia.Service.Base
{
    public interface IEncounterService
    {
        IEnumerable<Encounter> GetEncounters(PatientClasses patientClass, DateTime begin, DateTime end);
        Encounter GetEncounter(PatientClasses patientClass, int year, int visitNumber);
        Encounter GetLastEncounter(PatientClasses patientClass, DateTime begin, DateTime end, string cno);
        void UpdateJsTime(PatientClasses patientClasses, int year, int visitNumber, DateTime jsTime);
        void UpdateChartNo(PatientClasses patientClasses, int year, int visitNumber, string cno);
        /// <summary>
        /// Chart number changes come in three scopes: one encounter, related data, and related
        /// offline rrv data; the last two take the current and new cno.
        /// </summary>
        void UpdateChartNoOnRelatedData(string currentCno, string newCno);
        void UpdateChartNoOnRelatedOfflineRrvData(string currentCno, string newCno);
        void UpdateJsoCertType(PatientClasses patientClass, int year, string cno, int certType);
    }
}
