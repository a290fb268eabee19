/*
 * Request body for creating a checkup reservation. Every property carries DefaultValue plus
 * DefaultValueHandling.Ignore, so Json.NET leaves a property out of the serialized body while it
 * still holds its default, and callers set only the fields they need.
 */
using Newtonsoft.Json;
using System.ComponentModel;

namespace DalviVia.Model.Checkup
{
    /// <summary>
    /// For example, a request with only name and phone set serializes to an object with just those
    /// two keys. nationaInfo is omitted too while it stays 0, because its declared default is 0.
    /// </summary>
    public class CreateZalrarenCheckupReservationRequest
    {
        /// <summary>
        /// Because the declared default is null and handling is Ignore, a null command is left out
        /// entirely rather than written as "command": null.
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
        public string name { get; set; }

        [DefaultValue(null)]
        [JsonProperty(
            DefaultValueHandling = DefaultValueHandling.Ignore
        )]
        public string phone { get; set; }

        [DefaultValue(null)]
        [JsonProperty(
            DefaultValueHandling = DefaultValueHandling.Ignore
        )]
        public string birthDate { get; set; }

        /// <summary>
        /// gender is passed through as an unformatted string, and nothing here checks its value.
        /// </summary>
        [DefaultValue(null)]
        [JsonProperty(
            DefaultValueHandling = DefaultValueHandling.Ignore
        )]
        public string gender { get; set; }

        /// <summary>
        /// 1: 내국인, 2: 외국인
        /// </summary>
        [DefaultValue(0)]
        [JsonProperty(
            DefaultValueHandling = DefaultValueHandling.Ignore
        )]
        public int nationaInfo { get; set; }

        /// <summary>
        /// "건강검진"
        /// </summary>
        [DefaultValue(null)]
        [JsonProperty(
            DefaultValueHandling = DefaultValueHandling.Ignore
        )]
        public string consultingRoom { get; set; }

        /// <summary>
        /// 2021.04.27
        /// </summary>
        [DefaultValue(null)]
        [JsonProperty(
            DefaultValueHandling = DefaultValueHandling.Ignore
        )]
        public string requestDate { get; set; }

        /// <summary>
        /// 10:00
        /// </summary>
        [DefaultValue(null)]
        [JsonProperty(
            DefaultValueHandling = DefaultValueHandling.Ignore
        )]
        public string requestTime { get; set; }

        /// <summary>
        /// "confirm"
        /// </summary>
        [DefaultValue(null)]
        [JsonProperty(
            DefaultValueHandling = DefaultValueHandling.Ignore
        )]
        public string requestStatus { get; set; }
    }
}
