/*
 * Models a patient chart read and written with Newtonsoft.Json, plus a user and family-member
 * account pair. The copy constructor rebuilds the visitor info and the dated treatment entries so
 * that edits to those parts of the copy stay off the source, while ShallowCopy shares every
 * reference. WithoutSSN uses the copy constructor to clear the resident number. IsNewPatient
 * classifies the patient from ssn and chartNo.
 */
using Newtonsoft.Json;

using System;
using System.Text.RegularExpressions;

using QuadeRo.Zalraren;

namespace QuadeRo.EMRModel
{

    public sealed class Chart
    {
        public Chart() { }

        public Chart(Chart chart)
        {
            // Visitor info is rebuilt from its seven values rather than shared, so changing the
            // copy's visitor info leaves the source chart's alone.
            this.zalraRenVisitorInfo = new ZalrarenVisitorInfo(
                                                            chart.zalraRenVisitorInfo.VisitType,
                                                            chart.zalraRenVisitorInfo.Key,
                                                            chart.zalraRenVisitorInfo.PaymentPlan,
                                                            chart.zalraRenVisitorInfo.PrescriptionForPatient,
                                                            chart.zalraRenVisitorInfo.PrescriptionForPharmacy,
                                                            chart.zalraRenVisitorInfo.TreatmentReceipt,
                                                            chart.zalraRenVisitorInfo.TreatmentDetailReceipt);
            // Address is assigned by reference, so both charts point at the same Address object.
            this.address = chart.address;
            this.birthDate = chart.birthDate;
            this.chartNo = chart.chartNo;
            this.comment = chart.comment;
            this.emrUserId = chart.emrUserId;
            this.gender = chart.gender;
            this.IsOfflineReservation = chart.IsOfflineReservation;
            this.LatestTreatmentData = CopyTreatmentData(chart.LatestTreatmentData);
            this.name = chart.name;
            this.needCertification = chart.needCertification;
            this.phone = chart.phone;
            this.ssn = chart.ssn;
            this.udept = chart.udept;
            this.LastVisit = chart.LastVisit;
            // A null history stays null. Otherwise a fresh array of the same length is filled
            // below, and the loop bound falls to 0 when the source array is null.
            this.TreatmentHistory = chart.TreatmentHistory == null ? null : new TreatmentData[chart.TreatmentHistory.Length];
            for (int i = 0; i < (chart.TreatmentHistory?.Length ?? 0); i++)
            {
                this.TreatmentHistory[i] = CopyTreatmentData(chart.TreatmentHistory[i]);
            }
        }

        private static TreatmentData CopyTreatmentData(TreatmentData data)
        {
            // Null, or an entry without a visit date, is returned as the same instance rather than
            // copied, so such entries stay shared between the two charts.
            if (data == null || data.LatestVisitDate.HasValue == false)
            {
                return data;
            }
            return new TreatmentData(data.UnitKey, data.UnitTitle, data.LatestVisitDate.Value);
        }

        [JsonProperty("address")]
        public Address address { get; set; }

        [JsonProperty("birthDate")]
        public string birthDate { get; set; } = String.Empty;

        [JsonProperty("chartNo")]
        public string chartNo { get; set; } = String.Empty;

        [JsonProperty("comment")]
        public string comment { get; set; } = String.Empty;

        [Obsolete("ZalrarenAccount로 변경됩니다.")]
        public string emrUserId { get; set; } = String.Empty;
        [JsonProperty("gender")]
        public string gender { get; set; } = String.Empty;

        /// <summary>
        /// 방문포함 예약 여부. 실시간 창구에 이미 접수가 되어있어 오프라인 예약만 조회했다는 의미입니다.
        /// </summary>
        [JsonProperty("isOfflineReservation")]
        public bool IsOfflineReservation { get; set; } = false;

        [JsonProperty("latestTreatmentData")]
        public TreatmentData LatestTreatmentData
        { get; set; }

        [JsonProperty("name")]
        public string name { get; set; } = String.Empty;

        [JsonProperty("needCertification")]
        public bool? needCertification
        { get; set; }

        [JsonProperty("phone")]
        public string phone { get; set; } = String.Empty;

        [JsonProperty("ssn")]
        public string ssn { get; set; } = string.Empty;

        [JsonProperty("treatmentHistory")]
        public TreatmentData[]
            TreatmentHistory
        { get; set; }

        [JsonProperty("udept")]
        public int udept { get; set; } = 0;

        [Obsolete("사용하지 않는것으로 확인됩니다.")]
        public string _id { get; set; } = string.Empty;

        public Chart ShallowCopy()
        {
            // MemberwiseClone copies references only, so the clone shares the address, treatment
            // data, history array and visitor info with this chart.
            return (Chart)this.MemberwiseClone();
        }

        public static Chart WithoutSSN(Chart chart)
        {
            // Going through the copy constructor means clearing ssn here leaves the passed chart's
            // ssn intact.
            return new Chart(chart)
            {
                ssn = string.Empty
            };
        }

        public DateTime LastVisit { get; set; } = DateTime.MinValue;

        public bool IsNewPatient
        {
            // Reading this property writes the dash-free number back into ssn, so the stored value
            // changes on first read.
            get
            {
                // 주민등록번호로 파싱할 수 있어 신규 환자가 아님. 일반의 경우
                ssn = ssn.Replace("-", "");

                // A returning patient needs exactly 13 characters that parse as a long, and a
                // chartNo containing no "T_" or "M_" followed by eight digits anywhere. For
                // example, "123456-1234567" with chartNo "12345" gives false, but the same number
                // with chartNo "T_12345678" gives true.
                if (ssn.Length == 13 && long.TryParse(ssn, out _) == true && (new Regex(@"[TM]_[0-9]{8}").Match(chartNo).Success == false))
                {
                    return false;
                }

                return true;
            }
        }

        public ZalrarenVisitorInfo zalraRenVisitorInfo { get; set; } = new ZalrarenVisitorInfo();
    }

    public sealed class ZalrarenAccount
    {
        public ZalrarenAccount() { }
        /// <summary>
        /// The constructors chain, so any ID a constructor does not set keeps its empty-string
        /// default.
        /// </summary>
        public ZalrarenAccount(string userId) : this()
        {
            this.UserID = userId;
        }
        public ZalrarenAccount(string userId, string familyMemberId) : this(userId)
        {
            this.FamilyMemberID = familyMemberId;
        }


        [JsonProperty("familyMemberId")]
        public string FamilyMemberID { get; set; } = string.Empty;

        [JsonProperty("userId")]
        public string UserID { get; set; } = string.Empty;

        /// <summary>
        /// Omitting familyMemberId resets FamilyMemberID to empty rather than keeping its earlier
        /// value.
        /// </summary>
        public void SetID(string userId, string familyMemberId = "")
        {
            this.UserID = userId;
            this.FamilyMemberID = familyMemberId;
        }
    }
}
