using DalviVia.Consts;
using Newtonsoft.Json;
using System.ComponentModel;

namespace DalviVia.WorkV2.Response
{
    public class GetZalrarenPaymentPlanResponse
    {
        /// <summary>
        /// 결제 플랜 확인 결과
        /// </summary>
        [JsonProperty("result")]
        [DefaultValue(false)]
        public bool Result { get; set; }

        /// <summary>
        /// 결제 플랜 확인 결과 메시지
        /// </summary>
        [JsonProperty("message")]
        [DefaultValue(null)]
        public string Message { get; set; }

        /// <summary>
        /// 또박또박결제 이용가능여부
        /// </summary>
        [JsonProperty("zalrarenPaymentPlan")]
        [DefaultValue(0)]
        public int ZalrarenPaymentPlan { get; set; }

        /// <summary>
        /// 카드사명(또박또박에서 전달한 이력이 있을 경우)
        /// </summary>
        [JsonProperty("cardCompanyName")]
        [DefaultValue(null)]
        public string CardCompnayName { get; set; }

        /// <summary>
        /// 환자에게 모바일 처방전 전송 사용여부
        /// </summary>
        [JsonProperty("requestPrescritionForPatient")]
        [DefaultValue(false)]
        public bool RequestPrescriptionForPatient { get; set; }
    }
}
