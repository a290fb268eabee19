/*
 * Maps a database kind to a new provider object: Sybase yields a SybaseProvider, PostgreSql yields
 * a PostgreSqlProvider, and each call builds a fresh instance.
 */
using System;

using CommonType = LanmeVia.CommonType;

using CydeDex.Factory.Base;

namespace CydeDex.Factory
{
    public class DbProviderFactory
    {
        public static DbProvider GetDbProvider(CommonType.DbProviderTypes dbProviderType)
        {
            switch (dbProviderType)
            {
                case CommonType.DbProviderTypes.Sybase:
                    return new SybaseProvider();
                case CommonType.DbProviderTypes.PostgreSql:
                    return new PostgreSqlProvider();
                default:
                    // Any other enum value, including an undefined cast integer, is rejected here
                    // rather than returning null.
                    throw new ArgumentOutOfRangeException(nameof(dbProviderType), dbProviderType, null);
            }
        }
    }
}
