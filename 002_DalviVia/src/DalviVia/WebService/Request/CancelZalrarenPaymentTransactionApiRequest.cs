/*
 * Holds a token and transaction id for cancelling a payment. Both are JsonIgnore, so serializing
 * it gives an empty object.
 */
using System.ComponentModel;
using Newtonsoft.Json;

namespace DalviVia.WebService.Request
{
    public class CancelZalrarenPaymentTransactionApiRequest
    {
        [JsonIgnore, DefaultValue(null)]
        public string AccessToken { get; set; }

        [JsonIgnore, DefaultValue(null)]
        public string DDTransactionId { get; set; }
    }
}
