/*
 * Plain data holder with an integer ID, a Pcname string and a nullable Avrwaittime.
 */
namespace CalveRia.Model
{
    public class ZalraRenJupsuPc
    {
        public int ID { get; set; }

        public string Pcname { get; set; }

        public int? Avrwaittime { get; set; }
    }
}
