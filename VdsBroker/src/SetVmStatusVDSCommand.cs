/*
 * Writes a new status into a VM's stored dynamic record. A down status also stops async tracking
 * of the VM, applies the status through the resource manager on a VM built from the stored dynamic
 * and statistics data, and saves the statistics. A Paused status only stops tracking. The dynamic
 * record is saved last in every case.
 */
namespace VdsBroker
{
    internal class SetVmStatusVDSCommand : VDSCommandBase
    {
        internal SetVmStatusVDSCommand(VdcCommon.VDSCommands.SetVmStatusVDSCommandParameters parameters) : base(parameters)
        {
        }

        protected override void ExecuteVDSCommand()
        {
            VdcCommon.VDSCommands.SetVmStatusVDSCommandParameters parameters = (VdcCommon.VDSCommands.SetVmStatusVDSCommandParameters)Parameters;
            VdcDAL.VmDynamic vmDynamic = VdcDAL.DbBroker.DbFacade.Instance.GetVmDynamicById(parameters.VmId);
            vmDynamic.status = parameters.Status;
            if (VdcDAL.VM.isStatusDown(parameters.Status))
            {
                ResourceManager.Instance.RemoveAsyncRunningVm(parameters.VmId);
                VdcDAL.VmStatistics statistics = VdcDAL.DbBroker.DbFacade.Instance.GetVmStatisticsById(parameters.VmId);
                VdcDAL.VM vm = new VdcDAL.VM(null, vmDynamic, statistics);
                ResourceManager.Instance.InternalSetVmStatus(vm, parameters.Status);
                VdcDAL.DbBroker.DbFacade.Instance.SaveVmStatistics(vm.StatisticsData);
            }
            else if (parameters.Status == VdcDAL.VMStatus.Paused)
            {
                ResourceManager.Instance.RemoveAsyncRunningVm(parameters.VmId);
            }
            VdcDAL.DbBroker.DbFacade.Instance.SaveVmDynamic(vmDynamic);
        }
    }
}
