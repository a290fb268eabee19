namespace EldeVia.Model
{
    /// <summary>
    /// 네트워크 프린터 상태 (SNMP)
    /// </summary>
    public class PrinterStatus
    {
        public string errorStatus { get; set; }

        /// <summary>
        /// 토너 잔량(%), 모르면 -1
        /// </summary>
        public int tonerRemain { get; set; }

        public bool trayUpperEmpty { get; set; }

        public bool trayLowerEmpty { get; set; }
    }
}
