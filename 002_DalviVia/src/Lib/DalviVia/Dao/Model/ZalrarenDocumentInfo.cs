namespace DalviVia.Dao.Model
{
    /// <summary>
    /// Links one DocumentIssuanceHistory row, by DocumentIssuanceHistoryId, to the document ID used
    /// for syncing.
    /// </summary>
    public class ZalrarenDocumentInfo
    {
        /// <summary>
        /// 디또닥인증번호 ID
        /// </summary>
        public long Id { get; set; }
        /// <summary>
        /// 의사랑 디또닥인증번호 발급 이력 ID
        /// </summary>
        public long DocumentIssuanceHistoryId { get; set; }
        /// <summary>
        /// 디또닥 DB와 동기화용 문서 식별값
        /// </summary>
        public string ZalrarenDocumentId { get; set; }
    }
}
