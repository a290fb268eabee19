/*
 * Carries the fields for creating a payment transaction. The token is JsonIgnore. The reception
 * id, transaction id, pay type, pay method, the five amount fields and the installment plan
 * serialize under camelCase keys.
 */
using System.ComponentModel;
using Newtonsoft.Json;

namespace DalviVia.WebService.Request
{
    public class CreatePaymentTransactionApiRequest
    {
        [JsonIgnore, DefaultValue(null)]
        public string AccessToken { get; set; }

        [JsonProperty("receptionId"), DefaultValue(null)]
        public string ZalrarenReceptionId { get; set; }

        [JsonProperty("transactionId"), DefaultValue(null)]
        public string TransactionRequestId { get; set; }
        
        [JsonProperty("payType"), DefaultValue(null)]
        public string PayType { get; set; }

        [JsonProperty("payMethod"), DefaultValue(null)]
        public string PayMethod { get; set; }

        /// <summary>
        /// The DefaultValue attributes here change the output only when the serializer uses default
        /// value handling. With plain settings a zero amount is still written as 0.
        /// </summary>
        [JsonProperty("chargeAmount"), DefaultValue(0)]
        public int ChargeAmount { get; set; }

        [JsonProperty("supplyAmount"), DefaultValue(0)]
        public int SupplyAmount { get; set; }

        [JsonProperty("amountTaxFree"), DefaultValue(0)]
        public int AmountTaxFree { get; set; }

        [JsonProperty("amountTaxable"), DefaultValue(0)]
        public int AmountTaxable { get; set; }

        [JsonProperty("tax"), DefaultValue(0)]
        public int Tax { get; set; }

        [JsonProperty("installmentPlan"), DefaultValue(0)]
        public int InstallmentPlan { get; set; }
    }
}
