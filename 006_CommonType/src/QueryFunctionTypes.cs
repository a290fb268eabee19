namespace AlromexKiosk_Manager_Common.CommonType;

public enum QueryFunctionTypes
{
    ISNULL, SUBSTRING, CONVERT
}
