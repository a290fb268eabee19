/*
 * Declares card approval operations that return or save Fee records, filtered by date range and
 * optionally by chart and VAN type.
 */
using System;
using System.Collections.Generic;
using LanmeVia.CommonType;
using QuadeRo.EMRModel;

namespace CalveRia.Workflow.Base
{
    /// <summary>
    /// 카드승인 workflow
    /// </summary>
    public interface ICardApprovalWorkflow : IBusinessWorkflow
    {
        IEnumerable<Fee> GetAllCardApprovals(DateTime begin, DateTime end);
        IEnumerable<Fee> GetCardApprovalsByKiosk(Chart chart, DateTime begin, DateTime end, VanTypes vanType, int kioskVanType);
        void SaveCardApproval(Fee[] fees, VanTypes vanType);
        /// <summary>
        /// Overload for a single MobileFee, carrying two transaction identifiers alongside the VAN
        /// type instead of a Fee array.
        /// </summary>
        void SaveCardApproval(string transactionId, string ddTransactionId, MobileFee mobileFee, VanTypes vanType);
        string GenerateFakeZalrarenPaymentTransactionId(Receipt receipt);

        IEnumerable<Fee> GetCardApprovals(Chart chart, DateTime begin, DateTime end, VanTypes vanType);
    }
}
