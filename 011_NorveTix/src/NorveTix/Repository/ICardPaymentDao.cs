/*
 * Data access contract for CardPayment records. It covers insert and update, and single lookups by
 * payment id and hospital number, by chart, patient class, year, wno and VAN type, or by approval
 * number, card company and time. It also covers range queries for approvals and cancellations,
 * optionally narrowed by chart and approval number.
 */
using LanmeVia.CommonType;
using NorveTix.Model;
using NorveTix.Repository.Base;
using System;
using System.Collections.Generic;

namespace NorveTix.Repository {
    public interface ICardPaymentDao : IDao {
        int Insert(CardPayment entity);
        void Update(CardPayment entity);
        CardPayment Get(string paymentId, string hospitalNo);
        CardPayment Get(string chartNo, PatientClasses admOpd, int attachedYear, int wno, VanTypes vanType);
        string GetPaymentApproval(string id, string hospitalNo);
        IEnumerable<CardPayment> GetPaymentApprovals(DateTime begin, DateTime end);
        CardPayment GetCreditPayment(string approvalNo, string cardCompanyName, DateTime approvalDatetime);
        IEnumerable<CardPayment> GetPaymentApprovals(DateTime begin, DateTime end, string cno, string approvalNo);
        IEnumerable<CardPayment> GetPaymentCancellations(DateTime begin, DateTime end, string cno, string approvalNo);
    }
}
