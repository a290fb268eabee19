/*
 * Data access contract for Patient1 records: list all, fetch by one chart number, by a set of them
 * or by a phone number, and insert or update.
 */
using NorveTix.Model;
using NorveTix.Repository.Base;
using System;
using System.Collections.Generic;
using System.Data;

namespace NorveTix.Repository {
    public interface IPatient1Dao : IDao {
        IEnumerable<Patient1> GetAll();
        IEnumerable<Patient1> GetPatient1s(string[] cnoList);
        Patient1 GetPatient1(string cno);
        IEnumerable<Patient1> GetPatientByPhoneNumber(string phoneNumber);
        void Update(Patient1 entity);
        int Insert(Patient1 entity);
    }
}
