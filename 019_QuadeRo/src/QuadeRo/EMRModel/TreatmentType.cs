/*
 * Lists added treatment kinds; the short names are aliases that share the long names' values 0 to
 * 3.
 */
namespace QuadeRo.EMRModel
{
    public enum TreatmentType
    {
        AdditionalExamination = 0,
        Injection,
        PhysicalTherapy,
        Radiography,
        Exam = AdditionalExamination,
        Inject = Injection,
        Physic = PhysicalTherapy,
        Radio = Radiography,
    }
}
