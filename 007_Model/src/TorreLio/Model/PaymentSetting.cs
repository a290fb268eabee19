/*
 * Holds payment options: flags for unpaid balances, extra reception input, vouchers, insurance
 * documents, payment limits and tax, plus a payment method type and a document type list that can
 * be set from JSON.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using AlromexKiosk_Manager_Common.CommonType;

namespace TorreLio.Model
{
    public class PaymentSetting
    {
        public bool IsUnPaidAble { get; set; } // 미수금허용
        public bool IsAdditionalActionUse { get; set; } // 접수때 추가사항 받기 사용
        public bool IsVoucherUse { get; set; } // 바우처 사용

        public bool IsInsuranceDocumentUse { get; set; } // 건강보험 서류 사용
        public List<DocumentType> DocumentTypes { get; set; } = new List<DocumentType>();
        /// <summary>
        /// Set-only JSON input: null text, empty text or any parse failure leaves DocumentTypes as
        /// a new empty list.
        /// </summary>
        public string DocumentTypes_JSON
        {
            set
            {
                try
                {
                    if (string.IsNullOrEmpty(value))
                        DocumentTypes = new List<DocumentType>();
                    else
                        DocumentTypes = @JsonConvert.DeserializeObject<List<DocumentType>>(value);
                }
                catch
                {
                    DocumentTypes = new List<DocumentType>();
                }
            }
        }

        public bool IsPaymentLimitUse { get; set; } // 수납제한횟수
        public bool IsPaymentTax { get; set; } = true; // 수납 부가세 사용

        public IsPaymentMethodTypes IsPaymentMethodType { get; set; }
        

        /// <summary>
        /// Memberwise copy, so the DocumentTypes list instance is shared with the original.
        /// </summary>
        public PaymentSetting Clone()
        {
            return (PaymentSetting)this.MemberwiseClone();
        }
    }
}
