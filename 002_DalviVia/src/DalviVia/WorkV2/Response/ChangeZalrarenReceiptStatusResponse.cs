using DalviVia.Consts;
using Newtonsoft.Json;
using System.ComponentModel;

namespace DalviVia.WorkV2.Response
{
    public class ChangeZalrarenReceiptStatusResponse
    {
        /// <summary>
        /// 에러 발생 여부
        /// </summary>
        [JsonProperty("result")]
        [DefaultValue(false)]
        public bool Result { get; set; }

        /// <summary>
        /// 작업 결과 메시지
        /// </summary>
        [JsonProperty("message")]
        [DefaultValue(null)]
        public string Message { get; set; }
    }
}
