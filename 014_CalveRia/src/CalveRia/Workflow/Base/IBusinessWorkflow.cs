namespace CalveRia.Workflow.Base
{
    /// <summary>
    /// 비즈니스 워크플로우 표식 인터페이스
    /// </summary>
    public interface IBusinessWorkflow
    {
    }
}
