/*
 * Makes a VM the one dedicated to a host. The first VM currently dedicated to that host loses the
 * link, then the requested VM is linked and saved.
 */
using VdcCommon;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;

namespace VdcBLL
{
    internal class SetDedicatedVmCommand : VmCommand
    {
        internal SetDedicatedVmCommand(SetDedicatedVmParameters parameters)
            : base(parameters)
        {
            VmId = parameters.VmId;
            VdsId = parameters.VdsId;
        }

        protected override void ExecuteVmCommand()
        {
            var oldVmsToUpdate=DbFacade.Instance.GetVmsDedicatedToPowerClientByVdsId(VdsId);
            // A null or empty result means no VM held the host, so nothing is cleared.
            if (oldVmsToUpdate != null && oldVmsToUpdate.Count!=0)
            {
                oldVmsToUpdate[0].dedicated_vm_for_vds = null;
                DbFacade.Instance.SaveVmStatic(oldVmsToUpdate[0].StaticData);
            }

            VM vm = DbFacade.Instance.GetvmsBy_vm_guid(VmId);
            // A VdsId of -1 clears the target VM's dedication: VdsId -1 saves null, while VdsId 5
            // saves 5.
            vm.dedicated_vm_for_vds = VdsId == -1 ? null : (int?)VdsId;
            DbFacade.Instance.SaveVmStatic(vm.StaticData);

            Succeeded = true;
        }

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                return Succeeded ? AuditLogType.USER_EDIT_VM : AuditLogType.USER_FAILED_EDIT_VM;
            }
        }
    }
}
