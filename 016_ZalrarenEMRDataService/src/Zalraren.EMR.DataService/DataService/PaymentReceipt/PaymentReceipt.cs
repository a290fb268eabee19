using Newtonsoft.Json;
using System;

namespace Zalraren.EMR.DataService.Model.PaymentReceipt
{
    public class FeeReceipt
    {
        /// <summary>
        /// 스키마 버전
        /// </summary>
        [JsonProperty("schemaVersion")]
        public int SchemaVersion { get; set; }

        /// <summary>
        /// 입원 출원 선택(1. 입원, 0. 외래)
        /// </summary>
        [JsonProperty("inoutType")]
        public int InoutType { get; set; }

        /// <summary>
        /// 퇴원 발행 선택(1. 퇴원, 0. 입원/외래)
        /// </summary>
        [JsonProperty("isDischarge")]
        public bool IsDischarge { get; set; }

        /// <summary>
        /// 진료비 영수증 번호
        /// </summary>
        [JsonProperty("issueNumber")]
        public string IssueNumber { get; set; }

        /// <summary>
        /// 진료비 영수증 발행일자
        /// </summary>
        [JsonProperty("issueDate")]
        public DateTime IssueDate { get; set; }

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
        /// 의료기관
        /// </summary>
        [JsonProperty("hospital")]
        public Hospital Hospital { get; set; }

        /// <summary>
        /// 법정항목 상세내역
        /// </summary>
        [JsonProperty("detail")]
        public DetailFee Detail { get; set; }

        /// <summary>
        /// 정부지원 상세내역
        /// </summary>
        [JsonProperty("supportFund")]
        public SupportFund[] SupportFund { get; set; }

        /// <summary>
        /// 결제 상세내역
        /// </summary>
        [JsonProperty("charge")]
        public Charge Charge { get; set; }

        /// <summary>
        /// 현금영수증
        /// </summary>
        [JsonProperty("cashReceipt")]
        public CashReceipt CashReceipt { get; set; }

        /// <summary>
        /// 선택진료 유무
        /// </summary>
        [JsonProperty("requestCareByChoice")]
        public bool RequestCareByChoice { get; set; }

        /// <summary>
        /// 참고사항
        /// </summary>
        [JsonProperty("note")]
        public string Note { get; set; }

        /// <summary>
        /// 통원한 일 수
        /// </summary>
        [JsonProperty("numberOfVisitingDays")]
        public int NumberOfVisitingDays { get; set; }

        /// <summary>
        /// 통원한 일자
        /// </summary>
        [JsonProperty("visitingDateList")]
        public string VisitingDateList { get; set; }
    }
    public class Patient
    {
        /// <summary>
        /// 등록번호(차트 번호)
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
        /// 진료시작일
        /// </summary>
        [JsonProperty("startDate")]
        public DateTime StartDate { get; set; }

        /// <summary>
        /// 진료종료일
        /// </summary>
        [JsonProperty("endDate")]
        public DateTime EndDate { get; set; }

        /// <summary>
        /// 일수
        /// </summary>
        [JsonProperty("dayType")]
        public int DayType { get; set; }

        /// <summary>
        /// 진료과목코드
        /// </summary>
        [JsonProperty("subjectCode")]
        public int SubjectCode { get; set; }

        /// <summary>
        /// 부담 경감분류 번호(산정특례)
        /// </summary>
        [JsonProperty("drgNumber")]
        public string DrgNumber { get; set; }

        /// <summary>
        /// 실
        /// </summary>
        [JsonProperty("roomNumber")]
        public string RoomNumber { get; set; }

        /// <summary>
        /// 급여종별(0.해당없음, 1.직장, 2.지역)
        /// </summary>
        [JsonProperty("insuranceType")]
        public int InsuranceType { get; set; }

    }
    public class Hospital
    {
        /// <summary>
        /// 기관종별(1.병원, 2.의원, 3.치과병원, 4.치과의원, 5.한방병원, 6.한의원, 7조산원, 8.보건기관)
        /// </summary>
        [JsonProperty("type")]
        public int Type { get; set; }

        /// <summary>
        /// 기관이름
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// 전화번호
        /// </summary>
        [JsonProperty("tel")]
        public string Tel { get; set; }

        /// <summary>
        /// 우편번호
        /// </summary>
        [JsonProperty("zipCode")]
        public string ZipCode { get; set; }

        /// <summary>
        /// 주소
        /// </summary>
        [JsonProperty("address")]
        public string Address { get; set; }

