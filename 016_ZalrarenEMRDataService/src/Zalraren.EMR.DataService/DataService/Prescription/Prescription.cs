using Newtonsoft.Json;
using System;

namespace Zalraren.EMR.DataService.Model.PrescriptionModel
{
    public class Prescription
    {
        /// <summary>
        /// 스키마 버전
        /// </summary>
        [JsonProperty("schemaVersion")]
        public int SchemaVersion { get; set; }

        /// <summary>
        /// 발행일
        /// 2019-11-01
        /// </summary>
        [JsonProperty("issueDate")]
        public DateTime IssueDate { get; set; }

        /// <summary>
        /// 처방전 발행번호
        /// </summary>
        [JsonProperty("issueNumber")]
        public string IssueNumber { get; set; }

        /// <summary>
        /// 사용기간(처방전 발행일)
        /// 2019-12-01
        /// </summary>
        [JsonProperty("expirationDate")]
        public DateTime ExpirationDate { get; set; }

        /// <summary>
        /// 환자정보
        /// </summary>
        [JsonProperty("patient")]
        public Patient Patient { get; set; }

        /// <summary>
        /// 보험정보
        /// </summary>
        [JsonProperty("insurance")]
        public Insurance Insurance { get; set; }

        /// <summary>
        /// 질병코드
        /// </summary>
        [JsonProperty("disease")]
        public Disease Disease { get; set; }

        /// <summary>
        /// 의료기관
        /// </summary>
        [JsonProperty("hospital")]
        public Hospital Hospital { get; set; }

        /// <summary>
        /// 의사
        /// </summary>
        [JsonProperty("doctor")]
        public Doctor Doctor { get; set; }

        /// <summary>
        /// 처방 약품
        /// </summary>
        [JsonProperty("drugs")]
        public Drug[] Drugs { get; set; }

        /// <summary>
        /// 약제 비고 사항
        /// 갑상선기능저하증\n칼슘대사이상(세부질환명 : )
        /// </summary>
        [JsonProperty("prescriptionNote")]
        public string PrescriptionNote { get; set; }
    }

    public class Patient
    {
        /// <summary>
        /// 성명
        /// 홍길동
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// 주민등록번호
        /// </summary>
        [JsonProperty("regNum")]
        public string RegNum { get; set; }

        /// <summary>
        /// 전화번호
        /// </summary>
        [JsonProperty("phone")]
        public string Phone { get; set; }
    }

    public class Insurance
    {
        /// <summary>
        /// 보험종류
        /// 0 지정한 의약분업 대상 아님
        /// 1 건강보험
        /// 2 의료급여 / 요양급여 적용 못 받는 사유
        /// 3 산재보험
        /// 4 자동차보험
        /// 5 보훈보험
        /// </summary>
        [JsonProperty("type")]
        public int Type { get; set; }

        /// <summary>
        /// 보험종류 한글
        /// </summary>
        [JsonProperty("typeName")]
        public string TypeName { get; set; }

        /// <summary>
        /// 의료급여종류
        /// 0 해당없음/ 요양급여
        /// 1 1종
        /// 2 2종
        /// </summary>
        [JsonProperty("medicalAidType")]
        public int MedicalAidType { get; set; }

        /// <summary>
        /// 보호 종류
        /// 0 해당없음/ 요양급여
        /// 1 1종
        /// 2 2종
        /// 3 1종 100%부담
        /// </summary>
        [JsonProperty("welfareType")]
        public int WelfareType { get; set; }

        /// <summary>
        /// 특례코드 1
        /// 득 : 산정특례 대상 O
        /// 0 : 해당없음
        /// V193 : 희귀난치성질환 부호
        /// V215 : 결핵환자 부호
        /// </summary>
        [JsonProperty("specialCaseCode1")]
        public string SpecialCaseCode1 { get; set; }

        /// <summary>
        /// 특례코드 2
        /// V210 : 중증난치성질환 부호
        /// A15, A16, A17, A18 : 등록결핵 부호
        /// </summary>
        [JsonProperty("specialCaseCode2")]
        public string SpecialCaseCode2 { get; set; }

        /// <summary>
        /// 기호 명칭
        /// "서울특별시동작구보건소"
        /// </summary>
        [JsonProperty("providerName")]
        public string ProviderName { get; set; }

        /// <summary>
        /// 기호 코드
        /// "3830000"
        /// </summary>
        [JsonProperty("providerCode")]
        public string ProviderCode { get; set; }

        /// <summary>
        /// 보험증 번호
        /// </summary>
        [JsonProperty("insuranceNumber")]
        public string InsuranceNumber { get; set; }

