/*
 * Receives the state of a payment transaction. It binds each field from a camelCase JSON key: pay
 * type and method, state, approval and refund details, amounts, card or bank fields, and an error
 * message, response code and retry flag.
 */
using System;
using System.ComponentModel;
using Newtonsoft.Json;

namespace DalviVia.WebService.Request
{
    public class GetPaymentTransactionStateApiResponse
    {
        [JsonProperty("payType")]
        public string PayType { get; set; }

        [JsonProperty("payMethod"), DefaultValue(null)]
        public string PayMethod { get; set; }

        [JsonProperty("state"), DefaultValue(null)]
        public string State { get; set; }

        /// <summary>
        /// DefaultValue(true) does not set the initial value. If the key is absent and default
        /// handling is not set to populate, changed stays false.
        /// </summary>
        [JsonProperty("changed"), DefaultValue(true)]
        public bool changed { get; set; }

        [JsonProperty("approvalNumber"), DefaultValue(null)]
        public string ApprovalNumber { get; set; }

        /// <summary>
        /// This is nullable, so a missing or null approvalDate binds to null rather than
        /// DateTime.MinValue.
        /// </summary>
        [JsonProperty("approvalDate"), DefaultValue(null)]
        public DateTime? ApprovalDate { get; set; }

        [JsonProperty("chargeAmount"), DefaultValue(0)]
        public int ChargeAmount { get; set; }

        [JsonProperty("supplyAmount"), DefaultValue(0)]
        public int SupplyAmount { get; set; }

        [JsonProperty("tax"), DefaultValue(0)]
        public int Tax { get; set; }

        [JsonProperty("installmentPlan"), DefaultValue(0)]
        public int InstallmentPlan { get; set; }

        [JsonProperty("cardCompanyName"), DefaultValue(null)]
        public string CardCompanyName { get; set; }

        [JsonProperty("cardNum4Print"), DefaultValue(null)]
        public string CardNumber { get; set; }

        /// <summary>
        /// The key is matched exactly as spelled here, acountBankCode; changing the spelling
        /// changes which JSON field binds.
        /// </summary>
        [JsonProperty("acountBankCode"), DefaultValue(null)]
        public string AccountBankCode { get; set; }
        
        [JsonProperty("accountBankName"), DefaultValue(null)]
        public string AccountBankName { get; set; }
        
        [JsonProperty("refundApprovalDate"), DefaultValue(null)]
        public DateTime? RefundApprovalDate { get; set; }

        [JsonProperty("refundApprovalNumber"), DefaultValue(null)]
        public string RefundApprovalNumber { get; set; }

        [JsonProperty("message"), DefaultValue(null)]
        public string ErrorMessage { get; set; }

        [JsonProperty("responseCode"), DefaultValue(null)]
        public string ResponseCode { get; set; }

        /// <summary>
        /// No DefaultValue is set, so a response without retryable binds false.
        /// </summary>
        [JsonProperty("retryable")]
        public bool Retryable { get; set; }
    }
}
