/*
 * Holds an amount split into supply amount, tax and total; DetailBill adds the breakdown items of
 * a medical charge.
 */
using Newtonsoft.Json;

using System.Drawing.Printing;

using LanmeVia;

namespace QuadeRo.Payment
{
    public class Bill
    {
        /// <summary>
        /// JsonIgnore keeps this out of serialized JSON.
        /// </summary>
        [JsonIgnore]
        public bool IsValid { get; }

        [JsonProperty("supplyAmount")]
        public int SupplyAmount { get; set; } = 0;

        [JsonProperty("tax")]
        public int Tax { get; set; } = 0;

        [JsonProperty("totalAmount")]
        public int TotalAmount { get; set; } = 0;
    }

    /// <summary>
    /// These properties carry no JsonProperty names, so Newtonsoft writes them under their C#
    /// names, unlike the camel-case keys of the base class.
    /// </summary>
    public class DetailBill : Bill
    {
        public int AlreadyPaid { get; set; } = 0;
        public int CorporationCharge { get; set; } = 0;
        public int Discount { get; set; } = 0;
        public int MedicalCharge { get; set; } = 0;
        public int PatientCharge { get; set; } = 0;
        public int Refund { get; set; } = 0;
        public int SupportFund { get; set; } = 0;
        public int UnPaid { get; set; } = 0;
        public int NonBenefit { get; set; } = 0;
    }
}
