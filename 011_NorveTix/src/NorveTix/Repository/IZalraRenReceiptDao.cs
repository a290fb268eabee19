/*
 * Data access contract for ZalraRenReceipt records: lookups by chart number, jKey, or year and
 * visit number; insert with or without receipt type; full, payment plan and kiosk data key
 * updates; and a chart-number move limited by a since date.
 */
using NorveTix.Model;
using NorveTix.Repository.Base;
using System;

namespace NorveTix.Repository {
    public interface IZalraRenReceiptDao : IDao {
        ZalraRenReceipt GetZalraRenReceiptByCno(string chartNo);
        void Update(ZalraRenReceipt entity);
        ZalraRenReceipt GetZalraRenReceipt(string jKey);
        ZalraRenReceipt GetZalraRenReceipt(string jsYear, string visitNumber);
        int Insert(ZalraRenReceipt entity);
        int InsertWithoutReceiptType(ZalraRenReceipt entity);
        void UpdateChartNo(string currentCno, string newCno, DateTime since);
        void UpdateKioskDataKey(string jKey, string kioskDataID, DateTime jsDate);
        void UpdatePaymentPlan(ZalraRenReceipt entity);
    }
}
