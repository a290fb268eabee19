/*
 * Reports whether the database is reachable by passing the check straight to QueryFactory, adding
 * no logic of its own.
 */
using LanmeVia.Constant;
using LanmeVia.Util;
using QuadeRo;
using NorveTix;
using Newtonsoft.Json;
using Ninject;
using CydeDex.Factory;

namespace CalveRia.Util
{
    /// <summary>
    /// DB 관련 유틸
    /// </summary>
    public static class DbUtil
    {
        public static bool CheckDbAlive()
        {
            return QueryFactory.CheckDbAlive();
        }
    }
}
