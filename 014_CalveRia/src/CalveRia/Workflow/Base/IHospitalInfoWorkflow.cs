using QuadeRo.EMRModel;

namespace CalveRia.Workflow.Base
{
    /// <summary>
    /// 병원 정보 workflow
    /// </summary>
    public interface IHospitalInfoWorkflow : IBusinessWorkflow
    {
        Hospital GetHospital();
        /// <summary>
        /// The pcId overload ties the hospital lookup to a single PC.
        /// </summary>
        Hospital GetHospital(string pcId);
    }
}
