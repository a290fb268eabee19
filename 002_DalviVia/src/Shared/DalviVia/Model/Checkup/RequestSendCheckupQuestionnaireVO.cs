/*
 * Builds the body that asks the checkup system to send questionnaires. Each inbound flag is copied
 * to a field serialized under an upper-case section key, and the year and payment type are turned
 * into strings.
 */
using Newtonsoft.Json;

namespace DalviVia.Model.Checkup
{
    public class RequestSendCheckupQuestionnaireVO
    {
        [JsonProperty("receptionId")]
        public readonly string receptionId;

        [JsonProperty("NORMAL")]
        public readonly bool normal;

        [JsonProperty("NORMAL_DEMENTIA_SCREENING")]
        public readonly bool normalDementiaScreening;

        /// <summary>
        /// The request's mental-health flag is sent under this key, not under a MENTAL name.
        /// </summary>
        [JsonProperty("NORMAL_PATIENT_HEALTH")]
        public readonly bool normalPatientHealth;

        [JsonProperty("NORMAL_ELDERLY")]
        public readonly bool normalElderly;

        [JsonProperty("NORMAL_EARLY_PSYCHOSIS")]
        public readonly bool normalEarlyPsychosis;

        [JsonProperty("CANCER")]
        public readonly bool cancer;

        [JsonProperty("LIFESTYLE")]
        public readonly bool lifeStyle;

        [JsonProperty("version")]
        public readonly string version;

        [JsonProperty("checkupPaymentType")]
        public readonly string checkupPaymentType;

        public RequestSendCheckupQuestionnaireVO(SendCheckupQuestionnaireRequest src)
        {
            this.receptionId = src.receptionId;
            this.normal = src.commonQuestionnaire;
            this.normalDementiaScreening = src.commonDementiaScreeningQuestionnaire;
            this.normalPatientHealth = src.commonMentalHealthQuestionnaire;
            this.normalElderly = src.commonElderlyQuestionnaire;
            this.normalEarlyPsychosis = src.commonEarlyPsychosisQuestionnaire;
            this.cancer = src.cancerQuestionnaire;
            this.lifeStyle = src.lifeStyleQuestionnaire;
            // Convert.ToString on an int gives its decimal text, so 2021 becomes "2021". An unset
            // year goes out as "0", because this class has no default-value handling.
            this.version = System.Convert.ToString(src.checkupYear);
            this.checkupPaymentType = System.Convert.ToString(src.checkupPaymentType);
        }
    }
}
