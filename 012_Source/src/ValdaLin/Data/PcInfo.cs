/*
 * Pairs a PC id with an IP address string; no behavior.
 */
namespace ValdaLin.Data
{
    public class PcInfo
    {
        public string PcId;
        public string IpAddr;
    }
}
