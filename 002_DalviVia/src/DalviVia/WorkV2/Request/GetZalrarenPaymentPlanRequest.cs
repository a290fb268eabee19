/*
 * Input for a payment plan query that names the hospital and the reception. Under Populate
 * handling both strings stay null when their keys are absent from the JSON.
 */
using Newtonsoft.Json;
using System.ComponentModel;

namespace DalviVia.WorkV2.Request
{
    public class GetZalrarenPaymentPlanRequest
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
    }
}
