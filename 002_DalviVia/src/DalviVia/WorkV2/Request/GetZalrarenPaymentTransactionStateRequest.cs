/*
 * Input for a transaction state query, keyed by the hospital number and the portal transaction id.
 * Under Populate handling a missing key leaves its property null.
 */
using Newtonsoft.Json;
using System.ComponentModel;

namespace DalviVia.WorkV2.Request
{
    public class GetZalrarenPaymentTransactionStateRequest
    {
        /// <summary>
        /// 병원번호
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Populate)]
        [DefaultValue(null)]
        public string HospitalNo { get; set; }

        /// <summary>
        /// 포탈 거래 ID
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Populate)]
        [DefaultValue(null)]
        public string DDTransactionId { get; set; }
    }
}
