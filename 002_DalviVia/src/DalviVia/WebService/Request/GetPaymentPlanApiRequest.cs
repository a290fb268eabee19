/*
 * Holds the token and reception id for a payment plan lookup. Both are JsonIgnore and are never
 * serialized.
 */
using System.ComponentModel;
using Newtonsoft.Json;

namespace DalviVia.WebService.Request
{
    public class GetPaymentPlanApiRequest
    {
        [JsonIgnore, DefaultValue(null)]
        public string AccessToken { get; set; }

        [JsonIgnore, DefaultValue(null)]
        public string ZalrarenReceptionid { get; set; }
    }
}
