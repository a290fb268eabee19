/*
 * Data access contract for Patient records: lookups by chart number, chart list or SSN, targeted
 * updates of SSN, address with zip code and chart number, full insert and update, and the largest
 * integer chart number.
 */
using NorveTix.Model;
using NorveTix.Repository.Base;
using System;
using System.Collections.Generic;

namespace NorveTix.Repository {
    public interface IPatientDao : IDao {
        IEnumerable<Patient> GetAll();
        Patient GetPatient(string cno);
        IEnumerable<Patient> GetPatients(string[] cnoList);
        IEnumerable<Patient> GetPatientsBySsn(string ssn);
        void UpdateSsn(Patient patient);
        void UpdateAddress(Patient patient, string zipCode);
        void Update(Patient entity);
        int Insert(Patient entity);
        void UpdateChartNo(Patient patient, string cno);
        long GetMaxIntCno();
    }
}
