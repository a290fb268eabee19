/*
 * Inbound request for sending questionnaires, read by RequestSendCheckupQuestionnaireVO. It names
 * the reception, the checkup year and payment type, and seven flags choosing which questionnaire
 * sections to send.
 */
namespace DalviVia.Model.Checkup
{
    using Newtonsoft.Json;
    using System.ComponentModel;

    public class SendCheckupQuestionnaireRequest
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
        /// An int whose default is 0, so a zero year is left out when this object is serialized.
        /// The VO still turns that zero into "0".
        /// </summary>
        [DefaultValue(0)]
        [JsonProperty(
            DefaultValueHandling = DefaultValueHandling.Ignore
        )]
        public int checkupYear { get; set; }

        /// <summary>
        /// The VO converts this to a string. Like checkupYear, it is omitted from this object's own
        /// JSON while it is 0.
        /// </summary>
        [DefaultValue(0)]
        [JsonProperty(
            DefaultValueHandling = DefaultValueHandling.Ignore
        )]
        public int checkupPaymentType { get; set; }

        [DefaultValue(false)]
        [JsonProperty(
            DefaultValueHandling = DefaultValueHandling.Ignore
        )]
        public bool commonQuestionnaire { get; set; }

        [DefaultValue(false)]
        [JsonProperty(
            DefaultValueHandling = DefaultValueHandling.Ignore
        )]
        public bool commonDementiaScreeningQuestionnaire { get; set; }

        [DefaultValue(false)]
        [JsonProperty(
            DefaultValueHandling = DefaultValueHandling.Ignore
        )]
        public bool commonMentalHealthQuestionnaire { get; set; }

        [DefaultValue(false)]
        [JsonProperty(
            DefaultValueHandling = DefaultValueHandling.Ignore
        )]
        public bool commonElderlyQuestionnaire { get; set; }

        [DefaultValue(false)]
        [JsonProperty(
            DefaultValueHandling = DefaultValueHandling.Ignore
        )]
        public bool commonEarlyPsychosisQuestionnaire { get; set; }

        [DefaultValue(false)]
        [JsonProperty(
            DefaultValueHandling = DefaultValueHandling.Ignore
        )]
        public bool cancerQuestionnaire { get; set; }

        /// <summary>
        /// Lifestyle is a single flag here. The five per-habit sub-types are reported separately,
        /// in the lifestyle list of the fill-out status reply.
        /// </summary>
        [DefaultValue(false)]
        [JsonProperty(
            DefaultValueHandling = DefaultValueHandling.Ignore
        )]
        public bool lifeStyleQuestionnaire { get; set; }
    }
}
