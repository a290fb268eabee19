/*
 * Describes a receipt state change. Only state and cancelMessage reach the JSON body; the token
 * and reception id are JsonIgnore and are never serialized.
 */
using Newtonsoft.Json;

namespace DalviVia.WebService.Request
{
    public class ChangeReceiptStatusRequest
    {
        [JsonIgnore]
        public string AccessToken { get; set; }

        [JsonIgnore]
        public string ZalrarenReceptionId { get; set; }

        [JsonProperty("state")]
        public string StatusStr { get; set; }

        [JsonProperty("cancelMessage")]
        public string CancelMessage { get; set; }
    }
}