        /// <summary>
        /// 대표자명
        /// </summary>
        [JsonProperty("representativeName")]
        public string RepresentativeName { get; set; }

        /// <summary>
        /// 사업자번호
        /// </summary>
        [JsonProperty("businessNumber")]
        public string BusinessNumber { get; set; }

        /// <summary>
        /// 정보코드
        /// </summary>
        [JsonProperty("ynum")]
        public string Ynum { get; set; }
    }
    public class DetailFee
    {
        /// <summary>
        /// 진찰료
        /// </summary>
        [JsonProperty("interview")]
        public Fee Interview { get; set; }

        /// <summary>
        /// 입원료
        /// </summary> 
        [JsonProperty("room")]
        public Room Room { get; set; }

        /// <summary>
        /// 식대
        /// </summary> 
        [JsonProperty("meal")]
        public Fee Meal { get; set; }

        /// <summary>
        /// 약제비
        /// </summary>
        [JsonProperty("drug")]
        public Drug Drug { get; set; }

        /// <summary>
        /// 주사료
        /// </summary>
        [JsonProperty("inject")]
        public Inject Inject { get; set; }

        /// <summary>
        /// 마취료
        /// </summary>
        [JsonProperty("anesthesia")]
        public Fee Anesthesia { get; set; }

        /// <summary>
        /// 수술료
        /// </summary>
        [JsonProperty("operation")]
        public Fee Operation { get; set; }

        /// <summary>
        /// 검사료
        /// </summary>
        [JsonProperty("exam")]
        public Fee Exam { get; set; }

        /// <summary>
        /// 영상진단료
        /// </summary>
        [JsonProperty("image")]
        public Fee Image { get; set; }

        /// <summary>
        /// 방사선치료료
        /// </summary>
        [JsonProperty("radio")]
        public Fee Radio { get; set; }

        /// <summary>
        /// 치료재료대
        /// </summary>
        [JsonProperty("material")]
        public Fee Material { get; set; }

        /// <summary>
        /// 재활및 물리치료료
        /// </summary>
        [JsonProperty("physical")]
        public Fee Physical { get; set; }

        /// <summary>
        /// 정신요법료
        /// </summary>
        [JsonProperty("mental")]
        public Fee Mental { get; set; }

        /// <summary>
        /// 혈액및 혈액제재료
        /// </summary>
        [JsonProperty("blood")]
        public Fee Blood { get; set; }

        /// <summary>
        /// CT진단
        /// </summary>
        [JsonProperty("ct")]
        public Fee CT { get; set; }

        /// <summary>
        /// MRI진단
        /// </summary>
        [JsonProperty("mri")]
        public Fee MRI { get; set; }

        /// <summary>
        /// PET
        /// </summary>
        [JsonProperty("pet")]
        public Fee PET { get; set; }

        /// <summary>
        /// 초음파진단
        /// </summary>
        [JsonProperty("ultra")]
        public Fee Ultra { get; set; }

        /// <summary>
        /// 보철료
        /// </summary>
        [JsonProperty("prosthetic")]
        public Fee Prosthetic { get; set; }

        /// <summary>
        /// 증명서료
        /// </summary>
        [JsonProperty("certificate")]
        public Fee Certificate { get; set; }

        /// <summary>
        /// 기타진료비
        /// </summary>
        [JsonProperty("etc")]
        public EtcFee Etc { get; set; }

        /// <summary>
        /// 선별급여
        /// </summary>
        [JsonProperty("selectedInsurance")]
        public Fee SelectedInsurance { get; set; }

        /// <summary>
        /// 유비약제 
        /// </summary>
        [JsonProperty("definite")]
        public Fee Definite { get; set; }

        /// <summary>
        /// 장기요양
        /// </summary>
        [JsonProperty("longtermCare")]
        public Fee LongtermCare { get; set; }

        /// <summary>
        /// 완화의료
        /// </summary>
        [JsonProperty("palliativeCare")]
        public Fee PalliativeCare { get; set; }
        /// <summary>
        /// DRG
        /// </summary>
        [JsonProperty("drg")]
        public Fee Drg { get; set; }

        /// <summary>
        /// 기타
        /// </summary>
        [JsonProperty("others")]
        public Fee Others { get; set; }

        /// <summary>
        /// 소계
        /// </summary>
        [JsonProperty("feeSubTotal")]
        public Fee FeeSubTotal { get; set; }

        /// <summary>
        /// 상한초과액
        /// </summary>
        [JsonProperty("excessAmountOfUpperLimit")]
        public int ExcessAmountOfUpperLimit { get; set; }

