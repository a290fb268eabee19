namespace EldeVia.Model.Kisok
{
    /// <summary>
    /// KSNET 승인/취소 응답
    /// </summary>
    public class ApprovalResponseDto
    {
        /// <summary>
        /// KSCATApproval 반환값 (0 이하 실패)
        /// </summary>
        public int KSCATApprovalResultCode { get; set; }

        /// <summary>
        /// (O)정상, 그 밖은 거절
        /// </summary>
        public string Status { get; set; }

        /// <summary>
        /// KSNET 응답코드
        /// </summary>
        public string KsnetResponse { get; set; }

        public string ApprovalDate { get; set; }

        public string CardName { get; set; }

        public string ApprovalNum { get; set; }

        public string MaskedCardNum { get; set; }

        public string VanTR { get; set; }
    }
}
