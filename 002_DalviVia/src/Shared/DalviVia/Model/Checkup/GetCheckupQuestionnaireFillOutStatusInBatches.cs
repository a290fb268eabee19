/*
 * Shapes data for a batched questionnaire fill-out status lookup. The inbound request's reception
 * ids are copied into the body sent to the external checkup system. That system's reply, a list of
 * per-reception items, is turned item by item into flat read-only records holding address parts
 * and five lifestyle flags. The file also holds a result container and an email-update pair, and
 * both only carry data.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

namespace DalviVia.Model.Checkup
{
    public class GetCheckupQuestionnaireFillOutStatusInBatchesRequest
    {
        [DefaultValue(null)]
        [JsonProperty(
            DefaultValueHandling = DefaultValueHandling.Ignore
        )]
        public string command { get; set; }

        /// <summary>
        /// This is a public field rather than a property, but Json.NET still reads and writes it,
        /// and the attributes omit it while it is null.
        /// </summary>
        [DefaultValue(null)]
        [JsonProperty(
            DefaultValueHandling = DefaultValueHandling.Ignore
        )]
        public IList<string> receptionIds;
    }

    /// <summary>
    /// Immutable pair of a reception id and a new email, fixed at construction.
    /// </summary>
    public class RequestUpateCheckupUserEmailVO
    {
        public readonly string receptionId;
        public readonly string newEmail;

        public RequestUpateCheckupUserEmailVO(string receptionId, string newEmail)
        {
            this.receptionId = receptionId;
            this.newEmail = newEmail;
        }
    }

    // zalraren 시스템 요청용 vo
    public class RequestGetCheckupQuestionnaireFillOutStatusBulkVO
    {
        [JsonProperty("receptionIds")]
        public readonly IList<string> receptionIds;

        /// <summary>
        /// src.receptionIds must be non-null, because Select throws ArgumentNullException on null.
        /// ToList builds a new list, so later edits to the request's list do not reach this object.
        /// </summary>
        public RequestGetCheckupQuestionnaireFillOutStatusBulkVO(GetCheckupQuestionnaireFillOutStatusInBatchesRequest src)
        {
            this.receptionIds = src.receptionIds.Select(s => s).ToList();
        }
    }

    ///// zalraren에서
    public class ResponseGetCheckupQuestionnaireFillOutStatusBulk
    {
        [JsonProperty("items")]
        public IList<ResponseGetCheckupQuestionnaireFillOutStatusBulkElement> items;
    }

    public class ResponseGetCheckupQuestionnaireFillOutStatusBulkElement
    {
        /// <summary>
        /// The JSON key "hasAnswer" is stored here as isCompleted and is passed unchanged into the
        /// converted record.
        /// </summary>
        [JsonProperty("hasAnswer")]
        public bool isCompleted;

        [JsonProperty("address")]
        public CheckupAddress address;

        [JsonProperty("email")]
        public string email;

        /// <summary>
        /// Holds the questionnaire type tags, and the converter looks for "생활습관" here before it
        /// reads lifeStyleQuestionnaireSubTypes.
        /// </summary>
        [JsonProperty("type")]
        public IList<string> QuestiionnaireTypes;

        [JsonProperty("lifestyle")]
        public IList<string> lifeStyleQuestionnaireSubTypes;

        [JsonProperty("receptionId")]
        public string receptionId;
    }

    ///// YSR서버로 뱉어낼 데이터
    public class AlromexCheckupQuestionnaireFillOutStatusElement
    {
        public readonly string receptionId;
        public readonly bool isCompleted;
        public readonly string zipCode;
        public readonly string baseAddress;
        public readonly string detailAddress;
        public readonly string email;
        public readonly bool smokingHabitQuestionnaireFilledOut;
        public readonly bool drinkingHabitQuestionnaireFilledOut;
        public readonly bool exerciseHabitQuestionnaireFilledOut;
        public readonly bool nutritionHabitQuestionnaireFilledOut;
        public readonly bool obesityHabitQuestionnaireFilledOut;

        /// <summary>
        /// Converts one reply item. If the nested address is null, zipCode, baseAddress and
        /// detailAddress all become null, and legalDistrictCode is never copied.
        /// </summary>
        public AlromexCheckupQuestionnaireFillOutStatusElement(ResponseGetCheckupQuestionnaireFillOutStatusBulkElement src)
        {
            this.receptionId = src.receptionId;
            this.isCompleted = src.isCompleted;
            this.zipCode = src.address?.zipCode;
            this.baseAddress = src.address?.baseAddress;
            this.detailAddress = src.address?.detailAddress;
            this.email = src.email;
            // QuestiionnaireTypes must be non-null because Contains is called on it directly,
            // while lifeStyleQuestionnaireSubTypes is read only when the tag is present. Example:
            // type ["생활습관"] with lifestyle ["생활-흡연", "생활-운동"] gives smoking and exercise true and
            // the other three false. A type list without the tag gives all five false, whatever
            // lifestyle holds.
            var enableLifeStyleQuestionnaire = src.QuestiionnaireTypes.Contains("생활습관");
            this.smokingHabitQuestionnaireFilledOut = enableLifeStyleQuestionnaire ? src.lifeStyleQuestionnaireSubTypes.Contains("생활-흡연") : false;
            this.drinkingHabitQuestionnaireFilledOut = enableLifeStyleQuestionnaire ? src.lifeStyleQuestionnaireSubTypes.Contains("생활-음주") : false;
            this.exerciseHabitQuestionnaireFilledOut = enableLifeStyleQuestionnaire ? src.lifeStyleQuestionnaireSubTypes.Contains("생활-운동") : false;
            this.nutritionHabitQuestionnaireFilledOut = enableLifeStyleQuestionnaire ? src.lifeStyleQuestionnaireSubTypes.Contains("생활-영양") : false;
            this.obesityHabitQuestionnaireFilledOut = enableLifeStyleQuestionnaire ? src.lifeStyleQuestionnaireSubTypes.Contains("생활-비만") : false;
        }
    }

    ///// YSR서버로 뱉어낼 데이터
    public class AlromexCheckupResultData
    {
        /// <summary>
        /// The keys here equal the property names, so this object goes out with camelCase section
        /// names. That differs from the NORMAL and CANCER style keys that the reply types use for
        /// the same five sections.
        /// </summary>
        [JsonProperty("commonQuestionnaireResult")]
        public System.Collections.Generic.IDictionary<string, string> commonQuestionnaireResult { get; set; }

        [JsonProperty("commonCheckupResult")]
        public System.Collections.Generic.IDictionary<string, string> commonCheckupResult { get; set; }

        [JsonProperty("lifeStyleCheckupResult")]
        public System.Collections.Generic.IDictionary<string, string> lifeStyleCheckupResult { get; set; }

        [JsonProperty("cancerQuestionnaireResult")]
        public System.Collections.Generic.IDictionary<string, string> cancerQuestionnaireResult { get; set; }

        [JsonProperty("cancerCheckupResult")]
        public System.Collections.Generic.IDictionary<string, string> cancerCheckupResult { get; set; }
    }

    /// <summary>
    /// Maps the nested address object, renaming the JSON keys "base" and "bCode" to baseAddress and
    /// legalDistrictCode.
    /// </summary>
    public class CheckupAddress
    {
        [JsonProperty("zipCode")]
        public string zipCode;

        [JsonProperty("base")]
        public string baseAddress;

        [JsonProperty("detail")]
        public string detailAddress;

        [JsonProperty("bCode")]
        public string legalDistrictCode;
    }
}
