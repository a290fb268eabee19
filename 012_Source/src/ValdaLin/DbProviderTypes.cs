/*
 * Names the database provider kinds; Unknown shares None's value.
 */
namespace ValdaLin
{
    public enum DbProviderTypes
    {
        None, Sybase, PostgreSql, Unknown = None
    }
}
