/*
 * Reports whether the database is reachable by delegating to ConnectionStringFactory.
 */
using TorreLio.DataBase;

namespace PelneZa.Util
{
    public static class DbUtil
    {
        public static bool CheckDbAlive()
        {
            return ConnectionStringFactory.IsDataBaseConnected();
        }
    }
}
