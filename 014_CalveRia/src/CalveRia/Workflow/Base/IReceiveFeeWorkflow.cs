/*
 * Declares fee receiving: reading ReceiveFee records per receipt or date, taking payment from a
 * Fee or MobileFee, and cancelling payments.
 */
using System.Collections.Generic;
using CalveRia.Model;
using LanmeVia.CommonType;
using QuadeRo.EMRModel;

namespace CalveRia.Workflow.Base
{
    /// <summary>
    /// 수납 workflow
    /// </summary>
    public interface IReceiveFeeWorkflow : IBusinessWorkflow
    {
        ReceiveFee GetFee(Chart chart, Receipt receipt);
        IEnumerable<ReceiveFee> GetFees(Chart chart, System.DateTime jsDateTime);
        /// <summary>
        /// The failure reason comes back through the ref failMsg, so callers must pass an already
        /// assigned string.
        /// </summary>
        bool ReceiveFee(Fee fee, string procUserID, ref string failMsg);
        bool ReceiveFee(MobileFee mobileFee, string procUserID, string transactionId, int status, ref string failMsg);
        AlromexCancelPaymentResultTypes CancelPayment(Fee fee, string procUserId, ref string failMsg);
        AlromexCancelPaymentResultTypes CancelLastPayment(Fee fee, string procUserId, ref string failMsg);
    }    
}
