/*
 * Data-only model that ties a BNO, RNO and ATTACHEDYEAR to a PAYMETHOD and ADMOPD value, the
 * issuing user, the issue date and time, and an ACTIVE int flag.
 */
namespace NorveTix.Model
{
    public class ApprovalLink
    {
        public int ALNO { get; set; }
        public int ADMOPD { get; set; }
        public int BNO { get; set; }
        public int PAYMETHOD { get; set; }
        public int ATTACHEDYEAR { get; set; }
        public int RNO { get; set; }
        public string ISSUEUSERID { get; set; }
        public System.DateTime ISSUEDATE { get; set; }
        /// <summary>
        /// ISSUETIME is typed object, so callers must check or cast its runtime type before using
        /// it.
        /// </summary>
        public object ISSUETIME { get; set; }
        public int ACTIVE { get; set; }
    }
}
