/*
 * Single-reception request body with a command and a reception id, either of which is left out of
 * the JSON while null.
 */
namespace DalviVia.Model.Checkup
{
    using Newtonsoft.Json;
    using System.ComponentModel;

    internal class GetCheckupQuestionnaireFillOutStatusRequest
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
    }
}
