/*
 * Contract for card approvals and Zalraren payment approvals. It offers reads over a date range,
 * optionally narrowed by kiosk van type, or by cno and approval number. It offers single lookups
 * by transaction id, or by chart, patient class, attached year, wno and van type. It also covers
 * inserts, updates, deletes and cancelling approvals for a set of fees. CardPayment in these
 * signatures is the NorveTix model, through the alias above.
 */
using System;
using System.Collections.Generic;
using CalveRia.Model;
using LanmeVia.CommonType;
using QuadeRo.EMRModel;
using CardPayment = NorveTix.Model.CardPayment;

namespace CalveRia.Service.Base
{
    public interface ICardApprovalService
    {
        IEnumerable<CardApproval> GetCardApprovals(DateTime begin, DateTime end);
        IEnumerable<CardApproval> GetCardApprovalsByKiosk(DateTime begin, DateTime end, int vanType);
        ZalrarenPaymentApproval GetZalrarenPaymentApproval(string ddTransactionId, string hospitalNo);
        ZalrarenPaymentApproval GetZalrarenPaymentApproval(string chartNo, PatientClasses admOpd, int attachedYear, int wno, VanTypes vanType);
        string GetZalrarenPaymentApprovalWno(string id, string hospitalNo);
        void UpdateCardApproval(CardApproval cardApproval);
        void InsertCardApproval(CardApproval cardApproval);
        void InsertZalrarenPaymentApproval(ZalrarenPaymentApproval zalrarenPaymentApproval);
        /// <summary>
        /// This Fee-array overload and the WithKioskVanType variant take fees and a van type, not a
        /// ready-made ZalrarenPaymentApproval; the variant also takes an int kiosk van type.
        /// </summary>
        void InsertZalrarenPaymentApproval(Fee[] fees, LanmeVia.CommonType.VanTypes vanType);
        void InsertZalrarenPaymentApprovalWithKioskVanType(Fee[] fees, LanmeVia.CommonType.VanTypes vanType, int kioskVanType);
        void UpdateZalrarenPaymentApproval(ZalrarenPaymentApproval zalrarenPaymentApproval);
        IEnumerable<CardPayment> GetZalrarenPaymentApprovals(DateTime begin, DateTime end);
        void InsertCardApproval(CardApproval cardApproval, bool taxExist);
        CardPayment GetCreditPayment(string approvalNo, string cardCompanyName, DateTime approvalDatetime);
        /// <summary>
        /// This and GetZalrarenPaymentCancellation share one filter set of date range, cno and
        /// approval number, and are split into approvals and cancellations.
        /// </summary>
        IEnumerable<CardPayment> GetZalrarenPaymentApproval(DateTime begin, DateTime end, string cno, string approvalNo);
        IEnumerable<CardPayment> GetZalrarenPaymentCancellation(DateTime begin, DateTime end, string cno, string approvalNo);
        void DeleteCardApproval(CardApproval cardApproval);
        /// <summary>
        /// Takes the same input as InsertCardApproval but returns an int rno.
        /// </summary>
        int InsertCardApprovalAndGetRno(CardApproval cardApproval);
        void UpdateApprovalToCancel(Fee[] fees, VanTypes vanType);
    }
}
