/*
 * Models a mobile card payment result read from JSON: amounts, approval and refund numbers and
 * dates, and a text State that TransactionStatus turns into an enum value. It extends BaseFee and
 * is marked obsolete.
 */
using Newtonsoft.Json;

using System;

using ZalrarenPaymentType = LanmeVia.ZalrarenPaymentType;

namespace QuadeRo.EMRModel
{
    [Obsolete("정식 버전에서 사용 중단 예정입니다.")]
    public class MobileFee : BaseFee
    {
        /// <summary>
        /// Nullable, so a missing or null date in the JSON leaves null rather than
        /// DateTime.MinValue.
        /// </summary>
        [JsonProperty("approvalDate")]
        public DateTime? ApprovalDate { get; set; }

        // 서버에 진료비 내역의 변동이 있을 경우 -> 결제 요청 USER의 정보와 일치하는 환자의 정보가 금액 변동
        [JsonProperty("changed")]
        public bool Changed { get; set; } = false;

        // 결재하여 승인된 총 비용 => 실제 이동[결재해야 할 비용 => 병원에 수납해야하는 비용]
        [JsonProperty("chargeAmount")]
        public int ChargeAmount { get; set; }

        // 할부 개월
        [JsonProperty("installmentPlan")]
        public int InstallmentPlan { get; set; }

        // 환불의 경우
        [JsonProperty("refundApprovalDate")]
        public DateTime? RefundApprovalDate { get; set; }

        /// <summary>
        /// Stays false when the JSON has no retryable key.
        /// </summary>
        [JsonProperty("retryable")]
        public bool Retryable { get; set; } = false;

        [JsonProperty("approvalNumber")]
        public string ApprovalNumber { get; set; } = string.Empty;

        [JsonProperty("cardCompanyName")]
        public string CardCompanyName { get; set; } = string.Empty;

        [JsonProperty("cardNumber")]
        public string CardNumber { get; set; } = string.Empty;

        [JsonProperty("message")]
        public string Message { get; set; } = string.Empty;

        [JsonProperty("refundApprovalNumber")]
        public string RefundApprovalNumber { get; set; } = string.Empty;

        [JsonProperty("responseCode")]
        public string ResponseCode { get; set; } = string.Empty;

        [JsonProperty("supplyAmount")]
        public int SupplyAmount { get; set; }

        [JsonProperty("state")]
        public string State { get; set; } = string.Empty;

        // 승인되어 이동한 비용 중에 VAT 10%
        [JsonProperty("tax")]
        public int Tax { get; set; }

        /// <summary>
        /// Not stored; it is computed from State on each read and has no setter, so deserializing
        /// never writes it.
        /// </summary>
        public ZalrarenPaymentType.EnumTransactionStatus TransactionStatus
        {
            get
            {
                var status = ZalrarenPaymentType.EnumTransactionStatus.None;

                // Walks the status-name pairs in order and takes the key of the first pair whose
                // value equals State ignoring case, so "Abc" matches "ABC"; with no match the
                // result stays None. State must not be null here, since Equals is called on it.
                foreach (var item in ZalrarenPaymentType.ZalrarenPaymentTypeValue.TransactionStatusNames)
                {
                    if (this.State.Equals(item.Value, StringComparison.OrdinalIgnoreCase))
                    {
                        status = item.Key;
                        break;
                    }
                }

                return status;
            }
        }
    }
}
