/*
 * Carries a hospital's identity and contact fields and turns them into JSON through Newtonsoft,
 * with each property mapped to a camel-case key. The seven-argument constructor runs the
 * six-argument one first and then sets only the registration number.
 */
using Newtonsoft.Json;

namespace QuadeRo.EMRModel
{
    public class Hospital

    {
        public Hospital() { }

        public Hospital(string ynum, string name, string phone, string address, string representative, string emrProvider)
        {
            this.Address = address;
            this.EmrProvider = emrProvider;
            this.Name = name;
            this.Phone = phone;
            this.Representative = representative;
            this.Ynum = ynum;
        }

        public Hospital(string ynum, string corpRegNum, string name, string phone, string address, string representative, string emrProvider) : this(ynum, name, phone, address, representative, emrProvider)
        {
            this.CorpRegNumber = corpRegNum;
        }

        /// <summary>
        /// Properties default to empty strings, so a hospital built with the empty constructor
        /// serializes each key as "" instead of null.
        /// </summary>
        [JsonProperty("address")]
        public string Address { get; set; } = string.Empty;

        [JsonProperty("corpRegNumber")]
        public string CorpRegNumber { get; set; } = string.Empty;

        [JsonProperty("emrProvider")]
        public string EmrProvider { get; set; } = string.Empty;

        [JsonProperty("name")]
        public string Name { get; set; } = string.Empty;

        [JsonProperty("ynum")]
        public string Ynum { get; set; } = string.Empty;

        [JsonProperty("phone")]
        public string Phone { get; set; } = string.Empty;

        [JsonProperty("representative")]
        public string Representative { get; set; } = string.Empty;

        public string ToJson() => JsonConvert.SerializeObject(this);

        /// <summary>
        /// Passing true gives indented JSON with line breaks; false gives the same one-line text as
        /// ToJson().
        /// </summary>
        public string ToJson(bool isIndent)
        {
            return JsonConvert.SerializeObject(this, isIndent ? Formatting.Indented : Formatting.None);
        }

        /// <summary>
        /// Returns the compact JSON, so logging or interpolating a Hospital prints every field.
        /// </summary>
        public override string ToString()
        {
            return ToJson();
        }
    }
}
