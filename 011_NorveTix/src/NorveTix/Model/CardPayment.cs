/*
 * Card payment record holding amounts, installment months, approval and cancel numbers and times,
 * a transaction Status, and patient and visit links. Three read-only properties derive display
 * values from Status alone, and all three split the statuses into the same groups. None stands
 * alone. Request, AuthorizedFailure, CancelFailure, AccessError and LowVersion form the unfinished
 * or failed group. Authorized, Cancel, Desired, CancelTimeout and Success form the completed
 * group. A status in none of these groups falls to each switch's default.
 */
using System;
using System.Numerics;
using LanmeVia.Util;

namespace NorveTix.Model
{
    /// <summary>
    /// 카드결제 관련 클래스
    /// </summary>
    public class CardPayment
    {
        /// <summary>
        /// BigInteger has no fixed upper bound; an explicit cast to int or long throws
        /// OverflowException when the value is out of range.
        /// </summary>
        public System.Numerics.BigInteger Id { get; set; }
        
        public string PaymentId { get; set; } = null!;
        
        public string? CardNumber { get; set; }
        
        public string? CardCompanyName { get; set; }
        
        /// <summary>
        /// Nothing in this class checks that TotalAmount, SupplyAmount, Tax and the taxable and
        /// tax-free amounts agree with one another.
        /// </summary>
        public int TotalAmount { get; set; }
        
        public int SupplyAmount { get; set; }
        
        /// <summary>
        /// 부가세
        /// </summary>
        public int Tax { get; set; }

        /// <summary>
        /// 비과세 금액
        /// </summary>
        public int TaxfreeAmount { get; set; }

        /// <summary>
        /// 과세 금액
        /// </summary>
        public int TaxableAmount { get; set; }

        /// <summary>
        /// 할부 개월
        /// </summary>
        public int InstallmentMonth { get; set; }
        
        /// <summary>
        /// 승인번호
        /// </summary>
        public string? ApprovalNo { get; set; } = null!;
        
        /// <summary>
        /// 승인일시
        /// </summary>
        public DateTime? ApprovalDatetime { get; set; }
        
        /// <summary>
        /// 취소번호
        /// </summary>
        public string? CancelNo { get; set; }

        /// <summary>
        /// 취소일시
        /// </summary>
        public DateTime? CancelDatetime { get; set; }
        
        /// <summary>
        /// 거래상태
        /// </summary>
        public LanmeVia.ZalrarenPaymentType.EnumTransactionStatus Status { get; set; }
        
        /// <summary>
        /// 환자번호
        /// </summary>
        public string CNO { get; set; } = null!;
        
        /// <summary>
        /// 외/내래구분
        /// </summary>
        public LanmeVia.CommonType.PatientClasses AdmOpd { get; set; }
        
        /// <summary>
        /// 년도
        /// </summary>
        public int AttachedYear { get; set; }
        
        /// <summary>
        /// Wno, Admno, BNO and RNO are nullable, so null means "not set" and stays distinct from 0.
        /// </summary>
        public int? Wno { get; set; }
        
        public int? Admno { get; set; }
        
        public BigInteger? BNO { get; set; }
        
        public int? RNO { get; set; }

        /// <summary>
        /// 연동구분
        /// </summary>
        public LanmeVia.CommonType.VanTypes VanMode { get; set; }

        public string? HospitalNo { get; set; }
        
        /// <summary>
        /// 응답메시지
        /// </summary>
        public string? ResponseMsg { get; set; }

        /// <summary>
        /// 마지막 갱신일시
        /// </summary>
        public string? UpdateDatetime { get; set; }

        /// <summary>
        /// 결재 상태에 따른 승인번호 프로퍼티 
        /// </summary>
        public string AppNoByStatus
        {
            // Every branch returns a non-null string, so the result can be shown directly without
            // a null check.
            get
            {
                switch (Status)
                {
                    // With no transaction yet, no number is shown even if ApprovalNo or CancelNo
                    // happens to be filled.
                    case LanmeVia.ZalrarenPaymentType.EnumTransactionStatus.None:
                        return string.Empty;

                    case LanmeVia.ZalrarenPaymentType.EnumTransactionStatus.Request:
                    case LanmeVia.ZalrarenPaymentType.EnumTransactionStatus.AuthorizedFailure:
                    case LanmeVia.ZalrarenPaymentType.EnumTransactionStatus.CancelFailure:
                    case LanmeVia.ZalrarenPaymentType.EnumTransactionStatus.AccessError:
                    case LanmeVia.ZalrarenPaymentType.EnumTransactionStatus.LowVersion:
                        // ApprovalNo wins, then CancelNo, then empty. For example, CancelFailure
                        // with ApprovalNo null and CancelNo "C1" yields "C1".
                        return String.IsNullOrEmpty(ApprovalNo) ? String.IsNullOrEmpty(CancelNo) ? String.Empty : CancelNo! : ApprovalNo!;

                    // 승인 or 취소완료
                    case LanmeVia.ZalrarenPaymentType.EnumTransactionStatus.Authorized:
                    // In the completed group, Cancel and CancelTimeout also return ApprovalNo, not
                    // CancelNo.
                    case LanmeVia.ZalrarenPaymentType.EnumTransactionStatus.Cancel:
                    case LanmeVia.ZalrarenPaymentType.EnumTransactionStatus.Desired:
                    case LanmeVia.ZalrarenPaymentType.EnumTransactionStatus.CancelTimeout:
                    case LanmeVia.ZalrarenPaymentType.EnumTransactionStatus.Success:

                        // CancelNo is never consulted here, so a completed cancel with an empty
                        // ApprovalNo shows an empty string.
                        return String.IsNullOrEmpty(ApprovalNo) ? String.Empty : ApprovalNo!;

                    // Enum values not listed above yield an empty string.
                    default:
                        return String.Empty;
                }
            }
        }

