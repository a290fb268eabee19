/*
 * Copies nine fields from a CreateZalrarenCheckupReservationRequest into readonly fields, so the
 * body is fixed once it is constructed, and each JsonProperty sets the key Json.NET writes for its
 * field.
 */
using Newtonsoft.Json;

namespace DalviVia.Model.Checkup
{
    /// <summary>
    /// 오프라인 검진 예약 생성 (national-medical-exam-reservation/_offline) 요청 본문
    /// </summary>
    public class RequestCreateZalrarenCheckupResrvationVO
    {
        [JsonProperty("name")]
        public readonly string name;

        [JsonProperty("phone")]
        public readonly string phone;

        [JsonProperty("birthDate")]
        public readonly string birthDate;

        [JsonProperty("gender")]
        public readonly string gender;

        /// <summary>
        /// The JSON key is spelled nationaInfo exactly as given; changing this string changes the
        /// key in the body.
        /// </summary>
        [JsonProperty("nationaInfo")]
        public readonly int nationaInfo;

        [JsonProperty("consultingRoom")]
        public readonly string consultingRoom;

        [JsonProperty("requestDate")]
        public readonly string requestDate;

        [JsonProperty("requestTime")]
        public readonly string requestTime;

        [JsonProperty("requestStatus")]
        public readonly string requestStatus;

        /// <summary>
        /// Copies values as they are, with no checks: a null src throws NullReferenceException at
        /// the first read, and null strings in src stay null in the body.
        /// </summary>
        public RequestCreateZalrarenCheckupResrvationVO(CreateZalrarenCheckupReservationRequest src)
        {
            this.name = src.name;
            this.phone = src.phone;
            this.birthDate = src.birthDate;
            this.gender = src.gender;
            this.nationaInfo = src.nationaInfo;
            this.consultingRoom = src.consultingRoom;
            this.requestDate = src.requestDate;
            this.requestTime = src.requestTime;
            this.requestStatus = src.requestStatus;
        }
    }
}
