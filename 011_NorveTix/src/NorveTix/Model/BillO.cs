/*
 * Plain property bag pairing a BNO with a hospital number, CNO, attached year, WNO and ACTIVE
 * flag, with no behavior.
 */
namespace NorveTix.Model
{
    public class BillO
    {
        public int BNO { get; set; }
        public string HOSPITALNO { get; set; }
        public string CNO { get; set; }
        public int ATTACHEDYEAR { get; set; }
        public int WNO { get; set; }
        public int ACTIVE { get; set; }
    }
}
