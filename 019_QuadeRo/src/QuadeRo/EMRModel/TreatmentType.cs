namespace QuadeRo.EMRModel
{
    public enum TreatmentType
    {
        AdditionalExamination = 0,
        Injection,
        PhysicalTherapy,
        Radiography,
    }
}
