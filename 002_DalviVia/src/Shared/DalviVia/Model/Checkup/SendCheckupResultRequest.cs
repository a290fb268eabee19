/*
 * Carries the SendCheckupResult command with identifiers, result file paths and patient details.
 * Every property pairs a DefaultValue with DefaultValueHandling.Ignore, so Json.NET leaves out of
 * the serialized JSON any property still at that value, and the message holds only the fields that
 * were set.
 */
namespace DalviVia.Model.Checkup
{
    using Newtonsoft.Json;
    using System.ComponentModel;

    /// <summary>
    /// SendCheckupResult 명령
    /// </summary>
    public class SendCheckupResultRequest
    {
        /// <summary>
        /// With null as the default, an unset command is left out entirely rather than written as
        /// null.
        /// </summary>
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

        [DefaultValue(null)]
        [JsonProperty(
            DefaultValueHandling = DefaultValueHandling.Ignore
        )]
        public string email { get; set; }

        // 건강검진 결과통보서 파일
        [DefaultValue(null)]
        [JsonProperty(
            DefaultValueHandling = DefaultValueHandling.Ignore
        )]
        public string checkupResultFilePath { get; set; }

        // 건강검진 결과 데이터 파일
        [DefaultValue(null)]
        [JsonProperty(
            DefaultValueHandling = DefaultValueHandling.Ignore
        )]
        public string checkupResultDataFilePath { get; set; }

        // 개인정보 비식별화 건강검진 결과 데이터 파일
        [DefaultValue(null)]
        [JsonProperty(
            DefaultValueHandling = DefaultValueHandling.Ignore
        )]
        public string checkupResultUnidentifiableDataFilePath { get; set; }

        /// <summary>
        /// Nullable, so an unknown age is left out: null is omitted, while an age of 0 differs from
        /// the null default and is written as 0.
        /// </summary>
        [DefaultValue(null)]
        [JsonProperty(
            DefaultValueHandling = DefaultValueHandling.Ignore
        )]
        public int? age { get; set; }

        [DefaultValue(null)]
        [JsonProperty(
            DefaultValueHandling = DefaultValueHandling.Ignore
        )]
        public string gender { get; set; }

        /// <summary>
        /// The default is 0 here, not null: a checkupYear of 0 is dropped from the JSON, and any
        /// nonzero year is written.
        /// </summary>
        [DefaultValue(0)]
        [JsonProperty(
            DefaultValueHandling = DefaultValueHandling.Ignore
        )]
        public int checkupYear { get; set; }
    }
}
