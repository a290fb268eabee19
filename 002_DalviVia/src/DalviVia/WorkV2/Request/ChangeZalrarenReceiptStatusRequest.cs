/*
 * Carries the parameters of a receipt status change command, read with Newtonsoft.Json. Every
 * property uses DefaultValueHandling.Populate, so a key absent from the JSON takes its
 * DefaultValue: null for the strings, 0 for NewStatus and true for NeedResponse.
 */
using DalviVia.Consts;
using Newtonsoft.Json;
using System.ComponentModel;

namespace DalviVia.WorkV2.Request
{
    /// <summary>
    /// Properties bind to JSON keys by their names as written, including CancelReanson. Newtonsoft
    /// falls back to case-insensitive matching when no exact match exists.
    /// </summary>
    public class ChangeZalrarenReceiptStatusRequest
    {
        /// <summary>
        /// 병원번호
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Populate)]
        [DefaultValue(null)]
        public string HospitalNo { get; set; }

        /// <summary>
        /// 또박또박 접수ID
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Populate)]
        [DefaultValue(null)]
        public string ZalrarenReceptionId { get; set; }

        /// <summary>
        /// 신규 처리 상태
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Populate)]
        [DefaultValue(0)]
        public int NewStatus { get; set; }

        /// <summary>
        /// 취소사유
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Populate)]
        [DefaultValue(null)]
        public string CancelReanson { get; set; }

        /// <summary>
        /// 처리결과 응답여부
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Populate)]
        [DefaultValue(true)]
        public bool NeedResponse { get; set; }
    }
}
