/*
 * Per-PC configuration row holding identity (PcID, IpAddr), manager names, YoyangNum, many
 * nullable int module fields and hardware description strings. Its one computed property,
 * SubjectType, turns the string Subject into the Subjects enum on each read.
 */
using LanmeVia.CommonType;

namespace NorveTix.Model
{
    public class PcInfo
    {
        public string PcID { get; set; }
        public string IpAddr { get; set; }
        public string Manage1 { get; set; }
        public string Manage2 { get; set; }
        public int? Jinryo { get; set; }
        public string Subject { get; set; }

        public string YoyangNum { get; set; }

        public int? BasicData { get; set; }
        public int? ChartO { get; set; }
        public int? ReceiptO { get; set; }
        public int? Bhcg { get; set; }
        public int? Physic { get; set; }
        public int? Radiation { get; set; }
        public int? Insur { get; set; }
        public int? MakeDrug { get; set; }
        public string Man1Name { get; set; }
        public string Man2Name { get; set; }
        public string YyName { get; set; }
        public int? ReceiptI { get; set; }
        public int? ChartI { get; set; }
        public int? Graphics { get; set; }
        public int? Ekg { get; set; }
        public string Cpu { get; set; }
        public string Hdd { get; set; }
        public int SNo { get; set; }
        public int JubsuShow { get; set; }
        public int ExecCheck { get; set; }
        public string MId { get; set; }

        /// <summary>
        /// 진료과목
        /// </summary>
        public Subjects SubjectType
        {
            get
            {
                // int.TryParse returns false for null, empty or non-numeric text, so such a
                // Subject falls back to 0.
                if (!int.TryParse(Subject, out var i))
                {
                    i = 0;
                }
                // The cast does not check that the enum defines the value, so "99" yields
                // (Subjects)99 even if undefined. For example, "3" gives (Subjects)3, while "abc"
                // or null gives (Subjects)0.
                return (Subjects)i;
            }
        }
    }
}
