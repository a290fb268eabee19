namespace CalveRia.Model
{
    using System;
    using LanmeVia.CommonType;

    public class Encounter
    {
        /// <summary>
        /// 똑닥 접수 ID
        /// </summary>
        public string ZalraRenReceiptID { get; set; }

        /// <summary>
        /// hospital ID
        /// </summary>
        public string HospitalID { get; set; }

        /// <summary>
        /// year
        /// </summary>
        public int Year { get; set; }

        /// <summary>
        /// 외래접수 정보 외래접수 번호
        /// </summary>
        public int VisitNumber { get; set; }

        /// <summary>
        /// 입원번호
        /// </summary>
        public int AdmissionNumber { get; set; }

        /// <summary>
        /// 외래접수 환자 차트 번호
        /// </summary>
        public string PatientNumber { get; set; }

        /// <summary>
        /// 나이
        /// </summary>
        public string AgeInfo { get; set; }

        /// <summary>
        /// 외래접수 등록 직원 ID
        /// </summary>
        public string RegisteredUserID { get; set; }

        /// <summary>
        /// 외래접수 등록 일시
        /// </summary>
        public DateTime RegisteredDateTime { get; set; }

        /// <summary>
        /// 접수 유형
        /// </summary>
        public EncounterTypes EncounterType { get; set; }

        /// <summary>
        /// 휴일 가산 구분
        /// </summary>
        public DayNightHolidayTypes DayNightHoliday { get; set; }

        /// <summary>
        /// 환자분담율구분
        /// </summary>
        public PatientSharingTypes PatientSharingType { get; set; }

        /// <summary>
        /// 조제료 구분
        /// </summary>
        public AlromexTbJinryo TbJinryo { get; set; }

        /// <summary>
        /// 진료과
        /// </summary>
        public AlromexUDepts UDept { get; set; }

        /// <summary>
        /// 수납구분 코드
        /// </summary>
        public string UnionCode { get; set; }

        /// <summary>
        /// 카드 번호
        /// </summary>
        public string CardNumber { get; set; }

        /// <summary>
        /// 보호자 이름
        /// </summary>
        public string GuardianName { get; set; }

        /// <summary>
        /// 외래접수 상태
        /// </summary>
        public int State { get; set; }

        /// <summary>
        /// 진료실
        /// </summary>
        public string ConsultationRoom { get; set; }

        /// <summary>
        /// 진료과목
        /// </summary>
        public Subjects Subject { get; set; }

        /// <summary>
        /// 진료일시
        /// </summary>
        public DateTime ConsultationDateTime { get; set; }

        /// <summary>
        /// 직전 진료일시
        /// </summary>
        public DateTime LastConsultationDateTime { get; set; }

        /// <summary>
        /// 할인율
        /// </summary>
        public int Discount { get; set; }

        /// <summary>
        /// 퇴원 구분
        /// </summary>
        public DischargeTypes DischargeType { get; set; }

        /// <summary>
        /// 이전 방문번호
        /// </summary>
        public int PreviousVisitNumber { get; set; }

        /// <summary>
        /// 재해발생일
        /// </summary>
        public DateTime DateOfDisaster { get; set; }

        /// <summary>
        /// 주 증상
        /// </summary>
        public string Symptom { get; set; }

        /// <summary>
        /// 내과 최대 투약 일수
        /// </summary>
        public int MaxMedicationDaysOfinternalMedicine { get; set; }

        /// <summary>
        /// 물리치료 ID
        /// </summary>
        public string PhysicalTherapyID { get; set; }

        /// <summary>
        /// 외래접수 진찰의 ID
        /// </summary>
        public string DoctorUserID { get; set; }

        /// <summary>
        /// 보호자 주민번호
        /// </summary>
        public string GuardianRrn { get; set; }

        /// <summary>
        /// 청구 유무
        /// </summary>
        public bool IsClaimable { get; set; }

        /// <summary>
        /// 신규 카드 여부
        /// </summary>
        public bool IsNewCard { get; set; }

        /// <summary>
        /// Kidney Dialysis
        /// </summary>
        public bool IsKidneyDialysis { get; set; }

        /// <summary>
        /// 보훈등급
        /// </summary>
        public VeteranGrades VeteranGrade { get; set; }

        /// <summary>
        /// 보훈 청구 구분
        /// </summary>
        public VeteranClaimTypes VeteranClaimType { get; set; }

        /// <summary>
        /// SPD 예외코드
        /// </summary>
        public string SpdExceptionCode { get; set; }

        /// <summary>
        /// 처방일자
        /// </summary>
        public string PrescriptionDate { get; set; }

        /// <summary>
        /// 처방 발행번호
        /// </summary>
        public string PrescriptionNumber { get; set; }

        /// <summary>
        /// DUR 메모
        /// </summary>
        public string DurMemo { get; set; }

        /// <summary>
        /// 건강검진 여부
        /// </summary>
        public bool IsCheckup1 { get; set; }

        /// <summary>
        /// 건강검진 구분
        /// </summary>
        public int Checkup { get; set; }

        /// <summary>
        /// 최초 진료일자
        /// </summary>
        public DateTime FirstConsultationDate { get; set; }

        /// <summary>
        /// 진료비 지급보증 번호
        /// </summary>
        public string PaymentGuaranteeNumber { get; set; }

        /// <summary>
        /// 등록 질환 목록 FLAG
        /// </summary>
        public string RegisteredDiseaseFlags { get; set; }

        /// <summary>
        /// 등록 질환 코드 목록
        /// </summary>
        public string RegisteredDiseaseData { get; set; }

        /// <summary>
        /// 인증 유형
        /// </summary>
        public int CertType { get; set; }

        /// <summary>
        /// 만나이
        /// </summary>
        public int AgeYears => Convert.ToInt32(AgeInfo?.Substring(0, 3));

        /// <summary>
        /// 만 일수
        /// </summary>
        public int AgeDays => Convert.ToInt32(AgeInfo?.Substring(3, 3));
    }
}
