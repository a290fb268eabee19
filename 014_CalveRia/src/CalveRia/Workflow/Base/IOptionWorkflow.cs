using CalveRia.Model;

namespace CalveRia.Workflow.Base
{
    /// <summary>
    /// 키오스크 옵션 workflow
    /// </summary>
    public interface IOptionWorkflow : IBusinessWorkflow
    {
        /// <summary>
        /// Each returns one on/off switch and, unlike GetOption, takes no room or user key.
        /// </summary>
        bool UseMobileReservation();
        bool UseMobileReceipt();
    }
}
