/*
 * Contract for Zalraren receipts and reservations. They are found by key, by JS year and visit
 * number (plus patient number for reservations), or by sNo and date. The contract updates their
 * status, wno, payment plan and chart number, and saves new ones, returning an int. It also lists
 * jupsu PCs and fetches visitor info and a token.
 */
using System.Collections.Generic;
using CalveRia.Model;

namespace CalveRia.Service.Base
{
    public interface IZalraRenService
    {
        ZalraRenReceipt GetZalraRenReceipt(string jKey);
        ZalraRenReceipt GetZalraRenReceipt(string jsYear, string visitNumber);
        ZalraRenRsv GetZalraRenRsv(string rKey);
        ZalraRenRsv GetZalraRenRsv(string jsYear, string visitNumber, string patientNumber);
        ZalraRenRsv GetZalraRenRsvBySno(int sNo, System.DateTime sDate);
        ZalraRenWaitState GetZalraRenWaitState(string jsYear, string visitNumber);
        void UpdateReceiptStatus(ZalraRenReceipt receipt);
        void UpdateRsvStatus(ZalraRenRsv rsv);
        void UpdateRsvWno(ZalraRenRsv rsv);
        IEnumerable<ZalraRenJupsuPc> GetJupsuPcs();
        /// <summary>
        /// Unlike the encounter service's version, this one also takes a since date alongside the
        /// current and new cno.
        /// </summary>
        void UpdateChartNo(string currentCno, string newCno, System.DateTime since);
        void UpdateKioskDataKey(string jKey, string kioskDataID, System.DateTime jsDate);
        void UpdateReceiptPaymentPlan(ZalraRenReceipt receipt);
        void UpdateRsvPaymentPlan(ZalraRenRsv rsv);
        int SaveZalrarenReception(ZalraRenReceipt receipt);
        int SaveZalrarenRsv(ZalraRenRsv rsv);
        QuadeRo.Zalraren.ZalrarenVisitorInfo GetZalraRenVisitorInfo(string chartNo);
        string GetZalrarenToken();
        /// <summary>
        /// The token is passed in, not fetched; GetZalrarenToken is the member here that returns
        /// one.
        /// </summary>
        void WebRequestToChangePaymentPlan(QuadeRo.EMRModel.Chart chart, string token, string key, string plan, string reason);
    }
}
