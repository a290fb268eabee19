/*
 * Receives the result of creating a payment transaction: a result flag, a message, the
 * ddTransactionId, and cardPaymentId as a long, which is 0 when absent.
 */
using System.ComponentModel;
using Newtonsoft.Json;

using DalviVia.Model;

namespace DalviVia.WebService.Response
{
    public class CreateZalrarenPaymentTransactionResponse
    {
        [JsonProperty("result"), DefaultValue(false)]
        public bool Result { get; set; }

        [JsonProperty("message"), DefaultValue(null)]
        public string Message { get; set; }

        [JsonProperty("ddTransactionId"), DefaultValue(null)]
        public string DDTransactionId { get; set; }
        
        [JsonProperty("cardPaymentId"), DefaultValue(0)]
        public long CardPaymentId { get; set; }
    }
}
