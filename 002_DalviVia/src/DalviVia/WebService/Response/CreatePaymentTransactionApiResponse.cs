/*
 * Receives the outcome of creating a payment transaction. ok maps to TransactionCreated,
 * ddTransactionId to the new transaction's id, and reason to any failure text.
 */
using System.ComponentModel;
using Newtonsoft.Json;

namespace DalviVia.WebService.Response
{
    public class CreatePaymentTransactionApiResponse
    {
        [JsonProperty("ok"), DefaultValue(false)]
        public bool TransactionCreated { get; set; }

        [JsonProperty("ddTransactionId"), DefaultValue(null)]
        public string DDTransactionId { get; set; }

        [JsonProperty("reason"), DefaultValue(null)]
        public string FailReason { get; set; }
    }
}
