/*
 * Enumerates database provider kinds; None, value zero, is the default.
 */
namespace DalviVia.CommonType
{
    public enum DbProviderTypes
    {
        None,
        Sybase,
        PostgreSql,
    }
}
