namespace TorreLio.Dapper.Factory
{
    /// <summary>
    /// EMR 데이터 계층의 QueryFactory (CydeDex) 를 그대로 쓴다.
    /// </summary>
    public class QueryFactory : CydeDex.Factory.QueryFactory
    {
    }
}
