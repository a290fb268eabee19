/*
 * Extends Fee with added treatment kinds, a nullable prescription flag and a readiness state.
 */
namespace QuadeRo.EMRModel
{
    public class DetailFee : Fee
    {
        public TreatmentType[] AdditionTreatments { get; set; }

        public bool? IsPrescription { get; set; }

        public FeeState PaymentReadyState { get; set; }
    }
}
