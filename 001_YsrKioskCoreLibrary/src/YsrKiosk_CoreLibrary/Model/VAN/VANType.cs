namespace EldeVia.Model
{
    /// <summary>
    /// Gives each VAN type a fixed code: 101, 102 or 999.
    /// </summary>
    public enum VANType
    {
        Kiosk_KSNET = 101,
        Kiosk_Smartro = 102,
        Dummy = 999
    }
}
