namespace AlromexKiosk_Manager_Common.CommonType;

public enum QueryFunctionTypes
{
    ISNULL, SUBSTRING, CONVERT,
    /// <summary>
    /// NULL 대체 함수 (Sybase ISNULL, PostgreSQL COALESCE)
    /// </summary>
    Standard = ISNULL
}
