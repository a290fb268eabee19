namespace CalveRia.Model
{
    using LanmeVia.CommonType;
    using QuadeRo.EMRModel;

    public class ReceiveFee : DetailFee
    {
        /// <summary>
        /// 접수 체크 검사 타입
        /// </summary>
        public AlromexReceiveFeeCheckTypes ReceiveFeeCheck { get; set; }

        /// <summary>
        /// 처리 결과
        /// </summary>
        public string ReceiveResult { get; set; }

        /// <summary>
        /// 주사처방 유무
        /// </summary>
        public bool? HasInjectionOrder { get; set; }

        /// <summary>
        /// 물리치료 유무
        /// </summary>
        public bool? HasPhysicOrder { get; set; }

        /// <summary>
        /// 검사 유무
        /// </summary>
        public bool? HasExamOrder { get; set; }

        /// <summary>
        /// 방사선 유무
        /// </summary>
        public bool? HasRadioOrder { get; set; }

        /// <summary>
        /// 과세 유무
        /// </summary>
        public bool? HasTaxableItem { get; set; }

        /// <summary>
        /// 기수납액
        /// </summary>
        public int AlreadyPaid { get; set; }

        /// <summary>
        /// 공단부담금
        /// </summary>
        public int CorporationCharge { get; set; }

        /// <summary>
        /// 감면액
        /// </summary>
        public int Discount { get; set; }

        /// <summary>
        /// 의료비
        /// </summary>
        public int MedicalCharge { get; set; }

        /// <summary>
        /// 환자부담액
        /// </summary>
        public int PatientCharge { get; set; }

        /// <summary>
        /// 환불액
        /// </summary>
        public int Refund { get; set; }

        /// <summary>
        /// 지원금
        /// </summary>
        public int SupportFund { get; set; }

        /// <summary>
        /// 미수액
        /// </summary>
        public int UnPaid { get; set; }

        /// <summary>
        /// 진료비 총액
        /// </summary>
        public int Price { get; set; }

        /// <summary>
        /// 기수납액(과세)
        /// </summary>
        public int AlreadyPaidTax { get; set; }

        /// <summary>
        /// 공단부담금(과세)
        /// </summary>
        public int CorporationChargeTax { get; set; }

        /// <summary>
        /// 감면액(과세)
        /// </summary>
        public int DiscountTax { get; set; }

        /// <summary>
        /// 의료비(과세)
        /// </summary>
        public int MedicalChargeTax { get; set; }

        /// <summary>
        /// 환자부담액(과세)
        /// </summary>
        public int PatientChargeTax { get; set; }

        /// <summary>
        /// 환불액(과세)
        /// </summary>
        public int RefundTax { get; set; }

        /// <summary>
        /// 지원금(과세)
        /// </summary>
        public int SupportFundTax { get; set; }

        /// <summary>
        /// 미수액(과세)
        /// </summary>
        public int UnPaidTax { get; set; }

        /// <summary>
        /// 진료비 총액(과세)
        /// </summary>
        public int PriceTax { get; set; }

        /// <summary>
        /// 비급여 합계
        /// </summary>
        public int NonBenefit { get; set; }

        /// <summary>
        /// 원무 수납 전용 여부
        /// </summary>
        public bool? ReceptionDeskPaymentOnly { get; set; }

        /// <summary>
        /// 과세 여부
        /// </summary>
        public bool? IsTax { get; set; }
    }
}
