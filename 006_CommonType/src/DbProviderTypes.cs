namespace YsrKiosk_Manager_Common.CommonType;

public enum DbProviderTypes
{
    None,
    Sybase,
    PostgreSql
}
