/*
 * Zeroes a host's VM counters (total VMs, cores, active and migrating) on the in-memory host and
 * hands the changed dynamic data to its manager. Without a manager, the command reports failure.
 */
namespace VdsBroker
{
    internal class UpdateVdsVMsClearedVDSCommand : VdsIdVDSCommandBase
    {
        internal UpdateVdsVMsClearedVDSCommand(VdcCommon.VDSCommands.UpdateVdsVMsClearedVDSCommandParameters parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteVdsIdCommand()
        {
            if (_vdsManager != null)
            {
                Vds.vm_count = 0;
                Vds.vms_cores_count = 0;
                Vds.vm_active = 0;
                Vds.vm_migrating = 0;
                _vdsManager.UpdateDynamicData(Vds.DynamicData);
            }
            else
            {
                VDSReturnValue.Succeeded = false;
            }
        }
    }
}
