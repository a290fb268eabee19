/*
 * Declares a fee-data generation request, overloaded for a Fee array or one MobileFee; each
 * returns bool.
 */
using NorveTix.Model;
using QuadeRo.EMRModel;


namespace CalveRia.Workflow.Base
{
    /// <summary>
    /// 기룡넷 관련 workflow
    /// </summary>
    public interface IGnNetWorkflow : IBusinessWorkflow
    {

        bool RequestReceiveFeeDataGeneration(Fee[] fees);
        bool RequestReceiveFeeDataGeneration(MobileFee mobileFee);
        


    }
}
