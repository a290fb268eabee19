/*
 * Resolves the Hospital record for a PC, found either by the authenticated IP address or by PC id.
 * When no PC matches, or the PC has no HospitalID, it falls back to the first hospital from
 * GetAll(); that fallback throws InvalidOperationException if there are no hospitals at all.
 */
using System.Linq;
using CalveRia.DI;
using CalveRia.Model;
using CalveRia.Service.Base;
using CalveRia.Workflow.Base;
using QuadeRo.EMRModel;

namespace CalveRia.Workflow
{
    public class HospitalInfoWorkflow : IHospitalInfoWorkflow
    {
        private readonly IHospitalService _hospitalService = KernelFactory.GetInstance<IHospitalService>();
        private readonly IPcService _pcService = KernelFactory.GetInstance<IPcService>();

        public Hospital GetHospital()
        {
            Pc pc1 = _pcService.GetPcsByIpAddress(_pcService.GetAuthenticatedIp()).FirstOrDefault();
            return !string.IsNullOrEmpty(pc1 != null ? pc1.HospitalID : null) ? _hospitalService.Get(pc1.HospitalID) : _hospitalService.GetAll().First();
        }

        public Hospital GetHospital(string pcId)
        {
            // SingleOrDefault throws if two PCs share the same id; no match gives null, which
            // leads to the first-hospital fallback.
            Pc pc = _pcService.GetAllPcs().Where(x => x.PcID.Equals(pcId)).SingleOrDefault();
            return !string.IsNullOrEmpty(pc?.HospitalID) ? _hospitalService.Get(pc.HospitalID) : _hospitalService.GetAll().First();
        }
    }
}
