/*
 * Data access contract for ZalraRenRsv records: lookups by chart number, rKey, year-visit-patient
 * strings, or sNo with a date; insert; full, Wno and payment plan updates; and a chart-number move
 * limited by a since date.
 */
using NorveTix.Model;
using NorveTix.Repository.Base;
using System;

namespace NorveTix.Repository {
    public interface IZalraRenRsvDao : IDao {
        ZalraRenRsv GetZalraRenReservationByCno(string chartNo);
        ZalraRenRsv GetZalraRenRsv(string rKey);
        ZalraRenRsv GetZalraRenRsv(string jsYear, string visitNumber, string patientNumber);
        ZalraRenRsv GetZalraRenRsv(int sNo, DateTime sDate);
        void Update(ZalraRenRsv entity);
        void UpdateWno(ZalraRenRsv entity);
        void UpdateChartNo(string currentCno, string newCno, DateTime since);
        void UpdatePaymentPlan(ZalraRenRsv entity);
        int Insert(ZalraRenRsv entity);
    }
}
