/*
 * Plain record of one certification for a CNO, with certification and expiry dates, the PC, user
 * and program that made it, a VAN_MODE byte and a creation timestamp.
 */
namespace NorveTix.Model
{
    public class CERTIFICATION_HISTORY
    {
        public long ID { get; set; }
        public string CNO { get; set; }
        public System.DateTime CRTFC_DATE { get; set; }
        public System.DateTime EXPIRY_DATE { get; set; }
        public string PCID { get; set; }
        public string USERID { get; set; }
        public string PROGNAME { get; set; }
        public byte VAN_MODE { get; set; }
        public System.DateTime CREATE_DATETIME { get; set; }
    }
}
