using AlromexKiosk_Manager_Common.CommonType;

namespace TorreLio.DataBase
{
    /// <summary>
    /// EMR 데이터 계층(NorveTix.DataBase.ConnectionStringFactory, DBServer.ini)의 DB 종류와 연결 확인
    /// </summary>
    public static class ConnectionStringFactory
    {
        public static DbProviderTypes DbProviderType => (DbProviderTypes)NorveTix.DataBase.ConnectionStringFactory.DbProviderType;

        public static bool IsDataBaseConnected() => CydeDex.Factory.QueryFactory.CheckDbAlive();
    }
}
