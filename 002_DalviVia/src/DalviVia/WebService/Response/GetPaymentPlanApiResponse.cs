/*
 * Receives a reception's payment plan from camelCase JSON keys: visit type, pay type and method,
 * card company, prescription consent and drug store type.
 */
using System.ComponentModel;
using Newtonsoft.Json;

namespace DalviVia.WebService.Response
{
    public class GetPaymentPlanApiResponse
    {
        /// <summary>
        /// DefaultValue("") does not initialize these strings. Absent keys leave them null unless
        /// the serializer populates defaults.
        /// </summary>
        [JsonProperty("visitType"), DefaultValue("")]
        public string VisitType { get; set; }

        [JsonProperty("payType"), DefaultValue("")]
        public string PayType { get; set; }
        
        [JsonProperty("payMethod"), DefaultValue("")]
        public string PayMethod { get; set; }

        [JsonProperty("cardCompanyName"), DefaultValue("")]
        public string CardCompanyName { get; set; }

        [JsonProperty("isAgreePrescription"), DefaultValue(false)]
        public bool IsAgreePresrption { get; set; }

        [JsonProperty("prescriptionDrugStoreType"), DefaultValue("")]
        public string PrescriptionDrugStoreType { get; set; }        
    }
}
