/*
 * Plain entry recording one InfoType and InfoValue pair for a Cno, with its effective date,
 * sequence number and Active flag.
 */
namespace NorveTix.Model
{
    public class PatientHistory
    {
        public int SeqCno { get; set; }
        public string Cno { get; set; }
        public int InfoType { get; set; }
        public string InfoValue { get; set; }
        public System.DateTime EffecTDate { get; set; }
        public int Active { get; set; }
    }
}
