/*
 * Runs a VM on a requested PowerClient host, prefers that host over the general pool, reports it
 * as the auto-start host, and applies memory auto-adjustment only around VM creation when the
 * chosen host is that PowerClient.
 */
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;

namespace VdcBLL
{
    internal class RunVmOnPowerClientCommand : RunVmOnDedicatedVdsCommand
    {
        internal RunVmOnPowerClientCommand(RunVmParams runVmParams)
            : base(runVmParams)
        {
            VdsSelector.CheckDestinationFirst = true;
        }

        public override int? AutoStartVdsId
        {
            get
            {
                if (DestinationVds != null)
                {
                    return DestinationVds.vds_id;
                }
                return null;
            }
        }

        protected override VMStatus CreateVm()
        {
            int originalMemoryMB = Vm.StaticData.mem_size_mb;

            if (DestinationVds != null && DestinationVds.vds_id == VdsId)
            {
                AutoMemoryAdjust(DestinationVds, Vm);
            }

            Vm.DynamicData.guest_requested_memory = Vm.StaticData.mem_size_mb;
            VMStatus ret = base.CreateVm();
            // Restores the stored size so the adjusted memory reaches creation and
            // guest_requested_memory but is not left in the static data afterwards.
            Vm.StaticData.mem_size_mb = originalMemoryMB;
            return ret;
        }
    }
}
