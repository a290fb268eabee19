namespace YsrKiosk_Manager_Common.CommonType;

public enum QueryFunctionTypes
{
    ISNULL, SUBSTRING, CONVERT
}