        /// <summary>
        /// 결재 상태에 따른 승인/취소 일시
        /// </summary>
        public DateTime? AppDateTimeByStatus
        {
            // The declared type is nullable, but every branch ends with
            // GlobalUtil.GetOperatingDatetime() as its last fallback.
            get
            {
                switch (Status)
                {
                    case LanmeVia.ZalrarenPaymentType.EnumTransactionStatus.None:
                        // With no transaction, the operating datetime is used and the stored times
                        // are ignored.
                        return GlobalUtil.GetOperatingDatetime();

                    case LanmeVia.ZalrarenPaymentType.EnumTransactionStatus.Request:
                    case LanmeVia.ZalrarenPaymentType.EnumTransactionStatus.AuthorizedFailure:
                    case LanmeVia.ZalrarenPaymentType.EnumTransactionStatus.CancelFailure:
                    case LanmeVia.ZalrarenPaymentType.EnumTransactionStatus.AccessError:
                    case LanmeVia.ZalrarenPaymentType.EnumTransactionStatus.LowVersion:
                        // This tries CancelDatetime first, then ApprovalDatetime, the reverse of
                        // AppNoByStatus, which prefers ApprovalNo. So a failed cancel with both
                        // times set reports the cancel time.
                        return this.CancelDatetime ?? (this.ApprovalDatetime ?? GlobalUtil.GetOperatingDatetime());

                    case LanmeVia.ZalrarenPaymentType.EnumTransactionStatus.Authorized:
                    case LanmeVia.ZalrarenPaymentType.EnumTransactionStatus.Cancel:
                    case LanmeVia.ZalrarenPaymentType.EnumTransactionStatus.Desired:
                    case LanmeVia.ZalrarenPaymentType.EnumTransactionStatus.CancelTimeout:
                    case LanmeVia.ZalrarenPaymentType.EnumTransactionStatus.Success:
                        // Completed statuses, Cancel included, read only ApprovalDatetime;
                        // CancelDatetime is ignored here.
                        return this.ApprovalDatetime ?? GlobalUtil.GetOperatingDatetime();

                    // Unlisted statuses fall back to the operating datetime.
                    default:
                        return GlobalUtil.GetOperatingDatetime();
                }
            }
        }

        /// <summary>
        /// 승인/취소 여부
        /// </summary>
        public bool IsApproval
        {
            // This returns true for exactly the completed group in which AppNoByStatus reads only
            // ApprovalNo. Cancel and CancelTimeout therefore count as true.
            get
            {
                switch (Status)
                {
                    case LanmeVia.ZalrarenPaymentType.EnumTransactionStatus.None:
                    case LanmeVia.ZalrarenPaymentType.EnumTransactionStatus.Request:
                    case LanmeVia.ZalrarenPaymentType.EnumTransactionStatus.AuthorizedFailure:
                    case LanmeVia.ZalrarenPaymentType.EnumTransactionStatus.CancelFailure:
                    case LanmeVia.ZalrarenPaymentType.EnumTransactionStatus.AccessError:
                    case LanmeVia.ZalrarenPaymentType.EnumTransactionStatus.LowVersion:
                        return false;

                    case LanmeVia.ZalrarenPaymentType.EnumTransactionStatus.Authorized:
                    case LanmeVia.ZalrarenPaymentType.EnumTransactionStatus.Cancel:
                    case LanmeVia.ZalrarenPaymentType.EnumTransactionStatus.Desired:
                    case LanmeVia.ZalrarenPaymentType.EnumTransactionStatus.CancelTimeout:
                    case LanmeVia.ZalrarenPaymentType.EnumTransactionStatus.Success:
                        return true;

                    // Any status outside the listed cases counts as not approved.
                    default:
                        return false;
                }
            }
        }
    }
}
