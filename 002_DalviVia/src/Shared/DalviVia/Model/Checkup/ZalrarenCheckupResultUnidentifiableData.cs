/*
 * Result payload that uses the checkup system's key scheme. The base type holds five string-map
 * sections, and the derived type adds only age, gender and checkup year.
 */
using Newtonsoft.Json;

namespace DalviVia.Model.Checkup
{
    public class ZalrarenCheckupResultData
    {
        [JsonProperty("NORMAL")]
        public System.Collections.Generic.IDictionary<string, string> commonQuestionnaireResult { get; set; }

        [JsonProperty("NORMAL_AND_ADDITIONAL_RESULT")]
        public System.Collections.Generic.IDictionary<string, string> commonCheckupResult { get; set; }

        [JsonProperty("LIFESTYLE_RESULT")]
        public System.Collections.Generic.IDictionary<string, string> lifeStyleCheckupResult { get; set; }

        [JsonProperty("CANCER")]
        public System.Collections.Generic.IDictionary<string, string> cancerQuestionnaireResult { get; set; }

        [JsonProperty("CANCER_RESULT")]
        public System.Collections.Generic.IDictionary<string, string> cancerCheckupResult { get; set; }
    }

    public class ZalrarenCheckupResultUnidentifiableData : ZalrarenCheckupResultData
    {
        [JsonProperty("age")]
        public int age { get; set; }

        [JsonProperty("gender")]
        public string gender { get; set; }

        /// <summary>
        /// Serialized under "version", the same key RequestSendCheckupQuestionnaireVO uses for the
        /// year, and here too the year is a string.
        /// </summary>
        [JsonProperty("version")]
        public string checkupYear { get; set; }
    }
}
