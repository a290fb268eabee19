/*
 * Thin service for approval links: each method hands its arguments unchanged to the DAO resolved
 * in the constructor, with no mapping or checks of its own.
 */
using CalveRia.Service.Base;
using NorveTix.Model;
using NorveTix.Repository;

namespace CalveRia.Service
{
    public class ApprovalLinkService : IApprovalLinkService
    {
        private readonly IApprovalLinkDao _approvalLinkDao;

        public ApprovalLinkService()
        {
            _approvalLinkDao = DI.KernelFactory.GetInstance<IApprovalLinkDao>();
        }

        public void UpdateApprovalLink(ApprovalLink approvalLink)
        {
            _approvalLinkDao.Update(approvalLink);
        }

        public void InsertApprovalLink(ApprovalLink approvalLink)
        {
            _approvalLinkDao.Insert(approvalLink);
        }

        public ApprovalLink GetdApprovalLink(int rno, int bno, int attachedYear)
        {
            return _approvalLinkDao.GetApprovalLink(rno, bno, attachedYear);
        }

        /// <summary>
        /// Overload keyed only by bno and attachedYear; how that narrower key picks one record is
        /// decided by the DAO overload.
        /// </summary>
        public ApprovalLink GetdApprovalLink(int bno, int attachedYear)
        {
            return _approvalLinkDao.GetApprovalLink(bno, attachedYear);
        }
    }
}
