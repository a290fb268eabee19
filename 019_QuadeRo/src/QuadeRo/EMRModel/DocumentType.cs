/*
 * Names the document kinds; later members reuse earlier values as aliases, and a second block
 * starts at 100.
 */
namespace QuadeRo.EMRModel
{
    public enum DocumentType
    {
        Certificate_of_Medical_Payment,
        Death_Certificate,
        Disability_Certificate,

        FeeDetail,
        FirstMedicalChart,

        FollowUp_Disability_Certificate,
        Hospitalization_Discharge_Certificate,
        Medical_Certificate,
        Medical_records,
        Operation_Confirmation,
        opinion_notes,
        PatientPrescription,
        Prescription,
        ReceiptConfirmation,
        ReceiptDetail,
        ReceiptPayment,
        Referral_Request,
        Wound_Medical_Certificate,

        /// <summary>
        /// Each alias shares its target's number, so both names compare equal and turning the value
        /// back into text may give either name.
        /// </summary>
        PaymentCertificate = Certificate_of_Medical_Payment,
        DetailedStatement = FeeDetail,
        MedicalCertificate = Medical_Certificate,
        OpinionNote = opinion_notes,
        ReferralLetter = Referral_Request,
        FeeReceiptPrint = ReceiptPayment,
        /// <summary>
        /// Members after this count up from 100, so Diagnosis is 101 and ForDocumentPrint is 108;
        /// adding a member inside the first block shifts the values after it in that block.
        /// </summary>
        PharmacyPrescription = 100,
        Diagnosis,
        ConfirmationOfTreatment,
        VaccinationCertificate,
        TestResult,
        CostSlip,
        TotalCostSheet,
        PrintSticker,
        ForDocumentPrint,
    }
}
