using Zalraren.EMR.DataService.Model.PaymentReceipt;
using Newtonsoft.Json;

namespace Zalraren.EMR.DataService.Model.PaymentFeeDetail
{
    public class FeeDetail
    {
        /// <summary>
        /// 환자정보
        /// </summary>
        [JsonProperty("patient")]
        public Patient Patient { get; set; }

        /// <summary>
        /// 진료정보
        /// </summary>
        [JsonProperty("treatment")]
        public Treatment Treatment { get; set; }

        /// <summary>
        /// 발급사항
        /// </summary>
        [JsonProperty("issue")]
        public Issue Issue { get; set; }

        /// <summary>
        /// 기관사항
        /// </summary>
        [JsonProperty("hospital")]
        public Hospital Hospital { get; set; }

        /// <summary>
        /// 항목별내역
        /// </summary>
        [JsonProperty("items")]
        public FeeDetailItem[] Items { get; set; }

        /// <summary>
        /// 합계
        /// </summary>
        [JsonProperty("summary")]
        public Summary Summary { get; set; }
    }
    public class Patient
    {
        /// <summary>
        /// 차트번호
        /// </summary>
        [JsonProperty("chartNo")]
        public string ChartNo { get; set; }

        /// <summary>
        /// 성명
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }
    }
    public class Treatment
    {
        /// <summary>
        /// 시작일 (yyyy-mm-dd)
        /// </summary>
        [JsonProperty("beginDate")]
        public string BeginDate { get; set; }

        /// <summary>
        /// 종료일 (yyyy-mm-dd)
        /// </summary>
        [JsonProperty("endDate")]
        public string EndDate { get; set; }

        /// <summary>
        /// (입/내/외진 선택시에만 사용)입원/내원일1/외래
        /// </summary>
        [JsonProperty("inoutType")]
        public int InoutType { get; set; }

        /// <summary>
        /// 병실
        /// </summary>
        [JsonProperty("ward")]
        public string Ward { get; set; }

        /// <summary>
        /// (요양/의료급여 선택시에만 사용) 보험구분 (0.요양 / 1.의료급여)
        /// </summary>
        [JsonProperty("insuranceType")]
        public int InsuranceType { get; set; }

        /// <summary>
        /// 비고
        /// </summary>
        [JsonProperty("note")]
        public string Note { get; set; }
    }
    public class Issue
    {
        /// <summary>
        /// 발행일자(YYY-mm-dd)
        /// </summary>
        [JsonProperty("date")]
        public string Date { get; set; }

        /// <summary>
        /// 신청인 이름
        /// </summary>
        [JsonProperty("applicantName")]
        public string ApplicantName { get; set; }

        /// <summary>
        /// 환자와 관계
        /// </summary>
        [JsonProperty("relationship")]
        public string Relationship { get; set; }
    }
    public class Hospital
    {
        /// <summary>
        /// 기관이름
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// 대표자명
        /// </summary>
        [JsonProperty("representativeName")]
        public string RepresentativeName { get; set; }
    }

    public class FeeDetailItem
    {
        /// <summary>
        /// 항목
        /// </summary>
        [JsonProperty("itemName")]
        public string ItemName { get; set; }

        /// <summary>
        /// 항목코드
        /// </summary>
        [JsonProperty("itemCode")]
        public string ItemCode { get; set; }

        /// <summary>
        /// 일자
        /// </summary>
        [JsonProperty("date")]
        public string Date { get; set; }

        /// <summary>
        /// 코드
        /// </summary>
        [JsonProperty("code")]
        public string Code { get; set; }

        /// <summary>
        /// 명칭
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// 단가(항목코드 수가단가)
        /// </summary>
        [JsonProperty("singleFee")]
        public double SingleFee { get; set; }

        /// <summary>
        /// 수량
        /// </summary>
        [JsonProperty("number")]
        public double Number { get; set; }

        /// <summary>
        /// 일수
        /// </summary>
        [JsonProperty("days")]
        public double Days { get; set; }

        /// <summary>
        /// 금액
        /// </summary>
        [JsonProperty("amount")]
        public Price Amount { get; set; }
    }

    public class Price
    {
        /// <summary>
        /// 계
        /// </summary>
        [JsonProperty("total")]
        public double Total { get; set; }

        /// <summary>
        /// 본인
        /// </summary>
        [JsonProperty("patient")]
        public double Patient { get; set; }

        /// <summary>
        /// 공단부담
        /// </summary>
        [JsonProperty("corporation")]
        public double Corporation { get; set; }

        /// <summary>
        /// 전액 본인
        /// </summary>
        [JsonProperty("fullPatient")]
        public double FullPatient { get; set; }

        /// <summary>
        /// 비급여
        /// </summary>
        [JsonProperty("uninsured")]
        public double Uninsured { get; set; }
    }

    public class Summary
    {
        /// <summary>
        /// 소계
        /// </summary>
        [JsonProperty("subTotal")]
        public Price SubTotal { get; set; }

        /// <summary>
        /// 조정금액(선택진료비차액, 상한금액초과액, 징액 혹은 감액)
        /// </summary>
        [JsonProperty("adjustment")]
        public Price Adjustment { get; set; }

        /// <summary>
        /// 합계
        /// </summary>
        [JsonProperty("total")]
        public Price Total { get; set; }

        /// <summary>
        /// 정부 지원금
        /// </summary>
        [JsonProperty("supportFund")]
        public SupportFund[] SupportFund { get; set; }
    }
}
