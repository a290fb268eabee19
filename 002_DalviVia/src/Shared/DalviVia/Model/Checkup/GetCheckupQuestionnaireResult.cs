/*
 * Handles a questionnaire-result query in three steps. The inbound request carries a reception id
 * and eleven flags naming which results to return. The VO copies these one for one into the body
 * sent to the checkup system. The response type then reads back five sections as string-to-string
 * maps keyed NORMAL, NORMAL_AND_ADDITIONAL_RESULT, LIFESTYLE_RESULT, CANCER and CANCER_RESULT.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.ComponentModel;

namespace DalviVia.Model.Checkup
{
    public class GetCheckupQuestionnaireResultRequest
    {
        [DefaultValue(null)]
        [JsonProperty(
            DefaultValueHandling = DefaultValueHandling.Ignore
        )]
        public string command { get; set; }

        [DefaultValue(null)]
        [JsonProperty(
            DefaultValueHandling = DefaultValueHandling.Ignore
        )]
        public string receptionId { get; set; }

        /// <summary>
        /// With DefaultValue(false) and Ignore, only flags set to true appear in this request's
        /// JSON. For example, asking only for the common result serializes as command, receptionId
        /// and "commonQuestionnaireResult": true.
        /// </summary>
        [DefaultValue(false)]
        [JsonProperty(
            DefaultValueHandling = DefaultValueHandling.Ignore
        )]
        public bool commonQuestionnaireResult { get; set; }

        [DefaultValue(false)]
        [JsonProperty(
            DefaultValueHandling = DefaultValueHandling.Ignore
        )]
        public bool commonDementiaScreeningQuestionnaireResult { get; set; }

        [DefaultValue(false)]
        [JsonProperty(
            DefaultValueHandling = DefaultValueHandling.Ignore
        )]
        public bool commonMentalHealthQuestionnaireResult { get; set; }

        [DefaultValue(false)]
        [JsonProperty(
            DefaultValueHandling = DefaultValueHandling.Ignore
        )]
        public bool commonElderlyQuestionnaireResult { get; set; }

        [DefaultValue(false)]
        [JsonProperty(
            DefaultValueHandling = DefaultValueHandling.Ignore
        )]
        public bool commonEarlyPsychosisQuestionnaireResult { get; set; }

        [DefaultValue(false)]
        [JsonProperty(
            DefaultValueHandling = DefaultValueHandling.Ignore
        )]
        public bool cancerQuestionnaireResult { get; set; }

        [DefaultValue(false)]
        [JsonProperty(
            DefaultValueHandling = DefaultValueHandling.Ignore
        )]
        public bool smokingHabitQuestionnaireResult { get; set; }

        [DefaultValue(false)]
        [JsonProperty(
            DefaultValueHandling = DefaultValueHandling.Ignore
        )]
        public bool drinkingHabitQuestionnaireResult { get; set; }

        [DefaultValue(false)]
        [JsonProperty(
            DefaultValueHandling = DefaultValueHandling.Ignore
        )]
        public bool exerciseHabitQuestionnaireResult { get; set; }

        [DefaultValue(false)]
        [JsonProperty(
            DefaultValueHandling = DefaultValueHandling.Ignore
        )]
        public bool nutritionHabitQuestionnaireResult { get; set; }

        [DefaultValue(false)]
        [JsonProperty(
            DefaultValueHandling = DefaultValueHandling.Ignore
        )]
        public bool obesityHabitQuestionnaireResult { get; set; }
    }

    /// <summary>
    /// This class has no JsonProperty or default-value attributes, so Json.NET writes every field
    /// under its own name, false flags included. The inbound request drops false flags, but this
    /// body keeps them.
    /// </summary>
    public class RequestGetCheckupQuestionnaireResultVO
    {
        public readonly string receptionId;
        public readonly bool commonQuestionnaireResult;
        public readonly bool commonDementiaScreeningQuestionnaireResult;
        public readonly bool commonMentalHealthQuestionnaireResult;
        public readonly bool commonElderlyQuestionnaireResult;
        public readonly bool commonEarlyPsychosisQuestionnaireResult;
        public readonly bool cancerQuestionnaireResult;
        public readonly bool smokingHabitQuestionnaireResult;
        public readonly bool drinkingHabitQuestionnaireResult;
        public readonly bool exerciseHabitQuestionnaireResult;
        public readonly bool nutritionHabitQuestionnaireResult;
        public readonly bool obesityHabitQuestionnaireResult;

        /// <summary>
        /// A plain field-for-field copy. A null src throws NullReferenceException on the first
        /// access, and a null receptionId is carried over as null.
        /// </summary>
        public RequestGetCheckupQuestionnaireResultVO(GetCheckupQuestionnaireResultRequest src)
        {
            this.receptionId = src.receptionId;
            this.commonQuestionnaireResult = src.commonQuestionnaireResult;
            this.commonDementiaScreeningQuestionnaireResult = src.commonDementiaScreeningQuestionnaireResult;
            this.commonMentalHealthQuestionnaireResult = src.commonMentalHealthQuestionnaireResult;
            this.commonElderlyQuestionnaireResult = src.commonElderlyQuestionnaireResult;
            this.commonEarlyPsychosisQuestionnaireResult = src.commonEarlyPsychosisQuestionnaireResult;
            this.cancerQuestionnaireResult = src.cancerQuestionnaireResult;
            this.smokingHabitQuestionnaireResult = src.smokingHabitQuestionnaireResult;
            this.drinkingHabitQuestionnaireResult = src.drinkingHabitQuestionnaireResult;
            this.exerciseHabitQuestionnaireResult = src.exerciseHabitQuestionnaireResult;
            this.nutritionHabitQuestionnaireResult = src.nutritionHabitQuestionnaireResult;
            this.obesityHabitQuestionnaireResult = src.obesityHabitQuestionnaireResult;
        }
    }

    /// <summary>
    /// Only five sections are read back, although eleven flags can be requested. The dementia,
    /// mental-health, elderly, early-psychosis and per-habit flags have no field of their own here,
    /// and under Json.NET's default settings any other reply keys are ignored.
    /// </summary>
    public class ResponseGetCheckupQuestionnaireResult
    {
        /// <summary>
        /// Each map holds one section as string pairs, and a section missing from the reply leaves
        /// its field null.
        /// </summary>
        [JsonProperty("NORMAL")]
        public IDictionary<string, string> commonQuestionnaireResult;

        [JsonProperty("NORMAL_AND_ADDITIONAL_RESULT")]
        public IDictionary<string, string> commonCheckupResult;

        [JsonProperty("LIFESTYLE_RESULT")]
        public IDictionary<string, string> lifeStyleCheckupResult;

        [JsonProperty("CANCER")]
        public IDictionary<string, string> cancerQuestionnaireResult;

        [JsonProperty("CANCER_RESULT")]
        public IDictionary<string, string> cancerCheckupResult;
    }
}
