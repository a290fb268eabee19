namespace CalveRia.Service.Base
{
    /// <summary>
    /// 비즈니스 서비스 표식 인터페이스
    /// </summary>
    public interface IBusinessService
    {
    }
}
