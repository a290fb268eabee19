/*
 * Holds reception data and its helpers: a Receipt record of string, number and date fields, a
 * patient QR check result, reception options, and an exception type that wraps reception failures.
 * It also holds TreatmentData, whose constructors chain to set the key, the title and the last
 * visit date in turn.
 */
using Newtonsoft.Json;

using System;
using System.ComponentModel.DataAnnotations;

namespace QuadeRo.EMRModel
{
    /// <summary>
    /// 접수 (키오스크 / Zalraren 모바일 접수)
    /// </summary>
    public class Receipt
    {
        /// <summary>
        /// The string fields here have no initializer, so any left unset stay null; createdAt and
        /// updatedAt stay DateTime.MinValue.
        /// </summary>
        public string _id { get; set; }

        public string id { get; set; }

        public string state { get; set; }

        public string key { get; set; }

        public string title { get; set; }

        public string userId { get; set; }

        public string familyMemberId { get; set; }

        public string userName { get; set; }

        public string userPhone { get; set; }

        public string birthDate { get; set; }

        public string gender { get; set; }

        public string symptomText { get; set; }

        public string doctorId { get; set; }

        public int treatWaiting { get; set; }

        public bool newPatient { get; set; }

        public DateTime createdAt { get; set; }

        public DateTime updatedAt { get; set; }
    }

    public class CheckPatientQRResult
    {
        public string name { get; set; }

        public string preg { get; set; }

        // 응답코드(C_OK는 조회 성공, 그 외 조회 실패)
        public string resultcode { get; set; }

        public string resultmessage { get; set; }
    }


    /// <summary>
    /// Unset options default to false, false and an empty using method.
    /// </summary>
    public class ReceiptOption
    {
        public ReceiptOption() { }

        public ReceiptOption(string usingMethod, bool useCheckExaminee, bool temporary)
        {
            this.usingMethod = usingMethod;
            this.useCheckExaminee = useCheckExaminee;
            this.temporary = temporary;
        }

        public bool useCheckExaminee { get; set; } = false;

        public bool temporary { get; set; } = false;

        public string usingMethod { get; set; } = string.Empty;
    }

    public class ReceptionException : Exception
    {
        /// <summary>
        /// Reuses the wrapped exception's message and keeps it as InnerException. A null argument
        /// fails with NullReferenceException before the base constructor runs.
        /// </summary>
        public ReceptionException(Exception exception) : base(exception.Message, exception)
        {
        }

        public ReceptionException(string message) : base(message)
        {
        }
    }

    public sealed class TreatmentData
    {
        public TreatmentData() { }

        /// <summary>
        /// Each wider constructor runs this one through the chain and then sets one more field.
        /// </summary>
        public TreatmentData(string unitKey) => this.UnitKey = unitKey;

        public TreatmentData(string unitKey, string unitTitle) : this(unitKey)
        {
            this.UnitTitle = unitTitle;
        }

        public TreatmentData(string unitKey, string unitTitle, DateTime latestVisitDate) : this(unitKey, unitTitle)
        {
            this.LatestVisitDate = latestVisitDate;
        }

        /// <summary>
        /// History를 근거로한 최근 기록의 수
        /// </summary>
        public int Count { get; set; }

        /// <summary>
        /// History를 근거로한 첫 방문 날짜
        /// </summary>
        public DateTime? FirstVisitDate { get; set; }

        /// <summary>
        /// 최근에 진료받은 날짜
        /// </summary>
        public DateTime? LatestVisitDate { get; set; }

        /// <summary>
        /// Required is checked only when the object is validated through DataAnnotations; the
        /// setter itself accepts any value, null included.
        /// </summary>
        [Required(ErrorMessage = "UnitKey 값은 필수로 입력해야합니다.")]
        [JsonProperty("unitKey")]
        public string UnitKey { get; set; } = String.Empty;

        [JsonProperty("unitTitle")]
        public string UnitTitle { get; set; } = string.Empty;

        /// <summary>
        /// 별도의 소스를 통해 보완하기 어려운 상황에서 객체를 직접 갱신해야할 필요가 있을경우 사용함.
        /// </summary>
        public void Update(TreatmentData newValue)
        {
            // Overwrites all five properties, UnitKey included, with newValue's values, so nulls
            // in newValue replace what was there; newValue itself must not be null.
            this.Count = newValue.Count;
            this.FirstVisitDate = newValue.FirstVisitDate;
            this.LatestVisitDate = newValue.LatestVisitDate;
            this.UnitKey = newValue.UnitKey;
            this.UnitTitle = newValue.UnitTitle;
        }
    }
}