        /// <summary>
        /// 약제비 상한금액과 약제비 차액
        /// </summary>
        [JsonProperty("differenceForDrugUpperLimitCost")]
        public int DifferenceForDrugUpperLimitCost { get; set; }

        /// <summary>
        /// 면세금액
        /// </summary>
        [JsonProperty("taxable")]
        public int Taxable { get; set; }
    }
    public class Fee
    {
        /// <summary>
        /// 본인부담금
        /// </summary>
        [JsonProperty("patient")]
        public int Patient { get; set; }

        /// <summary>
        /// 공단부담금
        /// </summary>
        [JsonProperty("corporation")]
        public int Corporation { get; set; }

        /// <summary>
        /// 전액본인부담금
        /// </summary>
        [JsonProperty("fullPatient")]
        public int FullPatient { get; set; }

        /// <summary>
        /// 선택진료비
        /// </summary>
        [JsonProperty("careByChoice")]
        public int CareByChoice { get; set; }

        /// <summary>
        /// 비급여
        /// </summary>
        [JsonProperty("uninsured")]
        public int Uninsured { get; set; }

    }
    public class EtcFee : Fee
    {
        /// <summary>
        /// 제목
        /// </summary>
        [JsonProperty("title")]
        public string Title { get; set; }
    }
    public class Room
    {
        /// <summary>
        /// 특실
        /// </summary>
        [JsonProperty("single")]
        public Fee Single { get; set; }

        /// <summary>
        /// 2인실
        /// </summary>
        [JsonProperty("double")]
        public Fee Double { get; set; }

        /// <summary>
        /// 4인실
        /// </summary>
        [JsonProperty("quadruple")]
        public Fee Quadruple { get; set; }
    }
    public class Inject
    {
        /// <summary>
        /// 행위료
        /// </summary>
        [JsonProperty("act")]
        public Fee Act { get; set; }

        /// <summary>
        /// 약품비
        /// </summary> 
        [JsonProperty("base")]
        public Fee Base { get; set; }
    }
    public class Drug
    {
        /// <summary>
        /// 행위료
        /// </summary>
        [JsonProperty("act")]
        public Fee Act { get; set; }

        /// <summary>
        /// 약품비
        /// </summary> 
        [JsonProperty("base")]
        public Fee Base { get; set; }
    }
    public class SupportFund
    {
        /// <summary>
        /// 재원
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// 지원금
        /// </summary>
        [JsonProperty("value")]
        public int Value { get; set; }
    }
    public class Charge
    {
        /// <summary> 
        /// 요양급여비용 총액
        /// </summary>
        [JsonProperty("totalFee")]
        public int TotalFee { get; set; }

        /// <summary>
        /// 공단부담금
        /// </summary>
        [JsonProperty("corporation")]
        public int Corporation { get; set; }

        /// <summary>
        /// 환자부담금
        /// </summary>
        [JsonProperty("patient")]
        public int Patient { get; set; }

        /// <summary>
        /// 기납부금액
        /// </summary>
        [JsonProperty("alreadyPaid")]
        public int AlreadyPaid { get; set; }

        /// <summary>
        /// 납부할 금액
        /// </summary>
        [JsonProperty("current")]
        public int Current { get; set; }

        /// <summary>
        /// 납부내역
        /// </summary>
        [JsonProperty("payment")]
        public Payment Payment { get; set; }

        /// <summary>
        /// 잔액
        /// </summary>
        [JsonProperty("balance")]
        public int Balance { get; set; }
    }
    public class Payment
    {
        /// <summary>
        /// 카드
        /// </summary>
        [JsonProperty("card")]
        public int Card { get; set; }

        /// <summary>
        /// 현금영수증
        /// </summary>
        [JsonProperty("cashReceipt")]
        public int CashReceipt { get; set; }

        /// <summary>
        /// 현금
        /// </summary>
        [JsonProperty("cash")]
        public int Cash { get; set; }

        /// <summary>
        /// 총합
        /// </summary>
        [JsonProperty("total")]
        public int Total { get; set; }
    }
    public class CashReceipt
    {
        /// <summary>
        /// 구분(소득공제, 지출증빙)
        /// </summary>
        [JsonProperty("type")]
        public int Type { get; set; }

        /// <summary>
        /// 신분확인번호
        /// </summary>
        [JsonProperty("identificationNumber")]
        public string IdentificationNumber { get; set; }

        /// <summary>
        /// 승인번호
        /// </summary>
        [JsonProperty("approvalNumber")]
        public string ApprovalNumber { get; set; }
    }
}
