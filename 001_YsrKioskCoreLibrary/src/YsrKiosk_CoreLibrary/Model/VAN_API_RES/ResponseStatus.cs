namespace EldeVia.Model
{
    /// <summary>
    /// Lists response statuses with fixed codes, from OK at 200 to Unknown at 999.
    /// </summary>
    public enum ResponseStatus
    {
        OK = 200,
        Unauthorized = 401,
        CheckPrmt = 402,
        NotFound = 404,
        YSRError = 501,
        Timeout = 511,
        Unknown = 999,
    }
}
