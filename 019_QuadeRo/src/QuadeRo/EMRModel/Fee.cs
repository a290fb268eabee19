/*
 * Extends BaseFee with one payment's card details, result code and text, times and amounts. The
 * charge is split into taxable and non-taxable DetailBill parts, and Bill objects hold the totals
 * for the whole payment.
 */
using Newtonsoft.Json;

using System;

using LanmeVia;
using QuadeRo.Payment;

namespace QuadeRo.EMRModel
{
    public class Fee : BaseFee
    {
        /// <summary>
        /// The int amounts here have no initializer, so any left unset read as zero.
        /// </summary>
        public int cardAmountOfPayment { get; set; }

        public string authorizationNumber { get; set; } = string.Empty;

        public string cardNumber { get; set; } = string.Empty;

        public string cardType { get; set; } = string.Empty;

        public int corporationCharge { get; set; }

        public Bill CreditPayment { get; set; }

        public int installmentPlan { get; set; } = 0;

        public DetailBill NonTaxableMedicalBill { get; set; }

        public string otherCardType { get; set; } = String.Empty;

        public int patientCharge { get; set; }

        /// <summary>
        /// Marked obsolete with the attribute's message, as paymentState is below, so any use of
        /// either draws an obsolete warning.
        /// </summary>
        [Obsolete("MedicalFee의 PaymentKey로 변경되었습니다.")]
        public string paymentKey { get; set; } = string.Empty;

        /// <summary>
        /// paymentCancelTime and paymentTime are not nullable, so when left unset they hold
        /// DateTime.MinValue rather than null.
        /// </summary>
        public DateTime paymentCancelTime { get; set; }

        public string paymentResultCode { get; set; } = String.Empty;

        public string paymentResultText { get; set; } = String.Empty;

        [Obsolete("MedicalFee의 TransactionState로 변경되었습니다.")]
        public string paymentState { get; set; } = string.Empty;

        public DateTime paymentTime { get; set; }

        public int receivables { get; set; }

        public DetailBill TaxableMedicalBill { get; set; }

        public int totalAmount { get; set; }

        public Bill TotalPayment { get; set; }

        public int totalReceipts { get; set; }

        public int unpaid { get; set; }
    }
}
