/*
 * Data access contract for ApprovalLink records: fetch by rno, bno and attached year or by bno and
 * year alone, plus update and an insert that returns an int.
 */
using LanmeVia.CommonType;
using NorveTix.Model;
using NorveTix.Repository.Base;

namespace NorveTix.Repository {
    public interface IApprovalLinkDao : IDao {
        void Update(ApprovalLink entity);
        int Insert(ApprovalLink entity);
        ApprovalLink GetApprovalLink(int rno, int bno, int attachedYear);
        ApprovalLink GetApprovalLink(int bno, int attachedYear);
    }
}
