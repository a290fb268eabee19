using System;
using DalviVia.Consts;

namespace DalviVia.Dao.Model
{ 
    /// <summary>
    /// One issuance record of a certification number for a document. Cancellation is stored twice,
    /// in IsDeleted and in the nullable DeleteAt. Nothing in this class keeps the two in step, so
    /// code that cancels or restores an issuance has to set both. BeginDate, EndDate and IssueAt
    /// are not nullable and hold DateTime.MinValue until assigned.
    /// </summary>
    public class DocumentIssuanceHistory
    {
        /// <summary>
        /// 디또닥 인증번호 발급 이력 ID
        /// </summary>
        public long Id { get; set; }
        /// <summary>
        /// 진료번호
        /// </summary>
        public string Cno { get; set; }
        /// <summary>
        /// 입원/외래 구분
        /// </summary>
        public EnumCareServiceType AdmOpd { get; set; }
        /// <summary>
        /// 영수증 ID (OUTPATIENT_RECEIPT._ID)
        /// </summary>
        public string ReceiptId { get; set; }
        /// <summary>
        /// 인증번호 발급종류 (0:일반 지류, 1:디또닥 모바일 지류)
        /// </summary>
        public EnumDocumentIssueType IssueType { get; set; }
        /// <summary>
        /// 제목 (진단서, 진료확인서, 소견서, 영수증 등등)
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// 문서 시작일
        /// </summary>
        public DateTime BeginDate { get; set; }
        /// <summary>
        /// 문서 종료일
        /// </summary>
        public DateTime EndDate { get; set; }
        /// <summary>
        /// 발급일시
        /// </summary>
        public DateTime IssueAt { get; set; }
        /// <summary>
        /// 발급취소일시
        /// </summary>
        public DateTime? DeleteAt { get; set; }
        /// <summary>
        /// 발급취소여부
        /// </summary>
        public bool IsDeleted { get; set; }
        /// <summary>
        /// 클라우드 파일 ID
        /// </summary>
        public int CabinetFileId { get; set; }
        /// <summary>
        /// 공인인증서로 서명된 UBRS 저장 경로
        /// </summary>
        public string UBRSSavePath { get; set; }
        /// <summary>
        /// 원본문서의 HashValue
        /// </summary>
        public string HashValue { get; set; }
        /// <summary>
        /// 발급담당자 ID
        /// </summary>
        public string IssueUserId { get; set; }
        /// <summary>
        /// 영수증의 명세서 번호
        /// </summary>
        public long BillNo { get; set; }
    }
}
