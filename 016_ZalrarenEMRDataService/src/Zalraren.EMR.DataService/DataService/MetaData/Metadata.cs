using Newtonsoft.Json;
using System.ComponentModel;

namespace Zalraren.EMR.DataService.Model.Metadata
{
    public class Metadata
    {
        /// <summary>
        /// 환자가 부담한 금액
        /// </summary>
        [DefaultValue(null)]
        [JsonProperty("patientAmount", NullValueHandling = NullValueHandling.Ignore)]
        public double? PatientAmount { get; set; }

        /// <summary>
        /// 진단명 코드 존재 유무
        /// </summary>
        [DefaultValue(null)]
        [JsonProperty("hasDieaseCode", NullValueHandling = NullValueHandling.Ignore)]
        public bool? HasDieaseCode { get; set; }

        /// <summary>
        /// 서류 발행 매수
        /// </summary>
        [DefaultValue(null)]
        [JsonProperty("paperCount", NullValueHandling = NullValueHandling.Ignore)]
        public PaperCount PaperCount { get; set; }
    }

    public class PaperCount
    {
        /// <summary>
        /// 수납영수증 발행 매수
        /// </summary>
        [DefaultValue(null)]
        [JsonProperty("fee", NullValueHandling = NullValueHandling.Ignore)]
        public int? Fee { get; set; }

        /// <summary>
        /// 수납내역서 발행 매수
        /// </summary>
        [DefaultValue(null)]
        [JsonProperty("feeDetail", NullValueHandling = NullValueHandling.Ignore)]
        public int? FeeDetail { get; set; }

        /// <summary>
        /// 처방전 발행 매수
        /// </summary>
        [DefaultValue(null)]
        [JsonProperty("prescription", NullValueHandling = NullValueHandling.Ignore)]
        public int? Prescription { get; set; }
    }
}
