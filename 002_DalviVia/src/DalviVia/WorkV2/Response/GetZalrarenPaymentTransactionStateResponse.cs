/*
 * Result of a transaction state query, mapped from the lower-case JSON keys result, state,
 * cardPaymentId and message.
 */
using DalviVia.Consts;
using Newtonsoft.Json;
using System.ComponentModel;

namespace DalviVia.WorkV2.Response
{
    /// <summary>
    /// Every DefaultValue here equals the type default and no Populate handling is set. Absent keys
    /// therefore leave false, 0, 0 and null.
    /// </summary>
    public class GetZalrarenPaymentTransactionStateResponse
    {
        /// <summary>
        /// 결제상태확인결과
        /// </summary>
        [JsonProperty("result")]
        [DefaultValue(false)]
        public bool Result { get; set; }

        /// <summary>
        /// 결제거래상태
        /// </summary>
        [JsonProperty("state")]
        [DefaultValue(0)]
        public int TransactionState { get; set; }

        /// <summary>
        /// 카드결제내역 인덱스
        /// </summary>
        [JsonProperty("cardPaymentId")]
        [DefaultValue(0)]
        public long CardPaymentId { get; set; }

        /// <summary>
        /// 결제거래상태조회 실패 사유
        /// </summary>
        [JsonProperty("message")]
        [DefaultValue(null)]
        public string Message { get; set; }
    }
}
