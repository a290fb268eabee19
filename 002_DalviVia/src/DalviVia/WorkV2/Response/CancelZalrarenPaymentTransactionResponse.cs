using Newtonsoft.Json;
using System.ComponentModel;

namespace DalviVia.WorkV2.Response
{
    public class CancelZalrarenPaymentTransactionResponse
    {
        /// <summary>
        /// 결제정보이력 결제취소 결과
        /// </summary>
        [JsonProperty("result")]
        [DefaultValue(false)]
        public bool Result { get; set; }

        /// <summary>
        /// 결제정보이력 결제취소 실패 사유
        /// </summary>
        [JsonProperty("message")]
        [DefaultValue(null)]
        public string Message { get; set; }
    }
}
