/*
 * Contract for inserting, updating and reading NorveTix approval links, looked up by rno, bno and
 * attached year, or by bno and attached year alone.
 */
namespace CalveRia.Service.Base
{
    public interface IApprovalLinkService
    {
        void UpdateApprovalLink(NorveTix.Model.ApprovalLink approvalLink);
        void InsertApprovalLink(NorveTix.Model.ApprovalLink approvalLink);
        NorveTix.Model.ApprovalLink GetdApprovalLink(int rno, int bno, int attachedYear);
        NorveTix.Model.ApprovalLink GetdApprovalLink(int bno, int attachedYear);
    }
}
