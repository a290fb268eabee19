/*
 * Holds the data for printing a card receipt: ReceiptType marks it as an approval or a
 * cancellation, and ReceiptData carries the merchant details, card details, approval and cancel
 * timestamps, installment text and amounts.
 */
using System;

namespace FenbeTix.Model.Payment
{
    public enum ReceiptType
    {
        Approval,
        Cancel
    }

    /// <summary>
    /// 카드 영수증 출력 데이터
    /// </summary>
    public class ReceiptData
    {
        public ReceiptType ReceiptType { get; set; }
        public string HospitalName { get; set; }
        public string BusinessNum { get; set; }
        public string Representative { get; set; }
        public string Phone { get; set; }
        public string Address { get; set; }
        public string CardName { get; set; }
        public string CardNum { get; set; }
        public DateTime ApprovalDate { get; set; }
        public DateTime CancelDate { get; set; }
        public string Installment { get; set; }
        public string ApprovalNum { get; set; }
        /// <summary>
        /// Amounts are whole numbers stored as long, so values larger than the int range are
        /// allowed.
        /// </summary>
        public long TotalAmount { get; set; }
        public long TaxAmount { get; set; }
        public long SupplyAmount { get; set; }
    }
}