        /// <summary>
        /// 가입자 명칭
        /// "홍길동"
        /// </summary>
        [JsonProperty("insuredPersonName")]
        public string InsuredPersonName { get; set; }
    }

    public class Disease
    {
        /// <summary>
        /// 상병코드1
        /// E03.9:기타갑상선기능저하증
        /// </summary>
        [JsonProperty("code1")]
        public string Code1 { get; set; }

        /// <summary>
        /// 상병코드2
        /// E16.4:세부갑상선::칼슘대사이상
        //        E56.0: 칼슘대사이상, 분류안된 것
        /// </summary>
        [JsonProperty("code2")]
        public string Code2 { get; set; }
    }

    public class Hospital
    {
        /// <summary>
        /// 야간공휴지원 기관정보
        /// </summary>
        [JsonProperty("ynum")]
        public string Ynum { get; set; }

        /// <summary>
        /// 요양기관명칭
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// 요양기관 전화번호
        /// </summary>
        [JsonProperty("tel")]
        public string Tel { get; set; }

        /// <summary>
        /// 요양기관 팩스번호
        /// </summary>
        [JsonProperty("fax")]
        public string Fax { get; set; }

        /// <summary>
        /// 요양기관 이메일주소
        /// </summary>
        [JsonProperty("email")]
        public string Email { get; set; }

        /// <summary>
        /// 요양기관 주소
        /// </summary>
        [JsonProperty("address")]
        public string Address { get; set; }
    }

    public class Doctor
    {
        /// <summary>
        /// 처방의 성명
        /// 홍길동
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// 처방의 면허종류
        /// 020 보건의사(의사)
        /// </summary>
        [JsonProperty("licenseType")]
        public string LicenseType { get; set; }

        /// <summary>
        /// 처방의 면허번호
        /// </summary>
        [JsonProperty("licenseNumber")]
        public string LicenseNumber { get; set; }
    }

    public class Drug
    {
        /// <summary>
        /// 처방전 구분
        /// 0 : 원내조제 (일반)
        /// 1 : 원외처방 (일반)
        /// 2 : 원내조제 (마약)
        /// 3 : 원외처방 (마약)
        /// 4 : 원내조제 (향정)
        /// 5 : 원외처방 (향정)
        /// 6 : 원내조제 (임부 등)
        /// 7 : 원외처방 (임부 등)
        /// </summary>
        [JsonProperty("prescribeType")]
        public int PrescribeType { get; set; }

        /// <summary>
        /// 약품구분
        /// 1 : 의약품
        /// 2 : 마약류
        /// </summary>
        [JsonProperty("type")]
        public int Type { get; set; }

        /// <summary>
        /// 약품코드
        /// 690900027
        /// </summary>
        [JsonProperty("code")]
        public string Code { get; set; }

        /// <summary>
        /// 약품명
        /// 란스톤에스알캡슐(레보티록신나트륨)
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// 1회 투약량(소수점 3자리까지 입력 가능)
        /// </summary>
        [JsonProperty("singleDose")]
        public double SingleDose { get; set; }

        /// <summary>
        /// 일 투약 횟수(최대 3자리까지, 소수점 3자리까지 입력 가능)
        /// </summary>
        [JsonProperty("countPerDay")]
        public double CountPerDay { get; set; }

        /// <summary>
        /// 총 투약 일수(최대 3자리까지, 소수점 3자리까지 입력 가능)
        /// </summary>
        [JsonProperty("numberOfDays")]
        public double NumberOfDays { get; set; }

        /// <summary>
        /// 필요시
        /// </summary>
        [JsonProperty("prn")]
        public bool Prn { get; set; }

        /// <summary>
        /// 분 사제
        /// </summary>
        [JsonProperty("powder")]
        public bool Powder { get; set; }

        /// <summary>
        /// 세부 용법용량 mapping info
        /// </summary>
        [JsonProperty("detail")]
        public Detail[] Detail { get; set; }

        /// <summary>
        /// 용법용량
        /// </summary>
        [JsonProperty("usageDescription")]
        public string UsageDescription { get; set; }

        /// <summary>
        /// 내역코드
        /// 1 : 카드사용
        /// 2 : 현금영수증
        /// 3 : 소득공제 해당 없음
        /// </summary>
        [JsonProperty("insureType")]
        public int InsureType { get; set; }
    }

    public struct Detail
    {
        /// <summary>
        /// 코드
        /// </summary>
        [JsonProperty("code")]
        public string Code { get; set; }

        /// <summary>
        /// 내역
        /// </summary>
        [JsonProperty("contents")]
        public string Contents { get; set; }
    }
}
