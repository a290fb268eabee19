/*
 * Wait-state row tying a Uuid to a Wno and Jsyear, with its write time and an Active int flag.
 */
namespace NorveTix.Model
{
    public class ZalraRenWaitState
    {
        public string Uuid { get; set; }
        public int Wno { get; set; }
        public int Jsyear { get; set; }
        public System.DateTime Writetime { get; set; }
        public int Active { get; set; }
    }
}
