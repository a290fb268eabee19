/*
 * Database backends; Postgre and Npgsql are aliases of PostgreSql's value.
 */
namespace AlromexKiosk_Manager_Common.CommonType;

public enum DbProviderTypes
{
    None,
    Sybase,
    PostgreSql,
    Postgre = PostgreSql,
    Npgsql = PostgreSql
}
