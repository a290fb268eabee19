/*
 * Collects a visitor's visit type, key and payment plan, and how each of four printouts is handed
 * over; MobileHandOut reports whether any of them goes to a phone. The full constructor sets every
 * property, while the empty one leaves every enum at None and the key empty.
 */
using QuadeRo.EMRModel;

namespace QuadeRo.Zalraren
{
    /// <summary>
    /// 우선 처방 정보를 출력물에 출력하는데 필요한 정보를 정리하기 위해 사용한다.
    /// </summary>
    public sealed class ZalrarenVisitorInfo
    {
        public bool MobileHandOut
        {
            // Only Mobile counts; OnSite, Fax and None do not. For example, patient prescription
            // OnSite with detail receipt Mobile gives true, while all four set to Fax gives false.
            get
            {
                // 만약 하나라도 종이가 아닌 모바일로 받는다면 QR 코드를 인쇄해야한다.
                if (this.PrescriptionForPatient == ZalrarenHandoutOption.Mobile ||
                    this.PrescriptionForPharmacy == ZalrarenHandoutOption.Mobile ||
                    this.TreatmentReceipt == ZalrarenHandoutOption.Mobile ||
                    this.TreatmentDetailReceipt == ZalrarenHandoutOption.Mobile  )
                {
                    return true;
                }

                return false;
            }
        }

        public string Key { get; set; } = string.Empty;

        public ZalrarenVisitType VisitType { get; set; } = ZalrarenVisitType.None;

        /// <summary>
        /// 진료비 계산 방법
        /// </summary>
        public PaymentPlan PaymentPlan { get; set; } = PaymentPlan.None;

        /// <summary>
        ///  환자용 처방전 전달방식
        /// </summary>
        public ZalrarenHandoutOption PrescriptionForPatient { get; set; } = ZalrarenHandoutOption.None;

        /// <summary>
        /// 조제약국용 처방전 전달방식
        /// </summary>
        public ZalrarenHandoutOption PrescriptionForPharmacy { get; set; } = ZalrarenHandoutOption.None;

        /// <summary>
        /// 진료비계산서, 영수증 전달방식
        /// </summary>
        public ZalrarenHandoutOption TreatmentReceipt { get; set; } = ZalrarenHandoutOption.None;

        /// <summary>
        /// 세부산정내역 전달방식
        /// </summary>
        public ZalrarenHandoutOption TreatmentDetailReceipt { get; set; } = ZalrarenHandoutOption.None;

        public ZalrarenVisitorInfo() { }

        public ZalrarenVisitorInfo(ZalrarenVisitType visitType, string key, PaymentPlan paymentPlan, ZalrarenHandoutOption prescriptionForPatient, ZalrarenHandoutOption prescriptionForPharmacy, ZalrarenHandoutOption treatmentReceipt, ZalrarenHandoutOption treatmentDetailReceipt)
        {
            VisitType = visitType;
            Key = key;
            PaymentPlan = paymentPlan;
            PrescriptionForPatient = prescriptionForPatient;
            PrescriptionForPharmacy = prescriptionForPharmacy;
            TreatmentReceipt = treatmentReceipt;
            TreatmentDetailReceipt = treatmentDetailReceipt;
        }
    }

    /// <summary>
    /// The values are fixed explicitly, so reordering the members does not change the stored
    /// numbers.
    /// </summary>
    public enum ZalrarenHandoutOption
    {
        None = 0,
        Mobile = 1,
        OnSite = 2,
        Fax = 3
    }

    /// <summary>
    /// OnSite equals Receipt (1) and Default equals Reservation (2), so code comparing against
    /// either name of a pair sees the same value.
    /// </summary>
    public enum ZalrarenVisitType
    {
        None = 0,
        Receipt = 1,
        Reservation = 2,
        OnSite = Receipt,
        Default = Reservation
    }
}
