namespace CalveRia.Model
{
    using System;
    using System.Numerics;
    using LanmeVia.CommonType;
    using LanmeVia.ZalrarenPaymentType;
    using LanmeVia.Util;

    public class ZalrarenPaymentApproval
    {
        /// <summary>
        /// PK
        /// </summary>
        public BigInteger Id { get; set; }

        /// <summary>
        /// KICC 트랜잭션ID
        /// </summary>
        public string TransactionId { get; set; }

        /// <summary>
        /// DD 트랜잭션ID
        /// </summary>
        public string DDTransactionId { get; set; }

        /// <summary>
        /// 암호화된 카드번호
        /// </summary>
        public string CardNumber { get; set; }

        /// <summary>
        /// 카드사 이름
        /// </summary>
        public string CardCompanyName { get; set; }

        /// <summary>
        /// 총결제금액
        /// </summary>
        public int TotalAmount { get; set; }

        /// <summary>
        /// 결제금액
        /// </summary>
        public int SupplyAmount { get; set; }

        /// <summary>
        /// 세금
        /// </summary>
        public int Tax { get; set; }

        /// <summary>
        /// 면세금액
        /// </summary>
        public int TaxfreeAmount { get; set; }

        /// <summary>
        /// 과세금액
        /// </summary>
        public int TaxableAmount { get; set; }

        /// <summary>
        /// 할부개월수
        /// </summary>
        public int InstallmentMonth { get; set; }

        /// <summary>
        /// 승인번호
        /// </summary>
        public string ApprovalNo { get; set; }

        /// <summary>
        /// 승인일시
        /// </summary>
        public DateTime? ApprovalDatetime { get; set; }

        /// <summary>
        /// 지불 취소번호
        /// </summary>
        public string CancelNo { get; set; }

        /// <summary>
        /// 지불 취소일시
        /// </summary>
        public DateTime? CancelDatetime { get; set; }

        /// <summary>
        /// 지불 상태
        /// </summary>
        public EnumTransactionStatus Status { get; set; }

        /// <summary>
        /// 차트번호
        /// </summary>
        public string ChartNo { get; set; }

        /// <summary>
        /// 입원/외래 구분
        /// </summary>
        public PatientClasses AdmOpd { get; set; }

        /// <summary>
        /// 년도
        /// </summary>
        public int AttachedYear { get; set; }

        /// <summary>
        /// 대기번호
        /// </summary>
        public int? Wno { get; set; }

        /// <summary>
        /// 입원번호
        /// </summary>
        public int? Admno { get; set; }

        /// <summary>
        /// 거래고유번호
        /// </summary>
        public BigInteger? BNO { get; set; }

        /// <summary>
        /// 접수번호
        /// </summary>
        public int? RNO { get; set; }

        /// <summary>
        /// Van Mode
        /// <remarks>
        /// KICC = 0, NICE = 1
        /// </remarks>
        /// </summary>
        public VanTypes VanMode { get; set; }

        /// <summary>
        /// 병원번호 Prctcode
        /// </summary>
        public string HospitalNo { get; set; }

        /// <summary>
        /// The response message.
        /// </summary>
        public string ResponseMsg { get; set; }

        /// <summary>
        /// Gets the app no by status.
        /// </summary>
        /// <value>The application no by status.</value>
        public string AppNoByStatus
        {
            get
            {
                switch (Status)
                {
                    case EnumTransactionStatus.IN_PROGRESS:
                        return string.Empty;
                    case EnumTransactionStatus.ISSUE_SUCCEED:
                    case EnumTransactionStatus.ISSUE_FAIL:
                    case EnumTransactionStatus.ISSUE_SUCCEED_NON_PROCESS:
                    case EnumTransactionStatus.CLOSED:
                    case EnumTransactionStatus.CLOSED_CANCEL:
                        return (string.IsNullOrEmpty(ApprovalNo))
                            ? (string.IsNullOrEmpty(CancelNo)) ? string.Empty : CancelNo
                            : ApprovalNo;
                    case EnumTransactionStatus.CANCEL_SUCCEED:
                    case EnumTransactionStatus.CANCEL_FAIL:
                    case EnumTransactionStatus.CANCEL_SUCCEED_NOT_ADAPTION:
                    case EnumTransactionStatus.CANCEL_SUCCEED_NON_PROCESS:
                    case EnumTransactionStatus.CANCEL_SUCCEED_NON_PROCESS_TRNS:
                        return (string.IsNullOrEmpty(ApprovalNo)) ? string.Empty : ApprovalNo;
                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets the application date time by status.
        /// </summary>
        /// <value>The application date time by status.</value>
        public DateTime? AppDateTimeByStatus
        {
            get
            {
                switch (Status)
                {
                    case EnumTransactionStatus.IN_PROGRESS:
                        return GlobalUtil.GetOperatingDatetime();
                    case EnumTransactionStatus.ISSUE_SUCCEED:
                    case EnumTransactionStatus.ISSUE_FAIL:
                    case EnumTransactionStatus.ISSUE_SUCCEED_NON_PROCESS:
                    case EnumTransactionStatus.CLOSED:
                    case EnumTransactionStatus.CLOSED_CANCEL:
                        return (CancelDatetime ?? ApprovalDatetime) ?? GlobalUtil.GetOperatingDatetime();
                    case EnumTransactionStatus.CANCEL_SUCCEED:
                    case EnumTransactionStatus.CANCEL_FAIL:
                    case EnumTransactionStatus.CANCEL_SUCCEED_NOT_ADAPTION:
                    case EnumTransactionStatus.CANCEL_SUCCEED_NON_PROCESS:
                    case EnumTransactionStatus.CANCEL_SUCCEED_NON_PROCESS_TRNS:
                        return ApprovalDatetime ?? GlobalUtil.GetOperatingDatetime();
                    default:
                        return GlobalUtil.GetOperatingDatetime();
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="ZalrarenPaymentApproval" /> is approval.
        /// </summary>
        /// <value><c>true</c> if approval; otherwise, <c>false</c>.</value>
        public bool IsApproval
        {
            get
            {
                switch (Status)
                {
                    case EnumTransactionStatus.IN_PROGRESS:
                    case EnumTransactionStatus.ISSUE_SUCCEED:
                    case EnumTransactionStatus.ISSUE_FAIL:
                    case EnumTransactionStatus.ISSUE_SUCCEED_NON_PROCESS:
                    case EnumTransactionStatus.CLOSED:
                    case EnumTransactionStatus.CLOSED_CANCEL:
                        return false;
                    case EnumTransactionStatus.CANCEL_SUCCEED:
                    case EnumTransactionStatus.CANCEL_FAIL:
                    case EnumTransactionStatus.CANCEL_SUCCEED_NOT_ADAPTION:
                    case EnumTransactionStatus.CANCEL_SUCCEED_NON_PROCESS:
                    case EnumTransactionStatus.CANCEL_SUCCEED_NON_PROCESS_TRNS:
                        return true;
                    default:
                        return false;
                }
            }
        }
    }
}
