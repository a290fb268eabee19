/*
 * Declares schedule operations: SSN and chart-number rewrites, status updates by sno, and
 * one-schedule lookup.
 */
using System;
using LanmeVia.CommonType;
using NorveTix.Model;

namespace CalveRia.Service.Base
{
    /// <summary>
    /// 예약정보 서비스
    /// </summary>
    public interface ISchedService : IBusinessService
    {
        void UpdateSsn(string cno, string ssn, DateTime since);
        /// <summary>
        /// Identifies rows by the current number and supplies the replacement separately.
        /// </summary>
        void UpdateChartNo(string currentCno, string newCno, DateTime since);
        void UpdateReceiptScheck(int sno, AlromexSchedStatusTypes stateType); 

        Sched GetSchedByCno(string cno, DateTime date, AlromexSchedStatusTypes stateType);       
    }
}
