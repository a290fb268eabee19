/*
 * Holds the input for creating a payment transaction: the hospital and reception identity, the
 * patient chart number, visit type, billing date and numbers, payment plan, the two amounts and
 * the installment months. It is read with Newtonsoft.Json under DefaultValueHandling.Populate, so
 * an omitted key gets its DefaultValue. InoutType is the only property whose DefaultValue differs
 * from the type default: it becomes 1 when missing, while the other numbers stay 0.
 */
using DalviVia.Consts;
using Newtonsoft.Json;
using System;
using System.ComponentModel;

namespace DalviVia.WorkV2.Request
{
    /// <summary>
    /// The amounts are int and BillNo is long, so a JSON number outside those ranges makes
    /// deserialization fail. JsDate is nullable, so a missing billing date stays null instead of
    /// DateTime.MinValue. The tax-free amount and the tax-inclusive amount are kept in separate
    /// fields.
    /// </summary>
    public class CreateZalrarenPaymentTransactionRequest
    {
        /// <summary>
        /// 병원번호
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Populate)]
        [DefaultValue(null)]
        public string HospitalNo { get; set; }

        /// <summary>
        /// 또박또박 접수ID
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Populate)]
        [DefaultValue(null)]
        public string ZalrarenReceptionId { get; set; }

        /// <summary>
        /// 환자 차트번호
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Populate)]
        [DefaultValue(null)]
        public string ChartNo { get; set; }

        /// <summary>
        /// 원무접수 방문유형
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Populate)]
        [DefaultValue(1)]
        public int InoutType { get; set; }

        /// <summary>
        /// 청구 일자
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Populate)]
        [DefaultValue(null)]
        public DateTime? JsDate { get; set; }

        /// <summary>
        /// 수납 번호
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Populate)]
        [DefaultValue(0)]
        public int ReceiptNo { get; set; }

        /// <summary>
        /// 청구 번호
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Populate)]
        [DefaultValue(0)]
        public long BillNo { get; set; }

        /// <summary>
        /// 결제유형
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Populate)]
        [DefaultValue(0)]
        public int PaymentPlan { get; set; }

        /// <summary>
        /// 면세금액
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Populate)]
        [DefaultValue(0)]
        public int TaxfreeAmount { get; set; }

        /// <summary>
        /// 부가세포함금액
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Populate)]
        [DefaultValue(0)]
        public int TaxableAmountWithTax { get; set; }

        /// <summary>
        /// 할부개월수
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Populate)]
        [DefaultValue(0)]
        public int InstallmentMonth { get; set; }
    }
}
