/*
 * Receives the outcome of a cancel call. ok maps to TransactionCancelled, and reason carries the
 * failure text.
 */
using System.ComponentModel;
using Newtonsoft.Json;

namespace DalviVia.WebService.Response
{
    public class CancelZalrarenPaymentTransactionApiResponse
    {
        [JsonProperty("ok"), DefaultValue(false)]
        public bool TransactionCancelled { get; set; }

        [JsonProperty("reason"), DefaultValue(null)]
        public string FailReason { get; set; }
    }
}
