using System;
using LanmeVia.Util;

namespace NorveTix.Model
{
    /// <summary>
    /// 예약 정보
    /// </summary>
    public class ZalraRenRsv
    {
        /// <summary>
        /// 번호 : PK, 자동 시작
        /// </summary>
        public int Idx { get; set; }

        /// <summary>
        /// 예약 번호
        /// </summary>
        public string? Rkey { get; set; }

        /// <summary>
        /// 환자 명
        /// </summary>
        public string Name { get; set; } = null!;

        /// <summary>
        /// 생년월일
        /// </summary>
        public DateTime Birthday { get; set; }

        /// <summary>
        /// 환자 성별
        /// </summary>
        public string Gender { get; set; } = null!;

        /// <summary>
        /// 환자 연락처
        /// </summary>
        public string? Phone { get; set; }

        /// <summary>
        /// 환자 번호
        /// </summary>
        public string? Cno { get; set; }

        /// <summary>
        /// 메모
        /// </summary>
        public string? Memo { get; set; }

        /// <summary>
        /// 대기 번호
        /// </summary>
        public int? Wno { get; set; }

        /// <summary>
        /// 예약 번호
        /// </summary>
        public int? Sno { get; set; }

        /// <summary>
        /// 예약 일자
        /// </summary>
        public DateTime? Sdate { get; set; }

        /// <summary>
        /// 예약 시간
        /// </summary>
        public object? Stime { get; set; }

        /// <summary>
        /// 원장 접수 예정 시간
        /// </summary>
        public object? Requestedtime { get; set; }

        /// <summary>
        /// 상태 : 0 = 예약, -1 = 예약 미이행(예약부도), -2 = 예약 취소, 1 = 예약 이행
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// 접수 년도
        /// </summary>
        public int? Jsyear { get; set; }

        /// <summary>
        /// 진료실
        /// </summary>
        public string? Jinryosil { get; set; }

        /// <summary>
        /// 예약 일시
        /// </summary>
        public DateTime Writetime { get; set; }

        /// <summary>
        /// 초진 구분 : 1 = 초진
        /// </summary>
        public int? Isnewpatient { get; set; }

        /// <summary>
        /// 진료순서
        /// </summary>
        public int? Waitrank { get; set; }

        /// <summary>
        /// 사용자키
        /// </summary>
        public string? UserKey { get; set; }

        /// <summary>
        /// 종속키
        /// </summary>
        public string? ChildKey { get; set; }

        /// <summary>
        /// 고객 계획
        /// </summary>
        public LanmeVia.ZalrarenPaymentType.EnumPaymentPlan PaymentPlan { get; set; }

        /// <summary>
        /// 예약 타입
        /// </summary>
        public int RsvType { get; set; }

        /// <summary>
        /// 시스템 타입
        /// </summary>
        public int Source { get; set; }

        public int ReqPrescriptionForPatient { get; set; }

        public int ReqPrescriptionForPharmacy { get; set; }

        public int ReqMedicalReceipt { get; set; }

        public int ReqDetailedMedicalExpense { get; set; }
    }
}
