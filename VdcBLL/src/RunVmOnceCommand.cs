/*
 * Runs a VM once, adding a refusal with RUN_ONCE_FAILED to the base validation when the VM's
 * status is ImageIllegal.
 */
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;

namespace VdcBLL
{
    internal class RunVmOnceCommand: RunVmCommand
    {
        internal RunVmOnceCommand(RunVmParams runVmParams)
            : base(runVmParams)
        {
        }

        protected override bool CanDoAction()
        {
            bool ret = base.CanDoAction();
            // Checked only after the base passes, so a VM the base refuses gets just the base
            // messages.
            if (ret && Vm.status == VMStatus.ImageIllegal)
            {
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.RUN_ONCE_FAILED.ToString());
                    ret = false;
            }
            return ret;
        }
    }
}
